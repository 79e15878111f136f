using System;
using PeldaRo.Basic.Enum;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     及时消息头接口
    /// </summary>
    public interface IIstantMessageHeader : IMessageHeader, IContract, IDisposable, IExercisableState
    {
        /// <summary>
        ///     获取或设置即时消息传输类型
        /// </summary>
        MessageTransferType TransferType { get; set; }

        /// <summary>
        ///     获取或设置是否通过P2P通道传输
        /// </summary>
        bool TransByP2PChannel { get; set; }

        /// <summary>
        ///     获取专属ID
        /// </summary>
        int ExclusiveId { get; }

        /// <summary>
        ///     Session长度
        /// </summary>
        int SessionLength { get; set; }

        /// <summary>
        ///     SessionKey
        /// </summary>
        string Session { get; set; }

        /// <summary>
        ///     获取或设置操作结果
        /// </summary>
        int Result { get; set; }
        
        /// <summary>
        ///     获取或设置目的用户ID
        /// </summary>
        string DestUserID { get; set; }

        /// <summary>
        ///     获取或设置用户ID
        /// </summary>
        string UserID { get; set; }

        /// <summary>
        ///     获取或设置Session版本号
        /// </summary>
        int VersionId { get; set; }
    }
}
