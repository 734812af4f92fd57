/*
 * Defines the DoT packets: TryInflictDoT is eight ints after the header, HaveDoT is five, and
 * RemoveDoT is a cu_id followed by a counted list of seqid ints. Each DeserializeFromBytes reads
 * the header and then its fields through a pos cursor, and each SerializeToBytes writes them in
 * the same order. The serializer then overwrites the four bytes at startpos with pos - startpos
 * and returns that count.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    public class TryInflictDoT : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int actType;
        public int skillNo;
        public int dotType;
        public int ocCount;
        public int v1;
        public int v2;

        public TryInflictDoT()
        {
            pn = 150005;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);

            this.actType = ReadInt(buffer, ref pos, len);
            this.skillNo = ReadInt(buffer, ref pos, len);

            // After skillNo the body carries dotType, ocCount, v1 and v2.
            this.dotType = ReadInt(buffer, ref pos, len);
            this.ocCount = ReadInt(buffer, ref pos, len);

            this.v1 = ReadInt(buffer, ref pos, len);
            this.v2 = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);

            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillNo);
            // dotType and ocCount are written right after skillNo, matching the read order, so v1
            // and v2 remain the last two ints.
            WriteInt(buffer, ref pos, this.dotType);
            WriteInt(buffer, ref pos, this.ocCount);

            WriteInt(buffer, ref pos, this.v1);
            WriteInt(buffer, ref pos, this.v2);

            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    /// <summary>
    /// Unlike HaveCC, this body has no actType: it carries only cu_id, seqid, dotType, skillno and
    /// duration.
    /// </summary>
    public class HaveDoT : ProtocolHeader
    {
        public int cu_id;
        public int seqid;
        public int dotType;
        public int skillno;
        public int duration;

        public HaveDoT()
        {
            pn = 100010;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.cu_id = ReadInt(buffer, ref pos, len);

            this.seqid = ReadInt(buffer, ref pos, len);
            this.dotType = ReadInt(buffer, ref pos, len);
            this.skillno = ReadInt(buffer, ref pos, len);
            this.duration = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.cu_id);

            WriteInt(buffer, ref pos, this.seqid);
            WriteInt(buffer, ref pos, this.dotType);
            WriteInt(buffer, ref pos, this.skillno);
            WriteInt(buffer, ref pos, this.duration);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // The count is taken after the last int, so it covers the header and all five body
            // fields.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    public class RemoveDoT : ProtocolHeader
    {
        public int cu_id;
        /// <summary>
        /// Deserializing appends here, so a freshly built instance ends with exactly the seqid
        /// values on the wire.
        /// </summary>
        public List<int> seqidList = new List<int>();

        public RemoveDoT()
        {
            pn = 100012;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.cu_id = ReadInt(buffer, ref pos, len);

            // Zero or a negative count reads nothing more. A count of 2 reads two further ints
            // into seqidList, in wire order.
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

            // The count comes from seqidList.Count, so an empty list writes only cu_id and a zero
            // after the header, which the reader turns back into an empty list.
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
            // This overwrites whatever the header put in the four bytes at startpos, so those
            // bytes carry the message length; the returned count equals the value written.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }
}
