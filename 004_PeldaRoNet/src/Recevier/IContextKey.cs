using System.Xml.Serialization;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Listener;
using PeldaRo.Basic;

namespace PeldaRo.Net.Recevier
{
    /// <summary>
    ///     上下文键接口
    /// </summary>
    public interface IContextKey<TKeyType> : IMetadata<TKeyType>
    {
        /// <summary>
        ///     获取或设置监听器信息
        /// </summary>
        IPortListenerInfomation ListenerInfo { get; set; }

        /// <summary>
        ///     获取或设置数据是否获取次缓冲池中
        /// </summary>
        bool IsDataProcess { get; set; } 

        /// <summary>
        ///     获取缓冲池
        /// </summary>
        IBufferPool BufferPool { get; }

        /// <summary>
        ///     获取数据
        /// </summary>
        event DELEGATE_GETCONTEXTKEYDATA GetData;

        /// <summary>
        /// 获取数据处理器
        /// </summary>
        /// <param name="e">包体</param>
        void GetDataHandler(GetContextKeyDataEventArgs e);
    }
}
