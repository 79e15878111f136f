namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     传输消息建造器接口
    /// </summary>
    public interface ITransmissionMessageBuilder
    {
        /// <summary>
        ///     Frames raw data with the header fields given in args.
        /// </summary>
        byte[] BuildData(byte[] rawData, object[] args);
    }
}
