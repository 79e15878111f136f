using PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Pool
{
    /// <summary>
    ///     通讯派发服务器的连接池
    /// </summary>
    public interface IGroupASConnectionPool<T> : IConnectionPool<T>, IMutilConnectionCounter
    {
        /// <summary>
        ///     设置连接状态
        /// </summary>
        /// <param name="serverID">服务器ID</param>
        /// <param name="state">状态</param>
        void SetConnectionObjectState(int serverID, bool state);

        /// <summary>
        ///     获取通讯派发服务器
        /// </summary>
        /// <param name="serverID">服务器ID</param>
        T GetApplicationServerById(int serverID);

        /// <summary>
        ///     重试连接超时事件
        /// </summary>
        event DELEGATE_RETRYTIMEOUT<T> RetryTimeout;

        /// <summary>
        ///     索引器
        /// </summary>
        /// <param name="indexer">索引值</param>
        T this[int indexer] { get; set; }
    }
}
