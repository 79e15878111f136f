using PeldaRo.Net.Buffer;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Listener;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     基础上下文键: what the Tcp and Udp keys share.
    /// </summary>
    public abstract class BasicContextKey : IContextKey<int>
    {
        private readonly IBufferPool _bufferPool = new BasicBufferPool();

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
