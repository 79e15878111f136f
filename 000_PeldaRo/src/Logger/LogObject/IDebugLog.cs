namespace PeldaRo.Logger.LogObject
{
    /// <summary>
    ///     调试日志接口
    /// </summary>
    public interface IDebugLog
    {
    }
}
