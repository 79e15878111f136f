using PeldaRo.Net.Buffer;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Listener;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     基础Tcp上下文键
    /// </summary>
    public class BasicTcpContextKey : ITcpContextKey
    {
        private readonly IBufferPool _bufferPool = new BasicBufferPool();

        /// <summary>
        ///     A key over the stream, keyed by the stream's hash code.
        /// </summary>
        public BasicTcpContextKey(XNetworkStream stream, int recevieBufferSize)
        {
            Stream = stream;
            RecevieBufferSize = recevieBufferSize;
            Key = stream.GetHashCode();
        }

        /// <summary>
        ///     Tcp数据流
        /// </summary>
        public XNetworkStream Stream { get; set; }

        /// <summary>
        ///     接收缓冲区大小
        /// </summary>
        public int RecevieBufferSize { get; set; }

        /// <summary>
        ///     关键字
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        ///     监听器信息
        /// </summary>
        public IPortListenerInfomation ListenerInfo { get; set; }

        /// <summary>
        ///     数据是否正在处理
        /// </summary>
        public bool IsDataProcess { get; set; }

        /// <summary>
        ///     This key's pool for unfinished frames.
        /// </summary>
        public IBufferPool BufferPool
        {
            get { return _bufferPool; }
        }

        /// <summary>
        ///     获取数据
        /// </summary>
        public event DELEGATE_GETCONTEXTKEYDATA GetData;

        /// <summary>
        ///     Raises GetData with the received bytes.
        /// </summary>
        public void GetDataHandler(GetContextKeyDataEventArgs e)
        {
            if (GetData != null)
            {
                GetData(this, e);
            }
        }
    }
}
