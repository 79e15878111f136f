/*
 * Wraps a TCP socket that is bound to its endpoint as soon as the object is built. Start puts the
 * socket into listening and records a key, and Stop closes the socket and drops it. GetPedding
 * blocks on Accept, gives the new connection keep-alive settings and raises Connected with the
 * accepted socket and ListenerInfomation. Derived listeners reuse the protected socket field and
 * ConnectedHandler to accept connections in their own way.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Helper;

namespace PeldaRo.Net.Listener
{
    /// <summary>
    /// 表示一个Iocp监听器的基本类
    /// </summary>
    public class BasicTcpIocpListener<TListenerInfo> : ITcpIocpListener<TListenerInfo>
        where TListenerInfo : IPortListenerInfomation
    {
        #region Members

        /// <summary>
        /// 监听器
        /// </summary>
        protected XSocket _listener;

        /// <summary>
        /// 监听器信息
        /// </summary>
        private TListenerInfo _listenerinfomation;

        /// <summary>
        /// 监听端口
        /// </summary>
        private int _port;

        /// <summary>
        /// 日志输出器
        /// </summary>
        private IDebugLogger<IDebugLog> _debuglogger;

        /// <summary>
        /// 状态
        /// </summary>
        private bool _state;

        /// <summary>
        /// 键值
        /// </summary>
        private int _key;

        #endregion

        #region Event

        /// <summary>
        /// 当出现新的连接时被激发
        /// </summary>
        public event DELEGATE_IOCP_PORTLISTENER_CONNECTED<TListenerInfo> Connected;

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化一个基本Iocp监听器对象
        /// </summary>
        /// <param name="port">监听端口</param>
        public BasicTcpIocpListener(int port) : this(new IPEndPoint(IPAddress.Any, port))
        {
        }

        /// <summary>
        /// 初始化一个基本Iocp监听器
        /// </summary>
        /// <param name="ipAddress">监听IP</param>
        /// <param name="port">监听端口</param>
        public BasicTcpIocpListener(string ipAddress, int port) : this(new IPEndPoint(IPAddress.Parse(ipAddress), port))
        {
        }

        /// <summary>
        /// 初始化一个基本Iocp监听器
        /// </summary>
        /// <param name="endPoint">监听端口</param>
        public BasicTcpIocpListener(IPEndPoint endPoint)
        {
            // The address family is InterNetwork, so the endpoint must be an IPv4 address.
            _listener = new XSocket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _listener.IOControl(IOControlCode.KeepAliveValues, NetHelper.KeepAliveValue, null);
            // Binding happens in the constructor, so a port already in use throws here rather than
            // in Start.
            _listener.Bind(endPoint);
        }

        #endregion

        #region Properties

        /// <summary>
        /// 获取监听器
        /// </summary>
        public XSocket Listener
        {
            get { return _listener; }
        }

        /// <summary>
        /// 获取或设置监听器信息
        /// </summary>
        public TListenerInfo ListenerInfomation
        {
            get { return _listenerinfomation; }
            set { _listenerinfomation = value; }
        }

        /// <summary>
        /// 获取或设置监听端口
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// 获取或设置日志输出器
        /// </summary>
        public IDebugLogger<IDebugLog> DebugLogger
        {
            get { return _debuglogger; }
            set { _debuglogger = value; }
        }

        /// <summary>
        /// 获取或设置状态
        /// </summary>
        public bool State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// 获取或设置键值
        /// </summary>
        public int Key
        {
            get { return _key; }
            set { _key = value; }
        }

        #endregion

        #region IPortListener 成员

        /// <summary>
        /// 提取挂起的步（非阻塞模式）
        /// </summary>
        public virtual void GetPedding()
        {
            Socket client = null;
            try
            {
                // Accept blocks the calling thread until a client connects.
                client = _listener.Accept();
                // Accepted sockets get the same keep-alive values that were set on the listening
                // socket.
                client.IOControl(IOControlCode.KeepAliveValues, NetHelper.KeepAliveValue, null);
                ConnectedHandler(new IocpPortListenerConnectedEventArgs<TListenerInfo>(client, this.ListenerInfomation));
            }
            catch (System.Exception e)
            {
                Debug.WriteLine("提取挂起的新连接时出现错误 ：" + e.Message);
                // A socket is closed only if Accept succeeded and a later step failed, including
                // an exception thrown by a Connected handler. A failed Accept is logged and
                // swallowed, and nothing is returned to the caller.
                if (client != null)
                {
                    client.Close();
                }
            }
        }

        /// <summary>
        /// 监听
        /// </summary>
        public void Listen()
        {
        }

        /// <summary>
        /// 开始监听器
        /// </summary>
        public virtual void Start()
        {
            if (!_state)
            {
                _state = true;
                if (_listener != null)
                {
                    // Listen is called only on the first Start; repeated calls while State is true
                    // do nothing.
                    _listener.Listen(0);
                    // The key is the hash code of the socket object, taken each time listening
                    // begins.
                    _key = _listener.GetHashCode();
                }
            }
        }

        /// <summary>
        /// 停止监听器
        /// </summary>
        public virtual void Stop()
        {
            if (_state)
            {
                _state = false;
                if (_listener != null)
                {
                    // Close(5) gives queued data up to five seconds to be sent. Clearing the field
                    // means that a later Start sets State to true but has no socket to listen on.
                    _listener.Close(5);
                    _listener = null;
                }
            }
        }

        #endregion

        #region Protect Method

        /// <summary>
        /// 新连接处理程序
        /// </summary>
        /// <param name="e">事件参数</param>
        protected void ConnectedHandler(IocpPortListenerConnectedEventArgs<TListenerInfo> e)
        {
            // Handlers run synchronously on the accepting thread, before GetPedding returns.
            if (Connected != null)
                Connected(this, e);
        }

        #endregion
    }

}
