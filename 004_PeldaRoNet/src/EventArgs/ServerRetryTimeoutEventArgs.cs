namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a server reconnection timeout.
    /// </summary>
    public class ServerRetryTimeoutEventArgs<I> : System.EventArgs
    {
    }
}
