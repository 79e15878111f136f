/*
 * Data priority levels; High is 0 and each later member is one more.
 */
namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     数据优先级
    /// </summary>
    public enum DataPriority
    {
        High,
        Normal,
        Low,
        Disclard
    }
}
