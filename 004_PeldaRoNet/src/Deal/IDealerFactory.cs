using PeldaRo.Plugin;

namespace PeldaRo.Net.Deal
{
    /// <summary>
    ///     消息派发器接口
    /// </summary>
    public interface IDealerFactory<TDealering> : IPluginManagement<TDealering> where TDealering : IDealer
    {
        /// <summary>
        ///     建立消息派发器
        /// </summary>
        /// <param name="protocol">协议号</param>
        TDealering CreateDealer(int protocol);
        /// <summary>
        ///     建立消息处理器
        /// </summary>
        /// <param name="protocol">协议号</param>
        /// <param name="serviceKey">服务号</param>
        TDealering CreateDealer(int protocol, int serviceKey);
    }
}
