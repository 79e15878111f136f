namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// 插件路径未找到
    /// </summary>
    public class PluginPathNotFoundException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PluginPathNotFoundException()
            : base("插件路径未找到 !")
        {
        }
    }
}
