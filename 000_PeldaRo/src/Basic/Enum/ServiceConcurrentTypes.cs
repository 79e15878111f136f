/*
 * Declares an enum whose only member is MultipleConcurrency.
 */
namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     服务并发类型
    /// </summary>
    public enum ServiceConcurrentTypes
    {
        /// <summary>
        /// This member is implicitly 0, so a default value of the enum equals it.
        /// </summary>
        MultipleConcurrency
    }
}
