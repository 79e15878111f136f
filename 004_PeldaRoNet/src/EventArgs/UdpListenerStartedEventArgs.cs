using System.Net.Sockets;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a UDP listener that has started.
    /// </summary>
    public class UdpListenerStartedEventArgs : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public UdpListenerStartedEventArgs(UdpClient client)
        {
            Client = client;
        }

        /// <summary>
        ///     The client bound to the listener's port.
        /// </summary>
        public UdpClient Client { get; private set; }
    }
}
