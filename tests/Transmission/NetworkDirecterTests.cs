/*
 * Checks that NetworkDirecter.DirectPort returns the lowest port in a range that the operating
 * system does not report as in use, for both TCP and UDP, and that it rejects bad ranges. Each
 * case holds a real loopback socket on a system-chosen port, so the start of the range is known to
 * be busy.
 */
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using PeldaRo.Net;
using PeldaRo.Net.Exception;
using Xunit;

namespace PeldaRo.Tests.Transmission
{
    public class NetworkDirecterTests
    {
        /// <summary>
        /// Works out the expected answer from the system tables. For example, with held at 50000
        /// and 50001 also busy, it expects 50002. The NotEqual proves the held socket shows up in
        /// the tables, and First throws if all 20 ports from held onward are busy.
        /// </summary>
        private static void AssertFirstFreePort(int held, NetworkDirecter.Protocol protocol, IPEndPoint[] used)
        {
            int expected = Enumerable.Range(held, 20).First(port => used.All(endPoint => endPoint.Port != port));
            Assert.NotEqual(held, expected);
            Assert.Equal(expected, NetworkDirecter.DirectPort(held, held + 20, protocol));
        }

        [Fact]
        public void DirectPortGivesTheFirstPortTheSystemReportsFree()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            try
            {
                using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    var properties = IPGlobalProperties.GetIPGlobalProperties();
                    AssertFirstFreePort(((IPEndPoint)tcp.LocalEndpoint).Port, NetworkDirecter.Protocol.TCP,
                        properties.GetActiveTcpListeners().Concat(properties.GetActiveTcpConnections().Select(c => c.LocalEndPoint)).ToArray());
                    AssertFirstFreePort(((IPEndPoint)udp.Client.LocalEndPoint).Port, NetworkDirecter.Protocol.UDP, properties.GetActiveUdpListeners());
                }
            }
            finally
            {
                tcp.Stop();
            }
        }

        [Fact]
        public void DirectPortRefusesAnInvertedOrNonPositiveRange()
        {
            Assert.Throws<DirectPortUnCorrectException>(() => NetworkDirecter.DirectPort(6000, 5000, NetworkDirecter.Protocol.TCP));
            Assert.Throws<DirectPortUnCorrectException>(() => NetworkDirecter.DirectPort(0, 5000, NetworkDirecter.Protocol.UDP));
        }
    }
}
