namespace PeldaRo.Net.Exception
{
    /// <summary>
    /// Udp监听器未找到
    /// </summary>
    public class UdpListenerNotFoundException : System.Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UdpListenerNotFoundException()
            : base("Udp监听器未找到 !")
        {
        }
    }
}
