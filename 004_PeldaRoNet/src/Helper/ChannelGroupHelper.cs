/*
 * Parses the DefaultChannelGroupLayer app setting once at type initialization, and int.Parse
 * throws if it is missing or not an integer.
 */
namespace PeldaRo.Net.Helper
{
    public class ChannelGroupHelper
    {
        /// <summary>
        /// 默认的ChannelGroupLayer
        /// </summary>
        public static int DefaultChannelGroupLayer = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["DefaultChannelGroupLayer"]);
    }
}
