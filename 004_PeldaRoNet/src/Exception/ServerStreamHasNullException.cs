namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 服务器流为null异常
    /// </summary>
    public class ServerStreamHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ServerStreamHasNullException()
            : base("服务器流不能为null !")
        {
        }
    }
}
