namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 端口错误
    /// </summary>
    public class PortUnCorrectException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PortUnCorrectException()
            : base("端口错误 !")
        {
        }
    }
}
