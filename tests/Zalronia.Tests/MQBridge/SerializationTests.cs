/*
 * Round-trips MQBridge requests and responses through SerializationHelper's compress-and-XML pair,
 * checking ids, acks, timestamps and raw message bodies. It also pins the text form of the
 * request's timestamp.
 */
using System;
using System.Text;
using MQBridge.Core;
using Xunit;

namespace Zalronia.Tests.MQBridge
{
    public class SerializationTests
    {
        [Fact]
        public void RequestRoundTripsThroughCompressedXml()
        {
            var request = new MQBridgeRequest { ClientId = "VAN12", NumMessagesAck = 2, AckMessageIds = new[] { "7", "8" }, Timestamp = new DateTime(2024, 3, 5, 14, 30, 0) };
            // The label, a body that is itself XML text, and the resend count must all survive
            // byte for byte.
            request.Messages.Add(new MQBridgeMessage("41", "Zalronia_Mobile_SavePhoto", Encoding.UTF8.GetBytes("<photo/>"), null) { ResendAttempt = 1 });

            byte[] data = SerializationHelper.SerialiseAsXmlAndCompress(request, typeof(MQBridgeRequest));
            var back = (MQBridgeRequest)SerializationHelper.DecompressAndDeserialiseFromXml(data, typeof(MQBridgeRequest));

            Assert.Equal("VAN12", back.ClientId);
            Assert.Equal(new[] { "7", "8" }, back.AckMessageIds);
            Assert.Equal(request.Timestamp, back.Timestamp);
            var message = Assert.Single(back.Messages);
            Assert.Equal("41", message.Id);
            Assert.Equal("Zalronia_Mobile_SavePhoto", message.Label);
            Assert.Equal("<photo/>", Encoding.UTF8.GetString(message.Body));
            Assert.Equal(1, message.ResendAttempt);
        }

        [Fact]
        public void ResponseRoundTripsWithItsQueueCounts()
        {
            var response = new MQBridgeResponse(new DateTime(2024, 3, 5, 14, 30, 0)) { MoreMessages = true, MoreMessagesCount = 15 };
            response.Messages.Add(new MQBridgeMessage("9", "Round", new byte[] { 1, 2, 3 }, null));

            // The same extra true flag goes to both calls, so reading matches writing.
            byte[] data = SerializationHelper.SerialiseAsXmlAndCompress(response, typeof(MQBridgeResponse), true);
            var back = (MQBridgeResponse)SerializationHelper.DecompressAndDeserialiseFromXml(data, typeof(MQBridgeResponse), true);

            Assert.True(back.MoreMessages);
            Assert.Equal(15, back.MoreMessagesCount);
            // The date given to the constructor is kept as MQBridgeRequest_Timestamp.
            Assert.Equal(response.MQBridgeRequest_Timestamp, back.MQBridgeRequest_Timestamp);
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(back.Messages).Body);
        }

        [Fact]
        public void RequestTimestampTextIsInTwentyFourHourTime()
        {
            var request = new MQBridgeRequest { Timestamp = new DateTime(2024, 3, 5, 14, 30, 15, 250) };

            // Hours run 00 to 23, so 2 pm is 14, and the milliseconds show as three digits.
            Assert.Equal("2024-03-05 14:30:15.250", request.TimestampToString);
        }
    }
}
