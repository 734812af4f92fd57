/*
 * Packet carrying a target unit id and an animation state as two ints after the shared header. The
 * constructor stamps the packet number, and DeserializeFromBytes must read fields in exactly the
 * order SerializeToBytes writes them.
 */
using System;

namespace ServerCommon.RealTimeArena
{
    public class HeroAniState : ProtocolHeader
    {
        public HeroAniState()
        {
            pn = (int)RTArenaPacketType.HeroAniState;
        }

        public int target_cu_id;
        public int animationState;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            target_cu_id = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            animationState = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, target_cu_id);
            ProtocolHeader.WriteInt(buffer, ref procpos, animationState);

            int length = procpos - startpos;
            // Overwrites the four bytes at startpos, where the header began, with the total
            // length. For example, startpos 10 and a final procpos of 38 store and return 28.
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
