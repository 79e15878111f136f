using System;
using System.Collections.Generic;
using PeldaRo.IO.Helper;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Helper;

namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     基础实时消息建造器: cuts NetHelper frames into NetMessages.
    /// </summary>
    public class BasicIMMessageBuilder : IMessageBuilder
    {
        /// <summary>
        ///     Builds a NetMessage from every whole frame in the data; bytes before a header flag
        ///     and frames whose end flag is missing are skipped, and the unfinished rest is kept in
        ///     the buffer pool.
        /// </summary>
        public List<T> Build<T>(byte[] data, IBufferPool bufferPool)
        {
            var messages = new List<T>();
            int offset = 0;
            while (true)
            {
                int start = IndexOf(data, NetHelper.MessageHeaderFlag, offset);
                if (start < 0)
                {
                    // The tail may hold the first bytes of the next header flag.
                    offset = Math.Max(offset, data.Length - NetHelper.MessageHeaderFlagLength + 1);
                    break;
                }
                offset = start;
                if (data.Length - start < NetHelper.MessageHeaderLength)
                {
                    break;
                }
                int length = BitConverter.ToInt32(data, start + NetHelper.MessageHeaderFlagLength + 5);
                long end = (long)start + NetHelper.MessageHeaderLength + length;
                if (length >= 0 && data.Length - end < NetHelper.MessageBodyEndFlagLength)
                {
                    break;
                }
                if (length < 0 || !StartsAt(data, NetHelper.MessageBodyEndFlag, (int)end))
                {
                    offset = start + 1;
                    continue;
                }
                messages.Add((T)(object)NetHelper.GetNetMessage(data, start));
                offset = (int)end + NetHelper.MessageBodyEndFlagLength;
            }
            bufferPool.Keep(ByteArrayHelper.GetReallyData(data, offset, data.Length - offset));
            return messages;
        }

        /// <summary>
        ///     The first index at or after from where flag starts, or -1.
        /// </summary>
        private static int IndexOf(byte[] data, byte[] flag, int from)
        {
            for (int i = from; i <= data.Length - flag.Length; i++)
            {
                if (StartsAt(data, flag, i))
                {
                    return i;
                }
            }
            return -1;
        }

        private static bool StartsAt(byte[] data, byte[] flag, int at)
        {
            for (int j = 0; j < flag.Length; j++)
            {
                if (data[at + j] != flag[j])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
