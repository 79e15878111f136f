/*
 * Helpers and tests for the TCP listeners. WaitFor polls a condition every 50 ms for up to about 5
 * s. AssertOneLoopReports clears a list of reporting thread ids and checks that the reports over
 * the next 2 s came from one thread. The shared check connects two clients, matches their
 * endpoints to the sockets raised by Connected, runs a stop action, and expects new connections to
 * be refused. It is applied to the asynchronous listener and to an IOCP listener polled by
 * BasicIocpPortListenerTaskChecker. Another test checks that a throwing Connected handler closes
 * only that client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PeldaRo.Basic.Collection;
using PeldaRo.Net.Checker;
using PeldaRo.Net.Listener;
using PeldaRo.Net.Listener.Asynchronous;
using Xunit;

namespace PeldaRo.Tests.Tcp
{
    public class TcpListenerTests
    {
        internal static bool WaitFor(Func<bool> done)
        {
            // 100 tries × 50 ms is about 5 s. The final done() call lets a condition met during
            // the last sleep still count.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(50);
            }
            return done();
        }

        // A checker's loop passes about twice a second on one thread, so one loop reports a standing
        // case a few times in 2 s, always from the same thread.
        internal static void AssertOneLoopReports(List<int> reporters)
        {
            // This waits for a first report, so the loop is surely running before the timed window
            // starts.
            Assert.True(WaitFor(() => { lock (reporters) return reporters.Count > 0; }));
            lock (reporters) reporters.Clear();
            Thread.Sleep(2000);
            lock (reporters)
            {
                // At the rate above, 2 s gives about 4 reports, and the range 2 to 6 allows for
                // timing drift.
                Assert.InRange(reporters.Count, 2, 6);
                Assert.Single(reporters.Distinct());
            }
        }

        private static void AssertEachClientRaisesConnectedOnceThenStopClosesThePort(ITcpIocpListener<IPortListenerInfomation> listener, Action stop)
        {
            var accepted = new List<Socket>();
            listener.Connected += (sender, e) => { lock (accepted) accepted.Add(e.Socket); };
            var endPoint = (IPEndPoint)listener.Listener.LocalEndPoint;
            var clients = new[] { new TcpClient(), new TcpClient() };
            foreach (var client in clients)
            {
                client.Connect(endPoint);
            }
            Assert.True(WaitFor(() => accepted.Count == 2));
            // The short pause lets any extra Connected arrive before the comparison, so a client
            // raised twice would break the match.
            Thread.Sleep(100);
            Assert.Equal(
                clients.Select(c => c.Client.LocalEndPoint.ToString()).OrderBy(s => s),
                accepted.Select(s => s.RemoteEndPoint.ToString()).OrderBy(s => s));

            stop();
            // With the port closed, the connect is refused and throws.
            Assert.Throws<SocketException>(() => new TcpClient().Connect(endPoint));
            foreach (var client in clients)
            {
                client.Close();
            }
        }

        [Fact]
        public void AsynListenerRaisesConnectedForEachClientAndStopClosesThePort()
        {
            var listener = new BasicTcpAsynListener<IPortListenerInfomation>("127.0.0.1", 0);
            listener.Start();
            AssertEachClientRaisesConnectedOnceThenStopClosesThePort(listener, listener.Stop);
        }

        [Fact]
        public void AsynListenerClosesAClientWhoseConnectedHandlerThrowsAndGoesOnListening()
        {
            var listener = new BasicTcpAsynListener<IPortListenerInfomation>("127.0.0.1", 0);
            int calls = 0;
            listener.Connected += (sender, e) =>
            {
                if (Interlocked.Increment(ref calls) == 1)
                {
                    throw new InvalidOperationException("handler failed");
                }
            };
            listener.Start();
            try
            {
                var first = new TcpClient();
                first.Connect((IPEndPoint)listener.Listener.LocalEndPoint);
                first.Client.ReceiveTimeout = 5000;
                // Receive returns 0 when the far side closes the connection, here the listener
                // closing the client whose handler threw.
                Assert.Equal(0, first.Client.Receive(new byte[1]));
                new TcpClient().Connect((IPEndPoint)listener.Listener.LocalEndPoint);
                // The second client still raises Connected, so the listener kept accepting after
                // the handler threw.
                Assert.True(WaitFor(() => calls == 2));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void IocpListenerPolledByTheCheckerRaisesConnectedForEachClient()
        {
            var listener = new BasicTcpIocpListener<IPortListenerInfomation>("127.0.0.1", 0);
            listener.Start();
            var stopped = new BasicTcpIocpListener<IPortListenerInfomation>("127.0.0.1", 0);
            stopped.Start();
            stopped.Stop();
            var members = new XSortedDirectory<int, ITcpIocpListener<IPortListenerInfomation>>();
            // A listener never started throws from Pending on each pass; the others are still polled.
            members.Add(int.MinValue, new BasicTcpIocpListener<IPortListenerInfomation>("127.0.0.1", 0));
            // A listener that was started and then stopped is expected to be reported through
            // ListenerDisconnected on every pass.
            members.Add(int.MinValue + 1, stopped);
            members.Add(listener.Key, listener);
            var checker = new BasicIocpPortListenerTaskChecker<IPortListenerInfomation> { Members = members };
            var disconnected = new List<int>();
            checker.ListenerDisconnected += (sender, e) => { lock (disconnected) disconnected.Add(Thread.CurrentThread.ManagedThreadId); };
            checker.Start();

            // Checking again leaves one loop, which reports the stopped listener about twice a second.
            checker.Check();
            AssertOneLoopReports(disconnected);
            // The checker is stopped before the listener, so it does not go on polling a closed
            // listener while the port check runs.
            AssertEachClientRaisesConnectedOnceThenStopClosesThePort(listener, () => { checker.Stop(); listener.Stop(); });
        }
    }
}
