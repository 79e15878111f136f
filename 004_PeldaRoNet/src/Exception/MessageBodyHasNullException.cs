using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 定制消息体数据的长度为空时的异常信息
    /// </summary>
    public class MessageBodyHasNullException : System.Exception
    {
        /// <summary>
        /// 自定义异常基类构造器
        /// </summary>
        public MessageBodyHasNullException()
            : base("消息体数据为 null !")
        {
        }
    }
}
