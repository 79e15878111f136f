using PeldaRo.Net.Checker;
using PeldaRo.Net.ConnectObject.FunctionServer;
using PeldaRo.Net.Scheduler;

namespace PeldaRo.Net.Pool
{
    //功能服务连接池接口
    public interface IRemotingServiceConnectionPool<T> : IFSConnectionPool<T>, IMutilConnectionCounter, IServerPerformanceScheduler<T>
        where T : IRemotingServiceConnectObject_4Fs
    {
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        void Disconnect(int protocolKey);
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        /// <param name="serviceKey">服务号</param>
        void Disconnect(int protocolKey, int serviceKey);
        /// <summary>
        /// 根据ID获取功能服务
        /// </summary>
        /// <param name="serverID">功能服务ID</param>
        /// <returns></returns>
        T GetRemotingServer(int serverID);
        /// <summary>
        /// 检测器
        /// </summary>
        IFsTimeoutTaskChecker<T> Checker { get; set; }
    }
}
