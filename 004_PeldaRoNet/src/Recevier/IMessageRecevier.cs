using System;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Hook;
using PeldaRo.Net.Listener;
using PeldaRo.Net.Parser;
using PeldaRo.Net.Processor;
using PeldaRo.Net.Spy;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     消息接收器接口
    /// </summary>
    public interface IMessageRecevier<TKeyType, TMessage> : IListener<TKeyType>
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
        ///     获取或设置数据解析器
        /// </summary>
        IParser<int, IDataProcessor<TMessage>, TMessage> Parser { get; set; }

        /// <summary>
        ///     获取或设置缓冲池
        /// </summary>
        IBufferPool BufferPool { get; set; }

        /// <summary>
        ///     新消息到达事件
        /// </summary>
        event DELEGATE_GETRECEVIEMESSAGE<TKeyType> NewMessageArrive;

        /// <summary>
        ///     接收器断开事件
        /// </summary>
        event EventHandler<RecevierDisconnectedEventArgs> Disconnected;
    }
}
