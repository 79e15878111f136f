using System.Net.Sockets;

namespace PeldaRo.Net.Sender.AutoSender.TCP
{
    //Tcp嵌套发送者接口
    public interface ITcpAutoSender<T> : IAutoSender<T>
    {
        /// <summary>
        /// 服务器通讯流
        /// </summary>
        XNetworkStream ServerStream { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        string IpAddress { get; set; }
    }
}
