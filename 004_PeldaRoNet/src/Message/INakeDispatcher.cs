using PeldaRo.Net.Deal;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     裸派发器接口
    /// </summary>
    public interface INakeDispatcher<TDealering> where TDealering : IDealer
    {
        /// <summary>
        ///     获取或设置消息派发器
        /// </summary>
        IDealerFactory<TDealering> DealerFactory { get; set; }

        /// <summary>
        ///     发派消息
        /// </summary>
        /// <param name="message">消息</param>
        NetMessage DispatchMessage(NetMessage message);
    }
}
