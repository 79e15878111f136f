using System.Net.Sockets;
using EventArgs = PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Listener
{
    //高速TCP/IP监听器
    public interface ITcpIocpListener<TListenerInfo> : IPortListener where TListenerInfo : IPortListenerInfomation
    {
        //原始监听器
        XSocket Listener { get; }

        //信息
        TListenerInfo ListenerInfomation { get; set; }

        //开始监听
        void GetPedding();

        //新用户连接
        event EventArgs.DELEGATE_IOCP_PORTLISTENER_CONNECTED<TListenerInfo> Connected;
    }
}
