/*
 * Boss raid notification with no body. It serializes only the shared header, and the returned size
 * is the header's own length, which is also written over its first four bytes.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class ProgressCombatNotification : ProtocolHeader
	{
		public ProgressCombatNotification()
		{
			pn = (int)RCPacketType.ProgressCombatNotification;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			int size = curpos - startpos;
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
