/*
 * Three debuff packet classes match the buff packets in layout. TryInflictDeBuff is seven ints
 * after the header, and HaveDeBuff and RemoveDeBuff finish with a count followed by that many
 * PlayerAbilityDesc entries. Every class reads and writes its fields in one fixed order through a
 * pos cursor. SerializeToBytes writes the total length over the four bytes at startpos once the
 * body is done and returns the same number.
 */
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid.DataClass;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    /// <summary>
    /// The body order is giver_cu_id, target_cu_id, actType, skillNo, sType, v1, duration, the same
    /// sequence TryApplyBuff uses, so the two bodies have the same shape.
    /// </summary>
    public class TryInflictDeBuff : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int actType;
        public int skillNo;
        public int sType;
        public int v1;
        public int duration;
        public TryInflictDeBuff()
        {
            pn = 150008;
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
            // v1 sits between sType and duration, and it is the only field that sets this body
            // apart from TryInflictCC's six-int layout.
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
            // For example, if the header and seven ints bring pos from 100 to 148, then 48 is
            // written into buffer[100..103] and returned.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    public class HaveDeBuff : ProtocolHeader
    {
        public int cu_id;
        public int seqid;
        public int sType;
        public int actType;
        public int skillno;
        public int duration;
        /// <summary>
        /// This list is filled by appending during deserialization. A newly built instance starts
        /// empty, so it ends with exactly the entries on the wire.
        /// </summary>
        public List<PlayerAbilityDesc> ablist = new List<PlayerAbilityDesc>();

        public HaveDeBuff()
        {
            pn = 100014;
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

            // Zero or a negative count leaves the list empty and reads nothing more. Otherwise
            // each PlayerAbilityDesc reader advances pos past its own entry, so entries are
            // consumed strictly in order.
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
            // The prefix is taken from ablist.Count right before the entries are written, which
            // keeps the count and the entries in agreement.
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
    /// Uses the same layout as RemoveBuff: cu_id, seqid and a counted PlayerAbilityDesc list.
    /// </summary>
    public class RemoveDeBuff : ProtocolHeader
    {
        public int cu_id;
        public int seqid;
        public List<PlayerAbilityDesc> abilitylist = new List<PlayerAbilityDesc>();

        public RemoveDeBuff()
        {
            pn = 100015;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            // cu_id is read before seqid, matching the serializer; the order the fields are
            // declared in has no effect on the wire.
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
            // An empty abilitylist writes a zero count and no entries, which the reader above
            // turns back into an empty list.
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
