/*
 * Parameterless exception for port probing that always carries the same fixed message.
 */
using System;
namespace PeldaRo.Net.Exception
{
    /// <summary>
	/// 探测端口出现错误
    /// </summary>
    public class DirectPortUnCorrectException : System.Exception
    {
        public DirectPortUnCorrectException()
            : base("探测端口出现错误 !")
        { 
        
        }
    }
}
