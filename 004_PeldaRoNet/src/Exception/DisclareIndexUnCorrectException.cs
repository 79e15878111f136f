namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 数据丢弃临界点错误
    /// </summary>
    public class DisclareIndexUnCorrectException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DisclareIndexUnCorrectException()
            : base("数据丢弃临界点不能小于零 !")
        {
        }
    }
}
