namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for queued data that has been discarded.
    /// </summary>
    public class QueueDataDisclareEventArgs : System.EventArgs
    {
    }
}
