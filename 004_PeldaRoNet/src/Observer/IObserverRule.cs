using PeldaRo.Net.Message;

namespace PeldaRo.Net.Observer
{
    /// <summary>
    ///     观察者规则接口
    /// </summary>
    public interface IObserverRule
    {
        /// <summary>
        ///     根据规则检查消息
        /// </summary>
        /// <param name="message">消息</param>
        bool Check(NetMessage message);
    }
}
