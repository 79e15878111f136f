namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 队列未找到
    /// </summary>
    public class QueueNotFoundException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public QueueNotFoundException()
            : base("指定优先级的队列未找到 !")
        {
        }
    }
}
