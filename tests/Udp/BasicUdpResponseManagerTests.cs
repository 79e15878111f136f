/*
 * Checks BasicUdpResponseManager both as a sender and as a store of replies. Push validates the
 * address and port, then sends a framed message to that explicit address. PopMessage takes a
 * stored message that matches protocol, service and item, and PickupMessage waits for one; each
 * removal raises NetMessageRemoved.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PeldaRo.Net.Agent;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Message;
using PeldaRo.Tests.Net;
using Xunit;

namespace PeldaRo.Tests.Udp
{
    public class BasicUdpResponseManagerTests
    {
        [Fact]
        public void PushSendsToTheGivenAddressFromAClientThatIsNotConnected()
        {
            using (var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                // The server socket is bound but never connected, so the destination comes only
                // from the Push arguments.
                new BasicUdpResponseManager(server).Push(NetFrameTests.Message(1, 2, 3, "pushed"), "127.0.0.1", port);
                NetFrameTests.AssertMessage(UdpBlockListenerPackerTests.ReceiveOne(receiver), 1, 2, 3, "pushed");
            }
        }

        [Fact]
        public void PushRefusesBadAddressAndPort()
        {
            var manager = new BasicUdpResponseManager(new UdpClient());
            var message = NetFrameTests.Message(1, 2, 3, "x");
            Assert.Throws<IPAddressUnCorrectException>(() => manager.Push(message, "", 1000));
            Assert.Throws<IPAddressUnCorrectException>(() => manager.Push(message, "127.0.1", 1000));
            // A blank address and a three-part address are both refused, and so is port 0.
            Assert.Throws<PortUnCorrectException>(() => manager.Push(message, "127.0.0.1", 0));
        }

        [Fact]
        public void PopMessageMatchesProtocolServiceAndItemWithNegativeItemForAnyAndRaisesNetMessageRemoved()
        {
            var manager = new BasicUdpResponseManager();
            var first = NetFrameTests.Message(1, 2, 3, "a");
            var second = NetFrameTests.Message(1, 2, 4, "b");
            int removed = 0;
            manager.NetMessageRemoved += (s, e) => removed++;
            manager.Add(first);
            manager.Add(second);
            Assert.Null(manager.PopMessage(9, 2, 3));
            Assert.Null(manager.PopMessage(1, 9, 3));
            // A wrong value in any one of the three fields returns null and raises no removal
            // event.
            Assert.Null(manager.PopMessage(1, 2, 5));
            Assert.Equal(0, removed);
            Assert.Same(second, manager.PopMessage(1, 2, 4));
            Assert.Equal(1, removed);
            // An item of -1 matches any item, so the remaining first message comes back and the
            // next call finds nothing.
            Assert.Same(first, manager.PopMessage(1, 2, -1));
            Assert.Null(manager.PopMessage(1, 2, -1));
            Assert.Equal(2, removed);
        }

        [Fact]
        public void PickupMessageWaitsForAMessageAddedByAnotherThreadOrGivesNullWithoutBlockingOtherCallers()
        {
            var manager = new BasicUdpResponseManager { Timeout = 60 };
            int removed = 0;
            manager.NetMessageRemoved += (s, e) => Interlocked.Increment(ref removed);
            var message = NetFrameTests.Message(1, 2, 3, "late");
            var present = NetFrameTests.Message(1, 2, 4, "present");
            NetMessage picked = null;
            var pickup = new Thread(() => picked = manager.PickupMessage(1, 2, 3));
            pickup.Start();
            // The pause lets the pickup thread start waiting before any message exists.
            Thread.Sleep(500);
            var watch = Stopwatch.StartNew();
            manager.Add(present);
            Assert.Same(present, manager.PopMessage(1, 2, 4));
            // Add and PopMessage finish within a second while PickupMessage is still waiting, so a
            // waiting pickup does not hold the store.
            Assert.InRange(watch.ElapsedMilliseconds, 0, 1000);
            manager.Add(message);
            Assert.True(pickup.Join(5000));
            Assert.Same(message, picked);
            Assert.Equal(2, removed);

            manager.Timeout = 2;
            Assert.Null(manager.PickupMessage(1, 2, 3));
            // With the short Timeout the pickup gives up and returns null, and nothing is removed.
            Assert.Equal(2, removed);
        }
    }
}
