/*
 * Wire packet of two ints, slotno then itemidx, after the header.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class UsingItem : ProtocolHeader
	{
		public int slotno;
		public int itemidx;

		public UsingItem()
		{
			pn = (int)RCPacketType.UsingItem;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			slotno = ReadInt(buffer, ref curpos, len);
			itemidx = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, slotno);
			WriteInt(buffer, ref curpos, itemidx);
			int size = curpos - startpos;
			// Patches the finished length into the four bytes at startpos.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
