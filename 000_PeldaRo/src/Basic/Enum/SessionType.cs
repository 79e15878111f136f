namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     会话类型
    /// </summary>
    public enum SessionType
    {
    }
}
