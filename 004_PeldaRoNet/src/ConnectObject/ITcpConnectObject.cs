using System.Net.Sockets;

namespace PeldaRo.Net.ConnectObject
{
    /// <summary>
    ///     提供针对TCP/IP连接时基础功能方法
    /// </summary>
    public interface ITcpConnectObject : INetConnectObject
    {
        /// <summary>
        ///     获取或设置连接流
        /// </summary>
        XNetworkStream ConnectStream { get; set; }
    }
}
