namespace PeldaRo.Logger
{
    /// <summary>
    ///     调试日志输出器接口
    /// </summary>
    public interface IDebugLogger<T>
    {
    }
}
