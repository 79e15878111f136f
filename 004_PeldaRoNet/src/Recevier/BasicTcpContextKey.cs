
namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     基础Tcp上下文键
    /// </summary>
    public class BasicTcpContextKey : BasicContextKey, ITcpContextKey
    {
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
    }
}
