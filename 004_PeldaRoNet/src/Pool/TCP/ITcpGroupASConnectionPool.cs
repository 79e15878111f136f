/*
 * Rents a NetworkStream from a group pool by server ID, by protocol key, or by protocol and
 * service key.
 */
using System.Net.Sockets;
using PeldaRo.Net.ConnectObject.ApplicationServer;

namespace PeldaRo.Net.Pool.TCP
{
    //连接组通讯派发服务接口
    public interface ITcpGroupASConnectionPool<T> : IGroupASConnectionPool<T>
    {
        /// <summary>
        /// An int argument binds to the protocolKey overload below, not to this one.
        /// </summary>
        NetworkStream RentConnection(string serverID);
        NetworkStream RentConnection(int protocolKey);
        NetworkStream RentConnection(int protocolKey, int serviceKey);
    }
}
