/*
 * Turns a file payload into one framed transmission packet. BuildData reads its settings from the
 * positional args array, compresses and then encrypts the payload if asked, and wraps it in a body
 * that starts with a part-package prefix. It then writes a fixed-size header in front of the body
 * and the end flag behind it. The settings sit in instance fields that every call overwrites. Any
 * exception, including a bad cast or a bad session, is written to the debug output, and the method
 * then returns null instead of a packet.
 */
using System;
using System.Diagnostics;
using PeldaRo.Encrypt;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;
using PeldaRo.Zip;

namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     基础的传输文件信息消息建造器
    /// </summary>
    public class BasicFileTransmissionMessageBuilder : ITransmissionMessageBuilder
    {
        #region Field
        /// <summary>
        ///     是否压缩
        /// </summary>
        private int _zip;
        /// <summary>
        ///     是否加密
        /// </summary>
        private int _encrypt;
        /// <summary>
        ///     发送者用户Id
        /// </summary>
        private int _userId;
        /// <summary>
        ///     接收者用户Id
        /// </summary>
        private int _destUserId;
        /// <summary>
        ///     Ack
        /// </summary>
        private int _ack;
        /// <summary>
        ///     是否分包传输
        /// </summary>
        private int _partPackage;
        /// <summary>
        ///     包个数
        /// </summary>
        private int _packageCount;
        /// <summary>
        ///     包下标
        /// </summary>
        private int _packageIndex;
        /// <summary>
        ///     包长度
        /// </summary>
        private int _packageSize;
        /// <summary>
        ///     详细服务项
        /// </summary>
        private int _detailServiceItem;
        /// <summary>
        ///     会话码
        /// </summary>
        private byte[] _session;
        #endregion
        #region Implementation of IMessageBuilder
        /// <summary>
        ///     从消息得到原始消息
        /// </summary>
        /// <param name="rawData"></param>
        /// <param name="args">
        ///     参数集合
        ///     [0]:是否压缩  零表示不压缩  非零表示压缩
        ///     [1]:是否加密  零表示不加密  非零表示加密
        ///     [2]：是否需要Ack  零表示不需要  非零表示需要
        ///     [3]：发送者用户Id
        ///     [4]：接收者用户Id
        ///     [5]:会话码  确保非空
        ///     [6]：详细服务项  参照通讯文档枚举表
        ///     [7]:是否分包
        ///     [8]:包个数  如果是分包 则为有效值
        ///     [9]:包下标  如果是分包 则为有效值
        ///     [10]:包大小  如果是分包 则为有效值
        /// </param>
        /// <returns></returns>
        public byte[] BuildData(byte[] rawData, object[] args)
        {
            try
            {
                #region 获取参数信息与验证
                // Each of these casts unboxes an object, so the argument must be a boxed int; a
                // long, short or null throws here and the call ends in the catch with null.
                _zip = (int)args[0];
                _encrypt = (int)args[1];
                _ack = (int)args[2];
                _userId = (int)args[3];
                _destUserId = (int)args[4];
                // The session is measured in bytes of the system default encoding, not in
                // characters, so a 32-character ASCII code gives 32 bytes; a null args[5] throws
                // and leads to a null result.
                _session = System.Text.Encoding.Default.GetBytes(args[5].ToString());
                if (_session.Length != 16 && _session.Length != 32)
                {
                    throw new System.Exception("拼接传输文件数据时的会话码不正确： --> 位数非法!");
                }
                _detailServiceItem = (int)args[6];
                _partPackage = (int)args[7];
                // Only the exact value 1 marks a split transfer; any other value skips args[8] to
                // args[10] and the 12 extra body bytes, though that value is still written as the
                // 4-byte prefix.
                if (_partPackage == 1)
                {
                    _packageCount = (int) args[8];
                    _packageIndex = (int) args[9];
                    _packageSize = (int) args[10];
                }
                // Compression runs before encryption, so a receiver must decrypt before it
                // decompresses; both flags are also written into the last header bytes.
                if (_zip != 0)
                {
                    rawData = ZlibCompress.CompressBytes(rawData);
                }
                if (_encrypt != 0)
                {
                    rawData = EncryptTEAHelper.Encrypt(rawData);
                }
                #endregion
                #region 字段拼接
                // Body size is the processed payload plus a 4-byte prefix, plus 12 bytes for
                // count, index and size on a split transfer: a 100-byte processed payload gives
                // 104 bytes, or 116 when split.
                byte[] body = new byte[rawData.Length + 4 + ((_partPackage == 1) ? 12 : 0)];
                int index = 0;
                //拼接专属包标识 占用四个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_partPackage), 0, body, index, 4);
                index += 4;
                //如果是分包
                if (_partPackage == 1)
                {
                    //拼接包个数 占用四个字节
                    Array.ConstrainedCopy(BitConverter.GetBytes(_packageCount), 0, body, index, 4);
                    index += 4;
                    //拼接包下标 占用四个字节
                    Array.ConstrainedCopy(BitConverter.GetBytes(_packageIndex), 0, body, index, 4);
                    index += 4;
                    //拼接包大小 占用四个字节
                    Array.ConstrainedCopy(BitConverter.GetBytes(_packageSize), 0, body, index, 4);
                    index += 4;
                }
                //拼接负载数据
                Array.ConstrainedCopy(rawData, 0, body, index, rawData.Length);

                // The header has the fixed length NetHelper.MessageHeaderLength, while the fields
                // below take the flag length plus 40 bytes plus the session length. A 16-byte
                // session therefore leaves more trailing zero bytes than a 32-byte one, and a
                // header too short for the fields makes ConstrainedCopy throw.
                byte[] headerTemp = new byte[NetHelper.MessageHeaderLength];
                //拼接消息头标识
                Array.ConstrainedCopy(NetHelper.MessageHeaderFlag, 0, headerTemp, 0,
                                      NetHelper.MessageHeaderFlagLength);
                int point = NetHelper.MessageHeaderFlagLength;
                //拼接网络包标识
                Array.ConstrainedCopy(BitConverter.GetBytes(ExclusiveIdBuilder.Builder.Build()), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接论坛包标识  占用1个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(true), 0, headerTemp, point,
                                      1);
                point += 1;
                //拼接包长度信息 占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(body.Length), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接服务类型  占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes((int)(IM_ServiceType.Transmission)), 0, headerTemp, point,
                                      4);
                point += 4;
                //占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(0), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接详细服务项 占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_detailServiceItem), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接会话码包长度 占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_session.Length), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接会话码
                Array.ConstrainedCopy(_session, 0, headerTemp, point, _session.Length);
                point += _session.Length;
                //拼接状态码  占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes((int)(IM_StatusCode.Nothing)), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接接收者用户Id  占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_destUserId), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接发送者用户Id  占用4个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_userId), 0, headerTemp, point,
                                      4);
                point += 4;
                //拼接Ack  占用1个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_ack), 0, headerTemp, point,
                                      1);
                point += 1;
                //拼接是否压缩  占用1个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_zip), 0, headerTemp, point,
                                      1);
                point += 1;
                //拼接是否加密  占用1个字节
                Array.ConstrainedCopy(BitConverter.GetBytes(_encrypt), 0, headerTemp, point,
                                      1);

                // The packet is header, body, then end flag; with the 116-byte body it is
                // MessageHeaderLength + 116 + MessageBodyEndFlagLength bytes.
                byte[] tranData = new byte[headerTemp.Length + body.Length + NetHelper.MessageBodyEndFlagLength];
                Array.ConstrainedCopy(headerTemp, 0, tranData, 0, headerTemp.Length);
                Array.ConstrainedCopy(body, 0, tranData, headerTemp.Length, body.Length);
                Array.ConstrainedCopy(NetHelper.MessageBodyEndFlag, 0, tranData, headerTemp.Length + body.Length,
                                      NetHelper.MessageBodyEndFlagLength);
                #endregion
                return tranData;
            }
            catch (System.Exception e)
            {
                Debug.WriteLine("拼接传输文件数据错误： " + e.Message + "\r\n" + e.StackTrace);
            }
            // Reached only after an exception was caught, so callers must treat null as a failed
            // build.
            return null;
        }
        #endregion
    }
}
