/*
 * Lists the port numbers from 1 to 65535 that no local endpoint is using. The TCP list counts both
 * listeners and the local ends of active connections, while the UDP list counts only listeners.
 * Both lists go through FreePorts, which marks used ports in a table indexed by port number.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace PeldaRo.Core.Native
{
    /// <summary>
    ///     操作系统相关的本机方法
    /// </summary>
    public static class Native
    {
        /// <summary>
        ///     网络
        /// </summary>
        public static class Network
        {
            /// <summary>
            ///     获取未被 TCP 占用的端口号
            /// </summary>
            public static ArrayList GetTcpOpenPort()
            {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                List<IPEndPoint> used = new List<IPEndPoint>(properties.GetActiveTcpListeners());
                foreach (TcpConnectionInformation connection in properties.GetActiveTcpConnections())
                    used.Add(connection.LocalEndPoint);
                return FreePorts(used);
            }

            /// <summary>
            ///     获取未被 UDP 占用的端口号
            /// </summary>
            public static ArrayList GetUdpOpenPort()
            {
                return FreePorts(IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners());
            }

            private static ArrayList FreePorts(IEnumerable<IPEndPoint> used)
            {
                // 65536 slots cover every port from 0 to 65535, so an endpoint's port indexes its
                // slot directly; the same port on several addresses marks one slot.
                bool[] taken = new bool[65536];
                foreach (IPEndPoint endPoint in used)
                    taken[endPoint.Port] = true;
                ArrayList ports = new ArrayList();
                // The loop starts at 1, so port 0 is never reported as free.
                for (int port = 1; port < taken.Length; port++)
                    if (!taken[port])
                        ports.Add(port);
                return ports;
            }
        }
    }
}
