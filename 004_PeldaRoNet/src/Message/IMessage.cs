using System;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     消息接口
    /// </summary>
    public interface IMessage : IDisposable
    {
        /// <summary>
        ///     只读属性，如果支持消息ack与zip等外拓属性则返回true
        /// </summary>
        bool SupportExercisable { get; } 

        /// <summary>
        ///     只读属性，如果为第三方消息，则返回true
        /// </summary>
        bool IsThirdParty { get; }

        /// <summary>
        ///     消息头
        /// </summary>
        IMessageHeader Header { get; set; }

        /// <summary>
        ///     消息体
        /// </summary>
        byte[] Body { get; set; }
    }
}
