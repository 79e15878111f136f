using System;
using System.Collections;
using System.Net.Sockets;
using PeldaRo.PerformanceProvider;

namespace PeldaRo.Net.ConnectObject.FunctionServer
{
    //实现代码服务器连接对象接口
    public interface IFSConnectObject : IConnectObject
    {
        //跟踪器
        IPerformanceProvider Performance { get; set; }
        //最后一次命中心跳时间
        DateTime LastHreatTime { get; set; }
        //心跳报警次数
        int HreatAlertCount { get; set; }
        //服务器ID
        int ServerID { get; set; }
        //可支持的协议
        ArrayList SupportProtocol { get; set; }
        //可支持的服务
        ArrayList SupportService { get; set; }
        //初始化连接对象
        void Initialize();
    }
}
