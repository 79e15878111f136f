using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;

namespace PeldaRo.Net.Helper
{
    /// <summary>
    ///     消息辅助者接口
    /// </summary>
    public interface IMessageHelper
    {
        /// <summary>
        ///     获取或设置消息头
        /// </summary>
        string MessageHeaderFlag { get; set; }

        /// <summary>
        ///     获取或设置消息头长度
        /// </summary>
        int MessageHeaderFlagLength { get; set; }

        /// <summary>
        ///     设置或获取消息头长度
        /// </summary>
        int MessageHeaderLength { get; set; }

        /// <summary>
        ///     获取或设置消息尾
        /// </summary>
        string MessageHeaderEndFlag { get; set; }

        /// <summary>
        ///     获取或设置调试用的日志输出器
        /// </summary>
        IDebugLogger<IDebugLog> DebugLogger { get; set; }
    }
}
