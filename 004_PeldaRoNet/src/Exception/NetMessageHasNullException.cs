/*
 * Parameterless exception for a null message that always carries the same fixed text.
 */
using System;
namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 消息为null异常
    /// </summary>
    public class NetMessageHasNullException : System.Exception
    {
        public NetMessageHasNullException()
            : base("消息不能为null !")
        {

        }
    }
}
