/*
 * Runs a UDP block listener packer on a real loopback port. Datagrams carrying framed messages are
 * parsed and passed to the callback along with the context key's text, a Send reaches the client
 * that sent to the packer, and Stop disconnects the context. The file also checks the context
 * timeout checker and the constructor's argument checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PeldaRo.Basic.Collection;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Checker;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Listener.Packer;
using PeldaRo.Net.Message;
using PeldaRo.Net.Parser;
using PeldaRo.Net.Recevier;
using PeldaRo.Tests.Net;
using Xunit;

namespace PeldaRo.Tests.Udp
{
    public class UdpBlockListenerPackerTests
    {
        /// <summary>
        /// A minimal concrete packer: datagrams are parsed with the IM parser, and the connect
        /// notification does nothing.
        /// </summary>
        private class ImPacker : UdpBlockListenerPacker<NetMessage>
        {
            private readonly BasicImMessageParser _parser = new BasicImMessageParser();

            public ImPacker(GetMessage getMessage, IContextKeyManager<IUdpContextKey, int> manager, int port)
                : base(getMessage, manager, port)
            {
            }

            protected override List<NetMessage> ParserMessage(byte[] data, IBufferPool bufferPool)
            {
                return _parser.Process(data, null, bufferPool);
            }

            protected override void ConnectNotify(UdpClient stream)
            {
            }
        }

        /// <summary>
        /// Binds port 0 so the system picks a free port, then releases it for the packer to bind.
        /// </summary>
        internal static int FreePort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// Receive throws a SocketException if nothing arrives within 5000 ms, and the datagram
        /// must hold exactly one message.
        /// </summary>
        internal static NetMessage ReceiveOne(UdpClient client)
        {
            client.Client.ReceiveTimeout = 5000;
            IPEndPoint from = null;
            byte[] data = client.Receive(ref from);
            return Assert.Single(new BasicImMessageParser().Process(data, null, new BasicBufferPool()));
        }

        [Fact]
        public void PackerHandsDatagramMessagesToItsHandlerRepliesToTheSenderAndStopClosesThePort()
        {
            int port = FreePort();
            var got = new List<Tuple<NetMessage, string>>();
            var two = new ManualResetEvent(false);
            var manager = new BasicUdpContextKeyManager();
            var gone = new ManualResetEvent(false);
            manager.ContextDisconnected += (s, e) => gone.Set();
            var packer = new ImPacker((m, key) =>
            {
                lock (got)
                {
                    got.Add(Tuple.Create(m, key));
                    if (got.Count == 2) two.Set();
                }
            }, manager, port);
            packer.Start();

            // Start creates exactly one context key, and the manager's checker is active and
            // watches that same key.
            var key = Assert.Single(manager.GetContextKeys());
            Assert.IsType<BasicUdpContextKeyTimeoutTaskChecker>(manager.Checker);
            Assert.True(manager.Checker.IsActive);
            Assert.Same(key, manager.Checker.Members.Values.Single());

            using (var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Two frames in one datagram must come out as two messages, in order.
                byte[] data = NetHelper.GetNetMessageData(NetFrameTests.Message(1, 2, 3, "one"))
                    .Concat(NetHelper.GetNetMessageData(NetFrameTests.Message(4, 5, 6, "two"))).ToArray();
                client.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
                Assert.True(two.WaitOne(5000));
                NetFrameTests.AssertMessage(got[0].Item1, 1, 2, 3, "one");
                NetFrameTests.AssertMessage(got[1].Item1, 4, 5, 6, "two");
                Assert.All(got, g => Assert.Equal(key.Key.ToString(), g.Item2));

                // The reply reaches the client that sent the datagram, even though no address is
                // given to Send.
                Assert.True(packer.Send(NetFrameTests.Message(7, 8, 9, "reply")));
                NetFrameTests.AssertMessage(ReceiveOne(client), 7, 8, 9, "reply");
            }

            packer.Stop();
            Assert.True(gone.WaitOne(5000));
            Assert.Empty(manager.GetContextKeys());
            // Binding the same port again succeeds only if Stop released it; a port still in use
            // makes the UdpClient constructor throw.
            new UdpClient(port).Close();
        }

        [Fact]
        public void TimeoutCheckerRunsOneLoopAfterARepeatedCheck()
        {
            var members = new XSortedDirectory<int, IUdpContextKey>();
            members.Add(1, null);
            var checker = new BasicUdpContextKeyTimeoutTaskChecker();
            var timeouts = new List<int>();
            checker.ContextTimeout += (sender, e) => { lock (timeouts) timeouts.Add(Thread.CurrentThread.ManagedThreadId); };
            checker.Check(members);
            // The second Check, called without members, repeats the first one, and the recorded
            // thread ids are then checked by AssertOneLoopReports.
            checker.Check();
            Tcp.TcpListenerTests.AssertOneLoopReports(timeouts);
            checker.Stop();
        }

        [Fact]
        public void ConstructorRefusesNullCallbackNullManagerAndPortOutOfRange()
        {
            var manager = new BasicUdpContextKeyManager();
            // Assert.Throws matches the exact type, so a null callback and a null manager must
            // throw plain Exception. Ports 0 and 65536 are out of range, while 65535 is accepted.
            Assert.Throws<Exception>(() => new ImPacker(null, manager, 1000));
            Assert.Throws<Exception>(() => new ImPacker((m, k) => { }, null, 1000));
            Assert.Throws<ListenPortUnCorrectException>(() => new ImPacker((m, k) => { }, manager, 0));
            Assert.Throws<ListenPortUnCorrectException>(() => new ImPacker((m, k) => { }, manager, 65536));
            new ImPacker((m, k) => { }, manager, 65535);
        }
    }
}
