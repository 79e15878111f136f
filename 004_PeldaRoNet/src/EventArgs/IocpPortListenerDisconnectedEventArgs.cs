namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a port listener that has lost its socket.
    /// </summary>
    public class IocpPortListenerDisconnectedEventArgs<TListener> : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public IocpPortListenerDisconnectedEventArgs(TListener listener)
        {
            Listener = listener;
        }

        /// <summary>
        ///     The listener that disconnected.
        /// </summary>
        public TListener Listener { get; private set; }
    }
}
