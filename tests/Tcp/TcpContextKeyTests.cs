using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PeldaRo.Net;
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
                string client = e.Socket.RemoteEndPoint.ToString();
                key.GetData += (s, d) => { lock (received) received[client] = Encoding.UTF8.GetString(d.Data); };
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
                Assert.Equal("one", received[clients[0].Client.LocalEndPoint.ToString()]);
                Assert.Equal("two", received[clients[1].Client.LocalEndPoint.ToString()]);

                string closed = clients[0].Client.LocalEndPoint.ToString();
                clients[0].Close();
                Assert.True(TcpListenerTests.WaitFor(() => disconnected.Count == 1));
                Assert.Equal(closed, clientOf[disconnected[0]]);
                Assert.Equal(1, manager.ConnectionCount);
                clients[1].Close();
            }
            finally
            {
                listener.Stop();
                manager.Clear();
            }
        }
    }
}
