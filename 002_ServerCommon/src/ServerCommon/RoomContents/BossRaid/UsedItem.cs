/*
 * Wire packet of slotno, a bool bUsed, then remainCnt.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class UsedItem : ProtocolHeader
	{
		public int slotno;
		public bool bUsed;
		public int remainCnt;

		public UsedItem()
		{
			pn = (int)RCPacketType.UsedItem;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			slotno = ReadInt(buffer, ref curpos, len);
			// bUsed sits between the two ints, so its encoded width decides where remainCnt
			// starts.
			bUsed = ReadBool(buffer, ref curpos, len);
			remainCnt = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, slotno);
			WriteBool(buffer, ref curpos, bUsed);
			WriteInt(buffer, ref curpos, remainCnt);
			int size = curpos - startpos;
			// Writes the total length over the first four bytes at startpos.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
