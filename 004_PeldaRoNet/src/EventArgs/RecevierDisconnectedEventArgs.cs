namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a message receiver that has disconnected.
    /// </summary>
    public class RecevierDisconnectedEventArgs : System.EventArgs
    {
    }
}
