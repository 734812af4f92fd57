/*
 * Boss raid stop packet with a unit id, the current position and dirPos. Its fields match the
 * real-time arena MoveStop; only the RCPacketType number differs.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class MoveStop : ProtocolHeader
	{
		public int cu_id;
		/// <summary>
		/// The defaults keep serialization from hitting null when the positions were never
		/// assigned.
		/// </summary>
		public Position3D curPos = new Position3D();
		public Position3D dirPos = new Position3D();

		public MoveStop()
		{
			pn = (int)RCPacketType.MoveStop;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			curPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
			dirPos = Position3D.DeserializeFromBytes(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			curPos.SerializeToBytes(buffer, ref curpos, maxlen);
			dirPos.SerializeToBytes(buffer, ref curpos, maxlen);
			// The size runs from startpos to the end of dirPos.
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
