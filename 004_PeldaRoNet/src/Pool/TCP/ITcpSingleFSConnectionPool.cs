using System.Net;
using System.Net.Sockets;

namespace PeldaRo.Net.Pool.TCP
{
    /// <summary>
    /// A pool holding one function server; Server, ServerID and FSEndPoint describe that single
    /// server, and ServerDisconnected reports its loss.
    /// </summary>
    public interface ITcpSingleFSConnectionPool<T> : IFSConnectionPool<T>
    {
        /// <summary>
        /// 服务器
        /// </summary>
        T Server { get; set; }

        /// <summary>
        /// 服务器ID
        /// </summary>
        int ServerID { get; set; }

        /// <summary>
        /// 服务器的端点
        /// </summary>
        IPEndPoint FSEndPoint { get; set; }

        /// <summary>
        /// 租借连接
        /// </summary>
        NetworkStream RentConnection();

        /// <summary>
        /// 服务器断开事件
        /// </summary>
        event EventArgs.DELEGATE_SERVER_DISCONNECTED ServerDisconnected;
    }
}
