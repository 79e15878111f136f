/*
 * Receiver pool limited to ITcpMessageRecevier items, adding a settable TCP message helper, a
 * TaskChecker method and a TaskFail event.
 */
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Recevier;

namespace PeldaRo.Net.Pool.TCP
{
    /// <summary>
    /// 消息接收器集合池接口
    /// </summary>
    public interface ITcpMessageRecevierPool<T> : IMessageRecevierPool<T> where T : ITcpMessageRecevier
    {
        ITcpMessageHelper Helper { get; set; }
        void TaskChecker();

        /// <summary>
        /// 任务失败事件
        /// </summary>
        event DELEGATE_TASKFAIL TaskFail;
    }
}
