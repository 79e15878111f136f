namespace PeldaRo.Plugin
{
    /// <summary>
    ///     插件信息
    /// </summary>
    public class PluginInfo
    {
        /// <summary>
        ///     插件类别
        /// </summary>
        public string CatalogName { get; set; }
    }
}
