namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     任务执行器开始执行时的事件参数
    /// </summary>
    public class TaskCheckerBeginWorkEventArgs : System.EventArgs
    {
        /// <summary>
        ///     构造
        /// </summary>
        public TaskCheckerBeginWorkEventArgs()
        {
        }
    }
}
