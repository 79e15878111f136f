using PeldaRo.Basic;

namespace PeldaRo.Plugin
{
    /// <summary>
    ///     插件接口，插件以关键字区分
    /// </summary>
    public interface IPlugin : IMetadata<int>
    {
        /// <summary>
        ///     获取插件信息
        /// </summary>
        PluginInfo PluginInfo { get; }
    }
}
