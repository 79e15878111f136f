using System.Net.Sockets;

namespace PeldaRo.Net
{
    /// <summary>
    ///     可以查询连接状态的网络流
    /// </summary>
    public class XNetworkStream : NetworkStream
    {
        /// <summary>
        ///     A stream that owns the socket: closing the stream closes the socket.
        /// </summary>
        public XNetworkStream(Socket socket) : base(socket, true)
        {
        }

        /// <summary>
        ///     获取底层Socket
        /// </summary>
        public Socket GetSocket()
        {
            return Socket;
        }

        /// <summary>
        ///     False once the peer has closed or the socket has failed or been closed.
        /// </summary>
        public bool GetConnectionState()
        {
            try
            {
                Socket socket = Socket;
                // Readable with nothing to read means the peer closed its end.
                return socket != null && socket.Connected && !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
