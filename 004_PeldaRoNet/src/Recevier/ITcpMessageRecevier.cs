using System;
using System.Net.Sockets;
using PeldaRo.EventArgs;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Message;
using PeldaRo.Net.Listener;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    /// Tcp消息接收器接口
    /// </summary>
    public interface ITcpMessageRecevier : IMessageRecevier<int, NetMessage>
    {
        /// <summary>
        /// 获取或设置Socket
        /// </summary>
        Socket Socket { get; set; }

        /// <summary>
        /// 接受数据触发事件
        /// </summary>
        event EventHandler<LightSingleArgEventArgs<Byte[]>> ReceivedData;
    }
}
