namespace PeldaRo.Net.ConnectObject
{
    /// <summary>
    ///     A UDP connection object.
    /// </summary>
    public interface IUdpConnectObject : INetConnectObject
    {
    }
}
