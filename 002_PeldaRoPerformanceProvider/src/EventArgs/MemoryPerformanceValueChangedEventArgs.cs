using PeldaRo.Basic.Enum;

namespace PeldaRo.EventArgs
{
    /// <summary>
    ///     内存使用率变化事件参数
    /// </summary>
    public class MemoryPerformanceValueChangedEventArgs : PerformanceValueChangedEventArgs<float>
    {
        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="value">内存使用率（百分比）</param>
        public MemoryPerformanceValueChangedEventArgs(float value) : base(PerformanceTypes.MemoryUseTaskChecker, value)
        {
        }
    }
}
