namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     消息标识类型
    /// </summary>
    public enum NetMessageFlagType
    {
        Normal,
        Net
    }
}
