using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Observer
{
    /// <summary>
    ///     观察者接口
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        ///     获取或设置观察者规则
        /// </summary>
        IObserverRule Rule { get; set; }

        /// <summary>
        ///     就派消息
        /// </summary>
        /// <param name="message">消息</param>
        void Notify(NetMessage message);

        /// <summary>
        ///     通知某消息到位事件
        /// </summary>
        event DELEGATE_OBSERVER_NOTIFYED Notifyed;
    }
}
