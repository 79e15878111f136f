namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a failed task.
    /// </summary>
    public class TaskFailEventArgs : System.EventArgs
    {
    }
}
