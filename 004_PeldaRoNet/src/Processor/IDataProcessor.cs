using System.Collections.Generic;
using PeldaRo.Net.Buffer;

namespace PeldaRo.Net.Processor
{
    /// <summary>
    ///     数据处理器
    /// </summary>
    public interface IDataProcessor<TMessage> : IProcessor
    {
        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="bufferPool">缓冲池</param>
        List<TMessage> Process(byte[] data, IBufferPool bufferPool);

        /// <summary>
        ///     处理流的一部分数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="bufferPool">缓冲池</param>
        byte[] ProcessPartData(byte[] data, IBufferPool bufferPool);
    }
}
