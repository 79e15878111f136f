namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a task checker that has stopped working.
    /// </summary>
    public class TaskCheckerEndWorkEventArgs : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public TaskCheckerEndWorkEventArgs()
        {
        }
    }
}
