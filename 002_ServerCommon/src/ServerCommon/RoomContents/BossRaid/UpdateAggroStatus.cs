/*
 * Wire packet of baseMax and a count-prefixed list of AggroInfoNode entries. The sender writes
 * aggroInfoList.Count and then each node; the reader reads the count and decodes that many nodes
 * in turn.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.RoomContents.BossRaid
{
	public class UpdateAggroStatus : ProtocolHeader
	{
		public int baseMax;
		public List<AggroInfoNode> aggroInfoList = new List<AggroInfoNode>();

		public UpdateAggroStatus()
		{
			pn = (int)RCPacketType.UpdateAggroStatus;
		}

		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int curpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref curpos, len);
			baseMax = ReadInt(buffer, ref curpos, len);
			// Example: count 3 reads three nodes; zero or a negative count reads none and leaves
			// the list as it was.
			int count_aggroInfoList = ReadInt(buffer, ref curpos, len);
			for (int i = 0; i < count_aggroInfoList; ++i)
			{
				// Entries are appended, so decoding into an instance whose list already holds
				// nodes keeps the old ones too.
				aggroInfoList.Add(AggroInfoNode.DeserializeFromBytes(buffer, ref curpos, len));
			}
		}

		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int curpos = startpos;
			SerializeHeaderToBytes(buffer, ref curpos, maxlen);
			WriteInt(buffer, ref curpos, baseMax);
			WriteInt(buffer, ref curpos, aggroInfoList.Count);
			for (int i = 0; i < aggroInfoList.Count; ++i)
			{
				aggroInfoList[i].SerializeToBytes(buffer, ref curpos, maxlen);
			}
			int size = curpos - startpos;
			// Size covers the count and every node written.
			BitConverter.GetBytes(size).CopyTo(buffer, startpos);
			return size;
		}
	}
}
