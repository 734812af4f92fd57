/*
 * A real-time arena packet for an effect on a target character. It carries the giver, a prefab
 * name, a position type, a create flag, and awakening, passive and buff numbers. Serializing
 * writes the common header and then each field, and deserializing reads them back in the same
 * sequence.
 */
using System;

namespace ServerCommon.RealTimeArena
{
    public class DamageEffect : ProtocolHeader
    {
        public DamageEffect()
        {
            pn = (int)RTArenaPacketType.DamageEffect;
        }

        public int target_cu_id;
        public int giver_cu_id;
        public string loadedPrefabName;
        public int effectPositionType;
        public bool bCreate;
        public int AwakenigSkillType;
        public int PassiveCount;
        public int BuffType;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            target_cu_id = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            giver_cu_id = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            // The prefab name is the only variable-length field, so every read after it depends on
            // exactly its encoded length being consumed.
            loadedPrefabName = ProtocolHeader.ReadString(buffer, ref procpos, len);
            effectPositionType = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            // bCreate travels as a bool, and changing its type or position shifts every later
            // field.
            bCreate = ProtocolHeader.ReadBool(buffer, ref procpos, len);
            AwakenigSkillType = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            PassiveCount = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            BuffType = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, target_cu_id);
            ProtocolHeader.WriteInt(buffer, ref procpos, giver_cu_id);
            ProtocolHeader.WriteString(buffer, ref procpos, loadedPrefabName);
            ProtocolHeader.WriteInt(buffer, ref procpos, effectPositionType);
            ProtocolHeader.WriteBool(buffer, ref procpos, bCreate);
            ProtocolHeader.WriteInt(buffer, ref procpos, AwakenigSkillType);
            ProtocolHeader.WriteInt(buffer, ref procpos, PassiveCount);
            ProtocolHeader.WriteInt(buffer, ref procpos, BuffType);

            // The size from startpos to the end is stored with BitConverter over the first four
            // bytes at startpos, in machine byte order, and then returned.
            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
