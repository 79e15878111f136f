namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 消息头为null异常
    /// </summary>
    public class MessageHeaderHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MessageHeaderHasNullException()
            : base("消息头不能为null !")
        {
        }
    }
}
