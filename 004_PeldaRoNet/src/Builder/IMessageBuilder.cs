using System.Collections.Generic;
using PeldaRo.Net.Buffer;

namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     消息建造器接口
    /// </summary>
    public interface IMessageBuilder
    {
        /// <summary>
        ///     Builds a message from every whole frame in the data and keeps the rest in the buffer pool.
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="bufferPool">缓冲池</param>
        List<T> Build<T>(byte[] data, IBufferPool bufferPool);
    }
}
