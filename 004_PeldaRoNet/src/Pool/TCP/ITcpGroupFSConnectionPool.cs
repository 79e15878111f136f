using System.Net.Sockets;
using PeldaRo.Net.Checker;
using PeldaRo.Net.ConnectObject.FunctionServer;

namespace PeldaRo.Net.Pool.TCP
{
    /// <summary>
    ///     实现代码服务器连接池接口
    /// </summary>
    public interface ITcpGroupFSConnectionPool<T> : IFSConnectionPool<T>, IMutilConnectionCounter
    {
        /// <summary>
        ///     依据协议号获取一个连接对象的输入输出流
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        NetworkStream RentConnection(int protocolKey);
        /// <summary>
        ///     租借一个网络连接
        /// </summary>
        /// <param name="connectID">连接对象编号，该编号用于注册分配的连接对象，用于定位当前使用的连接对象</param>
        NetworkStream RentConnection(string connectID);
        /// <summary>
        ///     依据协议号和服务号获取一个连接对象的输入输出流
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        /// <param name="serviceKey">服务号</param>
        NetworkStream RentConnection(int protocolKey, int serviceKey);
        /// <summary>
        ///     设置连接状态
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        /// <param name="state">状态</param>
        void SetConnectionObjectState(int protocolKey, bool state);
        /// <summary>
        ///     设置连接状态
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        /// <param name="serviceKey">服务号</param>
        /// <param name="state">状态</param>
        void SetConnectionObjectState(int protocolKey, int serviceKey, bool state);
        /// <summary>
        ///     依据协议号重连功能服务器
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        void ReConnect(int protocolKey);
        /// <summary>
        ///     依据协议号和服务号重连功能服务器
        /// </summary>
        /// <param name="protocolKey">协议号</param>
        /// <param name="serviceKey">服务号</param>
        void ReConnect(int protocolKey, int serviceKey);
        /// <summary>
        ///     检测器
        /// </summary>
        IFsTimeoutTaskChecker<T> Checker { get; set; }
    }
}
