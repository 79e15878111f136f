namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for an observer that has been notified.
    /// </summary>
    public class ObserverNotifyedEventArgs : System.EventArgs
    {
    }
}
