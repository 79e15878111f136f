using System.Net;
using System.Net.Sockets;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Listener
{
    /// <summary>
    ///     基础Udp监听器
    /// </summary>
    public class BasicUdpListener : IUdpListener
    {
        private UdpClient _udpClient;

        /// <summary>
        ///     A listener for the port; Start binds it.
        /// </summary>
        public BasicUdpListener(int port)
        {
            Port = port;
        }

        /// <summary>
        ///     Raised by Start with the bound client.
        /// </summary>
        public event DELEGATE_UDPLISTENER_STARTED ListenerStarted;

        /// <summary>
        ///     原始监听器 (null until Start)
        /// </summary>
        public UdpClient UdpClient
        {
            get { return _udpClient; }
        }

        /// <summary>
        ///     消息钩子列表器
        /// </summary>
        public IMessageHookList<IMessageHook> MessageHookList { get; set; }

        /// <summary>
        ///     监听端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///     关键字: the hash code of the client bound by Start
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        ///     日志输出器
        /// </summary>
        public IDebugLogger<IDebugLog> DebugLogger { get; set; }

        /// <summary>
        ///     监听状态
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        ///     Passes the message through each hook's HookBeforeSendMessage (until one stops the
        ///     chain) and sends its frame to iep.
        /// </summary>
        public void HookAndSendMessage(NetMessage message, IPEndPoint iep)
        {
            if (MessageHookList != null)
            {
                foreach (IMessageHook hook in MessageHookList.GetEnumerable())
                {
                    message = hook.HookBeforeSendMessage(message);
                    if (!hook.CanCallNextHook)
                    {
                        break;
                    }
                }
            }
            byte[] data = NetHelper.GetNetMessageData(message);
            _udpClient.Send(data, data.Length, iep);
        }

        /// <summary>
        ///     监听
        /// </summary>
        public void Listen()
        {
        }

        /// <summary>
        ///     Binds the port and raises ListenerStarted; does nothing while started.
        /// </summary>
        public void Start()
        {
            if (!State)
            {
                _udpClient = new UdpClient(Port);
                Key = _udpClient.GetHashCode();
                State = true;
                if (ListenerStarted != null)
                {
                    ListenerStarted(this, new UdpListenerStartedEventArgs(_udpClient));
                }
            }
        }

        /// <summary>
        ///     Closes the client.
        /// </summary>
        public void Stop()
        {
            if (State)
            {
                State = false;
                _udpClient.Close();
                _udpClient = null;
            }
        }
    }
}
