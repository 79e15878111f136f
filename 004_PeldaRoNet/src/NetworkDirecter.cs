using System;
using System.Collections;

using PeldaRo.Core.Native;
using PeldaRo.Net.Exception;

namespace PeldaRo.Net
{
    /// <summary>
    /// 网络探测器
    /// </summary>
    public class NetworkDirecter
    {
        protected static ArrayList _aviablePortList;

        /// <summary>
        ///探测指定网络协议的端口是否占用
        /// </summary>
        /// <param name="basePort"></param>
        /// <param name="endPort"></param>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public static int DirectPort(int basePort, int endPort, Protocol protocol)
        {
            // Rejects an inverted range or a non-positive bound. A zero-width range such as 5000
            // to 5000 passes this check and then returns -1.
            if (basePort > endPort || basePort <= 0 || endPort <= 0)
                throw new DirectPortUnCorrectException();

            // Each call keeps its own list, so concurrent calls for different protocols do not
            // share one.
            ArrayList aviablePortList = null;
            switch (protocol)
            {
                case Protocol.TCP:
                    aviablePortList = Native.Network.GetTcpOpenPort();
                    break;
                case Protocol.UDP:
                    aviablePortList = Native.Network.GetUdpOpenPort();
                    break;
            }

            // The end port is exclusive: for the range 5000 to 5003, only 5000, 5001 and 5002 are
            // checked.
            for (int port = basePort; port < endPort; port++)
            {
                if (aviablePortList.Contains(port))
                    return port;
            }

            // -1 means no port in the range appeared in the fetched list.
            return -1;
        }

        /// <summary>
        /// 协议枚举
        /// </summary>
        public enum Protocol
        {
            TCP,
            UDP
        }
    }
}
