namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a context key that has disconnected.
    /// </summary>
    public class ContextKeyDisconnectedEventArgs<TContextKey, TKeyType> : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public ContextKeyDisconnectedEventArgs(TContextKey context)
        {
            Context = context;
        }

        /// <summary>
        ///     The context key that disconnected.
        /// </summary>
        public TContextKey Context { get; private set; }
    }
}
