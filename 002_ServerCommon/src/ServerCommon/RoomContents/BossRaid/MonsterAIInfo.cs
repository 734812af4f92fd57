/*
 * Holds boss-raid player and AI descriptors plus two small standalone messages, chat and tactic
 * selection. PlayerExtendInfo, AggroInfoNode and AIPlayerInfo each pair a static reader with an
 * instance writer that advance a shared ref cursor through the buffer. That lets them sit inside
 * larger messages. ChatSpeaking and SetTactics are ProtocolHeader messages: the writer emits the
 * header, then the body, then patches the total byte count into the first four bytes at startpos
 * and returns it.
 */
using UnityEngine;


namespace ServerCommon.RoomContents.BossRaid
{
    public class PlayerExtendInfo
    {
        public int leaderhidx;
        public bool bMaster;
        public bool bReady;
        public int roleType;
        public int memberNo;
        public int atkPW;
        public int defPW;
        public int maxHP;
        public int userlv;
        public int costidx;
        public int rolelv;
        public int roleExp;
        public int statecode;

        /// <summary>
        /// Wire order differs from declaration order: after maxHP come costidx and rolelv, and only
        /// then userlv, roleExp and statecode. Keep the reader and writer lines aligned with each
        /// other, not with the field list.
        /// </summary>
        public static PlayerExtendInfo DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            PlayerExtendInfo obj = new PlayerExtendInfo();

            obj.leaderhidx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.bMaster = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
            obj.bReady = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
            obj.roleType = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.memberNo = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            obj.atkPW = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.defPW = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.maxHP = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.costidx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.rolelv = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            obj.userlv = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.roleExp = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.statecode = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, leaderhidx);
            ProtocolHeader.WriteBool(buffer, ref buffpos, bMaster);
            ProtocolHeader.WriteBool(buffer, ref buffpos, bReady);
            ProtocolHeader.WriteInt(buffer, ref buffpos, roleType);
            ProtocolHeader.WriteInt(buffer, ref buffpos, memberNo);

            ProtocolHeader.WriteInt(buffer, ref buffpos, atkPW);
            ProtocolHeader.WriteInt(buffer, ref buffpos, defPW);
            ProtocolHeader.WriteInt(buffer, ref buffpos, maxHP);
            ProtocolHeader.WriteInt(buffer, ref buffpos, costidx);
            ProtocolHeader.WriteInt(buffer, ref buffpos, rolelv);

            ProtocolHeader.WriteInt(buffer, ref buffpos, userlv);
            ProtocolHeader.WriteInt(buffer, ref buffpos, roleExp);
            ProtocolHeader.WriteInt(buffer, ref buffpos, statecode);
 
        }
    }


    /// <summary>
    /// Value type: the reader returns a filled copy. Changing a node held in a List means reading
    /// it out, modifying it and storing it back.
    /// </summary>
    public struct AggroInfoNode
    {
        public int who;
        public int aggV;


        public static AggroInfoNode DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            AggroInfoNode obj = new AggroInfoNode();


            obj.who = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            obj.aggV = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, who);
            ProtocolHeader.WriteInt(buffer, ref buffpos, aggV);
        }
    }

	public class AIPlayerInfo
    {
        public int memberNo;
		public int ai_teamidx;


		/// <summary>
		/// Parameterless constructor used by the reader, which then fills memberNo and ai_teamidx
		/// from the buffer.
		/// </summary>
		public AIPlayerInfo()
		{

		}
		public AIPlayerInfo(int memberNo,int ai_teamidx)
		{
            this.memberNo = memberNo;
            this.ai_teamidx = ai_teamidx;
		}

        /// <summary>
        /// Reads memberNo then ai_teamidx, the same order the writer uses.
        /// </summary>
        public static AIPlayerInfo DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            AIPlayerInfo obj = new AIPlayerInfo();


            obj.memberNo = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
			obj.ai_teamidx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);

            return obj;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, memberNo);
			ProtocolHeader.WriteInt(buffer, ref buffpos, ai_teamidx);

        }
    }
	public class ChatSpeaking : ProtocolHeader
	{
		public long pid;
		/// <summary>
		/// The empty-string defaults mean a message written without setting nickname or msg hands
		/// WriteString empty strings rather than null.
		/// </summary>
		public string nickname = string.Empty;
		public string msg = string.Empty;


		public ChatSpeaking()
		{
			pn = 200001;
		}
		/// <summary>
		/// Reads pid, nickname, then msg after the header, matching the writer's order.
		/// </summary>
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int buffpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref buffpos, len);

			pid = ProtocolHeader.ReadLong(buffer, ref buffpos, len);
			nickname = ProtocolHeader.ReadString(buffer, ref buffpos, len);
			msg = ProtocolHeader.ReadString(buffer, ref buffpos, len);
		}
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int buffpos = startpos;
			SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


			ProtocolHeader.WriteLong(buffer, ref buffpos, pid);
			ProtocolHeader.WriteString(buffer, ref buffpos, nickname);
			ProtocolHeader.WriteString(buffer, ref buffpos, msg);


			// size covers header and body from startpos. Its four BitConverter bytes overwrite the
			// start of the region, and the same count is returned to the caller.
			int size = buffpos - startpos;
			byte[] psize = System.BitConverter.GetBytes(size);
			psize.CopyTo(buffer, startpos);
			return size;
		}
	}
	/// <summary>
	/// Selects a tactic by a single int idx placed right after the header.
	/// </summary>
	public class SetTactics : ProtocolHeader
	{
		public int idx;
		public SetTactics()
		{
			pn = 300001;
		}
		public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
		{
			int buffpos = startpos;
			DeserializeHeaderFromBytes(buffer, ref buffpos, len);

			idx = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
		}
		public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
		{
			int buffpos = startpos;
			SerializeHeaderToBytes(buffer, ref buffpos, maxlen);


			ProtocolHeader.WriteInt(buffer, ref buffpos, idx);


			// Same length patch as the other messages: four bytes at startpos receive the total,
			// which is also returned.
			int size = buffpos - startpos;
			byte[] psize = System.BitConverter.GetBytes(size);
			psize.CopyTo(buffer, startpos);
			return size;
		}
	}

}
