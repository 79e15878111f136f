/*
 * Outcomes of a performance judgement; Close is 0, Semiclosed 1 and Open 2.
 */
namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     性能判定结果
    /// </summary>
    public enum PerformanceTestTypes
    {
        Close,
        Semiclosed,
        Open
    }
}
