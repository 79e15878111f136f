/*
 * Carries one received network message together with the listener information for the connection
 * it arrived on, for handlers of a receive event. Both values are fixed in the constructor and
 * only read afterwards through the properties.
 */
using System;
using PeldaRo.Net.Message;
using PeldaRo.Net.Listener;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    /// 获取客户端消息事件
    /// </summary>
    /// <typeparam name="TListenerInfo"></typeparam>
    public class GetContextRecevieMessageEventArgs<TListenerInfo> : System.EventArgs where TListenerInfo : IPortListenerInfomation
    {
        private readonly NetMessage _netmessage;
        private readonly TListenerInfo _connectionInfomation;
        /// <summary>
        /// 接收到的客户端消息
        /// </summary>
        public NetMessage Netmessage { get { return _netmessage; } }
        /// <summary>
        /// 给该客户端为其分配的上下文池中的Socket实例
        /// </summary>
        public TListenerInfo ConnectionInfomation
        {
            get { return _connectionInfomation; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="netMessage">客户端消息</param>
        /// <param name="connectionInfomation">给该客户端分配的Socket实例</param>
        public GetContextRecevieMessageEventArgs(NetMessage netMessage, TListenerInfo connectionInfomation)
        {
            // No argument is checked here; whatever the raiser passes, null included, is returned
            // by the properties as is.
            _netmessage = netMessage;
            _connectionInfomation = connectionInfomation;
        }
    }
}
