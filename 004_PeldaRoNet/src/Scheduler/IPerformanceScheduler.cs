using PeldaRo.Net.ConnectObject;
using PeldaRo.PerformanceProvider;

namespace PeldaRo.Net.Scheduler
{
    //执行顺序调度器接口基础接口
    public interface IPerformanceScheduler<T>
    {
        //获取系统性能最好的服务器
        T GetPredominantServer();

        //获取服务器的跟踪器
        IPerformanceProvider GetPerformance(int id);
    }

    //服务器性能调度器基础接口
    public interface IServerPerformanceScheduler<T> : IPerformanceScheduler<T> where T : IConnectObject
    {
        //获取支持指定协议的性能最好的服务器对象
        T GetPredominantServer(int protocolKey);

        //获取支持指定协议与服务的性能最好的服务器对象
        T GetPredominantServer(int protocolKey, int serviceKey);
    }
}
