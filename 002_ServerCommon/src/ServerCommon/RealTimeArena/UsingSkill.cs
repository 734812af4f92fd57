/*
 * Skill-use packet: unit id, current and direction positions, action type, skill number, target
 * unit id, user index info, a success flag and a variable-length int list. The list travels as a
 * count followed by that many ints, so the count must be written just before the elements and read
 * back the same way.
 */
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid;

namespace ServerCommon.RealTimeArena
{
    public class UsingSkill : ProtocolHeader
    {
        public UsingSkill()
        {
            pn = (int)RTArenaPacketType.UsingSkill;
        }

        public int cu_id;
        public Position3D curPos = new Position3D();
        public Position3D dirPos = new Position3D();
        public int actType;
        public int skillNo;
        public int target_cuid;
        public RealTimeArenaUserIdxInfo user = new RealTimeArenaUserIdxInfo();
        public bool bRateSuccess;
        /// <summary>
        /// Starts empty, and DeserializeFromBytes only adds to it. A decoded object's list
        /// therefore holds exactly the sent values only if the list was empty beforehand.
        /// </summary>
        public List<int> intList = new List<int>();
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            cu_id = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            curPos = Position3D.DeserializeFromBytes(buffer, ref procpos, len);
            dirPos = Position3D.DeserializeFromBytes(buffer, ref procpos, len);
            actType = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            skillNo = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            target_cuid = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            user = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
            bRateSuccess = ProtocolHeader.ReadBool(buffer, ref procpos, len);
            // The count prefix is read before the elements; a count of zero or less skips the loop
            // and leaves the list unchanged.
            int count_intList = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            for (int i = 0; i < count_intList; ++i)
            {
                intList.Add(ProtocolHeader.ReadInt(buffer, ref procpos, len));
            }
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, cu_id);
            curPos.SerializeToBytes(buffer, ref procpos, maxlen);
            dirPos.SerializeToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, actType);
            ProtocolHeader.WriteInt(buffer, ref procpos, skillNo);
            ProtocolHeader.WriteInt(buffer, ref procpos, target_cuid);
            user.SerializeToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteBool(buffer, ref procpos, bRateSuccess);
            // Writing Count first tells the reader how many ints follow. For example, the list {5,
            // 9} goes out as 2, 5, 9.
            ProtocolHeader.WriteInt(buffer, ref procpos, intList.Count);
            for (int i = 0; i < intList.Count; ++i)
            {
                ProtocolHeader.WriteInt(buffer, ref procpos, intList[i]);
            }

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }
}
