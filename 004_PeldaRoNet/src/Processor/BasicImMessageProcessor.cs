using System.Collections.Generic;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Processor
{
    /// <summary>
    ///     基础实时消息处理器
    /// </summary>
    public class BasicImMessageProcessor : IDataProcessor<NetMessage>
    {
        /// <summary>
        ///     constructor
        /// </summary>
        public BasicImMessageProcessor()
        {
            IsEnable = true;
        }

        /// <summary>
        ///     启用处理器
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        ///     ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        ///     关键字
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        ///     Cuts every whole frame out of the pooled bytes plus data; the rest stays in the pool.
        /// </summary>
        public List<NetMessage> Process(byte[] data, IBufferPool bufferPool)
        {
            return MessageBuilders.Builder.Builders[typeof(NetMessage).ToString()]
                .Build<NetMessage>(ProcessPartData(data, bufferPool), bufferPool);
        }

        /// <summary>
        ///     Gives the pooled bytes plus data, which stay in the pool until a builder cuts them.
        /// </summary>
        public byte[] ProcessPartData(byte[] data, IBufferPool bufferPool)
        {
            return bufferPool.Append(data);
        }
    }
}
