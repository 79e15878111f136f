using System;

namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 结束时间设置错误
    /// </summary>
    public class EndDateTimeUnCorrectException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EndDateTimeUnCorrectException()
            : base("结束时间设置错误 !")
        { }
    }

    /// <summary>
    /// 超时次数不正确
    /// </summary>
    public class RetryCountUnCorrectException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RetryCountUnCorrectException()
            : base("超时次数不正确 !")
        { }
    }

    /// <summary>
    /// 消息入口点不能为空
    /// </summary>
    public class MessageEntryHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MessageEntryHasNullException()
            : base("消息入口点不能为空 !")
        { }
    }

    /// <summary>
    /// IP地址错误
    /// </summary>
    public class IPAddressUnCorrectException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public IPAddressUnCorrectException()
            : base("IP地址错误 !")
        { }
    }

    /// <summary>
    /// Thrown when the object given for deletion is null.
    /// </summary>
    public class DeleteObjectHasNullException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeleteObjectHasNullException()
            : base("要删除的对象不能为null !")
        { }
    }
}
