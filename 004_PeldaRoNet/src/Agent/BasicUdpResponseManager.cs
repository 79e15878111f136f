/*
 * Keeps a shared UdpClient for sending and a locked in-memory list of received NetMessages that
 * callers claim by protocol, service key and item index. Add appends to the list. PopMessage
 * removes and returns the first match at once and raises NetMessageRemoved. PickupMessage keeps
 * polling through GetMessage until a match appears or Timeout polls run out. The Push overloads
 * check their inputs, turn the message into bytes with NetHelper.GetNetMessageData, and send under
 * a lock on the client.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Agent
{
    /// <summary>
    /// 基础Udp响应器
    /// </summary>
    public class BasicUdpResponseManager : IUdpResponseManager
    {
        #region Members

        /// <summary>
        /// 服务器客户端对象
        /// </summary>
        private UdpClient _serverclient;

        /// <summary>
        /// 检测生命周期
        /// </summary>
        private int _ttl;

        /// <summary>
        /// 超时时间
        /// </summary>
        private int _timeout;

        /// <summary>
        /// 网络消息响应器对象
        /// </summary>
        protected List<NetMessage> _netMessageCollection = new List<NetMessage>();

        #endregion

        #region Event

        /// <summary>
        /// 当网络消息被移除时被激发
        /// </summary>
        public event DELEGATE_NETMESSAGE_REMOVED NetMessageRemoved;

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化一个基础Udp响应对象
        /// </summary>
        public BasicUdpResponseManager()
        {
        }

        /// <summary>
        /// 初始化一个基础Udp响应对象
        /// </summary>
        /// <param name="serverClient">服务器客户端</param>
        public BasicUdpResponseManager(UdpClient serverClient)
        {
            // The parameterless constructor leaves the client null, so every Push throws
            // UdpListenerNotFoundException until a client is supplied here or through
            // ServerClient.
            _serverclient = serverClient;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 获取或设置udp服务器客户端对象
        /// </summary>
        public UdpClient ServerClient
        {
            get { return _serverclient; }
            // Replacing the client while another thread sends is not coordinated: Push locks
            // whichever object the field holds at that moment.
            set { _serverclient = value; }
        }

        #region Impletemets Of IUdpResponseManager
        
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ipAddress">ip地址</param>
        /// <param name="port">端口</param>
        /// <exception cref="NetMessageHasNullException">消息</exception>
        /// <exception cref="IPAddressUnCorrectException">ip错误</exception>
        /// <exception cref="PortUnCorrectException">端口错误</exception>
        public void Push(NetMessage message, string ipAddress, int port)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                throw new IPAddressUnCorrectException();
            }
            if (ipAddress.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).Length != 4)
            {
                throw new IPAddressUnCorrectException();
            }

            // Only zero and negative ports are rejected here; a port above 65535 makes the
            // IPEndPoint constructor throw ArgumentOutOfRangeException.
            if (port <= 0)
            {
                throw new PortUnCorrectException();
            }

            Push(message, new IPEndPoint(IPAddress.Parse(ipAddress), port), port);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="serverIep">端口</param>
        /// <param name="port">端口</param>
        /// <exception cref="NetMessageHasNullException">消息</exception>
        /// <exception cref="IPAddressUnCorrectException">ip错误</exception>
        /// <exception cref="PortUnCorrectException">端口错误</exception>
        public void Push(NetMessage message, IPEndPoint serverIep, int port)
        {
            // Checks run in this order: endpoint, then client, then message. A call with both a
            // null client and a null message therefore reports the missing client.
            if (serverIep == null)
            {
                throw new IPEndPointUnCorrectException();
            }

            if (_serverclient == null)
            {
                throw new UdpListenerNotFoundException();
            }

            if (message == null)
            {
                throw new NetMessageHasNullException();
            }

            byte[] sendData = NetHelper.GetNetMessageData(message);
            lock (_serverclient)
            {
                // The lock serialises sends from several threads on the shared client.
                _serverclient.Send(sendData, sendData.Length, serverIep);
            }
        }

        /// <summary>
        /// 获取网络消息
        /// </summary>
        /// <param name="protocol">协议</param>
        /// <param name="serviceKey">服务键</param>
        /// <param name="serviceItemIndex">服务子键</param>
        /// <returns>网络消息</returns>
        public NetMessage PopMessage(int protocol, int serviceKey, int serviceItemIndex)
        {
            // The list is searched in the order messages were added, so when several messages
            // match, the oldest one is removed and returned. Null comes back when nothing matches,
            // with no event raised.
            lock (_netMessageCollection)
            {
                for (int i = 0; i < _netMessageCollection.Count; i++)
                {
                    // A negative item index works as a wildcard. For example, protocol 1, key 2,
                    // index -1 matches a stored message with protocol 1, key 2 and item index 7.
                    if (serviceItemIndex < 0)
                    {
                        if (_netMessageCollection[i].Header.ProtocolKey == protocol && _netMessageCollection[i].Header.ServiceKey == serviceKey)
                        {
                            NetMessage found = _netMessageCollection[i];
                            _netMessageCollection.Remove(found);
                            // The event is raised while the list lock is still held, so a handler
                            // that touches the list from another thread would block.
                            NetMessageRemovedHandler(new NetMessageRemovedEventArgs());
                            return found;
                        }
                    }

                    // With an index of zero or more, all three header keys must be equal.
                    if (_netMessageCollection[i].Header.ProtocolKey == protocol && _netMessageCollection[i].Header.ServiceKey == serviceKey && _netMessageCollection[i].Header.ServiceItemIndex == serviceItemIndex)
                    {
                        NetMessage found = _netMessageCollection[i];
                        _netMessageCollection.Remove(found);
                        NetMessageRemovedHandler(new NetMessageRemovedEventArgs());
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 添加网络消息
        /// </summary>
        /// <param name="message">消息</param>
        /// <exception cref="NetMessageHasNullException">消息</exception>
        public void Add(NetMessage message)
        {
            // A null message is rejected before any lock is taken. Accepted messages go at the end
            // of the list, where PopMessage reaches them last.
            if (message == null)
            {
                throw new NetMessageHasNullException();
            }
            lock (_netMessageCollection)
            {
                _netMessageCollection.Add(message);
            }
        }

        /// <summary>
        /// 获取网络消息
        /// </summary>
        /// <param name="protocol">协议</param>
        /// <param name="serviceKey">服务键</param>
        /// <param name="serviceItemIndex">服务子键</param>
        /// <returns>网络消息</returns>
        public NetMessage PickupMessage(int protocol, int serviceKey, int serviceItemIndex)
        {
            // GetMessage runs on a thread-pool thread, but EndInvoke straight after BeginInvoke
            // blocks the caller until GetMessage returns a message or null.
            DelegateGetmessage delegateGetmessage = new DelegateGetmessage(GetMessage);
            IAsyncResult asyncResult = delegateGetmessage.BeginInvoke(protocol, serviceKey, serviceItemIndex, null, null);
            return delegateGetmessage.EndInvoke(asyncResult);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="message">消息</param>
        /// <exception cref="NetMessageHasNullException">消息</exception>
        /// <exception cref="UdpListenerNotFoundException">udp监听器未找到</exception>
        public void Push(NetMessage message)
        {
            // This overload passes no endpoint, so UdpClient.Send needs the client to have been
            // connected to a default remote host beforehand, or it throws.
            if (_serverclient == null)
            {
                throw new UdpListenerNotFoundException();
            }

            if (message == null)
            {
                throw new NetMessageHasNullException();
            }
            byte[] sendData = NetHelper.GetNetMessageData(message);
            lock (_serverclient)
            {
                _serverclient.Send(sendData, sendData.Length);
            }
        }

        /// <summary>
        /// 获取或设置ttl
        /// </summary>
        public int Ttl
        {
            get { return _ttl; }
            set { _ttl = value; }
        }

        /// <summary>
        /// 获取或设置超时时间
        /// </summary>
        public int Timeout
        {
            // GetMessage reads this value as a number of polls, not as milliseconds.
            get { return _timeout; }
            set { _timeout = value; }
        }

        #endregion

        #endregion

        #region Private Method

        /// <summary>
        /// 网络消息移除时处理
        /// </summary>
        /// <param name="e">事件参数</param>
        private void NetMessageRemovedHandler(NetMessageRemovedEventArgs e)
        {
            if (NetMessageRemoved != null)
                NetMessageRemoved(this, e);
        }

        /// <summary>
        /// 获取网络消息
        /// </summary>
        /// <param name="protocol">协议</param>
        /// <param name="serviceKey">服务键</param>
        /// <param name="serviceItemIndex">服务子键</param>
        /// <returns>网络消息</returns>
        private NetMessage GetMessage(int protocol, int serviceKey, int serviceItemIndex)
        {
            // PopMessage takes the same lock again, which the monitor allows because it is the
            // same thread. Each wait releases the lock, so Add and other pops go on meanwhile.
            lock (_netMessageCollection)
            {
                int index = 0;
                // The loop makes Timeout + 1 attempts. For example, Timeout 10 gives 11 attempts
                // with a wait of up to 50 ms after each miss, so roughly 550 ms at most. A Timeout
                // below zero makes no attempt and returns null.
                while (index <= _timeout)
                {
                    NetMessage message = PopMessage(protocol, serviceKey, serviceItemIndex);

                    if (message == null)
                    {
                        ++index;
                        // The wait ends early if something pulses the list object; otherwise it
                        // lasts 50 ms.
                        Monitor.Wait(_netMessageCollection, 50);
                        continue;
                    }
                    else
                        return message;
                }
            }
            // Null means no matching message arrived within the allowed polls.
            return null;
        }

        #region Delegate Defination

        /// <summary>
        /// 获取网络消息
        /// </summary>
        /// <param name="protocol">协议</param>
        /// <param name="serviceKey">服务键</param>
        /// <param name="serviceItemIndex">服务子键</param>
        /// <returns>网络消息</returns>
        protected delegate NetMessage DelegateGetmessage(int protocol, int serviceKey, int serviceItemIndex);

        #endregion
        
        #endregion
    }
}
