/*
 * Exposes one settable IP address, held as a string rather than an endpoint.
 */
namespace PeldaRo.Net.Message
{
    public interface IUdpCommumicationMessage
    {
        /// <summary>
        ///     获取或设置终结点
        /// </summary>
        string IpAddress { get; set; }
    }
}
