/*
 * Wire packet carrying one int, remainTimeSecs, after the header; the constructor stamps pn.
 */
using System;

namespace ServerCommon.RoomContents.BossRaid
{
	public class StartInGameCombatNotification : ProtocolHeader
	{
		public int remainTimeSecs;

		public StartInGameCombatNotification()
		{
			pn = (int)RCPacketType.StartInGameCombatNotification;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			remainTimeSecs = ReadInt(buffer, ref curpos, len);
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, remainTimeSecs);
			int size = curpos - startpos;
			// The length is only known after writing, so it is written last into the four bytes at
			// startpos.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
