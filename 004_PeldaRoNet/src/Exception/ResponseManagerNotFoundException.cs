using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 定制响应器未找到异常信息
    /// </summary>
    public class ResponseManagerNotFoundException : System.Exception
    {
        /// <summary>
        /// 自定义异常基类构造器
        /// </summary>
        public ResponseManagerNotFoundException()
            : base("消息响应器未找到 !")
        {
        }
    }
}
