namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 消息构建器为null异常
    /// </summary>
    public class MessageBuilderHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MessageBuilderHasNullException()
            : base("消息构建器不能为null !")
        {
        }
    }
}
