using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;

namespace PeldaRo.Net.Helper
{
    /// <summary>
    ///     消息辅助者接口
    /// </summary>
    public interface ITcpMessageHelper : IMessageHelper
    {
        /// <summary>
        ///     获取或设置接收缓存大小
        /// </summary>
        int ReadBufferSize { get; set; }
    }
}
