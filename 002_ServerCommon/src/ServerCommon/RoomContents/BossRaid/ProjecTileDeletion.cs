/*
 * Wire packet of two ints, cu_id then explid, after the shared header; the constructor stamps pn,
 * and reading must follow the writing order exactly.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class ProjecTileDeletion : ProtocolHeader
	{
		public int cu_id;
		public int explid;

		public ProjecTileDeletion()
		{
			pn = (int)RCPacketType.ProjecTileDeletion;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			cu_id = ReadInt(buffer, ref curpos, len);
			explid = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, cu_id);
			WriteInt(buffer, ref curpos, explid);
			int size = curpos - startpos;
			// The length is known only after every field is written, so it overwrites the four
			// bytes at startpos.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
