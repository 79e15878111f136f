/*
 * Tests BasicTcpContextKeyManager and BasicTcpContextKeyTimeoutTaskChecker with real loopback
 * clients. Each accepted socket is wrapped in a BasicTcpContextKey whose GetData handler records
 * text by client endpoint, and the key is added to the manager. When a client closes, the manager
 * is expected to raise ContextDisconnected and lower ConnectionCount. The checker test feeds in a
 * key whose client is already closed and uses thread ids to show that one loop runs after a
 * repeated Check, and again after Stop then Start. The last test shows that one key's reads reach
 * its handler one at a time and in order, and that a handler that throws does not cost the key.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PeldaRo.Basic.Collection;
using PeldaRo.Net;
using PeldaRo.Net.Checker;
using PeldaRo.Net.Listener;
using PeldaRo.Net.Listener.Asynchronous;
using PeldaRo.Net.Recevier;
using Xunit;

namespace PeldaRo.Tests.Tcp
{
    public class TcpContextKeyTests
    {
        [Fact]
        public void ManagerHandsEachKeyItsClientsBytesAndDropsAKeyWhoseClientCloses()
        {
            var manager = new BasicTcpContextKeyManager();
            var received = new Dictionary<string, string>();
            var clientOf = new Dictionary<ITcpContextKey, string>();
            var disconnected = new List<ITcpContextKey>();
            manager.ContextDisconnected += (sender, e) => { lock (disconnected) disconnected.Add(e.Context); };
            var listener = new BasicTcpAsynListener<IPortListenerInfomation>("127.0.0.1", 0);
            listener.Connected += (sender, e) =>
            {
                var key = new BasicTcpContextKey(new XNetworkStream(e.Socket), 1024);
                // On the server side RemoteEndPoint equals the client's LocalEndPoint, which is
                // how the lookups below find each client.
                string client = e.Socket.RemoteEndPoint.ToString();
                key.GetData += (s, d) => { lock (received) received[client] = Encoding.UTF8.GetString(d.Data); };
                // clientOf maps each key back to its client, so a disconnected key can be matched
                // to the client that closed.
                lock (clientOf) clientOf[key] = client;
                manager.Add(key);
            };
            listener.Start();
            try
            {
                var clients = new[] { new TcpClient(), new TcpClient() };
                foreach (var client in clients)
                {
                    client.Connect((IPEndPoint)listener.Listener.LocalEndPoint);
                }
                Assert.True(TcpListenerTests.WaitFor(() => manager.ConnectionCount == 2));

                clients[0].GetStream().Write(Encoding.UTF8.GetBytes("one"), 0, 3);
                clients[1].GetStream().Write(Encoding.UTF8.GetBytes("two"), 0, 3);
                Assert.True(TcpListenerTests.WaitFor(() => received.Count == 2));
                // Each text must arrive under its own client, so the manager must not mix up the
                // keys' streams.
                Assert.Equal("one", received[clients[0].Client.LocalEndPoint.ToString()]);
                Assert.Equal("two", received[clients[1].Client.LocalEndPoint.ToString()]);

                // The endpoint is read before Close, because the socket is disposed afterwards.
                string closed = clients[0].Client.LocalEndPoint.ToString();
                clients[0].Close();
                Assert.True(TcpListenerTests.WaitFor(() => disconnected.Count == 1));
                Assert.Equal(closed, clientOf[disconnected[0]]);
                Assert.Equal(1, manager.ConnectionCount);

                // After Clear the checker runs again, so a later client that closes is dropped too.
                manager.Clear();
                // Clear removed clients[1]'s key, so its close is not expected to add to
                // disconnected; the second report must belong to the later client.
                clients[1].Close();
                var later = new TcpClient();
                later.Connect((IPEndPoint)listener.Listener.LocalEndPoint);
                Assert.True(TcpListenerTests.WaitFor(() => manager.ConnectionCount == 1));
                closed = later.Client.LocalEndPoint.ToString();
                later.Close();
                Assert.True(TcpListenerTests.WaitFor(() => disconnected.Count == 2));
                Assert.Equal(closed, clientOf[disconnected[1]]);
            }
            finally
            {
                listener.Stop();
                manager.Clear();
            }
        }

        [Fact]
        public void TimeoutCheckerRunsOneLoopAfterARepeatedCheckAndAgainAfterStopAndStart()
        {
            TcpClient client;
            // The client is closed at once, so this key's stream is already dead when it is
            // checked.
            var dead = new BasicTcpContextKey(new XNetworkStream(TcpAutoSenderTests.Connect(out client)), 1024);
            client.Close();
            var members = new XSortedDirectory<int, ITcpContextKey>();
            var checker = new BasicTcpContextKeyTimeoutTaskChecker();
            var timeouts = new List<int>();
            // The dead key is put back at once, so each pass of a loop reports it again.
            checker.ContextTimeout += (sender, e) => { lock (timeouts) timeouts.Add(Thread.CurrentThread.ManagedThreadId); members.Add(e.Context.Key, e.Context); };
            // Check is called once with the members and once more without, and the later asserts
            // expect only one loop to result.
            checker.Check(members);
            checker.Check();
            // The dead key is added only after both Check calls, so every report comes from
            // whichever loop is left running.
            lock (members) members.Add(dead.Key, dead);
            TcpListenerTests.AssertOneLoopReports(timeouts);

            checker.Stop();
            // After a pause, Start must again leave exactly one loop, which the single-thread-id
            // check below confirms.
            Thread.Sleep(1000);
            checker.Start();
            TcpListenerTests.AssertOneLoopReports(timeouts);
            checker.Stop();
        }

        [Fact]
        public void ManagerHandsAKeysReadsToItsHandlerOneAtATimeInOrderAndOutlivesAHandlerThatThrows()
        {
            var manager = new BasicTcpContextKeyManager();
            var chunks = new List<string>();
            var first = new ManualResetEvent(false);
            var listener = new BasicTcpAsynListener<IPortListenerInfomation>("127.0.0.1", 0);
            listener.Connected += (sender, e) =>
            {
                var key = new BasicTcpContextKey(new XNetworkStream(e.Socket), 1024);
                key.GetData += (s, d) =>
                {
                    string chunk = Encoding.UTF8.GetString(d.Data);
                    // The handler holds "one" for 2.5 s after signalling, and "two" is written
                    // during that time. If reads were handed on in parallel, "two" would be
                    // recorded first.
                    if (chunk == "one")
                    {
                        first.Set();
                        Thread.Sleep(2500);
                    }
                    lock (chunks) chunks.Add(chunk);
                    if (chunk == "one")
                    {
                        // The throw comes after "one" is recorded. The test then expects "two" to
                        // arrive and the key to stay counted.
                        throw new InvalidOperationException("handler failed");
                    }
                };
                manager.Add(key);
            };
            listener.Start();
            try
            {
                var client = new TcpClient();
                client.Connect((IPEndPoint)listener.Listener.LocalEndPoint);
                client.GetStream().Write(Encoding.UTF8.GetBytes("one"), 0, 3);
                Assert.True(first.WaitOne(5000));
                client.GetStream().Write(Encoding.UTF8.GetBytes("two"), 0, 3);
                Assert.True(TcpListenerTests.WaitFor(() => chunks.Count == 2));
                Assert.Equal(new[] { "one", "two" }, chunks);
                Assert.Equal(1, manager.ConnectionCount);
                client.Close();
            }
            finally
            {
                listener.Stop();
                manager.Clear();
            }
        }
    }
}
