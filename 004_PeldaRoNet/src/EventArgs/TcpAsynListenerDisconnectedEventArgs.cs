namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a disconnected asynchronous TCP listener.
    /// </summary>
    public class TcpAsynListenerDisconnectedEventArgs<TListenerInfo> : System.EventArgs
    {
    }
}
