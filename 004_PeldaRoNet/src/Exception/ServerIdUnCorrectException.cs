using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 定制服务器ID异常信息
    /// </summary>
    public class ServerIdUnCorrectException : System.Exception
    {
        /// <summary>
        /// 自定义异常基类构造器
        /// </summary>
        public ServerIdUnCorrectException()
            : base("服务器ID不正确 !")
        {
        }
    }
}
