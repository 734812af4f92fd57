/*
 * Wire packet of cu_id, current and direction Position3D values, actType, skillNo, target_cuid,
 * and a count-prefixed list of ints. The writer emits intList.Count and then each value; the
 * reader reads that count and then that many ints, in the same order.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.RoomContents.BossRaid
{
	public class UsingSkill : ProtocolHeader
	{
		public int cu_id;
		public Position3D curPos = new Position3D();
		public Position3D dirPos = new Position3D();
		public int actType;
		public int skillNo;
		public int target_cuid;
		public List<int> intList = new List<int>();

		public UsingSkill()
		{
			pn = (int)RCPacketType.UsingSkill;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			dirPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			actType = ReadInt(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			target_cuid = ReadInt(buffer, ref curpos, len);
			// Example: bytes with count 2 followed by 7 and 9 leave intList holding 7 and 9; zero
			// or a negative count adds nothing.
			int count_intList = ReadInt(buffer, ref curpos, len);
			for (int i = 0; i < count_intList; ++i)
			{
				// Values are appended, so an instance reused for decoding keeps any earlier
				// entries.
				intList.Add(ReadInt(buffer, ref curpos, len));
			}
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			dirPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, actType);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, target_cuid);
			// Count goes first so the reader knows how many ints follow.
			WriteInt(buffer, ref curpos, intList.Count);
			for (int i = 0; i < intList.Count; ++i)
			{
				WriteInt(buffer, ref curpos, intList[i]);
			}
			int size = curpos - startpos;
			// Size covers the header, all fixed fields and every list entry.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
