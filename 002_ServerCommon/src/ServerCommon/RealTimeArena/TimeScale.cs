/*
 * Packet carrying one float value after the shared header; it is written with WriteFloat and read
 * back with ReadFloat at the same position.
 */
using System;

namespace ServerCommon.RealTimeArena
{
    public class TimeScale : ProtocolHeader
    {
        public TimeScale()
        {
            pn = (int)RTArenaPacketType.TimeScale;
        }

        public float value;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            value = ProtocolHeader.ReadFloat(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteFloat(buffer, ref procpos, value);

            // The length covers the header plus the float. BitConverter writes it in the machine's
            // byte order over the header's first four bytes.
            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
