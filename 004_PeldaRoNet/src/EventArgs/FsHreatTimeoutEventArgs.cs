namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a function server heartbeat timeout.
    /// </summary>
    public class FsHreatTimeoutEventArgs<I> : System.EventArgs
    {
    }
}
