namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a connection count that has reached its limit.
    /// </summary>
    public class ConnectionCountFullEventArgs : System.EventArgs
    {
    }
}
