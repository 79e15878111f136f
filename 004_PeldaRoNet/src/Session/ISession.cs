using System;
using PeldaRo.Basic.Enum;
using PeldaRo.Net.Builder;

namespace PeldaRo.Net.Session
{
    /// <summary>
    ///     Session会话接口
    /// </summary>
    public interface ISession
    {
        /// <summary>
        ///     获取或设置会话开始时间
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        ///     获取或设置会话结束时间
        /// </summary>
        DateTime EndTime { get; set; }

        /// <summary>
        ///     获取或设置会话是否过期，以便框架回收Session资源
        /// </summary>
        bool Expire { get; set; }

        /// <summary>
        ///     获取或设置会话用户ID
        /// </summary>
        int UserId { get; set; }

        /// <summary>
        ///     释放资源
        /// </summary>
        void Dispose();

        /// <summary>
        ///     获取或设置会话类型
        /// </summary>
        SessionType UserSessionType { get; set; }

        /// <summary>
        ///     构建Session编码，该构建将使用框架默认的SessionCode构建器进行构建
        /// </summary>
        void BuildCode();

        /// <summary>
        ///     构建Session编码
        /// </summary>
        /// <param name="sessionBuilder">Session编码构建器实例</param>
        void BuildCode(ISessionBuilder sessionBuilder);

        /// <summary>
        ///     获取或设置编码值
        /// </summary>
        string SessionCode { get; set; }
    }
}
