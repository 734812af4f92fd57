/*
 * Boss raid packet announcing projectiles: a skill number, then a count, then that many
 * CombatProjecTileData entries, each coding itself through the shared cursor.
 */
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid.DataClass;

namespace ServerCommon.RoomContents.BossRaid
{
	public class ProjecTileCreation : ProtocolHeader
	{
		public int skillno;
		public List<CombatProjecTileData> unitInfo = new List<CombatProjecTileData>();

		public ProjecTileCreation()
		{
			pn = (int)RCPacketType.ProjecTileCreation;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			skillno = ReadInt(buffer, ref curpos, len);
			// The count is read before the entries; zero or a negative count skips the loop.
			// Entries are appended to unitInfo, which starts empty on a new instance.
			int count_unitInfo = ReadInt(buffer, ref curpos, len);
			for (int i = 0; i < count_unitInfo; ++i)
			{
				unitInfo.Add(CombatProjecTileData.DeserializeFromBytes(buffer, ref curpos, len));
			}
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillno);
			// For example, two projectiles write 2, then both entries in list order.
			WriteInt(buffer, ref curpos, unitInfo.Count);
			for (int i = 0; i < unitInfo.Count; ++i)
			{
				unitInfo[i].SerializeToBytes(buffer, ref curpos, maxlen);
			}
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
