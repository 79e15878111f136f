namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a disconnected server.
    /// </summary>
    public class ServerDisconnectedEventArgs : System.EventArgs
    {
    }
}
