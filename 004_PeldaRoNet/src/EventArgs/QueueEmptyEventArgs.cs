using PeldaRo.Basic.Enum;

namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    ///     Event data for a send queue that is empty.
    /// </summary>
    public class QueueEmptyEventArgs : System.EventArgs
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public QueueEmptyEventArgs(DataPriority priority)
        {
            Priority = priority;
        }

        /// <summary>
        ///     The priority of the empty queue.
        /// </summary>
        public DataPriority Priority { get; private set; }
    }
}
