/*
 * Base contract for senders keyed by TKey: each one carries a settable debug logger and exposes
 * Initialize to prepare it and Dispose to release its resources.
 */
using PeldaRo.Basic;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;

namespace PeldaRo.Net.Sender
{
    public interface ISender<TKey> : IMetadata<TKey>
    {
        /// <summary>
        ///     获取或设置调试用的日志输出器
        /// </summary>
        IDebugLogger<IDebugLog> DebugLogger { get; set; }

        /// <summary>
        ///     初始化发送器
        /// </summary>
        void Initialize();

        /// <summary>
        ///     释放发送器的所有资源
        /// </summary>
        void Dispose();
    }
}
