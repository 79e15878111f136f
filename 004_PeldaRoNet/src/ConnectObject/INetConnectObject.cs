using System;
using System.Net;

namespace PeldaRo.Net.ConnectObject
{
    /// <summary>
    ///     公共物理连接基础方法接口
    /// </summary>
    public interface INetConnectObject : IConnectObject
    {
        /// <summary>
        ///     设置或获取IP地址
        /// </summary>
        String IpAddress { get; set; }
        /// <summary>
        ///     设置或获取端口
        /// </summary>
        Int32 Port { get; set; }
        /// <summary>
        ///     设置或获取连接点
        /// </summary>
        IPEndPoint IEP { get; set; }
        /// <summary>
        ///     连接方法
        /// </summary>
        Boolean Connect();
        /// <summary>
        ///     断开连接方法
        /// </summary>
        void Disconnect();
    }
}
