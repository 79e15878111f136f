using PeldaRo.Net.Message;
using PeldaRo.Plugin;
using PeldaRo.Basic;

namespace PeldaRo.Net.Hook
{
    /// <summary>
    /// A message hook runs on outgoing messages before send and on arriving messages;
    /// CanCallNextHook decides whether the chain continues.
    /// </summary>
    public interface IMessageHook : IPlugin
    {
        /// <summary>
        ///     获取或设置是否可以调用下一个钩子，即向下传递
        /// </summary>
        bool CanCallNextHook { get; set; }
        /// <summary>
        ///     钩子执行
        /// </summary>
        /// <param name="message">消息</param>
        NetMessage HookBeforeSendMessage(NetMessage message);
        /// <summary>
        ///     钩子执行
        /// </summary>
        /// <param name="message">消息</param>
        NetMessage HookArriveMessage(NetMessage message);
    }
}
