/*
 * Event arguments for one performance reading: which check produced it and the value read, both
 * fixed at construction. BasicPerformanceTaskChecker raises them with a float percentage, and the
 * Cpu and Memory subclasses fix the check type for one kind.
 */
using PeldaRo.Basic.Enum;

namespace PeldaRo.EventArgs
{
    /// <summary>
    ///     性能值变化事件参数
    /// </summary>
    public class PerformanceValueChangedEventArgs<T> : System.EventArgs
    {
        private readonly PerformanceTypes _performanceTypes;
        private readonly T _value;

        /// <summary>
        ///     constructor
        /// </summary>
        public PerformanceValueChangedEventArgs(PerformanceTypes performanceTypes, T value)
        {
            _performanceTypes = performanceTypes;
            _value = value;
        }

        /// <summary>
        ///     性能检测类型
        /// </summary>
        public PerformanceTypes PerformanceTypes
        {
            get { return _performanceTypes; }
        }

        /// <summary>
        ///     性能值
        /// </summary>
        public T Value
        {
            get { return _value; }
        }
    }
}
