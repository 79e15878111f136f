/*
 * Int-keyed pool of receivers that can build a receiver from a NetworkStream and dispose of every
 * receiver it holds.
 */
using System.Net.Sockets;

namespace PeldaRo.Net.Pool
{
    /// <summary>
    /// 消息接收器集合池接口
    /// </summary>
    public interface IMessageRecevierPool<T> : IPool<T, int>
    {
        void DisposeAllMssageRecevier();

        /// <summary>
        /// 创建接收器
        /// </summary>
        T CreateRecevier(NetworkStream userNetworkStream);
    }
}
