using System.Collections.Generic;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Parser
{
    /// <summary>
    ///     处理器控制器接口
    /// </summary>
    public interface IProcessorController<TMessage>
    {
        /// <summary>
        ///     处理数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="builder">消息构建器</param>
        /// <param name="bufferPool">缓冲池</param>
        List<TMessage> Process(byte[] data, IMessageBuilder builder, IBufferPool bufferPool);
    }
}
