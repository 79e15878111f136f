namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a new connection on an asynchronous TCP listener.
    /// </summary>
    public class TcpAsynListenerNewConnected<TListenerInfo> : System.EventArgs
    {
    }
}
