namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     即时消息服务类型
    /// </summary>
    public enum IM_ServiceType
    {
        /// <summary>
        ///     文件传输
        /// </summary>
        Transmission
    }
}
