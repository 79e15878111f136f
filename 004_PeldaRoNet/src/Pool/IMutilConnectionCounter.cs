using System.ComponentModel;
using PeldaRo.Net.EventArgs;

namespace PeldaRo.Net.Pool
{
    /// <summary>
    /// Counts connections across several servers and raises events when the pool fills, changes or
    /// empties.
    /// </summary>
    public interface IMutilConnectionCounter
    {
        /// <summary>
        ///     连接池中所有的连接数量
        /// </summary>
        [DefaultValue(1024)]
        int ConnectionTotalCount { get; set; }

        /// <summary>
        ///     Active状态的连接数量
        /// </summary>
        int ConnectionActiveCount { get; set; }

        /// <summary>
        ///     当前连接总数
        /// </summary>
        int ConnectionCount { get; set; }

        /// <summary>
        ///     连接数量满时触发
        /// </summary>
        event DELEGATE_CONNECTIONCOUNT_FULL ConnectionFull;

        /// <summary>
        ///     连接数量变化时
        /// </summary>
        event DELEGATE_CONNECTIONCOUNT_CHANAGE ConnectionCountChanaged;

        /// <summary>
        ///     当连接池为空时
        /// </summary>
        event DELEGATE_CONNECTIONPOOL_EMPTY ConnectionPoolEmpty;
    }
}
