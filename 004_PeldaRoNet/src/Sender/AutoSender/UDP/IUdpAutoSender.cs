using System.Net;

namespace PeldaRo.Net.Sender.AutoSender.UDP
{
    //Udp嵌套发送者接口
    public interface IUdpAutoSender<T> : IAutoSender<T>
    {
        /// <summary>
        /// 设置或获取终结点
        /// </summary>
        IPEndPoint ServerIep { get; set; }

        /// <summary>
        ///     启用
        /// </summary>
        bool IsActive { get; set; }
    }
}
