namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 要发送的消息为null异常
    /// </summary>
    public class SendMessageHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SendMessageHasNullException()
            : base("要发送的消息不能为null !")
        {
        }
    }
}
