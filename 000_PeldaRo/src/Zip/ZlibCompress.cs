/*
 * Wraps deflate output in a zlib frame: a two-byte header, then the raw deflate stream, then the
 * Adler-32 checksum of the uncompressed input, most significant byte first.
 */
using System.IO;
using System.IO.Compression;

namespace PeldaRo.Zip
{
    /// <summary>
    ///     zlib 格式压缩
    /// </summary>
    public static class ZlibCompress
    {
        /// <summary>
        ///     压缩为 zlib 数据：头 0x78 0x9C、deflate 数据、大端 Adler-32
        /// </summary>
        public static byte[] CompressBytes(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                // leaveOpen is true, so disposing the deflate stream flushes its last block
                // without closing output, which still needs the trailer.
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                    deflate.Write(data, 0, data.Length);
                uint a = 1, b = 0;
                foreach (byte value in data)
                {
                    // Adler-32: a is 1 plus the sum of the bytes, b is the sum of the successive a
                    // values, both taken modulo 65521; empty input gives a checksum of 1.
                    a = (a + value) % 65521;
                    b = (b + a) % 65521;
                }
                uint adler = (b << 16) | a;
                output.WriteByte((byte)(adler >> 24));
                output.WriteByte((byte)(adler >> 16));
                output.WriteByte((byte)(adler >> 8));
                output.WriteByte((byte)adler);
                return output.ToArray();
            }
        }
    }
}
