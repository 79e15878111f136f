using PeldaRo.Basic.Collection;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Message;
using PeldaRo.Net.Processor;
using PeldaRo.Basic;

namespace PeldaRo.Net.Parser
{
    /// <summary>
    /// 数据解析器接口
    /// </summary>
    public interface IParser<TKeyType, TProcessor, TMessage> : IMetadata<TKeyType>, IProcessorController<TMessage>
    {
        /// <summary>
        ///     检测数据是否能够被该解析器解析
        /// </summary>
        /// <param name="data">数据</param>
        bool Check(byte[] data);

        /// <summary>
        ///     获取解析器解析的协议号
        /// </summary>
        XSortedDirectory<TKeyType, TProcessor> Processors { get; }

        /// <summary>
        ///     获取或设置解析器是否可用
        /// </summary>
        bool IsEnable { get; set; }
    }
}
