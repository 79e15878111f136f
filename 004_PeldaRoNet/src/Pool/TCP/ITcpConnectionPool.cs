using System.Net.Sockets;

namespace PeldaRo.Net.Pool.TCP
{
    /// <summary>
    ///     TCP连接池
    /// </summary>
    public interface ITcpConnectionPool<T> : IConnectionPool<T>, IMutilConnectionCounter
    {
        /// <summary>
        ///     租借一个网络连接
        /// </summary>
        /// <param name="connectId">连接对象编号，该编号用于注册分配的连接对象，用于定位当前使用的连接对象</param>
        NetworkStream RentConnection(string connectId);

        /// <summary>
        ///     移除一个后端应用程序连接对象
        /// </summary>
        /// <param name="connectId">连接编号</param>
        bool Remove(int connectId);
    }
}
