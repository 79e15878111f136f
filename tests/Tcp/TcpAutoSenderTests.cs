/*
 * Tests BasicTcpAutoSender, which writes queued messages to a stream from its own loop. Connect
 * makes a loopback pair: it returns the accepted socket for reading and hands out the client whose
 * socket backs the sender's XNetworkStream. Receive parses frames from that socket until it has a
 * given count. The tests check delivery order by priority, and that a message sent through Send
 * with a flag other than Normal is not written. They also check that a sender made without a
 * stream starts once ServerStream is set and goes on after a failed write, and that the Disclard
 * queue is capped by DisclaredIndex.
 */
using System.Collections.Generic;
using System.IO;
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
        /// <summary>
        /// Builds a Normal-flagged message whose ServiceItemIndex is item, so the order of received
        /// messages can be checked by index.
        /// </summary>
        private static NetMessage Normal(int item)
        {
            NetMessage message = NetFrameTests.Message(1, 2, item, "m" + item);
            message.Header.MessageFlagType = NetMessageFlagType.Normal;
            return message;
        }

        private class FailingOnceStream : XNetworkStream
        {
            /// <summary>
            /// Interlocked.Exchange from 1 to 0 makes exactly one Write throw, even if writes come
            /// from more than one thread.
            /// </summary>
            private int _failures = 1;

            public FailingOnceStream(Socket socket) : base(socket)
            {
            }

            public override void Write(byte[] buffer, int offset, int size)
            {
                if (Interlocked.Exchange(ref _failures, 0) == 1)
                {
                    throw new IOException("write failed");
                }
                base.Write(buffer, offset, size);
            }
        }

        internal static Socket Connect(out TcpClient client)
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            client = new TcpClient();
            client.Connect((IPEndPoint)server.LocalEndpoint);
            Socket peer = server.AcceptSocket();
            // The accepted socket stays open after the listener stops; only the one connection is
            // needed.
            server.Stop();
            peer.ReceiveTimeout = 5000;
            return peer;
        }

        private static List<NetMessage> Receive(Socket peer, int count)
        {
            var parser = new BasicImMessageParser();
            var pool = new BasicBufferPool();
            var buffer = new byte[4096];
            var messages = new List<NetMessage>();
            while (messages.Count < count)
            {
                int read = peer.Receive(buffer);
                Assert.True(read > 0);
                // One read may yield several frames or none, so messages are added as parsed, and
                // the list can end up longer than count.
                messages.AddRange(parser.Process(ByteArrayHelper.GetReallyData(buffer, 0, read), null, pool));
            }
            return messages;
        }

        [Fact]
        public void QueuedMessagesReachThePeerHigherPrioritiesFirstAndOnlyNormalFlagIsWritten()
        {
            TcpClient client;
            using (Socket peer = Connect(out client))
            {
                var sender = new BasicTcpAutoSender(new XNetworkStream(client.Client));
                // This message keeps the helper's flag. It must not show up among the three
                // received, which hold only indexes 1, 2 and 3.
                sender.Send(NetFrameTests.Message(1, 2, 9, "net flag"));
                int queued = 0;
                // QueueEmpty(Disclard) is raised on the send loop just before it starts again at High.
                sender.QueueEmpty += (s, e) =>
                {
                    // The exchange lets the adds run once, although QueueEmpty(Disclard) comes on
                    // every pass. Adding all three inside the handler queues them before the next
                    // pass, so the received order depends only on priority.
                    if (e.Priority == DataPriority.Disclard && Interlocked.Exchange(ref queued, 1) == 0)
                    {
                        sender.Add(Normal(3), DataPriority.Low);
                        sender.Add(Normal(2), DataPriority.Normal);
                        sender.Add(Normal(1), DataPriority.High);
                    }
                };

                Assert.Equal(new[] { 1, 2, 3 }, Receive(peer, 3).ConvertAll(m => m.Header.ServiceItemIndex));
                client.Close();
            }
        }

        [Fact]
        public void SenderMadeWithoutAStreamSendsOnceOneIsSetAndGoesOnAfterAFailedWrite()
        {
            TcpClient client;
            using (Socket peer = Connect(out client))
            {
                var sender = new BasicTcpAutoSender();
                sender.Add(Normal(1), DataPriority.High);
                sender.Add(Normal(2), DataPriority.High);
                sender.Add(Normal(3), DataPriority.Low);
                // The pause lets the loop run with all three messages queued before any stream
                // exists.
                Thread.Sleep(300);
                // The first write fails; the loop goes on with the messages after it.
                sender.ServerStream = new FailingOnceStream(client.Client);
                // Message 1 is taken by the failed write and not sent again. Message 2 (High) then
                // comes before message 3 (Low).
                Assert.Equal(new[] { 2, 3 }, Receive(peer, 2).ConvertAll(m => m.Header.ServiceItemIndex));
                client.Close();
            }
        }

        [Fact]
        public void DisclardQueueKeepsAtMostDisclaredIndexRaisingDataDisclareAndUnknownPriorityThrows()
        {
            // Without a stream the send loop waits, so the queues keep what is added.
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
            // Drops come from the front of the queue: after adds 0 to 4, messages 0, 1 and 2 are
            // gone and 3 and 4 remain in order.
            Assert.Equal(new[] { 3, 4 }, new List<NetMessage>(sender.GetInnerQueue(DataPriority.Disclard).Members).ConvertAll(m => m.Header.ServiceItemIndex));
            // 99 is not a defined DataPriority, so no queue matches it.
            Assert.Throws<QueueNotFoundException>(() => sender.Add(Normal(5), (DataPriority)99));
        }
    }
}
