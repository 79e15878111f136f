/*
 * Checks the Net frame format. BasicImMessageParser must turn frames written by NetHelper or built
 * by BasicFileTransmissionMessageBuilder back into messages, also across split reads, and
 * NetHelper must take its header settings from the test program's config.
 */
using System;
using System.Linq;
using System.Text;
using PeldaRo.Basic.Enum;
using PeldaRo.Net.Buffer;
using PeldaRo.Net.Builder;
using PeldaRo.Net.Helper;
using PeldaRo.Net.Message;
using PeldaRo.Net.Parser;
using Xunit;

namespace PeldaRo.Tests.Net
{
    public class NetFrameTests
    {
        /// <summary>
        /// Every message carries session "s1" and user "7", so tests can check header fields beyond
        /// the three keys.
        /// </summary>
        internal static NetMessage Message(int protocol, int service, int item, string body)
        {
            return new NetMessage
            {
                Header = new NetMessageHeader { MessageFlagType = NetMessageFlagType.Net, ProtocolKey = protocol, ServiceKey = service, ServiceItemIndex = item, Session = "s1", UserID = "7" },
                Body = Encoding.UTF8.GetBytes(body)
            };
        }

        internal static void AssertMessage(NetMessage message, int protocol, int service, int item, string body)
        {
            Assert.Equal(protocol, message.Header.ProtocolKey);
            Assert.Equal(service, message.Header.ServiceKey);
            Assert.Equal(item, message.Header.ServiceItemIndex);
            Assert.Equal(body, Encoding.UTF8.GetString(message.Body));
        }

        [Fact]
        public void ParserTurnsNetHelperFramesBackIntoMessages()
        {
            var parser = new BasicImMessageParser();
            var pool = new BasicBufferPool();
            byte[] first = NetHelper.GetNetMessageData(Message(1, 2, 3, "first"));
            byte[] second = NetHelper.GetNetMessageData(Message(4, 5, 6, "second"));

            // Two frames in one buffer come back as two messages in their original order.
            var both = parser.Process(first.Concat(second).ToArray(), null, pool);
            Assert.Equal(2, both.Count);
            AssertMessage(both[0], 1, 2, 3, "first");
            AssertMessage(both[1], 4, 5, 6, "second");
            var header = (IIstantMessageHeader)both[0].Header;
            Assert.Equal("s1", header.Session);
            Assert.Equal("7", header.UserID);

            // A frame cut after 30 bytes yields nothing until the rest arrives; the same parser
            // keeps the partial bytes between Process calls.
            Assert.Empty(parser.Process(second.Take(30).ToArray(), null, pool));
            var rest = parser.Process(second.Skip(30).ToArray(), null, pool);
            AssertMessage(Assert.Single(rest), 4, 5, 6, "second");
        }

        [Fact]
        public void BuildDataFrameParsesToAMessageThatNetHelperWritesBackByteForByte()
        {
            string session = BasicSessionBuilder.Builder.Build();
            // The asserts below tie the 7, 8 and 5 of this array to UserID, DestUserID and
            // ServiceItemIndex.
            byte[] frame = new BasicFileTransmissionMessageBuilder().BuildData(Encoding.UTF8.GetBytes("file"),
                new object[] { 0, 0, 1, 7, 8, session, 5, 0 });

            var message = Assert.Single(new BasicImMessageParser().Process(frame, null, new BasicBufferPool()));
            var header = (IIstantMessageHeader)message.Header;
            Assert.Equal(NetMessageFlagType.Net, header.MessageFlagType);
            Assert.Equal((int)IM_ServiceType.Transmission, header.ProtocolKey);
            Assert.Equal(5, header.ServiceItemIndex);
            Assert.Equal(session, header.Session);
            Assert.Equal("7", header.UserID);
            Assert.Equal("8", header.DestUserID);
            Assert.True(header.Ack);
            // The body holds 4 bytes before the file data, so "file" is read at offset 4.
            Assert.Equal("file", Encoding.UTF8.GetString(message.Body, 4, 4));
            // Writing the parsed message again must give the built frame byte for byte, so parsing
            // drops nothing the builder wrote.
            Assert.Equal(frame, NetHelper.GetNetMessageData(message));
        }

        [Fact]
        public void NetHelperTakesSettingsFromTheProgramConfigAndDefaultsTheRest()
        {
            // tests/App.config sets only MessageHeaderLength and SessionExpireCheckTimeSpan.
            Assert.Equal(100, NetHelper.MessageHeaderLength);
            // App.config does not set the flag, so "<PR>" is the default.
            Assert.Equal("<PR>", Encoding.UTF8.GetString(NetHelper.MessageHeaderFlag));
            Assert.Equal(50, SessionHelper.SessionExpireCheckTimeSpan);
            byte[] frame = NetHelper.GetNetMessageData(Message(1, 2, 3, "body"));
            // The body starts right after the 100-byte header that the config sets.
            Assert.Equal("body", Encoding.UTF8.GetString(frame, 100, 4));
        }
    }
}
