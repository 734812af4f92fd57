/*
 * A real-time arena damage packet with the skill, the hit character (target_cu_id), the amount and
 * its DamageType. These are written after the common header and read back in the same order.
 */
using System;

namespace ServerCommon.RealTimeArena
{
    public class Damage : ProtocolHeader
    {
        public Damage()
        {
            pn = (int)RTArenaPacketType.Damage;
        }

        public int skillNo;
        public int target_cu_id;
        public int damage;
        public DamageType damageType;
        /// <summary>
        /// The reads must keep the write order below, because procpos moves forward by ref through
        /// each read.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            skillNo = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            target_cu_id = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            damage = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            damageType = (DamageType)ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, skillNo);
            ProtocolHeader.WriteInt(buffer, ref procpos, target_cu_id);
            ProtocolHeader.WriteInt(buffer, ref procpos, damage);
            ProtocolHeader.WriteInt(buffer, ref procpos, (int)damageType);

            // The total size, header included, is written over the first four bytes at startpos
            // and returned. For example, startpos 10 and a final procpos of 38 store 28 there.
            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
