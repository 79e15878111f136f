using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 协议ID错误异常
    /// </summary>
    public class ProtocolKeyUnCorrectException : System.Exception
    {
        /// <summary>
        /// 初始化一个协议ID错误异常对象
        /// </summary>
        public ProtocolKeyUnCorrectException()
            : base("协议ID错误 !")
        {
        }
    }
}
