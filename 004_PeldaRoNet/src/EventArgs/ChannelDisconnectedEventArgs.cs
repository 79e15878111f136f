namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a channel that has disconnected.
    /// </summary>
    public class ChannelDisconnectedEventArgs : System.EventArgs
    {
    }
}
