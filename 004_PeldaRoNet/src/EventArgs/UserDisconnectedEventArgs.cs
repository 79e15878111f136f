namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a user that has disconnected.
    /// </summary>
    public class UserDisconnectedEventArgs<I> : System.EventArgs
    {
    }
}
