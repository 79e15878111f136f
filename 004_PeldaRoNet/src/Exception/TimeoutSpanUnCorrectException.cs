using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 定制时间分片超时间隔不正确异常
    /// </summary>
    public class TimeoutSpanUnCorrectException : System.Exception
    {
        /// <summary>
        /// 自定义异常基类构造器
        /// </summary>
        public TimeoutSpanUnCorrectException()
            : base("超时器超时间隔不正确 !")
        {
        }
    }
}
