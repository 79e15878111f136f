using PeldaRo.Basic.Enum;

namespace PeldaRo.EventArgs
{
    /// <summary>
    ///     CPU使用率变化事件参数
    /// </summary>
    public class CpuPerformanceValueChangedEventArgs : PerformanceValueChangedEventArgs<float>
    {
        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="value">CPU使用率（百分比）</param>
        public CpuPerformanceValueChangedEventArgs(float value) : base(PerformanceTypes.CpuUseTaskChecker, value)
        {
        }
    }
}
