/*
 * Parameterless exception for an invalid flag type set on a message, with a fixed message.
 */
using System;
namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 网络消息标示类型不合法
    /// </summary>
    public class NetMessageFlagTypeUnCorrectException : System.Exception
    {
        public NetMessageFlagTypeUnCorrectException()
            : base("该消息设置的标示类型不合法 !")
        { 
        
        }
    }
}
