using System.Diagnostics;
using PeldaRo.Basic.Enum;

namespace PeldaRo.Checker
{
    /// <summary>
    ///     CPU 使用率检测任务：开始后每个间隔从操作系统的处理器计数器读取本机 CPU 使用率（百分比）
    /// </summary>
    public class CpuUseTaskChecker : BasicPerformanceTaskChecker
    {
        private readonly PerformanceCounter _counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="interval">读取间隔（毫秒）</param>
        public CpuUseTaskChecker(int interval = 1000) : base(PerformanceTypes.CpuUseTaskChecker, interval)
        {
        }

        /// <summary>
        ///     开始检测
        /// </summary>
        public override void Start()
        {
            // The first reading of a rate counter is always 0; it only sets the starting sample.
            _counter.NextValue();
            base.Start();
        }

        /// <summary>
        ///     处理器计数器的下一个值
        /// </summary>
        protected override float ReadUsagePercent()
        {
            // Mono's counter can come out a little below 0 or above 100 over a short interval.
            return System.Math.Max(0f, System.Math.Min(100f, _counter.NextValue()));
        }
    }
}
