/*
 * Wire packet of a skill number followed by a CombatObjectData block that reads and writes itself
 * through the same curpos cursor.
 */
using System;
using ServerCommon.RoomContents.BossRaid.DataClass;

namespace ServerCommon.RoomContents.BossRaid
{
	public class ShieldCreation : ProtocolHeader
	{
		public int skillno;
		public CombatObjectData unitInfo = new CombatObjectData();

		public ShieldCreation()
		{
			pn = (int)RCPacketType.ShieldCreation;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			skillno = ReadInt(buffer, ref curpos, len);
			// Replaces the default unitInfo with a new object built from the buffer, and leaves
			// curpos wherever that block's encoding ends.
			unitInfo = CombatObjectData.DeserializeFromBytes(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillno);
			unitInfo.SerializeToBytes(buffer, ref curpos, maxlen);
			int size = curpos - startpos;
			// The size counts the header and the whole nested block; it goes into the first four
			// bytes.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
