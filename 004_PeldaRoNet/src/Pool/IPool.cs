using System.Collections;
using PeldaRo.Logger;
using PeldaRo.Logger.LogObject;
using PeldaRo.Basic;

namespace PeldaRo.Net.Pool
{
    /// <summary>
    ///     TCP连接池接口，提供连接池基础接口方法
    /// </summary>
    public interface IPool<T, TKeyType> : ICollection<T, TKeyType>
    {
        /// <summary>
        /// 获取或设置调试用的日志输出器
        /// </summary>
        IDebugLogger<IDebugLog> DebugLogger { get; set; }

        /// <summary>
        ///     与对象购买方相关联属性，获取或设置池的服务状态
        /// </summary>
        /// <value>状态</value>
        /// <remarks>
        ///     该属性并不会关闭连接池，只是影响连接池的状态，通过该属性可以影响连接池奉公的相关方法
        /// </remarks>
        bool State { get; set; }

        /// <summary>
        ///     检查连接池是否存在所请求的元素
        /// </summary>
        /// <param name="member">连接池元素</param>
        bool CheckExists(T member);

        /// <summary>
        ///     检查连接池是否存在一个指定标示的链接池元素
        /// </summary>
        /// <param name="flag">元素的哈希码</param>
        bool CheckExists(object flag);

        /// <summary>
        ///     根据请求的的哈希码获取连接池中对应的成员
        /// </summary>
        /// <param name="flag">要寻找的元素的哈希码</param>
        T GetMember(object flag);

        /// <summary>
        ///     释放连接池的所有资源
        /// </summary>
        void Clear();
    }
}
