namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a change of the connection count.
    /// </summary>
    public class ConnectionCountChanagedEventArgs : System.EventArgs
    {
    }
}
