/*
 * Reports memory use as the percentage of MemTotal that is not MemAvailable, reading both from
 * /proc/meminfo again on each tick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PeldaRo.Basic.Enum;

namespace PeldaRo.Checker
{
    /// <summary>
    ///     内存使用率检测任务：开始后每个间隔从 /proc/meminfo 读取本机内存使用率（百分比）
    /// </summary>
    public class MemoryUseTaskChecker : BasicPerformanceTaskChecker
    {
        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="interval">读取间隔（毫秒）</param>
        public MemoryUseTaskChecker(int interval = 1000) : base(PerformanceTypes.MemoryUseTaskChecker, interval)
        {
        }

        /// <summary>
        ///     (MemTotal - MemAvailable) / MemTotal，以百分比表示
        /// </summary>
        protected override float ReadUsagePercent()
        {
            Dictionary<string, double> values = new Dictionary<string, double>();
            foreach (string line in File.ReadAllLines("/proc/meminfo"))
            {
                // Splitting on colons and spaces turns "MemTotal:  16000 kB" into MemTotal, 16000
                // and kB, so the second part is the number.
                string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                values[parts[0]] = double.Parse(parts[1]);
            }
            // With MemTotal 16000 and MemAvailable 4000, (16000 - 4000) * 100 / 16000 gives 75.
            return (float)((values["MemTotal"] - values["MemAvailable"]) * 100 / values["MemTotal"]);
        }
    }
}
