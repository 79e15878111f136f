using System.Net.Sockets;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a connection accepted by a port listener.
    /// </summary>
    public class IocpPortListenerConnectedEventArgs<TListenerInfo> : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public IocpPortListenerConnectedEventArgs(Socket socket, TListenerInfo listenerInfomation)
        {
            Socket = socket;
            ListenerInfomation = listenerInfomation;
        }

        /// <summary>
        ///     The accepted socket.
        /// </summary>
        public Socket Socket { get; private set; }

        /// <summary>
        ///     The information of the listener that accepted it.
        /// </summary>
        public TListenerInfo ListenerInfomation { get; private set; }
    }
}
