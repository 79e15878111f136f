using System.Collections.Generic;
using PeldaRo.Basic.Enum;

namespace PeldaRo.Net.QueueObject
{
    /// <summary>
    ///     基础队列对象
    /// </summary>
    public class BasicQueueObject<T> : IQueueObject<T>
    {
        /// <summary>
        ///     An empty queue of the given priority.
        /// </summary>
        public BasicQueueObject(DataPriority dataPriority)
        {
            QueuePriority = dataPriority;
            Initialize();
        }

        /// <summary>
        ///     关键字
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        ///     队列优先权
        /// </summary>
        public DataPriority QueuePriority { get; set; }

        /// <summary>
        ///     成员
        /// </summary>
        public Queue<T> Members { get; set; }

        /// <summary>
        ///     Starts a new empty queue.
        /// </summary>
        public void Initialize()
        {
            Members = new Queue<T>();
        }
    }
}
