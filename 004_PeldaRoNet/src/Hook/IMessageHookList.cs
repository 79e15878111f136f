using System.Net.Sockets;
using PeldaRo.Net.Message;
using PeldaRo.Plugin;

namespace PeldaRo.Net.Hook
{
    /// <summary>
    ///     消息钩子管理器接口
    /// </summary>
    public interface IMessageHookList<TMessageHooking> : IPluginManagement<TMessageHooking> where TMessageHooking : IMessageHook
    {
        /// <summary>
        ///     调度钩子进行工作
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>NetMessage</returns>
        NetMessage DispatcherMessgae(NetMessage message);
    }
}
