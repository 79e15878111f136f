using PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Pool
{
    /// <summary>
    ///     连接池接口，提供连接池基础接口方法
    /// </summary>
    public interface IConnectionPool<T> : IPool<T, string>
    {
        /// <summary>
        ///     初始化
        /// </summary>
        void Initialize();

        /// <summary>
        ///     释放连接池中所有的连接对象
        /// </summary>
        void DisposeAllConnection();
    }
}
