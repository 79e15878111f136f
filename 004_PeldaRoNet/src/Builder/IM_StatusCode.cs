namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     即时消息状态码
    /// </summary>
    public enum IM_StatusCode
    {
        /// <summary>
        ///     无状态
        /// </summary>
        Nothing
    }
}
