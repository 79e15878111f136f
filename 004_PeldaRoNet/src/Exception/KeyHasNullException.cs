using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 定制消息头只为空的异常信息
    /// </summary>
    public class KeyHasNullException : System.Exception
    {
        /// <summary>
        /// 自定义异常基类构造器
        /// </summary>
        public KeyHasNullException()
            : base("关键字为null !")
        {
        }
    }
}
