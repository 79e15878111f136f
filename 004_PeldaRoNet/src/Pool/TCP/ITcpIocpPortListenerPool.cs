using PeldaRo.Basic.Collection;
using PeldaRo.Net.Checker;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Listener;

namespace PeldaRo.Net.Pool.TCP
{
    /// <summary>
    /// TCP端口侦听器池接口
    /// </summary>
    public interface ITcpIocpPortListenerPool<TListener, TKeyType, TListenerInfo> : IPool<TListener, TKeyType>
        where TListenerInfo : IPortListenerInfomation
    {
        /// <summary>
        /// 监听器断开事件
        /// </summary>
        event DELEGATE_IOCP_PORTLISTENER_DISCONNECTED<TListener> ListenerDisconnected;

        /// <summary>
        ///     检测器
        /// </summary>
        IIocpPortListenerTaskChecker<int, TListener> Checker { get; set; }

        /// <summary>
        /// 新用户连接事件
        /// </summary>
        event DELEGATE_IOCP_PORTLISTENER_CONNECTED<TListenerInfo> Connected;
    }
}
