/*
 * Tests XSocket over a loopback TCP pair. A message sent by the XSocket client is read on a plain
 * accepted Socket and fed to BasicImMessageParser until a whole frame comes out. The parsed frame
 * is then compared field by field with the NetFrameTests helpers. The same test checks that
 * CheckConnection reports true while the socket is open and false after Close. A second test
 * checks the three argument checks Send makes before writing, each with its own exception type.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using PeldaRo.Basic.Enum;
using PeldaRo.Net;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Message;
using PeldaRo.Net.Parser;
using Xunit;

namespace PeldaRo.Tests.Net
{
    public class XSocketTests
    {
        [Fact]
        public void SendDeliversFramesTheParserReadsAndCheckConnectionFollowsTheSocket()
        {
            using (var listener = new XSocket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // Port 0 lets the system pick a free port; LocalEndPoint then gives the real port
                // to connect to.
                listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                listener.Listen(1);
                var client = new XSocket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                client.Connect(listener.LocalEndPoint);
                using (Socket peer = listener.Accept())
                {
                    // A 5 s receive timeout makes a lost frame fail the test with a
                    // SocketException instead of hanging it.
                    peer.ReceiveTimeout = 5000;
                    Assert.True(client.Send(NetFrameTests.Message(1, 2, 3, "hello")) > 0);

                    var parser = new BasicImMessageParser();
                    var pool = new BasicBufferPool();
                    var buffer = new byte[4096];
                    List<NetMessage> messages;
                    // TCP may deliver the frame over several reads, so the loop keeps reading and
                    // reuses one parser until that parser returns a message.
                    do
                    {
                        int count = peer.Receive(buffer);
                        Assert.True(count > 0);
                        // Only buffer bytes 0 to count are handed to the parser, not the whole
                        // 4096-byte buffer.
                        messages = parser.Process(PeldaRo.IO.Helper.ByteArrayHelper.GetReallyData(buffer, 0, count), null, pool);
                    }
                    while (messages.Count == 0);
                    NetFrameTests.AssertMessage(Assert.Single(messages), 1, 2, 3, "hello");

                    Assert.True(client.CheckConnection());
                    client.Close();
                    Assert.False(client.CheckConnection());
                }
            }
        }

        [Fact]
        public void SendRejectsNullMessageNullHeaderAndNonNetFlag()
        {
            using (var socket = new XSocket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // The cast directs the call to the NetMessage overload of Send.
                Assert.Throws<NetMessageHasNullException>(() => socket.Send((NetMessage)null));
                Assert.Throws<MessageHeaderHasNullException>(() => socket.Send(new NetMessage { Header = null }));
                var normal = NetFrameTests.Message(1, 2, 3, "x");
                // A helper-made message is accepted by Send, so changing only its flag to Normal
                // isolates the flag check.
                normal.Header.MessageFlagType = NetMessageFlagType.Normal;
                Assert.Throws<NetMessageFlagTypeUnCorrectException>(() => socket.Send(normal));
            }
        }
    }
}
