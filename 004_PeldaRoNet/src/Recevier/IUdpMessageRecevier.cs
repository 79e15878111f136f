using System.Net.Sockets;
using PeldaRo.Net.Listener;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    /// Udp消息接收器接口
    /// </summary>
    public interface IUdpMessageRecevier : IMessageRecevier<string, NetMessage>
    {
        /// <summary>
        /// 获取或设置UdpClient
        /// </summary>
        UdpClient Client { get; set; }
    }
}
