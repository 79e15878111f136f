using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PeldaRo.Basic.Enum;
using PeldaRo.IO.Helper;
using PeldaRo.Net;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Message;
using PeldaRo.Net.Parser;
using PeldaRo.Net.Sender.AutoSender.TCP;
using PeldaRo.Tests.Net;
using Xunit;

namespace PeldaRo.Tests.Tcp
{
    public class TcpAutoSenderTests
    {
        private static NetMessage Normal(int item)
        {
            NetMessage message = NetFrameTests.Message(1, 2, item, "m" + item);
            message.Header.MessageFlagType = NetMessageFlagType.Normal;
            return message;
        }

        [Fact]
        public void QueuedMessagesReachThePeerHigherPrioritiesFirstAndOnlyNormalFlagIsWritten()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var client = new TcpClient();
            client.Connect((IPEndPoint)server.LocalEndpoint);
            using (Socket peer = server.AcceptSocket())
            {
                server.Stop();
                peer.ReceiveTimeout = 5000;
                var sender = new BasicTcpAutoSender(new XNetworkStream(client.Client));
                sender.Send(NetFrameTests.Message(1, 2, 9, "net flag"));
                int queued = 0;
                // QueueEmpty(Disclard) is raised on the send loop just before it starts again at High.
                sender.QueueEmpty += (s, e) =>
                {
                    if (e.Priority == DataPriority.Disclard && Interlocked.Exchange(ref queued, 1) == 0)
                    {
                        sender.Add(Normal(3), DataPriority.Low);
                        sender.Add(Normal(2), DataPriority.Normal);
                        sender.Add(Normal(1), DataPriority.High);
                    }
                };

                var parser = new BasicImMessageParser();
                var pool = new BasicBufferPool();
                var buffer = new byte[4096];
                var messages = new List<NetMessage>();
                while (messages.Count < 3)
                {
                    int count = peer.Receive(buffer);
                    Assert.True(count > 0);
                    messages.AddRange(parser.Process(ByteArrayHelper.GetReallyData(buffer, 0, count), null, pool));
                }
                Assert.Equal(new[] { 1, 2, 3 }, messages.ConvertAll(m => m.Header.ServiceItemIndex));
                client.Close();
            }
        }

        [Fact]
        public void DisclardQueueKeepsAtMostDisclaredIndexRaisingDataDisclareAndUnknownPriorityThrows()
        {
            // Without a stream the send loop ends at once, so the queues keep what is added.
            var sender = new BasicTcpAutoSender { DisclaredIndex = 2 };
            int disclared = 0;
            sender.DataDisclare += (s, e) => disclared++;
            for (int i = 0; i < 5; i++)
            {
                sender.Add(Normal(i), DataPriority.Disclard);
                Assert.True(sender.GetInnerQueue(DataPriority.Disclard).Members.Count <= 2);
                // One DataDisclare for each message dropped: none until the third add, then one an add.
                Assert.Equal(System.Math.Max(0, i - 1), disclared);
            }
            Assert.Equal(new[] { 3, 4 }, new List<NetMessage>(sender.GetInnerQueue(DataPriority.Disclard).Members).ConvertAll(m => m.Header.ServiceItemIndex));
            Assert.Throws<QueueNotFoundException>(() => sender.Add(Normal(5), (DataPriority)99));
        }
    }
}
