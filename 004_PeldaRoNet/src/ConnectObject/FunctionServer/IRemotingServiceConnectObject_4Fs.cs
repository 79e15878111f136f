using System.Net.Sockets;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.ConnectObject.FunctionServer
{
    //功能服务器连接对象接口
    public interface IRemotingServiceConnectObject_4Fs : IFSConnectObject
    {
        //IP地址
        string IpAddress { get; }
        //端口
        int Port { get; }
        //调度服务器接口调度消息
        NetMessage DispatcherMessage(NetMessage message);
        //断开连接
        void Disconnect();
    }
}
