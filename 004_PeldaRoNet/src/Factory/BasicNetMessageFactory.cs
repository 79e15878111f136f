using System;
using PeldaRo.Basic.Enum;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Factory
{
    /// <summary>
    ///     基础网络消息工厂
    /// </summary>
    public class BasicNetMessageFactory : INetMessageFactory<NetMessage>
    {
        /// <summary>
        ///     工厂
        /// </summary>
        public static readonly BasicNetMessageFactory Factory = new BasicNetMessageFactory();

        private BasicNetMessageFactory()
        {
        }

        /// <summary>
        ///     A test message with an empty body that XSocket.Send accepts (flag type Net).
        /// </summary>
        public NetMessage CreateTestMessage()
        {
            return CreateTestMessage<NetMessage>(ExclusiveIdBuilder.Builder.Build());
        }

        /// <summary>
        ///     A test message of the given type whose exclusive id is id.
        /// </summary>
        public TXProduct CreateTestMessage<TXProduct>(int id) where TXProduct : NetMessage
        {
            var message = Activator.CreateInstance<TXProduct>();
            message.Header = new NetMessageHeader { MessageFlagType = NetMessageFlagType.Net, ExclusiveId = id };
            message.Body = new byte[0];
            return message;
        }
    }
}
