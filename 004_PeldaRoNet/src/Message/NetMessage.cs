namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     网络消息
    /// </summary>
    public class NetMessage : IMessage
    {
        /// <summary>
        ///     constructor: a message with a new header and an empty body
        /// </summary>
        public NetMessage()
        {
            Header = new NetMessageHeader();
            Body = new byte[0];
        }

        /// <summary>
        ///     The header carries Ack, Zip and Encrypt.
        /// </summary>
        public bool SupportExercisable
        {
            get { return Header is IExercisableState; }
        }

        /// <summary>
        ///     A NetMessage is the framework's own message.
        /// </summary>
        public bool IsThirdParty
        {
            get { return false; }
        }

        /// <summary>
        ///     消息头
        /// </summary>
        public IMessageHeader Header { get; set; }

        /// <summary>
        ///     消息体
        /// </summary>
        public byte[] Body { get; set; }

        /// <summary>
        ///     释放资源
        /// </summary>
        public void Dispose()
        {
            if (Header != null)
            {
                Header.Dispose();
            }
            Body = null;
        }
    }
}
