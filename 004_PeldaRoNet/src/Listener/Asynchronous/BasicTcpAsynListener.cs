using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Helper;

namespace PeldaRo.Net.Listener.Asynchronous
{
    /// <summary>
    /// 表示一个基本异步TCP监听器
    /// </summary>
    public class BasicTcpAsynListener<TListenerInfo> : BasicTcpIocpListener<TListenerInfo>
        where TListenerInfo : IPortListenerInfomation
    {
        #region Constructor

        /// <summary>
        /// 初始化一个基本TCP异步监听器对象
        /// </summary>
        /// <param name="port">监听端口</param>
        public BasicTcpAsynListener(int port) : base(port)
        {}

        /// <summary>
        /// 初始化一个基本异步连接监听器
        /// </summary>
        /// <param name="ipAddress">监听ip</param>
        /// <param name="port">监听端口</param>
        public BasicTcpAsynListener(string ipAddress, int port) : base(ipAddress, port)
        {}

        /// <summary>
        /// 初始化一个基本异步连接监听器
        /// </summary>
        /// <param name="endPoint">监听端口</param>
        public BasicTcpAsynListener(IPEndPoint endPoint) : base(endPoint)
        {
        }

        #endregion

        #region Overrid
        
        /// <summary>
        /// 开始监听器
        /// </summary>
        public override void Start()
        {
            // base.Start must run first: BeginAccept on a socket that is not yet listening throws,
            // and that throw would make GetPedding stop the listener.
            base.Start();
            //开始监听
            GetPedding();
        }

        /// <summary>
        /// 提取挂起的步（非阻塞模式）
        /// </summary>
        public override void GetPedding()
        {
            if (_listener != null)
            {
                try
                {
                    // The socket itself is passed as state, so the callback keeps working with it
                    // even after Stop sets _listener to null.
                    _listener.BeginAccept(new AsyncCallback(CallbackAccept), _listener);
                }
                catch (System.Exception)
                {
                    Stop();
                }
            }
        }

        #endregion

        #region Protect Method

        /// <summary>
        /// 回调处理异步连接
        /// </summary>
        /// <param name="result">异步结果</param>
        protected virtual void CallbackAccept(System.IAsyncResult result)
        {
            // This is the socket captured when BeginAccept was issued, not the current _listener
            // field.
            Socket server = (Socket)result.AsyncState;
            Socket serviceClient = null;
            try
            {
                try
                {
                    //摘要已到达的连接请求
                    serviceClient = server.EndAccept(result);
                    //设置Keep alive
                    serviceClient.IOControl(IOControlCode.KeepAliveValues, NetHelper.KeepAliveValue, null);
                    //连接回调
                    ConnectedHandler(new IocpPortListenerConnectedEventArgs<TListenerInfo>(serviceClient, base.ListenerInfomation));
                }
                catch (System.Exception e)
                {
                    // A failure in setting keep-alive or in a Connected handler closes just this
                    // connection; one in EndAccept stops the whole listener. An EndAccept that
                    // fails after an outside Stop lands here too, and the repeated Stop does
                    // nothing.
                    Debug.WriteLine("[Asyn] 回调新连接时出现异常 ： " + e.Message);
                    if (serviceClient != null)
                    {
                        serviceClient.Close();
                        return;
                    }
                    Stop();
                    return;
                }
            }
            finally
            {
                try
                {
                    // This runs even after the return above. On a closed socket BeginAccept throws
                    // ObjectDisposedException, which ends the accept chain.
                    if (server != null)
                    {
                        //继续异步监听
                        server.BeginAccept(new AsyncCallback(CallbackAccept), server);
                    }
                }
                catch (System.ObjectDisposedException e)
                {
                    Debug.WriteLine("[Asyn] 继续开始异步监听时出现异常： " + e.Message);
                }
            }
        }

        #endregion
    }
}
