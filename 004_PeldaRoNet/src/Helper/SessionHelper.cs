using PeldaRo.Net.Configurations;

namespace PeldaRo.Net.Helper
{
    /// <summary>
    ///     Session辅助者: settings read once through LocalConfiguration.
    /// </summary>
    public static class SessionHelper
    {
        /// <summary>
        ///     Session过期检查间隔 (ms)
        /// </summary>
        public static readonly int SessionExpireCheckTimeSpan =
            (LocalConfiguration.Instance.NetworkLayer ?? new NetworkLayerConfiguration()).SessionExpireCheckTimeSpan;
    }
}
