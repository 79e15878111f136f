using PeldaRo.Basic.Enum;
using PeldaRo.Checker;
using PeldaRo.EventArgs;

namespace PeldaRo.PerformanceProvider
{
    /// <summary>
    ///     以性能检测任务读取 CPU 与内存使用率的性能提供器接口
    /// </summary>
    public interface IAdvancePerformanceProvider<T> : IPerformanceProvider
    {
        /// <summary>
        ///     加入检测任务，每种类型只保留一个
        /// </summary>
        bool Add(IPerformanceTaskChecker<T> performanceTaskChecker);

        /// <summary>
        ///     移除指定类型的检测任务
        /// </summary>
        bool Remove(PerformanceTypes performanceTypes);

        /// <summary>
        ///     获取指定类型的检测任务，没有时为null
        /// </summary>
        IPerformanceTaskChecker<T> GetChecker(PerformanceTypes performanceTypes);

        /// <summary>
        ///     CPU 使用率变化时发生
        /// </summary>
        event DelegateCpuPerformanceValueChanged CpuPerformanceChanged;

        /// <summary>
        ///     内存使用率变化时发生
        /// </summary>
        event DelegateMemoryPerformanceValueChanged MemoryPerformanceChanged;

        /// <summary>
        ///     最近的 CPU 使用率
        /// </summary>
        T CpuUsagePercent { get; set; }

        /// <summary>
        ///     最近的内存使用率
        /// </summary>
        T MemoryUsagePercent { get; set; }

        /// <summary>
        ///     以给定的上限判定当前性能状态
        /// </summary>
        PerformanceTestTypes GetPerformanceState(T cpuUsagePercent, T memoryUsagePercent);
    }
}
