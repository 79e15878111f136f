namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a user that has connected.
    /// </summary>
    public class UserConnectEventArgs : System.EventArgs
    {
    }
}
