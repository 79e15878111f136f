using System.Collections;
using PeldaRo.Net.Message;
using PeldaRo.Plugin;
using PeldaRo.Basic;

namespace PeldaRo.Net.Deal
{
    /// <summary>
    ///     消息处理器接口
    /// </summary>
    public interface IDealer : IPlugin, IMetadata<int>
    {
        /// <summary>
        ///     获取消息处理器支持的协议
        /// </summary>
        int Protocol { get; }
        /// <summary>
        ///     获取或设置消息处理器所支持的服务
        /// </summary>
        ArrayList Services { get; set; }
        /// <summary>
        ///     处理消息
        /// </summary>
        /// <param name="message">消息</param>
        NetMessage DealMessage(NetMessage message);
    }
}
