/*
 * Holds one pet's state. It reads and writes the pet's fields in a fixed binary order through
 * ProtocolHeader, with the buffer position advanced by ref so the caller can read or write the
 * next item. The order is manidx as a long, then idx, exp, lv, maxlv, entExp, entStep and both
 * passive skill ids as ints. The c_ fields are not part of that encoding and come back as 0 after
 * deserializing.
 */
using System;

namespace ServerCommon.Pets
{
    public class PetCompanion : ICloneable
    {
        public int c_state;
        public int c_grade; // 0은 특급이 아님. 
        public int c_lock;
        public int c_max;
        public int c_month;
        public int c_used;
        public int c_allsel1;
        public int c_allsel2;

        public long manidx;
        public int idx;

        public int exp; // 경험치
        public int lv; // 등급
        public int maxlv;
        public int entExp; // 영혼의경험치
        public int entStep; // 영혼의 단계.

        public int PassiveSkillID1;
        public int PassiveSkillID2;

        /// <summary>
        /// All fields are int or long, so the memberwise copy shares nothing with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Reads must follow the same order as SerializeToBytes; len is handed to each read, and
        /// buffpos ends just past the pet.
        /// </summary>
        public static PetCompanion DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            PetCompanion p = new PetCompanion();
            p.manidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            p.idx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.exp = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.lv = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.maxlv = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.entExp = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.entStep = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.PassiveSkillID1 = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            p.PassiveSkillID2 = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            return p;
        }

        /// <summary>
        /// Any field added or reordered here has to change identically in DeserializeFromBytes, or
        /// every later field will be read at the wrong offset.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteLong(buffer, ref buffpos, this.manidx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.idx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.exp);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.lv);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.maxlv);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.entExp);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.entStep);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.PassiveSkillID1);
            ProtocolHeader.WriteInt(buffer, ref buffpos, this.PassiveSkillID2);
        }
    }
}
