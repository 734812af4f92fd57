/*
 * Defines two fixed-layout packets of seven ints each after the header: DealtDamage, which sets pn
 * to 100007, and TryDealtDamage, which sets it to 150001. Both read and write their fields in the
 * same order through the pos cursor. Both write the total byte count into the four bytes at
 * startpos once every field is in place.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    // 100007.
    public class DealtDamage : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int damage;
        public int curHP;
        public int skillNo;
        public int addType;
        public int dmgFlag;

        public DealtDamage()
        {
            pn = 100007;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);

            this.damage = ReadInt(buffer, ref pos, len);
            // curHP follows damage directly. Because both are plain ints, swapping them in only
            // one method would exchange the two values without any error.
            this.curHP = ReadInt(buffer, ref pos, len);

            this.skillNo = ReadInt(buffer, ref pos, len);

            this.addType = ReadInt(buffer, ref pos, len);
            this.dmgFlag = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);

            WriteInt(buffer, ref pos, this.damage);
            WriteInt(buffer, ref pos, this.curHP);

            WriteInt(buffer, ref pos, this.skillNo);

            WriteInt(buffer, ref pos, this.addType);
            WriteInt(buffer, ref pos, this.dmgFlag);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // The count covers header and body together because it is measured from startpos, not
            // from the end of the header.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }

    // 150001.
    public class TryDealtDamage : ProtocolHeader
    {
        public int giver_cu_id;
        public int target_cu_id;
        public int atkPW;
        public int actType;
        public int skillNo;
        /// <summary>
        /// Defaults to 100 when the object is built for sending. A received message overwrites it
        /// with whatever the sender wrote, since DeserializeFromBytes reads it unconditionally.
        /// </summary>
        public int skillPower = 100;
        public int dmgAttackType;

        public TryDealtDamage()
        {
            pn = 150001;
        }
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int pos = startpos;
            DeserializeHeaderFromBytes(buffer, ref pos, len);

            this.giver_cu_id = ReadInt(buffer, ref pos, len);
            this.target_cu_id = ReadInt(buffer, ref pos, len);

            this.atkPW = ReadInt(buffer, ref pos, len);

            this.actType = ReadInt(buffer, ref pos, len);
            this.skillNo = ReadInt(buffer, ref pos, len);

            // skillPower and dmgAttackType are the last two ints on the wire, so a new field has
            // to be added at the same position in both methods.
            this.skillPower = ReadInt(buffer, ref pos, len);
            this.dmgAttackType = ReadInt(buffer, ref pos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int pos = startpos;
            SerializeHeaderToBytes(buffer, ref pos, maxlen);

            WriteInt(buffer, ref pos, this.giver_cu_id);
            WriteInt(buffer, ref pos, this.target_cu_id);

            WriteInt(buffer, ref pos, this.atkPW);

            WriteInt(buffer, ref pos, this.actType);
            WriteInt(buffer, ref pos, this.skillNo);

            WriteInt(buffer, ref pos, this.skillPower);
            WriteInt(buffer, ref pos, this.dmgAttackType);

            // return total byte count.
            int total_bytecount = pos - startpos;
            // The length is written last because the body's size is only known once pos has moved
            // past the final field.
            BitConverter.GetBytes(total_bytecount).CopyTo(buffer, startpos);
            return total_bytecount;
        }
    }
}
