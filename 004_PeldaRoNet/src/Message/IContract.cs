using System;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     消息通用接口
    /// </summary>
    public interface IContract : IDisposable
    {
        /// <summary>
        ///     是否是pickup，代表类被构造后对类成员进行赋值数据状态
        /// </summary>
        bool IsPickup { get; }

        /// <summary>
        ///     是否是bind，代表可以构建出byte数组
        /// </summary>
        bool IsBind { get; }

        /// <summary>
        ///     转换为Byte数组
        /// </summary>
        void ToBytes();

        /// <summary>
        ///     转换为自定义消息类型
        /// </summary>
        void ToCustomerData();
    }
}
