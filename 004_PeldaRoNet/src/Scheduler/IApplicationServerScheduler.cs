/*
 * Holds a settable performance scheduler over the same connect objects that themselves reference
 * this scheduler.
 */
using PeldaRo.Net.ConnectObject.ApplicationServer;

namespace PeldaRo.Net.Scheduler
{
    //通讯派发服务器调度器接口
    public interface IApplicationServerScheduler<T> where T : IRemotingServiceConnectObject_4As
    {
        IServerPerformanceScheduler<T> ServerScheduler { get; set; }
    }
}
