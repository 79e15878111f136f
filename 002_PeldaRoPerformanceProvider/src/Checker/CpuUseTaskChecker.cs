using System;
using System.Diagnostics;
using PeldaRo.Basic.Enum;
using PeldaRo.EventArgs;
using PeldaRo.Timer;

namespace PeldaRo.Checker
{
    /// <summary>
    ///     CPU 使用率检测任务：开始后每个间隔从操作系统的处理器计数器读取本机 CPU 使用率（百分比）
    /// </summary>
    public class CpuUseTaskChecker : IPerformanceTaskChecker<float>
    {
        private readonly CallBackTimeout _timer;
        private readonly PerformanceCounter _counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="interval">读取间隔（毫秒）</param>
        public CpuUseTaskChecker(int interval = 1000)
        {
            _timer = new CallBackTimeout("CpuUseTaskChecker", interval, -1);
            _timer.OnTick += TimerOnTick;
        }

        /// <summary>
        ///     性能检测类型
        /// </summary>
        public PerformanceTypes PerformanceType
        {
            get { return PerformanceTypes.CpuUseTaskChecker; }
        }

        /// <summary>
        ///     读到新的 CPU 使用率时发生
        /// </summary>
        public event EventHandler<PerformanceValueChangedEventArgs<float>> PerformanceValueChanged;

        /// <summary>
        ///     开始检测
        /// </summary>
        public void Start()
        {
            // The first reading of a rate counter is always 0; it only sets the starting sample.
            _counter.NextValue();
            _timer.Start();
        }

        /// <summary>
        ///     停止检测
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
        }

        private void TimerOnTick(object sender, System.EventArgs e)
        {
            EventHandler<PerformanceValueChangedEventArgs<float>> handler = PerformanceValueChanged;
            if (handler != null) handler(this, new PerformanceValueChangedEventArgs<float>(PerformanceType, _counter.NextValue()));
        }
    }
}
