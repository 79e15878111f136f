/*
 * Extends Socket with three additions. One is a non-blocking readability check. Another is a Send
 * overload that serializes a NetMessage through NetHelper after checking it is a complete Net-type
 * message. The third is a connection probe that sends the factory's test message through that
 * overload and treats a positive byte count as a live link.
 */
using System;
using System.Net.Sockets;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Factory;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;

namespace PeldaRo.Net
{
    /// <summary>
    ///     相对原始Socket进行了一些扩展功能的Socket
    /// </summary>
    public class XSocket : Socket
    {
        /// <summary>
        ///     初始化一个<see cref="XSocket"/>.
        /// </summary>
        /// <param name="addressFamily">定义基础协议地址方案</param>
        /// <param name="socketType">定义基础协议类型</param>
        /// <param name="protocolType">定义基础协议</param>
        public XSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType) : base(addressFamily, socketType, protocolType)
        {
        }

        /// <summary>
        ///     初始化一个<see cref="XSocket"/>.
        /// </summary>
        /// <param name="socketInformation">封装关联的SocketInformation对象</param>
        public XSocket(SocketInformation socketInformation) : base(socketInformation)
        {
        }

        /// <summary>
        ///     判断底层是否处于可读状态
        /// </summary>
        public bool Pending()
        {
            // A zero timeout makes the poll return at once. SelectRead is also true when the peer
            // has closed or reset the connection, so true does not always mean data is waiting.
            return Poll(0, SelectMode.SelectRead);
        }

        /// <summary>
        ///     发送消息
        /// </summary>
        /// <param name="message">消息</param>
        public int Send(NetMessage message)
        {
            if(message == null)
            {
                throw new NetMessageHasNullException();
            }
            if(message.Header == null)
            {
                throw new MessageHeaderHasNullException();
            }
            // Only messages flagged Net may be sent. Validation failures throw, while problems
            // after serialization end in -1.
            if (message.Header.MessageFlagType != Basic.Enum.NetMessageFlagType.Net)
            {
                throw new NetMessageFlagTypeUnCorrectException();
            }
            byte[] data = NetHelper.GetNetMessageData(message);
            try
            {
                // Null or empty data, or a socket that is not connected, sends nothing and falls
                // through to -1. Any exception from the underlying send is swallowed into the same
                // result.
                if (data != null && data.Length > 0 && Connected)
                {
                    return base.Send(data);
                }
            }
            catch
            {
            }
            return -1;
        }

        /// <summary>
        ///     检查是否连接正确
        ///     若此方法判断正确，但使用异步发送数据时出现异常
        ///     则表示连接被强制关闭
        /// </summary>
        public bool CheckConnection()
        {
            NetMessage testMessage = BasicNetMessageFactory.Factory.CreateTestMessage();
            if (!Connected)
            {
                return false;
            }
            //发送测试消息
            try
            {
                // Socket.Connected only reflects the last operation, so an actual send is what
                // brings a dropped link to light. A -1 from Send and any exception from its checks
                // both give false.
                int count = Send(testMessage);
                if (count > 0)
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
            }
            return false;
        }

        /// <summary>
        ///     转换数据
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>数据</returns>
        protected byte[] GetData(NetMessage message)
        {
            // Gives subclasses the same serialization that Send uses.
            return NetHelper.GetNetMessageData(message);
        }
    }
}
