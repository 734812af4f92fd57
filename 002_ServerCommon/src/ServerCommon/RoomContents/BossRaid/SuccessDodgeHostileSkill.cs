/*
 * Wire packet of a single int, cu_id, after the header; the constructor stamps pn.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class SuccessDodgeHostileSkill : ProtocolHeader
	{
		public int cu_id;

		public SuccessDodgeHostileSkill()
		{
			pn = (int)RCPacketType.SuccessDodgeHostileSkill;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			int size = curpos - startpos;
			// Writes the finished length into the first four bytes, replacing what the header put
			// there.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
