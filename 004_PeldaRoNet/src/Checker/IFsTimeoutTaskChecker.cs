namespace PeldaRo.Net.Checker
{
    /// <summary>
    ///     A task checker for function server heartbeat timeouts.
    /// </summary>
    public interface IFsTimeoutTaskChecker<T>
    {
    }
}
