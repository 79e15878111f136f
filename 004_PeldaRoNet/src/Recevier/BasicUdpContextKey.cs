using System.Net.Sockets;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     基础Udp上下文键
    /// </summary>
    public class BasicUdpContextKey : BasicContextKey, IUdpContextKey
    {
        /// <summary>
        ///     A key over the client, keyed by the client's hash code.
        /// </summary>
        public BasicUdpContextKey(UdpClient client)
        {
            Client = client;
            Key = client.GetHashCode();
        }

        /// <summary>
        ///     客户端
        /// </summary>
        public UdpClient Client { get; set; }
    }
}
