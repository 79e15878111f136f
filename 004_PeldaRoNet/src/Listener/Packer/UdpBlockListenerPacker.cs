using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Recevier;
using PeldaRo.Net.Spy;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Buffer;
using System.Collections.Generic;

namespace PeldaRo.Net.Listener.Packer
{
    /// <summary>
    /// 阻塞的UDP监听器
    /// </summary>
    public abstract class UdpBlockListenerPacker<TMessage> : IListenerPacker, IPortListener
    {
        protected BasicUdpListener _udpListener;

        protected IUdpContextKey _contextKey;
        private IContextKeyManager<IUdpContextKey, int> _manager;

        public delegate void GetMessage(TMessage message, string contextKey);

        public GetMessage GetMessageHandler;

        private IMessageHookList<IMessageHook> _hooklist;
        public IMessageHookList<IMessageHook> HookList
        {
            get
            {
                return _hooklist;
            }
            set
            {
                _hooklist = value;
            }
        }

        private IMessageSpyManager<IMessageSpy> _spymanager;
        public IMessageSpyManager<IMessageSpy> SpyManager
        {
            get
            {
                return _spymanager;
            }
            set
            {
                _spymanager = value;
            }
        }

        private int _port;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="getMessage"></param>
        /// <param name="manager"></param>
        /// <param name="port"></param>
        public UdpBlockListenerPacker(GetMessage getMessage, IContextKeyManager<IUdpContextKey, int> manager, int port)
        {
            if (getMessage == null)
                throw new System.Exception("请设置返回函数 !");
            GetMessageHandler = getMessage;

            if (manager == null)
                throw new System.Exception("上下文管理器不能为空 !");
            _manager = manager;

            // Valid ports are 1 through 65535. Port 0 is rejected.
            if (port <= 0 || port > IPEndPoint.MaxPort)
                throw new ListenPortUnCorrectException();
            _port = port;

            _udpListener = new BasicUdpListener(port);
        }

        /// <summary>
        /// 监听器开始监听
        /// </summary>
        public void Start()
        {
            if (_udpListener != null)
            {
                // The handler is attached before Start so the started event cannot fire without
                // it. It is detached first, so a repeated Start keeps one subscription.
                _udpListener.ListenerStarted -= new DELEGATE_UDPLISTENER_STARTED(UDPListenerListenerStarted);
                _udpListener.ListenerStarted += new DELEGATE_UDPLISTENER_STARTED(UDPListenerListenerStarted);
                _udpListener.Start();
            }
        }

        /// <summary>
        /// 当监听器开始监听后激活
        /// </summary>
        /// <param name="e"></param>
        void UDPListenerListenerStarted(object sender, EventArgs.UdpListenerStartedEventArgs e)
        {
            // ConnectNotify runs before the context key exists, so an override must not depend on
            // _contextKey.
            this.ConnectNotify(e.Client);
            // Only one context key is held. Each started event replaces it, and Send and
            // ContextKeyGetData then use the newest one.
            _contextKey = new BasicUdpContextKey(e.Client);
            _contextKey.GetData += new DELEGATE_GETCONTEXTKEYDATA(ContextKeyGetData);
            // The key is registered with the manager only after its data handler is attached, so
            // data reaching the manager's key is already routed here.
            _manager.Add(_contextKey);
        }

        /// <summary>
        /// 上下文key获取到数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextKeyGetData(object sender, GetContextKeyDataEventArgs e)
        {
            // Parsing uses the buffer pool of the key that raised the data, so partial data can
            // carry over between calls if the parser keeps it there.
            var contextKey = (IUdpContextKey)sender;
            List<TMessage> messageList = ParserMessage(e.Data, contextKey.BufferPool);
            // A null or empty result dispatches nothing.
            if (messageList != null && messageList.Count > 0)
            {
                // Every parsed message is passed to the callback together with the string form of
                // that key.
                foreach (TMessage message in messageList)
                    GetMessageHandler(message, contextKey.Key.ToString());
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual bool Send(NetMessage message)
        {
            // A null message throws instead of returning false, unlike the other failures below.
            if (message == null)
                throw new SendMessageHasNullException();

            try
            {
                // Before the listener has started there is no key, so Send returns false.
                if (_contextKey != null)
                {
                    var data = NetHelper.GetNetMessageData(message);
                    if (data != null && data.Length > 0)
                        return _contextKey.Client.Send(data, data.Length) > 0;
                }
                return false;
            }
            catch (System.Exception)
            {//发送出错
                return false;
            }
        }

        /// <summary>
        /// 监听
        /// </summary>
        [Obsolete("该方法已经过期。", true)]
        public void Listen()
        {

        }
        /// <summary>
        /// 停止监听
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_udpListener != null)
                    _udpListener.Stop();
            }
            catch (System.Exception e)
            {
                Debug.WriteLine("关闭监听包装器端口出现异常：" + e.Message);
                // The exception is logged and then rethrown, so callers of Stop still see the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// 调试日志记录器
        /// </summary>
        private IDebugLogger<IDebugLog> _debugLogger;
        public IDebugLogger<IDebugLog> DebugLogger
        {
            get
            {
                return _debugLogger;
            }
            set
            {
                _debugLogger = value;
            }
        }

        /// <summary>
        /// state
        /// </summary>
        private bool _state;
        [Obsolete("该字段已经过期。", true)]
        public bool State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
        /// <summary>
        /// key
        /// 需要实现兼容，在之前的架构中名字为State,改成Key
        /// 主要是用与监听器逻辑通道管理器，判断新Socket来时，将其加入哪一个通道
        /// </summary>
        private int _key;
        /// <summary>
        /// Used by the listener channel manager to choose which channel a new socket joins.
        /// </summary>
        public int Key 
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// 发送端口
        /// </summary>
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        /// <summary>
        /// 解析消息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bufferPool"></param>
        /// <returns></returns>
        protected abstract List<TMessage> ParserMessage(byte[] data, IBufferPool bufferPool);

        /// <summary>
        /// 当有新连接时
        /// </summary>
        /// <param name="stream"></param>
        protected abstract void ConnectNotify(UdpClient stream);
    }
}
