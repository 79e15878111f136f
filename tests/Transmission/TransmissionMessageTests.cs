/*
 * Checks the file-transmission frame builder end to end. A built frame is parsed back with the IM
 * parser, and its body is undone by hand to prove the payload was compressed and then encrypted.
 * The tests also fix which session code lengths the builder accepts and check that the session
 * builder gives distinct codes, even under parallel calls.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PeldaRo.Encrypt;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Parser;
using Xunit;

namespace PeldaRo.Tests.Transmission
{
    public class TransmissionMessageTests
    {
        /// <summary>
        /// Supplies fixed leading arguments, the session code and a service item index of 9. The
        /// extra values are appended and come back as the leading Int32s of the body.
        /// </summary>
        private static byte[] Build(string session, byte[] payload, params object[] rest)
        {
            return new BasicFileTransmissionMessageBuilder().BuildData(payload, new object[] { 1, 1, 0, 7, 8, session, 9 }.Concat(rest).ToArray());
        }

        /// <summary>
        /// Inverts 32 rounds of TEA on each 8-byte block using the helper's key. The sum starts at
        /// 32 deltas, and the two half-updates are undone in reverse order. The input length must
        /// be a multiple of 8, or the last ToUInt32 throws.
        /// </summary>
        private static byte[] Decipher(byte[] data)
        {
            uint[] k = EncryptTEAHelper.Key;
            var result = (byte[])data.Clone();
            for (int i = 0; i < result.Length; i += 8)
            {
                uint v0 = BitConverter.ToUInt32(result, i), v1 = BitConverter.ToUInt32(result, i + 4), sum = unchecked(0x9E3779B9 * 32);
                for (int round = 0; round < 32; round++)
                {
                    v1 -= ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
                    v0 -= ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
                    sum -= 0x9E3779B9;
                }
                BitConverter.GetBytes(v0).CopyTo(result, i);
                BitConverter.GetBytes(v1).CopyTo(result, i + 4);
            }
            return result;
        }

        /// <summary>
        /// Skips the 2-byte zlib header because DeflateStream reads only raw deflate data.
        /// </summary>
        private static byte[] Inflate(byte[] zlib)
        {
            using (var output = new MemoryStream())
            {
                using (var deflate = new DeflateStream(new MemoryStream(zlib, 2, zlib.Length - 2), CompressionMode.Decompress))
                {
                    deflate.CopyTo(output);
                }
                return output.ToArray();
            }
        }

        [Fact]
        public void BuildDataFramesASplitPayloadCompressedThenEncrypted()
        {
            byte[] payload = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("transmission ", 40)));
            byte[] frame = Build(BasicSessionBuilder.Builder.Build(), payload, 1, 3, 2, 500);

            var message = Assert.Single(new BasicImMessageParser().Process(frame, null, new BasicBufferPool()));
            Assert.Equal((int)IM_ServiceType.Transmission, message.Header.ProtocolKey);
            Assert.Equal(9, message.Header.ServiceItemIndex);
            // The four appended values 1, 3, 2 and 500 fill the first 16 bytes of the body; the
            // rest is the compressed and encrypted payload.
            Assert.Equal(new[] { 1, 3, 2, 500 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToInt32(message.Body, i * 4)));
            Assert.Equal(payload, Inflate(Decipher(message.Body.Skip(16).ToArray())));

            // Any non-zero compress or encrypt argument turns that step on.
            frame = new BasicFileTransmissionMessageBuilder().BuildData(payload, new object[] { 2, 3, 0, 7, 8, BasicSessionBuilder.Builder.Build(), 9, 0 });
            message = Assert.Single(new BasicImMessageParser().Process(frame, null, new BasicBufferPool()));
            // Here a single appended 0 takes up 4 bytes, so the processed payload starts at offset
            // 4.
            Assert.Equal(payload, Inflate(Decipher(message.Body.Skip(4).ToArray())));
        }

        [Fact]
        public void BuildDataTakesOnly16Or32ByteSessionCodes()
        {
            Assert.NotNull(Build(new string('a', 16), new byte[] { 1 }, 0));
            // A 20-character code or a null code makes BuildData return null rather than throw.
            Assert.Null(Build(new string('a', 20), new byte[] { 1 }, 0));
            Assert.Null(Build(null, new byte[] { 1 }, 0));
        }

        [Fact]
        public void SessionBuilderGivesANewCodeTheTransmissionBuilderTakesOnEachCall()
        {
            string[] codes = { BasicSessionBuilder.Builder.Build(), BasicSessionBuilder.Builder.Build(), BasicSessionBuilder.Builder.Build(new object[] { 7, "user" }) };
            Assert.Equal(3, codes.Distinct().Count());
            var parallel = new ConcurrentBag<string>();
            Parallel.For(0, 20000, new ParallelOptions { MaxDegreeOfParallelism = 8 }, i => parallel.Add(BasicSessionBuilder.Builder.Build(Enumerable.Range(0, 20).Cast<object>().ToArray())));
            Assert.Equal(20000, parallel.Distinct().Count());
            Assert.All(codes, code => Assert.NotNull(Build(code, new byte[] { 1 }, 0)));
        }
    }
}
