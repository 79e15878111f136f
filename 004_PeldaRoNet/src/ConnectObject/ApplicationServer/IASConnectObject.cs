using System;
using PeldaRo.PerformanceProvider;

namespace PeldaRo.Net.ConnectObject.ApplicationServer
{
    //通讯派发服务器连接对象基本接口
    public interface IASConnectObject : IConnectObject
    {
        //跟踪器
        IPerformanceProvider Performance { get; set; }
        //最后一次命中心跳时间
        DateTime LastHreatTime { get; set; }
        //心跳报警次数
        int HreatAlertCount { get; set; }
        //服务器ID
        int ServerID { get; set; }
        //初始化连接对象
        void Initialize();

    }
}
