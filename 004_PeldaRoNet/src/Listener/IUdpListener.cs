using System.Net;
using System.Net.Sockets;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Message;
using EventArgs = PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Listener
{
    /// <summary>
    /// Udp端口监听器接口
    /// </summary>
    public interface IUdpListener : IPortListener
    {
        /// <summary>
        /// 获取原始监听器
        /// </summary>
        UdpClient UdpClient { get; }

        /// <summary>
        ///     获取或设置消息钩子列表器
        /// </summary>
        IMessageHookList<IMessageHook> MessageHookList { get; set; }

        /// <summary>
        ///     使用钩子并发送消息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="iep">终结点</param>
        void HookAndSendMessage(NetMessage message, IPEndPoint iep);

        /// <summary>
        /// 监听器开启事件
        /// </summary>
        event EventArgs.DELEGATE_UDPLISTENER_STARTED ListenerStarted;
    }
}
