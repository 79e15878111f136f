/*
 * Exception with a fixed message and no inner exception, for header fill data judged invalid.
 */
using System;
namespace PeldaRo.Net.EventArgs
{
    /// <summary>
	/// 要填充的消息头数据非法
    /// </summary>
    public class MessageHeaderFillDataUnCorrectException : System.Exception
    {
        public MessageHeaderFillDataUnCorrectException()
            : base("要填充的消息头数据非法 !")
        { 
        
        }
    }
}
