namespace PeldaRo.Net.Configurations
{
    /// <summary>
    ///     网络层配置: read from the element "PeldaRo.Net" of the "PeldaRo" section; a missing
    ///     element keeps its default.
    /// </summary>
    public class NetworkLayerConfiguration
    {
        /// <summary>
        ///     消息头标识 (UTF-8 text)
        /// </summary>
        public string MessageHeaderFlag = "<PR>";

        /// <summary>
        ///     消息头长度 including the flag; must hold flag + 40 bytes + the session code.
        /// </summary>
        public int MessageHeaderLength = 128;

        /// <summary>
        ///     消息尾标识 (UTF-8 text)
        /// </summary>
        public string MessageBodyEndFlag = "</PR>";

        /// <summary>
        ///     Keep-alive idle time before the first probe, in ms.
        /// </summary>
        public uint KeepAliveTime = 30000;

        /// <summary>
        ///     Keep-alive interval between probes, in ms.
        /// </summary>
        public uint KeepAliveInterval = 3000;

        /// <summary>
        ///     消息钩子插件目录; empty means none.
        /// </summary>
        public string MessageHookFolder = "";

        /// <summary>
        ///     默认数据丢弃临界点 of a sender's discard queue.
        /// </summary>
        public int DefaultDecleardSize = 1024;

        /// <summary>
        ///     Session过期检查间隔, in ms.
        /// </summary>
        public int SessionExpireCheckTimeSpan = 60000;
    }
}
