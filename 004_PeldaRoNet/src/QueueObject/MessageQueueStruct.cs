/*
 * Queue entry pairing a message with an endpoint and an int of connect flags.
 */
using System.Net;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.QueueObject
{
    //消息队列结构体
    public struct MessageQueueStruct
    {
        public NetMessage Message;
        public IPEndPoint Address;
        public int ConnectFlags;
    }
}
