namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a session that has expired.
    /// </summary>
    public class SessionExpiredEventArgs<I> : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public SessionExpiredEventArgs(I session)
        {
            Session = session;
        }

        /// <summary>
        ///     The expired session.
        /// </summary>
        public I Session { get; private set; }
    }
}
