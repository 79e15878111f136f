namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a removed network message.
    /// </summary>
    public class NetMessageRemovedEventArgs : System.EventArgs
    {
    }
}
