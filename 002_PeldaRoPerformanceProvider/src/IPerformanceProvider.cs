using PeldaRo.Basic;

namespace PeldaRo.PerformanceProvider
{
    /// <summary>
    ///     性能提供器接口
    /// </summary>
    public interface IPerformanceProvider : IControlable
    {
        /// <summary>
        ///     是否正在工作
        /// </summary>
        bool IsActive { get; }
    }
}
