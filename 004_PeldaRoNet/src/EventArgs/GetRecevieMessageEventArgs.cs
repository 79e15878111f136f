/*
 * Carries one received message and the flag of the connection it came from as event data. The
 * message can be replaced later through its setter.
 */
using System;

using PeldaRo.Net.Message;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    /// 获取收到消息事件参数
    /// </summary>
    public class GetRecevieMessageEventArgs<TKey> : System.EventArgs
    {
        private NetMessage _netmessage;
        /// <summary>
        /// 消息
        /// </summary>
        public NetMessage Netmessage
        {
            get
            {
                return _netmessage;
            }
            set
            {
                _netmessage = value;
            }
        }

        private TKey _connectionflag;
        /// <summary>
        /// 消息来源的连接客户端标记(可以是socket)
        /// </summary>
        public TKey ConnectFlag
        {
            get
            {
                return _connectionflag;
            }
        }

        public GetRecevieMessageEventArgs(NetMessage netMessage, TKey connectionFlag)
        {
            _netmessage = netMessage;
            // The flag has no setter, so this constructor is the only place it is assigned and it
            // stays fixed for the object's life.
            _connectionflag = connectionFlag;
        }
    }
}
