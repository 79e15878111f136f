using PeldaRo.Basic.Enum;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Helper;

namespace PeldaRo.Net.Message
{
    /// <summary>
    ///     网络消息头: the fields that NetHelper frames, in the frame's order (ExclusiveId,
    ///     MessageFlagType, Length, ProtocolKey, ServiceKey, ServiceItemIndex, SessionLength,
    ///     Session, Result, DestUserID, UserID, Ack, Zip, Encrypt).
    /// </summary>
    public class NetMessageHeader : IIstantMessageHeader
    {
        /// <summary>
        ///     constructor: takes a new exclusive id
        /// </summary>
        public NetMessageHeader()
        {
            ExclusiveId = ExclusiveIdBuilder.Builder.Build();
        }

        /// <summary>
        ///     专属ID
        /// </summary>
        public int ExclusiveId { get; internal set; }

        /// <summary>
        ///     消息类型 (one byte in the frame; BuildData writes Net)
        /// </summary>
        public NetMessageFlagType MessageFlagType { get; set; }

        /// <summary>
        ///     消息体长度
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        ///     消息协议号 (the frame's service type)
        /// </summary>
        public int ProtocolKey { get; set; }

        /// <summary>
        ///     消息服务号 (the frame's reserved 4 bytes)
        /// </summary>
        public int ServiceKey { get; set; }

        /// <summary>
        ///     服务号指向的子项的索引值 (the frame's detail service item)
        /// </summary>
        public int ServiceItemIndex { get; set; }

        /// <summary>
        ///     Session长度
        /// </summary>
        public int SessionLength { get; set; }

        /// <summary>
        ///     SessionKey
        /// </summary>
        public string Session { get; set; }

        /// <summary>
        ///     操作结果 (the frame's status code)
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        ///     目的用户ID (an int in the frame)
        /// </summary>
        public string DestUserID { get; set; }

        /// <summary>
        ///     用户ID (an int in the frame)
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        ///     是否需要Ack
        /// </summary>
        public bool Ack { get; set; }

        /// <summary>
        ///     是否压缩
        /// </summary>
        public bool Zip { get; set; }

        /// <summary>
        ///     是否加密
        /// </summary>
        public bool Encrypt { get; set; }

        /// <summary>
        ///     消息类型 (not framed)
        /// </summary>
        public int MessageType { get; set; }

        /// <summary>
        ///     Session版本号 (not framed)
        /// </summary>
        public int VersionId { get; set; }

        /// <summary>
        ///     即时消息传输类型 (not framed)
        /// </summary>
        public MessageTransferType TransferType { get; set; }

        /// <summary>
        ///     是否通过P2P通道传输 (not framed)
        /// </summary>
        public bool TransByP2PChannel { get; set; }

        /// <summary>
        ///     消息体 (not framed; the frame carries NetMessage.Body)
        /// </summary>
        public byte[] Body { get; set; }

        /// <summary>
        ///     NetHelper always writes the header flag.
        /// </summary>
        public bool AutoAppendHeaderFlag
        {
            get { return true; }
        }

        /// <summary>
        ///     消息头标识
        /// </summary>
        public byte[] Head
        {
            get { return NetHelper.MessageHeaderFlag; }
        }

        /// <summary>
        ///     消息尾标识
        /// </summary>
        public byte[] Tail
        {
            get { return NetHelper.MessageBodyEndFlag; }
        }

        /// <summary>
        ///     The fields are plain values, so the header is always picked up.
        /// </summary>
        public bool IsPickup
        {
            get { return true; }
        }

        /// <summary>
        ///     NetHelper can always frame the header.
        /// </summary>
        public bool IsBind
        {
            get { return true; }
        }

        /// <summary>
        ///     Nothing to convert: NetHelper frames the fields.
        /// </summary>
        public void ToBytes()
        {
        }

        /// <summary>
        ///     Nothing to convert: the fields are already plain values.
        /// </summary>
        public void ToCustomerData()
        {
        }

        /// <summary>
        ///     释放资源
        /// </summary>
        public void Dispose()
        {
            Body = null;
        }
    }
}
