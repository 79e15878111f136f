using PeldaRo.Configurations;
using PeldaRo.Attribute;

namespace PeldaRo.Net.Configurations
{
    /// <summary>
    /// 本地配置文件
    /// </summary>
    [CustomerSectionAttribute("PeldaRo")]
    sealed class LocalConfiguration : CustomerSection<LocalConfiguration>
    {
        #region Filed ...
        /// <summary>
        /// 网络层
        /// </summary>
        [CustomerFieldAttribute("PeldaRo.Net")]
        public NetworkLayerConfiguration NetworkLayer = null;
        #endregion
    }
}
