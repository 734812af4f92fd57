/*
 * Defines the per-unit records for boss-raid combat: a shared base with unit type, account index,
 * unit id, current position, direction point and state, plus character, static-object, projectile
 * and ground-unit variants. The object, projectile and ground variants each pair a static reader
 * with an instance writer that walk a caller-owned buffer through a cursor passed by ref. They
 * write the common fields in one fixed order, then one field of their own. Several records can
 * therefore be packed back to back, and each reader must consume fields in exactly the order its
 * writer produced them.
 */
using UnityEngine;

namespace ServerCommon.RoomContents.BossRaid.DataClass
{
    public class CombatUnitData
    {
        public int unitType;
        public long accidx;
        public int cu_id;

        /// <summary>
        /// Both positions are read and written through Position3D's own reader and writer, so their
        /// byte layout is defined there, not here.
        /// </summary>
        public Position3D curPos;
        public Position3D dirPos;

        // 현재 상태 - 복귀에 도움을 주기 위해서 보낸다.... 숫자는 Action쪽에서 봐야 한다.
        public int mainState;
    }

    /// <summary>
    /// Character variant with no reader or writer in this file. Each instance allocates its own
    /// owninfo and two separate CombatUnitAbilities objects, stats and abilities, so none of them
    /// starts null.
    /// </summary>
    public class CombatCharacterData : CombatUnitData
    {
        public int cosidx;
        public bool bAIUnit;
        public HeroCompanion owninfo = new HeroCompanion();

        public CombatUnitAbilities stats = new CombatUnitAbilities();

        /// <summary>The real-time arena's unit: its abilities and its slot in the team.</summary>
        public CombatUnitAbilities abilities = new CombatUnitAbilities();
        public int slotidx;
    }
    public class CombatObjectData : CombatUnitData
    {
        public int maxHP;

        /// <summary>
        /// Reads in writer order: unitType, accidx, cu_id, curPos, dirPos, then maxHP. buffpos ends
        /// just past maxHP, ready for the next record, and len is forwarded to every read.
        /// </summary>
        public static CombatObjectData DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            CombatObjectData obj = new CombatObjectData();

            obj.unitType = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            obj.cu_id = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            obj.curPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);
            obj.dirPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);

            obj.maxHP = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            return obj;
        }
        /// <summary>
        /// maxlen is forwarded only to the two position writers. The ProtocolHeader.Write calls
        /// here take no limit argument.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, unitType);
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, cu_id);

            curPos.SerializeToBytes(buffer, ref buffpos, maxlen);
            dirPos.SerializeToBytes(buffer, ref buffpos, maxlen);

            ProtocolHeader.WriteInt(buffer, ref buffpos, maxHP);
        }
    }

    /// <summary>
    /// Same layout as CombatObjectData except that the trailing field is a float speed instead of
    /// an int. The last value therefore means something different depending on which reader decodes
    /// it.
    /// </summary>
    public class CombatProjecTileData : CombatUnitData
    {
        public float speed;

        public static CombatProjecTileData DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            CombatProjecTileData obj = new CombatProjecTileData();

            obj.unitType = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            obj.cu_id = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            obj.curPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);
            obj.dirPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);

            obj.speed = ProtocolHeader.ReadFloat(buffer, ref buffpos, len);

            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, unitType);
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, cu_id);

            curPos.SerializeToBytes(buffer, ref buffpos, maxlen);
            dirPos.SerializeToBytes(buffer, ref buffpos, maxlen);

            ProtocolHeader.WriteFloat(buffer, ref buffpos, speed);
        }
    }

    /// <summary>
    /// Common fields, then an int duration. Object and ground records are laid out field for field
    /// with the same types, so nothing in the bytes tells them apart; the caller must pick the
    /// right reader.
    /// </summary>
    public class CombatGroundUnitData : CombatUnitData
    {
        public int duration;

        public static CombatGroundUnitData DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            CombatGroundUnitData obj = new CombatGroundUnitData();

            obj.unitType = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
            obj.cu_id = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            obj.curPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);
            obj.dirPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);

            obj.duration = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, unitType);
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, cu_id);

            curPos.SerializeToBytes(buffer, ref buffpos, maxlen);
            dirPos.SerializeToBytes(buffer, ref buffpos, maxlen);

            ProtocolHeader.WriteInt(buffer, ref buffpos, duration);
        }
    }
}
