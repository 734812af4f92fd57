/*
 * Four CC packet classes share one serialization pattern. The constructor sets pn,
 * DeserializeFromBytes reads the header and then each field through a pos cursor, and
 * SerializeToBytes writes them back in the same order and stamps the total byte count at startpos.
 * TryInflictCC, HaveCC and CureAilment are flat runs of ints. RemoveCC carries cu_id and then a
 * counted list of seqid ints, so one message can name several seqid values where HaveCC holds one.
 */
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid.DataClass;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    /// <summary>
    /// Six ints follow the header, in the same order as TryApplyBuff's body but without v1.
    /// </summary>
    public class TryInflictCC : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int actType;
        public int skillNo;
        public int sType;
        public int duration;

        public TryInflictCC()
        {
            pn = 150006;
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
            WriteInt(buffer, ref pos, this.duration);

            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    /// <summary>
    /// A flat body of six ints for one cu_id. actType comes last on the wire, after duration,
    /// unlike TryInflictCC where it follows the ids.
    /// </summary>
    public class HaveCC : ProtocolHeader
    {
        public int cu_id;
        public int seqid;
        public int sType;
        public int skillno;
        public int duration;
        public int actType;
        public HaveCC()
        {
            pn = 100011;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.cu_id = ReadInt(buffer, ref pos, len);

            this.seqid = ReadInt(buffer, ref pos, len);
            this.sType = ReadInt(buffer, ref pos, len);
            this.skillno = ReadInt(buffer, ref pos, len);
            this.duration = ReadInt(buffer, ref pos, len);
            // actType is read last, after duration, and the serializer writes it last too; moving
            // it in only one method would swap the two values.
            this.actType = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.cu_id);

            WriteInt(buffer, ref pos, this.seqid);
            WriteInt(buffer, ref pos, this.sType);
            WriteInt(buffer, ref pos, this.skillno);
            WriteInt(buffer, ref pos, this.duration);
            WriteInt(buffer, ref pos, this.actType);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // Because it is measured from startpos, the count includes the header bytes as well as
            // the six ints.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    public class RemoveCC : ProtocolHeader
    {
        public int cu_id;
        /// <summary>
        /// Deserializing appends to this list, so a fresh instance holds exactly the wire entries,
        /// while a reused instance also keeps its earlier entries.
        /// </summary>
        public List<int> seqidList = new List<int>();

        public RemoveCC()
        {
            pn = 100013;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.cu_id = ReadInt(buffer, ref pos, len);

            // The count prefix decides how many ints follow, and zero or a negative count reads
            // nothing further. For example, a count of 3 reads three more ints into seqidList.
            int listCnt = ReadInt(buffer, ref pos, len);
            if (0 < listCnt)
            {
                for (int i = 0; i < listCnt; i++)
                {
                    int seqid = ReadInt(buffer, ref pos, len);
                    this.seqidList.Add(seqid);
                }
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.cu_id);

            // Writes Count and then each seqid, so an empty list produces only cu_id and a zero
            // count after the header.
            int count = this.seqidList.Count;
            WriteInt(buffer, ref pos, count);
            if (0 < count)
            {
                for (int i = 0; i < count; i++)
                {
                    WriteInt(buffer, ref pos, seqidList[i]);
                }
            }

            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }



    /// <summary>
    /// Its four ints begin with actType and skillno and only then the two ids, cast_cuid before
    /// target_cuid. The Try classes use the reverse arrangement, with the ids first.
    /// </summary>
    public class CureAilment : ProtocolHeader
    {
        public int actType;
        public int skillno;
        public int cast_cuid;
        public int target_cuid;

        public CureAilment()
        {
            pn = 150011;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.actType = ReadInt(buffer, ref pos, len);
            this.skillno = ReadInt(buffer, ref pos, len);
            this.cast_cuid = ReadInt(buffer, ref pos, len);
            this.target_cuid = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillno);
            WriteInt(buffer, ref pos, this.cast_cuid);
            WriteInt(buffer, ref pos, this.target_cuid);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // The four bytes at startpos receive the length only after every field is written,
            // since the size is not known earlier; the method returns the same count.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }
}
