using System;
using PeldaRo.Basic.Enum;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     消息头接口
    /// </summary>
    public interface IMessageHeader : IContract, IDisposable
    {
        /// <summary>
        ///     获取自动添加消息标记标记
        /// </summary>
        bool AutoAppendHeaderFlag { get; }

        /// <summary>
        ///     获取或设置消息类型
        /// </summary>
        NetMessageFlagType MessageFlagType { get; set; }

        /// <summary>
        ///     消息体
        /// </summary>
        byte[] Body { get; set; }

        /// <summary>
        ///     获取消息分割符号
        /// </summary>
        byte[] Head { get; }

        /// <summary>
        ///     获取消息尾
        /// </summary>
        byte[] Tail { get; }

        /// <summary>
        ///     消息长度
        /// </summary>
        int Length { get; set; }

        /// <summary>
        ///     消息类型
        /// </summary>
        int MessageType { get; set; }

        /// <summary>
        ///     消息协议号
        /// </summary>
        int ProtocolKey { get; set; }

        /// <summary>
        ///     消息服务号
        /// </summary>
        int ServiceKey { get; set; }

        /// <summary>
        ///     获取或设置服务号指向的子项的索引值
        /// </summary>
        int ServiceItemIndex { get; set; }
    }
}
