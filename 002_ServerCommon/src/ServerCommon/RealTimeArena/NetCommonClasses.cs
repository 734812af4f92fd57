/*
 * Shared real-time arena data types: ranking rows, win/loss records, player status, hero and team
 * slots, room endpoints, shop products, arena currency and season rewards. Three of them,
 * RealTimeArenaRecord, RealTimeArenaPlayerStatus and RealTimeArenaUserIdxInfo, have hand-written
 * binary SerializeToBytes and DeserializeFromBytes pairs built on ProtocolHeader read and write
 * helpers. Both sides share a cursor passed by ref. Each deserializer reads fields in exactly the
 * order its serializer writes them, so reordering either side breaks the byte layout.
 */
using System;

using System.Xml.Serialization;
using ServerCommon;
using ServerCommon.Jewels;
using ServerCommon.Runes;
using ServerCommon.Pets;

namespace ServerCommon.RealTimeArena
{
    public class RealTimeArenaRankUserInfo
    {
        public Int32 serverid;
        public String nickname;
        public String countryCode;
        public Int32 heroidx;
        public Int32 costidx;
        public Int32 rankno;
        public Int32 rankpoint;
    }
    public class RealTimeArenaRecord
    {
        public Int32 totalCount;
        public Int32 winCount;
        public Int32 loseCount;
        public Int32 drawCount;

        /// <summary>
        /// Adds the three outcome counts rather than returning the stored totalCount, so the two
        /// can differ. For example, 5 wins, 3 losses and 1 draw give 9 whatever totalCount holds.
        /// </summary>
        public Int32 GetTotalCount()
        {
            return winCount + loseCount + drawCount;
        }

        /// <summary>
        /// Object initializer assignments run in textual order, so each ReadInt advances buffpos in
        /// turn: totalCount, win, lose, draw. This must match SerializeToBytes.
        /// </summary>
        public static RealTimeArenaRecord DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            RealTimeArenaRecord ret = new RealTimeArenaRecord
            {
                totalCount = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                winCount = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                loseCount = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                drawCount = ProtocolHeader.ReadInt(buffer, ref buffpos, len)
            };

            return ret;
        }
        /// <summary>
        /// Writes the same four ints in the same order that DeserializeFromBytes reads them,
        /// advancing buffpos after each.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, totalCount);
            ProtocolHeader.WriteInt(buffer, ref buffpos, winCount);
            ProtocolHeader.WriteInt(buffer, ref buffpos, loseCount);
            ProtocolHeader.WriteInt(buffer, ref buffpos, drawCount);
        }
    }
    public class RealTimeArenaPlayerStatus
    {
        public Int32 rank;
        public Double percent;
        public Int32 rankPoint;
        public Int32 joinCount;

        /// <summary>
        /// percent is read as a double between ints, so the cursor advances by differing widths and
        /// the field order has to match the writer exactly.
        /// </summary>
        public static RealTimeArenaPlayerStatus DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {

            RealTimeArenaPlayerStatus ret = new RealTimeArenaPlayerStatus
            {
                rank = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                percent = ProtocolHeader.ReadDouble(buffer, ref buffpos, len),
                rankPoint = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                joinCount = ProtocolHeader.ReadInt(buffer, ref buffpos, len)
            };

            return ret;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, rank);
            ProtocolHeader.WriteDouble(buffer, ref buffpos, percent);
            ProtocolHeader.WriteInt(buffer, ref buffpos, rankPoint);
            ProtocolHeader.WriteInt(buffer, ref buffpos, joinCount);

        }
    };
    public class RealTimeArenaHeroNode
    {
        public Int32 slot;
        /// <summary>
        /// The hero slot carries a full HeroCompanion plus a ban flag.
        /// </summary>
        public HeroCompanion heroInfo;
        public bool bBan;
    }
    /// <summary>
    /// A compact team view that holds the hero id, catalog index, cost and level fields instead of
    /// a full HeroCompanion.
    /// </summary>
    public class RealTimeArenaTeamOverviewNode
    {
        public Int32 slot;
        public Int64 heromanidx;
        public Int32 heroidx;
        public Int32 costidx;
        public Int32 lv;
        public Int32 entstep;
        public Int32 maxlv;
    }
    public class RealTimeArenaRoomDesc
    {
        public Int64 roomno;
        public Int32 port;
        public String ip;
        /// <summary>
        /// bMaster marks whether this client is the room's master side.
        /// </summary>
        public bool bMaster;
    }
    public class RealTimeArenaShopProduct
    {
        public Int32 pidx;
        public bool bSold;
        public int price;

        public RewardValueDesc rvd = new RewardValueDesc();
    }
    public class RealTimeArenaFinanceParameter
    {
        public Int32 realTimeArenaHonorPoint;
        public Int32 curMatchTicket;
        /// <summary>
        /// Starts at GameConstraints.RealTimeArena_MaxTicket on construction instead of 0.
        /// </summary>
        public Int32 maxMatchTicket = GameConstraints.RealTimeArena_MaxTicket;
    }
    public class RealTimeArenaConnectServerInfo
    {
        public String ip;
        public Int32 port;
        public Int64 roomno;
    }
    public class RealTimeArenaSeasonRewardInfo
    {
        public double rate;         // 보상받은 상위%
        public int rank;            // 보상받은 랭킹
        public RewardValueDesc reward = new RewardValueDesc();                // 보상 내용
    }

    public class RealTimeArenaUserIdxInfo
    {
        public int serverID;
        public long accidx;

        /// <summary>
        /// Reads an int server id and then a long account index, the same order SerializeToBytes
        /// writes them.
        /// </summary>
        public static RealTimeArenaUserIdxInfo DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {

            RealTimeArenaUserIdxInfo ret = new RealTimeArenaUserIdxInfo()
            {
                serverID = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                accidx = ProtocolHeader.ReadLong(buffer, ref buffpos, len),
            };

            return ret;
        }
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, serverID);
            ProtocolHeader.WriteLong(buffer, ref buffpos, accidx);
        }
    }
}
