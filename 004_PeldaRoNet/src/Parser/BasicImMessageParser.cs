/*
 * Turns one received byte packet into messages by passing it through the registered data
 * processors. With exactly one processor registered, that processor's own Process result is
 * returned as is. With more than one, each enabled processor contributes a partial byte array, the
 * parts are joined in the collection's enumeration order, and the message builder builds the
 * messages from the joined bytes. Check accepts every packet.
 */
using System;
using System.Collections.Generic;
using PeldaRo.Basic;
using PeldaRo.Basic.Collection;
using PeldaRo.Basic.Comparer;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Exception;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;
using PeldaRo.Net.Processor;

namespace PeldaRo.Net.Parser
{
    /// <summary>
    /// 基础实时消息解析器
    /// </summary>
    public class BasicImMessageParser : IParser<Int32, IDataProcessor<NetMessage>, NetMessage>, IMetadata<Int32>, IProcessorController<NetMessage>
	{
		/// <summary>
		/// 是否启用
		/// </summary>
		private Boolean _isenable;

		/// <summary>
		/// 关键字
		/// </summary>
		private Int32 _key;

		/// <summary>
        /// 消息处理器集合
		/// </summary>
        private XSortedDirectory<Int32, IDataProcessor<NetMessage>> _processors = new XSortedDirectory<Int32, IDataProcessor<NetMessage>>(new DescIntegerComparer());

        /// <summary>
        /// 构造器
        /// </summary>
        public BasicImMessageParser()
        {
            // A parser starts enabled and with one default processor under key 0, so Process takes
            // the single-processor branch until more processors are added to Processors.
            _isenable = true;
            _processors.Add(0, new BasicImMessageProcessor());
        }
        /// <summary>
        /// 是否启用
        /// </summary>
        public Boolean IsEnable
        {
            get { return _isenable; }
            set { _isenable = value; }
        }

        /// <summary>
        /// 验合格式是否正确
        /// </summary>
        /// <param name="data">数据包</param>
        /// <returns>true表示正的 false表示假的</returns>
        public Boolean Check(Byte[] data)
        {
            // No format check is made: every packet, including null or empty, is reported as
            // valid.
            return true;
        }

	    /// <summary>
        /// 消息处理器集合
	    /// </summary>
        public XSortedDirectory<Int32, IDataProcessor<NetMessage>> Processors
		{
            get { return _processors; }
		}
		#region IMetadata 成员

		/// <summary>
		/// 关键字
		/// </summary>
		public Int32 Key
		{
			get { return _key; }
			set { _key = value; }
		}

		#endregion
        /// <summary>
        /// 处理数据包
        /// </summary>
        /// <param name="data">数据包</param>
        /// <param name="builder">消息构造器</param>
        /// <param name="bufferPool">消息池</param>
        /// <returns>构造后的消息包</returns>
        public List<NetMessage> Process(Byte[] data, IMessageBuilder builder, IBufferPool bufferPool)
        {
            // The pool is required on every path and is checked before the processor count, so a
            // missing pool throws even when no processors are registered.
            if (bufferPool == null) throw new BufferPoolNotFoundException();
            //调用消息处理器将buffer组合并以此处理
            if (_processors.Count <= 0) return null;
            // The single-processor branch looks up key 0, the key the constructor uses, and never
            // touches the builder, so a null builder is only rejected once two or more processors
            // are registered.
            if (_processors.Count == 1)
            {
                if (_processors[0].IsEnable)
                {
                    return _processors[0].Process(data, bufferPool);
                }
                return null;
            }
            if (builder == null) throw new MessageBuilderHasNullException();

            var datagroup = new List<Byte[]>();
            var length = 0;
            foreach (var keyValue in _processors)
            {
                // Null or disabled entries are skipped and add nothing to the total length.
                if (keyValue.Value == null || !keyValue.Value.IsEnable) continue;
                var part = keyValue.Value.ProcessPartData(data, bufferPool);
                datagroup.Add(part);
                length += part.Length;
            }

            // With parts of 4 and 10 bytes, tdata is 14 bytes long, with the first part copied at
            // offset 0 and the second at offset 4. If the joined length is below
            // NetHelper.MessageHeaderLength, null is returned and the builder is not called.
            var tdata = new Byte[length];
            var offset = 0;
            foreach (var callbackData in datagroup)
            {
                Array.ConstrainedCopy(callbackData, 0, tdata, offset, callbackData.Length);
                offset += callbackData.Length;
            }
            //判读总长度是否大日消息头的长度
            return tdata.Length >= NetHelper.MessageHeaderLength ? builder.Build<NetMessage>(tdata, bufferPool) : null;
        }
	}
}
