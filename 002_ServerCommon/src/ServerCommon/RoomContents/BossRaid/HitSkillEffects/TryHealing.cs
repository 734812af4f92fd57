/*
 * Defines Healing and TryHealing, two flat packets whose bodies are plain ints after the header:
 * Healing carries eight and TryHealing six. Each method walks the pos cursor through the fields in
 * one fixed order. SerializeToBytes ends by writing pos - startpos as four bytes at startpos and
 * returning it.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    // 100008.
    public class Healing : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int heal;
        public int curHP;

        public int actType;
        public int skillNo;

        /// <summary>
        /// These are the final two ints, written after skillNo in the same order, so a reader
        /// depends on healCnt coming before maxHealCnt.
        /// </summary>
        public int healCnt;
        public int maxHealCnt;

        public Healing()
        {
            pn = 100008;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);
            this.heal = ReadInt(buffer, ref pos, len);
            // heal and curHP sit between the ids and actType. Moving either one in only one of the
            // two methods would shift every later field by one int.
            this.curHP = ReadInt(buffer, ref pos, len);

            this.actType = ReadInt(buffer, ref pos, len);
            this.skillNo = ReadInt(buffer, ref pos, len);

            this.healCnt = ReadInt(buffer, ref pos, len);
            this.maxHealCnt = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);
            WriteInt(buffer, ref pos, this.heal);
            WriteInt(buffer, ref pos, this.curHP);

            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillNo);

            WriteInt(buffer, ref pos, this.healCnt);
            WriteInt(buffer, ref pos, this.maxHealCnt);

            // return total byte count.
            int total_bytecount = pos - startpos;
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    // 150002.
    public class TryHealing : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        /// <summary>
        /// Unlike Healing, this body has no curHP and no heal counters; only tickcnt follows
        /// skillNo.
        /// </summary>
        public int heal;

        public int actType;
        public int skillNo;

        public int tickcnt;

        public TryHealing()
        {
            pn = 150002;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);
            this.heal = ReadInt(buffer, ref pos, len);

            this.actType = ReadInt(buffer, ref pos, len);
            this.skillNo = ReadInt(buffer, ref pos, len);

            // tickcnt is read last, so pos stops just past it and nothing further is consumed from
            // the buffer.
            this.tickcnt = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);
            WriteInt(buffer, ref pos, this.heal);

            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillNo);

            WriteInt(buffer, ref pos, this.tickcnt);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // For example, startpos 0 with a final pos of 40 writes 40 into buffer[0..3] and
            // returns 40, so the returned value and the stamped length match.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }
}
