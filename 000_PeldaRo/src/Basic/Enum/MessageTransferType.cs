namespace PeldaRo.Basic.Enum
{
    /// <summary>
    ///     消息传输类型
    /// </summary>
    public enum MessageTransferType
    {
    }
}
