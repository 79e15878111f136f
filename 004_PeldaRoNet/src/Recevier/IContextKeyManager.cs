using System.Collections.Generic;
using PeldaRo.Basic;
using PeldaRo.Basic.Collection;
using PeldaRo.Net.Checker;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Hook;
using PeldaRo.Logger.LogObject;
using PeldaRo.Logger;
using PeldaRo.Net.Observer;
using PeldaRo.Net.Spy;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     上下文键管理器接口
    /// </summary>
    public interface IContextKeyManager<TContextKey, TKeyType> : ICollection<TContextKey, TKeyType>, IObservable<IObserver>
        where TContextKey : IContextKey<TKeyType>
    {
        /// <summary>
        ///     获取或设置消息监控器
        /// </summary>
        IMessageSpyManager<IMessageSpy> SpyManager { get; set; } 

        /// <summary>
        ///     获取或设置消息钩子列表器
        /// </summary>
        IMessageHookList<IMessageHook> HookList { get; set; }

        /// <summary>
        ///     获取客户端连接数量
        /// </summary>
        int ConnectionCount { get; }

        /// <summary>
        ///     获取或设置上下文检测任务
        /// </summary>
        IContextKeyTimeoutTaskChecker<TContextKey, TKeyType> Checker { get; set; }

        /// <summary>
        ///     上下文键断开连接
        /// </summary>
        event DELEGATE_CONTEXT_DISCONNECTED<TContextKey, TKeyType> ContextDisconnected;

        /// <summary>
        ///     清除
        /// </summary>
        void Clear();

        /// <summary>
        ///     获取所有的上下文键
        /// </summary>
        IEnumerable<TContextKey> GetContextKeys();
    }
}
