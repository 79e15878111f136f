namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a new message on a channel.
    /// </summary>
    public class ChannelHasNewMessageEventArgs<TInfomation, TMessage> : System.EventArgs
    {
    }
}
