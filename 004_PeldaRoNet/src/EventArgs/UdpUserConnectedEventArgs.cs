namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a UDP user that has connected.
    /// </summary>
    public class UdpUserConnectedEventArgs : System.EventArgs
    {
    }
}
