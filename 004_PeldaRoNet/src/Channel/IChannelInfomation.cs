namespace PeldaRo.Net.Channel
{
    /// <summary>
    ///     The information of a channel.
    /// </summary>
    public interface IChannelInfomation
    {
    }
}
