/*
 * Tests RequestServiceMessageParser on whole buffers. Two request frames laid end to end must give
 * two messages and two ParseSuccessfully events. A SubServiceMessage frame is returned as a
 * message but raises no success event. Changing its first byte makes Parse return null and raise
 * ParseFailed with the exact array that was passed in.
 */
using System;
using System.Linq;
using PeldaRo.EventArgs;
using PeldaRo.Messages.Engine;
using PeldaRo.ServiceModel.Messages;
using PeldaRo.ServiceModel.Parsers;
using Xunit;

namespace PeldaRo.Tests.ServiceModel
{
    public class RequestServiceMessageParserTests
    {
        [Fact]
        public void ParserReadsEveryFrameOfABuffer()
        {
            var parser = new RequestServiceMessageParser();
            int parsed = 0;
            parser.ParseSuccessfully += (sender, e) => parsed++;
            byte[] frame = IntellectObjectEngine.GetBytes(ServiceHostTests.Request("Hello", new[] { typeof(int) }, 5));
            var messages = parser.Parse(frame.Concat(frame).ToArray());
            Assert.Equal(2, messages.OfType<RequestServiceMessage>().Count());
            Assert.Equal(2, parsed);
        }

        [Fact]
        public void ParserFailsOnABadLengthAndPassesSubMessagesWithoutSuccess()
        {
            var parser = new RequestServiceMessageParser();
            byte[] failed = null;
            int parsed = 0;
            parser.ParseFailed += (sender, e) => failed = e.Value;
            parser.ParseSuccessfully += (sender, e) => parsed++;
            byte[] data = IntellectObjectEngine.GetBytes(new SubServiceMessage { Id = Guid.NewGuid(), Count = 1, Data = new byte[] { 1 } });
            Assert.IsType<SubServiceMessage>(parser.Parse(data).Single());
            Assert.Equal(0, parsed);
            // On a little-endian host data[0] is the low byte of the 4-byte length prefix. A
            // 40-byte frame then declares 41, one byte more than the buffer holds.
            data[0]++;
            Assert.Null(parser.Parse(data));
            // Assert.Same checks that the event hands back the caller's own array.
            Assert.Same(data, failed);
        }
    }
}
