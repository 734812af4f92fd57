/*
 * Writes the room servers' headers, string and float fields and a damage-over-time message into
 * byte buffers, reads them back from the same place and checks every value, the byte counts and
 * where reading stops.
 */
using Xunit;

namespace Game.Tests
{
    // Binary headers of the room servers: each field written is read back in the same order.
    public class ProtocolHeaderTests
    {
        [Fact]
        public void RequestAndResponseHeadersRoundTrip()
        {
            byte[] buffer = new byte[64];
            // The roomNo is larger than an int can hold, so it only comes back whole if the header
            // keeps all 64 bits.
            ServerCommon.ProtocolHeader request = new ServerCommon.ProtocolHeader { pn = 7, roomNo = 1234567890123L };
            // Writing starts at offset 4, so reading must start there too; the 20 bytes written
            // must also match the size field that is read back.
            int written = request.SerializeToBytes(buffer, 4, buffer.Length);

            ServerCommon.ProtocolHeader readRequest = new ServerCommon.ProtocolHeader();
            readRequest.DeserializeFromBytes(buffer, 4, buffer.Length);
            Assert.Equal(20, written);
            // The request never sets prtver, yet it comes back as StartPRTVER.
            Assert.Equal(new object[] { 20, 7, 1234567890123L, ServerCommon.ProtocolHeader.StartPRTVER },
                new object[] { readRequest.size, readRequest.pn, readRequest.roomNo, readRequest.prtver });

            ServerCommon.ResponseHeader response = new ServerCommon.ResponseHeader { pn = 8, errcode = -3 };
            // What SerializeToBytes returns must equal HeaderSize, and 16 is read back as the
            // size; the negative errcode checks that the sign survives.
            Assert.Equal(response.HeaderSize, response.SerializeToBytes(buffer, 0, buffer.Length));
            ServerCommon.ResponseHeader readResponse = new ServerCommon.ResponseHeader();
            readResponse.DeserializeFromBytes(buffer, 0, buffer.Length);
            Assert.Equal(new[] { 16, 8, -3, 1 }, new[] { readResponse.size, readResponse.pn, readResponse.errcode, readResponse.prtver });
        }

        [Fact]
        public void RoomHeadersAndFieldsRoundTrip()
        {
            byte[] buffer = new byte[128];
            int pos = 0;
            // This header's size is set by hand (60), while the one above comes back with the byte
            // count it wrote.
            ServerCommon.RoomContents.ProtocolHeader header = new ServerCommon.RoomContents.ProtocolHeader { size = 60, pn = 3, roomNo = 99 };
            header.SerializeHeaderToBytes(buffer, ref pos, buffer.Length);
            // A non-ASCII string checks that the length written matches the encoded bytes and not
            // the character count.
            ServerCommon.RoomContents.ProtocolHeader.WriteString(buffer, ref pos, "보스");
            ServerCommon.RoomContents.ProtocolHeader.WriteFloat(buffer, ref pos, 1.5f);
            ServerCommon.RoomContents.ResponseHeader response = new ServerCommon.RoomContents.ResponseHeader { size = 16, pn = 4, errcode = 2 };
            response.SerializeHeaderToBytes(buffer, ref pos, buffer.Length);
            // end marks everything written, and each read is limited to it.
            int end = pos;

            pos = 0;
            ServerCommon.RoomContents.ProtocolHeader readHeader = new ServerCommon.RoomContents.ProtocolHeader();
            readHeader.DeserializeHeaderFromBytes(buffer, ref pos, end);
            Assert.Equal(new object[] { 60, 3, 99L }, new object[] { readHeader.size, readHeader.pn, readHeader.roomNo });
            Assert.Equal("보스", ServerCommon.RoomContents.ProtocolHeader.ReadString(buffer, ref pos, end));
            Assert.Equal(1.5f, ServerCommon.RoomContents.ProtocolHeader.ReadFloat(buffer, ref pos, end));
            ServerCommon.RoomContents.ResponseHeader readResponse = new ServerCommon.RoomContents.ResponseHeader();
            readResponse.DeserializeHeaderFromBytes(buffer, ref pos, end);
            Assert.Equal(new[] { 16, 4, 2 }, new[] { readResponse.size, readResponse.pn, readResponse.errcode });
            // The reads must use up exactly the bytes the writes produced.
            Assert.Equal(end, pos);
        }

        [Fact]
        public void ADamageOverTimeRequestKeepsItsKindAndValuesThroughTheBytes()
        {
            // Each field gets a different value from 1 to 8, so two fields swapped in the layout
            // would fail the check.
            var sent = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryInflictDoT { giver_cu_id = 1, target_cu_id = 2, actType = 3, skillNo = 4, dotType = 5, ocCount = 6, v1 = 7, v2 = 8 };
            byte[] buffer = new byte[128];
            int size = sent.SerializeToBytes(buffer, 0, buffer.Length);

            var read = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryInflictDoT();
            read.DeserializeFromBytes(buffer, 0, size);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { read.giver_cu_id, read.target_cu_id, read.actType, read.skillNo, read.dotType, read.ocCount, read.v1, read.v2 });
        }
    }
}
