using System.Collections.Generic;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Observer
{
    /// <summary>
    ///     被观察的接口
    /// </summary>
    /// <typeparam name="TObserver">观察者类型</typeparam>
    public interface IObservable<TObserver> where TObserver : IObserver
    {
        /// <summary>
        ///     获取或设置观察者列表
        /// </summary>
        List<TObserver> Observers { get; set; }

        /// <summary>
        ///     通知给所有的观察者接收消息
        /// </summary>
        /// <param name="message"></param>
        void Notify(NetMessage message);
    }
}
