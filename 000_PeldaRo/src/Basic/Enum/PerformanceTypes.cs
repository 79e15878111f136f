/*
 * Kinds of performance check; each one names the checker class that reports it.
 */
namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     性能检测类型
    /// </summary>
    public enum PerformanceTypes
    {
        CpuUseTaskChecker,
        MemoryUseTaskChecker
    }
}
