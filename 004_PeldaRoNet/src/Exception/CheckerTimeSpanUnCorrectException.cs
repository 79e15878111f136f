namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 检查间隔时间错误
    /// </summary>
    public class CheckerTimeSpanUnCorrectException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CheckerTimeSpanUnCorrectException()
            : base("检查间隔时间不能小于零 !")
        {
        }
    }
}
