/*
 * Parameterless exception for endpoint errors that always carries the same fixed message text.
 */
using System;
namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 终结点不正确
    /// </summary>
    public class IPEndPointUnCorrectException : System.Exception
    {
        public IPEndPointUnCorrectException()
            : base("终结点错误 !")
        { 
        
        }
    }
}
