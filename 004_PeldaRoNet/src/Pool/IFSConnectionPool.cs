using PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Pool
{
    /// <summary>
    /// 实现代码服务连接池接口，提供连接池基础接口方法
    /// </summary>
    public interface IFSConnectionPool<T> : IConnectionPool<T>
    {
        /// <summary>
        ///     设置连接状态
        /// </summary>
        /// <param name="state">状态</param>
        void SetConnectionObjectState(bool state);

        /// <summary>
        /// 重试连接超时事件
        /// </summary>
        event DELEGATE_RETRYTIMEOUT<T> RetryTimeout;
    }
}
