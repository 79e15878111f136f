using System.Net.Sockets;
using PeldaRo.Net.Scheduler;

namespace PeldaRo.Net.ConnectObject.ApplicationServer
{
    //功能服务器连接对象接口
    public interface IRemotingServiceConnectObject_4As : IASConnectObject
    {
        //功能服务的调度者
        IApplicationServerScheduler<IRemotingServiceConnectObject_4As> ServerScheduler { get; set; }
        //IP地址
        string IpAddress { get; }
        //端口
        int Port { get; }
        //断开连接
        void Disconnect();
    }
}
