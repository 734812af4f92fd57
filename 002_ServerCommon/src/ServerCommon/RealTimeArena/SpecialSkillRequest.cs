/*
 * Packet carrying only a special skill index after the shared header. SerializeToBytes returns the
 * total byte count and also stores it over the first four bytes at startpos, so the caller knows
 * how much of buffer was filled.
 */
using System;

namespace ServerCommon.RealTimeArena
{
    public class SpecialSkillRequest : ProtocolHeader
    {
        public SpecialSkillRequest()
        {
            pn = (int)RTArenaPacketType.SpecialSkillRequest;
        }

        public int specialSkillIdx;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            specialSkillIdx = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, specialSkillIdx);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
