/*
 * Encrypts bytes with TEA, one 8-byte block at a time and independently of the other blocks. The
 * data is copied into a zero-padded buffer, and each block is split into two 32-bit words. The
 * words go through 32 rounds with the fixed Key and are written back in place with WriteUInt32.
 */
using System;

namespace PeldaRo.Encrypt
{
    /// <summary>
    ///     TEA 加密帮助器（32 轮，小端 32 位字，数据以零字节补齐到 8 的倍数）
    /// </summary>
    public static class EncryptTEAHelper
    {
        /// <summary>
        ///     128 位密钥
        /// </summary>
        internal static readonly uint[] Key = { 0x50656C64, 0x61526F2E, 0x4E657454, 0x45414B79 };

        private const uint Delta = 0x9E3779B9;

        /// <summary>
        ///     加密数据
        /// </summary>
        public static byte[] Encrypt(byte[] data)
        {
            // The length is rounded up to a multiple of 8, so 13 bytes give 16 and 0 bytes give an
            // empty result. The padding zeros stay in the output, so the result alone does not
            // show the original length.
            byte[] result = new byte[(data.Length + 7) / 8 * 8];
            Buffer.BlockCopy(data, 0, result, 0, data.Length);
            for (int i = 0; i < result.Length; i += 8)
            {
                uint v0 = BitConverter.ToUInt32(result, i);
                uint v1 = BitConverter.ToUInt32(result, i + 4);
                uint sum = 0;
                for (int round = 0; round < 32; round++)
                {
                    // Delta is added to sum before both halves are updated in each round, and the
                    // uint arithmetic wraps without error.
                    sum += Delta;
                    v0 += ((v1 << 4) + Key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + Key[1]);
                    v1 += ((v0 << 4) + Key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + Key[3]);
                }
                WriteUInt32(result, i, v0);
                WriteUInt32(result, i + 4, v1);
            }
            return result;
        }

        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)(value >> 16);
            buffer[offset + 3] = (byte)(value >> 24);
        }
    }
}
