namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     第三方消息接口
    /// </summary>
    public interface IThirdPartyMessage : IMessage
    {
        /// <summary>
        ///     是否已经绑定
        /// </summary>
        bool IsBind { get; }

        /// <summary>
        ///     是否已经打开
        /// </summary>
        bool IsPickup { get; }

        /// <summary>
        ///     绑定该码本中的消息
        /// </summary>
        void Bind();

        /// <summary>
        ///     解开所有源数据使之可以序列化
        /// </summary>
        void Pickup();
    }
}
