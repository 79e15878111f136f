using System;
using System.Net.Sockets;
using PeldaRo.Logger;
using PeldaRo.Basic;
using PeldaRo.Logger.LogObject;

namespace PeldaRo.Net.Listener
{
    /// <summary>
    /// 端口监听器接口
    /// </summary>
    public interface IListener<TKeyType> : IMetadata<TKeyType>, IControlable
    {
        /// <summary>
        ///     获取或设置调试用的日志输出器
        /// </summary>
        IDebugLogger<IDebugLog> DebugLogger { get; set; }

        /// <summary>
        ///     获取或设置监听器监听状态
        /// </summary>
        Boolean State { get; set; }
    }
}
