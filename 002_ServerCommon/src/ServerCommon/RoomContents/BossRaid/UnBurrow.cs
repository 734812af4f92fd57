/*
 * Wire packet of cu_id, current and destination Position3D values, skillNo and duration. It
 * matches ShowGuide's layout without its last int, so the two are not interchangeable on receipt.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class UnBurrow : ProtocolHeader
	{
		public int cu_id;
		public Position3D curPos = new Position3D();
		public Position3D dstPos = new Position3D();
		public int skillNo;
		public int duration;

		public UnBurrow()
		{
			pn = (int)RCPacketType.UnBurrow;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			// The positions move curpos by their own encoded size, so skillNo and duration start
			// wherever dstPos ends.
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			dstPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			skillNo = ReadInt(buffer, ref curpos, len);
			duration = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			dstPos.SerializeToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, skillNo);
			WriteInt(buffer, ref curpos, duration);
			int size = curpos - startpos;
			// The length is filled in last, since it depends on every field above.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
