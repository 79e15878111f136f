using System;
using System.Collections.Generic;
using System.IO;
using PeldaRo.Basic.Enum;
using PeldaRo.EventArgs;
using PeldaRo.Timer;

namespace PeldaRo.Checker
{
    /// <summary>
    ///     内存使用率检测任务：开始后每个间隔从 /proc/meminfo 读取本机内存使用率（百分比）
    /// </summary>
    public class MemoryUseTaskChecker : IPerformanceTaskChecker<float>
    {
        private readonly CallBackTimeout _timer;

        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="interval">读取间隔（毫秒）</param>
        public MemoryUseTaskChecker(int interval = 1000)
        {
            _timer = new CallBackTimeout("MemoryUseTaskChecker", interval, -1);
            _timer.OnTick += TimerOnTick;
        }

        /// <summary>
        ///     性能检测类型
        /// </summary>
        public PerformanceTypes PerformanceType
        {
            get { return PerformanceTypes.MemoryUseTaskChecker; }
        }

        /// <summary>
        ///     读到新的内存使用率时发生
        /// </summary>
        public event EventHandler<PerformanceValueChangedEventArgs<float>> PerformanceValueChanged;

        /// <summary>
        ///     开始检测
        /// </summary>
        public void Start()
        {
            _timer.Start();
        }

        /// <summary>
        ///     停止检测
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        ///     (MemTotal - MemAvailable) / MemTotal，以百分比表示
        /// </summary>
        private static float ReadUsagePercent()
        {
            Dictionary<string, double> values = new Dictionary<string, double>();
            foreach (string line in File.ReadAllLines("/proc/meminfo"))
            {
                string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                values[parts[0]] = double.Parse(parts[1]);
            }
            return (float)((values["MemTotal"] - values["MemAvailable"]) * 100 / values["MemTotal"]);
        }

        private void TimerOnTick(object sender, System.EventArgs e)
        {
            EventHandler<PerformanceValueChangedEventArgs<float>> handler = PerformanceValueChanged;
            if (handler != null) handler(this, new PerformanceValueChangedEventArgs<float>(PerformanceType, ReadUsagePercent()));
        }
    }
}
