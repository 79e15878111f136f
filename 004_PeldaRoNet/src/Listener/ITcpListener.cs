using System;
using System.Net.Sockets;
using EventArgs = PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Listener
{
    /// <summary>
    ///     Tcp端口监听器接口
    /// </summary>
    public interface ITcpListener : IPortListener
    {
        /// <summary>
        /// 获取原始监听器
        /// </summary>
        XSocket Listener { get; }

        /// <summary>
        /// 用户连接
        /// </summary>
        event EventArgs.DELEGATE_USERCONNECTED UserConnected;
    }
}
