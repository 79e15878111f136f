using System.Net.Sockets;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     UDP专属上下文键接口
    /// </summary>
    public interface IUdpContextKey : IContextKey<int>
    {
        /// <summary>
        ///     获取或设置客户端
        /// </summary>
        UdpClient Client { get; set; }
    }
}
