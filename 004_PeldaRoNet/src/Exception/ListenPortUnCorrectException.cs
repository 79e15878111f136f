namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 监听端口非法异常
    /// </summary>
    public class ListenPortUnCorrectException : System.Exception
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ListenPortUnCorrectException()
            : base("监听端口非法 !")
        {

        }
    }
}
