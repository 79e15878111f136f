namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a channel that has connected.
    /// </summary>
    public class ChannelConnectedEventArgs<TInfomation> : System.EventArgs
    {
    }
}
