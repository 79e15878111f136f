/*
 * Copies a range of a byte array into a new array of exactly that length; GetNextData makes the
 * same copy. Buffer.BlockCopy throws when offset plus length passes the end of the source.
 */
using System;

namespace PeldaRo.IO.Helper
{
    /// <summary>
    ///     字节数组帮助器
    /// </summary>
    public static class ByteArrayHelper
    {
        /// <summary>
        ///     获取指定范围的数据
        /// </summary>
        public static byte[] GetReallyData(byte[] data, int offset, int length)
        {
            byte[] result = new byte[length];
            Buffer.BlockCopy(data, offset, result, 0, length);
            return result;
        }

        /// <summary>
        ///     获取指定偏移之后的指定长度数据
        /// </summary>
        public static byte[] GetNextData(byte[] data, int offset, int length)
        {
            return GetReallyData(data, offset, length);
        }
    }
}
