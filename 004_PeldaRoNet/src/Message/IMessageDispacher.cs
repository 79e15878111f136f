using PeldaRo.Net.Hook;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Net.Deal;
using PeldaRo.Net.Spy;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     消息放行器接口
    /// </summary>
    public interface IMessageDispacher<TDealering, TMessageHooking, TMessageSpying>
        where TDealering : IDealer
        where TMessageHooking : IMessageHook
        where TMessageSpying : IMessageSpy
    {
        /// <summary>
        ///     获取或设置消息间谍管理器
        /// </summary>
        IMessageSpyManager<TMessageSpying> SpyManager { get; set; }

        /// <summary>
        ///     获取或设置钩子管理器
        /// </summary>
        IMessageHookList<TMessageHooking> HookList { get; set; }

        /// <summary>
        ///     获取裸派发器
        /// </summary>
        INakeDispatcher<TDealering> NakeDispatcher { get; }

        /// <summary>
        ///     移交消息
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>NetMessage</returns>
        NetMessage DispatcherMessage(NetMessage message);
    }
}
