using PeldaRo.Net.ConnectObject;

namespace PeldaRo.Net.Pool.UDP
{
    //连接池接口
    public interface IUdpConnectionPool<T> : IConnectionPool<T>, IMutilConnectionCounter
    {
        //租借客户端
        IUdpConnectObject RentConnection(string connectId);
    }
}
