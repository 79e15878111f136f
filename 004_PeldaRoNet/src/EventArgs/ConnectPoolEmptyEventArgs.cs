namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for an empty connection pool.
    /// </summary>
    public class ConnectPoolEmptyEventArgs : System.EventArgs
    {
    }
}
