namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a context key that has timed out.
    /// </summary>
    public class ContextKeyTimeoutEventArgs<TContextKey, TKeyType> : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public ContextKeyTimeoutEventArgs(TContextKey context)
        {
            Context = context;
        }

        /// <summary>
        ///     The context key that timed out.
        /// </summary>
        public TContextKey Context { get; private set; }
    }
}
