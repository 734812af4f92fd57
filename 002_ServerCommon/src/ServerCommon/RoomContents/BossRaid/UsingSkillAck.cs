/*
 * Wire packet of three ints, cu_id, actType and skillNo, after the header; the constructor stamps
 * pn.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class UsingSkillAck : ProtocolHeader
	{
		public int cu_id;
		public int actType;
		public int skillNo;

		public UsingSkillAck()
		{
			pn = (int)RCPacketType.UsingSkillAck;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			actType = ReadInt(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			WriteInt(buffer, ref curpos, actType);
			WriteInt(buffer, ref curpos, skillNo);
			int size = curpos - startpos;
			// The total length is written last, over the first four bytes at startpos.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
