/*
 * Computes the MD5 digest of a string's UTF-8 bytes and returns it as 32 lowercase hex characters,
 * two per byte, so byte 0x0A becomes "0a".
 */
using System.Security.Cryptography;
using System.Text;

namespace PeldaRo.Encrypt
{
    /// <summary>
    ///     散列帮助器
    /// </summary>
    public static class EncryptHashHelper
    {
        /// <summary>
        ///     UTF-8 文本的 MD5，32 位小写十六进制
        /// </summary>
        public static string HashString(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder builder = new StringBuilder(32);
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
