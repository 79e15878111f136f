using System;
using PeldaRo.Basic;
using PeldaRo.Basic.Enum;
using PeldaRo.EventArgs;

namespace PeldaRo.Checker
{
    /// <summary>
    ///     性能检测任务接口，开始后按间隔读取性能值
    /// </summary>
    public interface IPerformanceTaskChecker<T> : IControlable
    {
        /// <summary>
        ///     性能检测类型
        /// </summary>
        PerformanceTypes PerformanceType { get; }

        /// <summary>
        ///     读到新的性能值时发生
        /// </summary>
        event EventHandler<PerformanceValueChangedEventArgs<T>> PerformanceValueChanged;
    }
}
