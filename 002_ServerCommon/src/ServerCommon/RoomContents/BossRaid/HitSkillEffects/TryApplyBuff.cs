/*
 * Three buff packet classes share one pattern. Each constructor sets its own pn, and
 * DeserializeFromBytes reads the header and then the fields through a cursor pos that every Read
 * call advances. SerializeToBytes writes the header and fields in the same order, then stamps the
 * byte count at startpos. TryApplyBuff is a flat run of seven ints, while HaveBuff and RemoveBuff
 * end with a count followed by that many PlayerAbilityDesc entries. The read and write orders must
 * stay in step, since nothing in the bytes names a field.
 */
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid.DataClass;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    /// <summary>
    /// Seven ints follow the header, giver and target ids first, and together with the header they
    /// make up the whole message.
    /// </summary>
    public class TryApplyBuff : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int actType;
        public int skillNo;
        public int sType;
        public int v1;
        public int duration;
        public TryApplyBuff()
        {
            pn = 150009;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);

            this.actType = ReadInt(buffer, ref pos, len);
            this.skillNo = ReadInt(buffer, ref pos, len);

            this.sType = ReadInt(buffer, ref pos, len);
            this.v1 = ReadInt(buffer, ref pos, len);

            this.duration = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);

            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillNo);

            WriteInt(buffer, ref pos, this.sType);
            WriteInt(buffer, ref pos, this.v1);

            WriteInt(buffer, ref pos, this.duration);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // BitConverter.GetBytes of an int yields four bytes in the platform byte order, so
            // this overwrites buffer[startpos..startpos+3] with the length. For example, startpos
            // 16 and a final pos of 60 put 44 there. Whatever the header wrote in those four bytes
            // is replaced by the length.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    public class HaveBuff : ProtocolHeader
    {
        public int cu_id;
        public int seqid;
        public int sType;
        public int actType;
        public int skillno;
        public int duration;
        /// <summary>
        /// Deserializing appends to this list rather than replacing it, so a freshly built instance
        /// ends up holding exactly the entries on the wire.
        /// </summary>
        public List<PlayerAbilityDesc> ablist = new List<PlayerAbilityDesc>();

        public HaveBuff()
        {
            pn = 100016;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.cu_id = ReadInt(buffer, ref pos, len);

            this.seqid = ReadInt(buffer, ref pos, len);
            this.sType = ReadInt(buffer, ref pos, len);
            this.actType = ReadInt(buffer, ref pos, len);
            this.skillno = ReadInt(buffer, ref pos, len);
            this.duration = ReadInt(buffer, ref pos, len);

            // A count of zero or less reads no entries and leaves pos just past the count. Each
            // PlayerAbilityDesc reader moves pos past however many bytes its entry takes, so
            // entries must be read in order.
            int listCnt = ReadInt(buffer, ref pos, len);
            if (0 < listCnt)
            {
                for (int i = 0; i < listCnt; i++)
                {
                    var ability = PlayerAbilityDesc.DeserializeFromBytes(buffer, ref pos, len);
                    this.ablist.Add(ability);
                }
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.cu_id);

            WriteInt(buffer, ref pos, this.seqid);
            WriteInt(buffer, ref pos, this.sType);
            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillno);
            WriteInt(buffer, ref pos, this.duration);
            // The count written is the list's Count taken just before the loop, so the prefix
            // matches the number of entries written. An empty list writes only the zero.
            int count = this.ablist.Count;
            WriteInt(buffer, ref pos, count);
            if (0 < count)
            {
                for (int i = 0; i < count; i++)
                {
                    this.ablist[i].SerializeToBytes(buffer, ref pos, maxlen);
                }
            }

            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    /// <summary>
    /// Laid out as cu_id, seqid, then a counted list of PlayerAbilityDesc, the same tail HaveBuff
    /// uses but without the buff details.
    /// </summary>
    public class RemoveBuff : ProtocolHeader
    {
        public int seqid;
        public int cu_id;
        public List<PlayerAbilityDesc> abilitylist = new List<PlayerAbilityDesc>();

        public RemoveBuff()
        {
            pn = 100017;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            // On the wire cu_id comes before seqid, the reverse of the field declaration order;
            // the serializer below follows the same cu_id-then-seqid order.
            this.cu_id = ReadInt(buffer, ref pos, len);

            this.seqid = ReadInt(buffer, ref pos, len);
            int cnt = ReadInt(buffer, ref pos, len);

            if (0 < cnt)
            {
                for (int i = 0; i < cnt; i++)
                {
                    PlayerAbilityDesc desc = PlayerAbilityDesc.DeserializeFromBytes(buffer, ref pos, len);
                    this.abilitylist.Add(desc);
                }
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.cu_id);

            WriteInt(buffer, ref pos, this.seqid);
            int count = this.abilitylist.Count;
            WriteInt(buffer, ref pos, count);

            if (0 < count)
            {
                for (int i = 0; i < count; i++)
                {
                    this.abilitylist[i].SerializeToBytes(buffer, ref pos, maxlen);
                }
            }
            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }
}
