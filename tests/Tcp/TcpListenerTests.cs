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
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(50);
            }
            return done();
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
            Thread.Sleep(100);
            Assert.Equal(
                clients.Select(c => c.Client.LocalEndPoint.ToString()).OrderBy(s => s),
                accepted.Select(s => s.RemoteEndPoint.ToString()).OrderBy(s => s));

            stop();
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
        public void IocpListenerPolledByTheCheckerRaisesConnectedForEachClient()
        {
            var listener = new BasicTcpIocpListener<IPortListenerInfomation>("127.0.0.1", 0);
            listener.Start();
            var members = new XSortedDirectory<int, ITcpIocpListener<IPortListenerInfomation>>();
            members.Add(listener.Key, listener);
            var checker = new BasicIocpPortListenerTaskChecker<IPortListenerInfomation>();
            checker.Check(members);
            AssertEachClientRaisesConnectedOnceThenStopClosesThePort(listener, () => { checker.Stop(); listener.Stop(); });
        }
    }
}
