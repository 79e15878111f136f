namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a progress update.
    /// </summary>
    public class UpdateProcessingEventArgs : System.EventArgs
    {
    }
}
