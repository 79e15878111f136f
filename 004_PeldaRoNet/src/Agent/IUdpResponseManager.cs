using System.Net;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Agent
{
    /// <summary>
    ///     Sends messages over UDP and holds the responses until they are picked up.
    /// </summary>
    public interface IUdpResponseManager
    {
        /// <summary>
        ///     Sends a message.
        /// </summary>
        void Push(NetMessage message, string ipAddress, int port);

        /// <summary>
        ///     Sends a message.
        /// </summary>
        void Push(NetMessage message, IPEndPoint serverIep, int port);

        /// <summary>
        ///     Sends a message.
        /// </summary>
        void Push(NetMessage message);

        /// <summary>
        ///     Takes out the first held message with these keys, or null.
        /// </summary>
        NetMessage PopMessage(int protocol, int serviceKey, int serviceItemIndex);

        /// <summary>
        ///     Holds a response message.
        /// </summary>
        void Add(NetMessage message);

        /// <summary>
        ///     Waits up to the timeout for a held message with these keys.
        /// </summary>
        NetMessage PickupMessage(int protocol, int serviceKey, int serviceItemIndex);

        /// <summary>
        ///     Time to live.
        /// </summary>
        int Ttl { get; set; }

        /// <summary>
        ///     Timeout, in polls.
        /// </summary>
        int Timeout { get; set; }
    }
}
