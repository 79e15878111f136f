namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for bytes a context key has received.
    /// </summary>
    public class GetContextKeyDataEventArgs : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public GetContextKeyDataEventArgs(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        ///     The received bytes.
        /// </summary>
        public byte[] Data { get; private set; }
    }
}
