/*
 * Turns a NetMessage into one framed byte array and reads one back, using frame settings taken
 * from configuration when the class is first used. GetNetMessageData and GetNetMessage write and
 * read the same fields at the same offsets, so a change to one must be mirrored in the other. Put
 * copies each field and moves the write position forward, and GetKeepAliveValue uses it to build
 * the keep-alive block.
 */
using System;
using System.Text;
using PeldaRo.Basic.Enum;
using PeldaRo.IO.Helper;
using PeldaRo.Net.Configurations;
using PeldaRo.Net.EventArgs;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Helper
{
    /// <summary>
    ///     网络辅助者: frame settings read once through LocalConfiguration, and the frame layout of
    ///     BasicFileTransmissionMessageBuilder.BuildData: header flag, ExclusiveId (4),
    ///     MessageFlagType (1), body length (4), ProtocolKey (4), ServiceKey (4),
    ///     ServiceItemIndex (4), session length (4), session, Result (4), DestUserID (4),
    ///     UserID (4), Ack (1), Zip (1), Encrypt (1), zeros up to MessageHeaderLength, body,
    ///     end flag.
    /// </summary>
    public static class NetHelper
    {
        /// <summary>
        /// Static fields start in the order they are written, so this must stay above the fields
        /// that read it; a default configuration is used when NetworkLayer is null.
        /// </summary>
        private static readonly NetworkLayerConfiguration _configuration =
            LocalConfiguration.Instance.NetworkLayer ?? new NetworkLayerConfiguration();

        /// <summary>
        ///     消息头标识
        /// </summary>
        public static readonly byte[] MessageHeaderFlag = Encoding.UTF8.GetBytes(_configuration.MessageHeaderFlag);

        /// <summary>
        ///     消息头标识长度
        /// </summary>
        public static readonly int MessageHeaderFlagLength = MessageHeaderFlag.Length;

        /// <summary>
        ///     消息头长度 (flag included)
        /// </summary>
        public static readonly int MessageHeaderLength = _configuration.MessageHeaderLength;

        /// <summary>
        ///     消息尾标识
        /// </summary>
        public static readonly byte[] MessageBodyEndFlag = Encoding.UTF8.GetBytes(_configuration.MessageBodyEndFlag);

        /// <summary>
        ///     消息尾标识长度
        /// </summary>
        public static readonly int MessageBodyEndFlagLength = MessageBodyEndFlag.Length;

        /// <summary>
        ///     The 12 bytes IOControl(KeepAliveValues) takes: on, idle time, interval.
        /// </summary>
        public static readonly byte[] KeepAliveValue = GetKeepAliveValue(_configuration.KeepAliveTime, _configuration.KeepAliveInterval);

        /// <summary>
        ///     消息钩子插件目录
        /// </summary>
        public static readonly string MessageHookFolder = _configuration.MessageHookFolder;

        /// <summary>
        ///     默认数据丢弃临界点
        /// </summary>
        public static readonly int DefaultDecleardSize = _configuration.DefaultDecleardSize;

        /// <summary>
        ///     Frames a message whose header is an IIstantMessageHeader.
        /// </summary>
        /// <exception cref="MessageHeaderFillDataUnCorrectException">the header fields do not fit MessageHeaderLength</exception>
        public static byte[] GetNetMessageData(NetMessage message)
        {
            var header = (IIstantMessageHeader)message.Header;
            byte[] body = message.Body ?? new byte[0];
            // Session is written and read with Encoding.Default, so both ends must share the same
            // default code page for the text to match.
            byte[] session = Encoding.Default.GetBytes(header.Session ?? string.Empty);
            // 40 is the bytes of all fixed-width fields after the flag (nine 4-byte ints plus four
            // 1-byte values). For example, a 4-byte flag and a 10-byte session need a
            // MessageHeaderLength of at least 54.
            if (MessageHeaderFlagLength + 40 + session.Length > MessageHeaderLength)
            {
                throw new MessageHeaderFillDataUnCorrectException();
            }
            // The new array starts zeroed, so the header bytes after Encrypt are already the zero
            // padding.
            var data = new byte[MessageHeaderLength + body.Length + MessageBodyEndFlagLength];
            int point = Put(data, 0, MessageHeaderFlag);
            point = Put(data, point, BitConverter.GetBytes(header.ExclusiveId));
            data[point++] = (byte)header.MessageFlagType;
            point = Put(data, point, BitConverter.GetBytes(body.Length));
            point = Put(data, point, BitConverter.GetBytes(header.ProtocolKey));
            point = Put(data, point, BitConverter.GetBytes(header.ServiceKey));
            point = Put(data, point, BitConverter.GetBytes(header.ServiceItemIndex));
            point = Put(data, point, BitConverter.GetBytes(session.Length));
            point = Put(data, point, session);
            point = Put(data, point, BitConverter.GetBytes(header.Result));
            // Null or empty ids are written as 0, and a non-numeric id makes int.Parse throw. The
            // reader turns the int back into text, so an empty id comes back as "0".
            point = Put(data, point, BitConverter.GetBytes(ToInt32(header.DestUserID)));
            point = Put(data, point, BitConverter.GetBytes(ToInt32(header.UserID)));
            data[point++] = (byte)(header.Ack ? 1 : 0);
            data[point++] = (byte)(header.Zip ? 1 : 0);
            // This is the last header field, so the position is not moved on; the body is placed
            // at MessageHeaderLength whatever the session length.
            data[point] = (byte)(header.Encrypt ? 1 : 0);
            // The body always starts at MessageHeaderLength, after the zero padding.
            Put(data, MessageHeaderLength, body);
            Put(data, MessageHeaderLength + body.Length, MessageBodyEndFlag);
            return data;
        }

        /// <summary>
        ///     Reads the message of the whole frame that starts at offset.
        /// </summary>
        public static NetMessage GetNetMessage(byte[] data, int offset)
        {
            // data must hold the whole frame from offset on. The flag is skipped without being
            // checked, and the end flag is not read.
            int point = offset + MessageHeaderFlagLength;
            var header = new NetMessageHeader
            {
                ExclusiveId = BitConverter.ToInt32(data, point),
                MessageFlagType = (NetMessageFlagType)data[point + 4],
                Length = BitConverter.ToInt32(data, point + 5),
                ProtocolKey = BitConverter.ToInt32(data, point + 9),
                ServiceKey = BitConverter.ToInt32(data, point + 13),
                ServiceItemIndex = BitConverter.ToInt32(data, point + 17),
                SessionLength = BitConverter.ToInt32(data, point + 21)
            };
            header.Session = Encoding.Default.GetString(data, point + 25, header.SessionLength);
            // This skips the 25 fixed bytes plus the session, so Result lands right after the
            // session, as the writer placed it.
            point += 25 + header.SessionLength;
            header.Result = BitConverter.ToInt32(data, point);
            header.DestUserID = BitConverter.ToInt32(data, point + 4).ToString();
            header.UserID = BitConverter.ToInt32(data, point + 8).ToString();
            header.Ack = data[point + 12] != 0;
            header.Zip = data[point + 13] != 0;
            header.Encrypt = data[point + 14] != 0;
            // The body is taken from MessageHeaderLength using the Length read from the header,
            // not from the array's size.
            return new NetMessage
            {
                Header = header,
                Body = ByteArrayHelper.GetReallyData(data, offset + MessageHeaderLength, header.Length)
            };
        }

        private static int Put(byte[] data, int point, byte[] value)
        {
            Array.Copy(value, 0, data, point, value.Length);
            return point + value.Length;
        }

        /// <summary>
        /// Parses user ids for the frame, treating null or empty as 0.
        /// </summary>
        private static int ToInt32(string value)
        {
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }

        /// <summary>
        /// BitConverter writes each value in the machine's byte order. The first value, 1, switches
        /// keep-alive on.
        /// </summary>
        private static byte[] GetKeepAliveValue(uint time, uint interval)
        {
            var value = new byte[12];
            Put(value, 0, BitConverter.GetBytes(1u));
            Put(value, 4, BitConverter.GetBytes(time));
            Put(value, 8, BitConverter.GetBytes(interval));
            return value;
        }
    }
}
