using System.Net.Sockets;
using System.Xml.Serialization;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     TCP/IP专属上下文键接口
    /// </summary>
    public interface ITcpContextKey : IContextKey<int>
    {
        /// <summary>
        ///     获取或设置接收缓冲区大小
        /// </summary>
        int RecevieBufferSize { get; set; }
        /// <summary>
        ///     获取或设置Tcp数据流
        /// </summary>
        XNetworkStream Stream { get; set; }
    }
}
