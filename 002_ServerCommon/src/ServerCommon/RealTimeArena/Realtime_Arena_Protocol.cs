/*
 * Defines the binary messages of the real-time arena: entering a room, readying, picking and
 * banning heroes, loading, combat sync, hero tags, pauses, reconnects and results. Each message
 * class sets its number pn in its constructor. When it has a payload, it overrides
 * SerializeToBytes and DeserializeFromBytes, which move one shared cursor through the buffer by
 * ref: the header first, then each field in a fixed order. Nested records such as
 * RealTimeArenaPlayerInfo or RealTimeArenaUserResultInfo write and read themselves in place at
 * that cursor. After writing, each serializer stores the total byte count over the first four
 * bytes at the start position and returns it, and reader and writer must agree field for field
 * because nothing in the stream names a field.
 */
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;
using Newtonsoft.Json;

namespace ServerCommon.RealTimeArena
{
    /// <summary>
    /// Player record nested inside EnterRoomNotification; it has no header or length prefix of its
    /// own and is written inline at the caller's cursor, so its bytes run straight into whatever
    /// follows.
    /// </summary>
    public class RealTimeArenaPlayerInfo
    {
        public RealTimeArenaPlayerInfo()
        {
        }

        /// <summary>
        /// Initialized here so that SerializeToBytes works on a freshly constructed instance
        /// without the caller assigning a user first; the deserializer replaces this object rather
        /// than filling it.
        /// </summary>
        public RealTimeArenaUserIdxInfo userInfo = new RealTimeArenaUserIdxInfo();
        public String countryCode;
        public String nickname;

        /// <summary>
        /// Reads the user index record, the country code and then the nickname, which is the same
        /// order SerializeToBytes writes them. buffpos ends just past the nickname, so the calling
        /// message continues from there, and len is handed unchanged to every nested read.
        /// </summary>
        public static RealTimeArenaPlayerInfo DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            RealTimeArenaPlayerInfo resp = new RealTimeArenaPlayerInfo();
            resp.userInfo = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref buffpos, len);
            resp.countryCode = ProtocolHeader.ReadString(buffer, ref buffpos, len);
            resp.nickname = ProtocolHeader.ReadString(buffer, ref buffpos, len);
            return resp;
        }
        /// <summary>
        /// Writes at buffpos and leaves it past the nickname; maxlen is forwarded only to the
        /// nested userInfo serializer, while the two strings go straight to WriteString.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            userInfo.SerializeToBytes(buffer, ref buffpos, maxlen);
            ProtocolHeader.WriteString(buffer, ref buffpos, countryCode);
            ProtocolHeader.WriteString(buffer, ref buffpos, nickname);
        }
    }

    /// <summary>
    /// One hero's combat snapshot; it is the element type of both SyncCombatData and
    /// SyncCombatDataNotification, so a change to its layout changes both messages at once.
    /// </summary>
    public class RealTimeArenaCombatSyncInfo
    {
        public RealTimeArenaCombatSyncInfo()
        {
        }

        public int cu_id;
        public int curHp;
        public Position3D pos;
        public bool bActive;
        public bool bMasterHero;

        /// <summary>
        /// Layout is cu_id, curHp, position, bActive, bMasterHero. Because the record carries no
        /// size, any mismatch with SerializeToBytes below shifts every later field of the packet
        /// onto the wrong offset.
        /// </summary>
        public static RealTimeArenaCombatSyncInfo DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            RealTimeArenaCombatSyncInfo resp = new RealTimeArenaCombatSyncInfo();
            resp.cu_id = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            resp.curHp = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            resp.pos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);
            resp.bActive = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
            resp.bMasterHero = ProtocolHeader.ReadBool(buffer, ref buffpos, len);
            return resp;
        }
        /// <summary>
        /// Mirror of the reader above; keep the two method bodies in the same order when adding a
        /// field.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, cu_id);
            ProtocolHeader.WriteInt(buffer, ref buffpos, curHp);
            pos.SerializeToBytes(buffer, ref buffpos, maxlen);
            ProtocolHeader.WriteBool(buffer, ref buffpos, bActive);
            ProtocolHeader.WriteBool(buffer, ref buffpos, bMasterHero);
        }
    }

    /// <summary>
    /// Outcome for one participant, carried in CombatResultNotification.userResultList; it is
    /// written inline, so its size is the sum of the nested records it contains.
    /// </summary>
    public class RealTimeArenaUserResultInfo
    {
        public RealTimeArenaUserResultInfo()
        {
        }

        /// <summary>
        /// Travels as an int, cast from the enum on write and back on read, so both ends need the
        /// same numeric values for RealTimeArenaCombatResult.
        /// </summary>
        public RealTimeArenaCombatResult combatResult;

        public int combatPoint;
        public RealTimeArenaUserIdxInfo userInfo = new RealTimeArenaUserIdxInfo();
        public RealTimeArenaPlayerStatus status = new RealTimeArenaPlayerStatus();
        public RealTimeArenaRecord season_record = new RealTimeArenaRecord();
        public RealTimeArenaRecord daily_record = new RealTimeArenaRecord();
        /// <summary>
        ///  Item, Fragment Reward
        ///  #POINT#인경우 Value에 Point
        /// </summary>
        public RewardValueDesc winnerReward = new RewardValueDesc();

        /// <summary>
        /// Reads the fields in written order: result, point, user info, status, season record,
        /// daily record, then the reward. The reward is not read through a nested serializer but as
        /// four bare ints.
        /// </summary>
        public static RealTimeArenaUserResultInfo DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            RealTimeArenaUserResultInfo resp = new RealTimeArenaUserResultInfo();
            resp.combatResult = (RealTimeArenaCombatResult)ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            resp.combatPoint = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            resp.userInfo = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref buffpos, len);
            resp.status = RealTimeArenaPlayerStatus.DeserializeFromBytes(buffer, ref buffpos, len);
            resp.season_record = RealTimeArenaRecord.DeserializeFromBytes(buffer, ref buffpos, len);
            resp.daily_record = RealTimeArenaRecord.DeserializeFromBytes(buffer, ref buffpos, len);
            // C# evaluates object-initializer assignments in textual order, so the four reads land
            // in type, v1, v2, v3 exactly as they were written; reordering these lines changes
            // which wire value goes into which member.
            resp.winnerReward = new RewardValueDesc
            {
                type = (RewardType)ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                v1 = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                v2 = ProtocolHeader.ReadInt(buffer, ref buffpos, len),
                v3 = ProtocolHeader.ReadInt(buffer, ref buffpos, len)
            };
            return resp;
        }
        /// <summary>
        /// Mirrors the reader; winnerReward's members are read directly, so it must be non-null
        /// when this runs, which the field initializer ensures for a new instance.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, (int)combatResult);
            ProtocolHeader.WriteInt(buffer, ref buffpos, combatPoint);
            userInfo.SerializeToBytes(buffer, ref buffpos, maxlen);
            status.SerializeToBytes(buffer, ref buffpos, maxlen);
            season_record.SerializeToBytes(buffer, ref buffpos, maxlen);
            daily_record.SerializeToBytes(buffer, ref buffpos, maxlen);
            // The reward is flattened to four ints here rather than delegated, so a member added
            // to RewardValueDesc is not sent unless it is added both here and in the reader.
            // Example: type cast to 5 with v1 = 200, v2 = 0, v3 = 0 goes out as the ints 5, 200,
            // 0, 0.
            ProtocolHeader.WriteInt(buffer, ref buffpos, (int)winnerReward.type);
            ProtocolHeader.WriteInt(buffer, ref buffpos, winnerReward.v1);
            ProtocolHeader.WriteInt(buffer, ref buffpos, winnerReward.v2);
            ProtocolHeader.WriteInt(buffer, ref buffpos, winnerReward.v3);
        }
    }

    /// <summary>
    /// Declares no payload and overrides no serializer, so its bytes are only what the base class
    /// produces for message number 2.
    /// </summary>
    public class CheckPing : ProtocolHeader
    {
        public CheckPing()
        {
            pn = 2;
        }
    }

    /// <summary>
    /// Announces a disconnected user: header followed by one RealTimeArenaUserIdxInfo record.
    /// </summary>
    public class DisconnectUserNotification : ProtocolHeader
    {
        public DisconnectUserNotification()
        {
            pn = 3;
        }

        public RealTimeArenaUserIdxInfo disconnetedUser = new RealTimeArenaUserIdxInfo();
        /// <summary>
        /// procpos starts at startpos and is shared by the header read and the user read, so the
        /// user record is taken from just after the header. Nothing is returned, so the caller
        /// cannot learn from this method how many bytes were consumed.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            disconnetedUser = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
        }
        /// <summary>
        /// Writes the header and then the user, and finally stores the byte count at startpos.
        /// Example: if header plus user take 30 bytes, procpos ends at startpos + 30, length is 30,
        /// and that 30 is written over the first four bytes of the message.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            disconnetedUser.SerializeToBytes(buffer, ref procpos, maxlen);

            int length = procpos - startpos;
            // BitConverter.GetBytes(int) gives four bytes in the machine's byte order; this
            // overwrite only leaves the header intact if the header itself begins with a four-byte
            // slot for the length.
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Same wire shape as DisconnectUserNotification, header then one user index record, but under
    /// message number 4.
    /// </summary>
    public class ReConnectRequest : ProtocolHeader
    {
        public ReConnectRequest()
        {
            pn = 4;
        }

        /// <summary>
        /// Initialized with a new record so a request can be serialized without assigning it;
        /// deserialization replaces it.
        /// </summary>
        public RealTimeArenaUserIdxInfo reConnectUser = new RealTimeArenaUserIdxInfo();
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            reConnectUser = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            reConnectUser.SerializeToBytes(buffer, ref procpos, maxlen);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Response under number 5 with no fields beyond what ResponseHeader provides.
    /// </summary>
    public class ReConnectResponse : ResponseHeader
    {
        public ReConnectResponse()
        {
            pn = 5;
        }
    }

    /// <summary>
    /// Tells the room that a user reconnected; payload is one user index record after the header.
    /// </summary>
    public class ReConnectNotification : ProtocolHeader
    {
        public ReConnectNotification()
        {
            pn = 6;
        }
        /// <summary>
        /// Unlike the request's field, this one starts as null, so a sender must assign it before
        /// calling SerializeToBytes or the nested call has no object; DeserializeFromBytes always
        /// assigns it.
        /// </summary>
        public RealTimeArenaUserIdxInfo reConnectUser;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            reConnectUser = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            reConnectUser.SerializeToBytes(buffer, ref procpos, maxlen);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Carries a list of hero snapshots: header, an int count, then that many
    /// RealTimeArenaCombatSyncInfo records.
    /// </summary>
    public class SyncCombatData : ProtocolHeader
    {
        public SyncCombatData()
        {
            pn = 7;
        }

        public List<RealTimeArenaCombatSyncInfo> combatHeroList = new List<RealTimeArenaCombatSyncInfo>();
        /// <summary>
        /// Reads the count and then that many records, adding each one to combatHeroList. A count
        /// of 0 adds nothing, and the new entries are appended to whatever the list already holds.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            int size = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            for (int i = 0; i < size; i++)
            {
                RealTimeArenaCombatSyncInfo resp = RealTimeArenaCombatSyncInfo.DeserializeFromBytes(buffer, ref procpos, len);
                combatHeroList.Add(resp);
            }
        }
        /// <summary>
        /// The count goes first so the reader knows how many records follow. Example: three heroes
        /// produce the int 3 followed by three records, each of cu_id, curHp, position and two
        /// bools.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, combatHeroList.Count);
            foreach (var markinfo in combatHeroList)
            {
                markinfo.SerializeToBytes(buffer, ref procpos, maxlen);
            }

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Same wire layout as SyncCombatData, header, count, records, under message number 8, so the
    /// same element type and loop are used on both sides.
    /// </summary>
    public class SyncCombatDataNotification : ProtocolHeader
    {
        public SyncCombatDataNotification()
        {
            pn = 8;
        }

        /// <summary>
        /// Appends the decoded records to combatHeroList, which the field initializer creates even
        /// though it is declared below the methods.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            int size = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            for (int i = 0; i < size; i++)
            {
                RealTimeArenaCombatSyncInfo resp = RealTimeArenaCombatSyncInfo.DeserializeFromBytes(buffer, ref procpos, len);
                combatHeroList.Add(resp);
            }
        }
        /// <summary>
        /// Writes the list count, then each record in list order; the reader rebuilds the list in
        /// the same order.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, combatHeroList.Count);
            foreach (var markinfo in combatHeroList)
            {
                markinfo.SerializeToBytes(buffer, ref procpos, maxlen);
            }

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
        public List<RealTimeArenaCombatSyncInfo> combatHeroList = new List<RealTimeArenaCombatSyncInfo>();
    }

    /// <summary>
    /// Request under number 11 with no payload fields of its own.
    /// </summary>
    public class SyncSelectBanDataRequest : ProtocolHeader
    {
        public SyncSelectBanDataRequest()
        {
            pn = 11;
        }
    }

    /// <summary>
    /// Describes one pick or ban on the wire; both bools come before the six ints.
    /// </summary>
    public class SyncSelectBanDataResponse : ResponseHeader
    {
        public SyncSelectBanDataResponse()
        {
            pn = 12;
        }

        public bool bSelect;
        public bool bMaster;
        public int slot;
        public int heroidx;
        public int costidx;
        public int lv;
        public int entstep;
        public int maxlv;
        /// <summary>
        /// Reads bSelect, bMaster, slot, heroidx, costidx, lv, entstep, maxlv. This resembles
        /// HeroSelectNotification, but it starts with bSelect and has no specialstep, so the two
        /// layouts are not interchangeable.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            bSelect = ProtocolHeader.ReadBool(buffer, ref procpos, len);
            bMaster = ProtocolHeader.ReadBool(buffer, ref procpos, len);
            slot = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            heroidx = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            costidx = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            lv = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            entstep = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            maxlv = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        /// <summary>
        /// Writes the same eight fields in the same order as the reader, then patches the length at
        /// startpos.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteBool(buffer, ref procpos, bSelect);
            ProtocolHeader.WriteBool(buffer, ref procpos, bMaster);
            ProtocolHeader.WriteInt(buffer, ref procpos, slot);
            ProtocolHeader.WriteInt(buffer, ref procpos, heroidx);
            ProtocolHeader.WriteInt(buffer, ref procpos, costidx);
            ProtocolHeader.WriteInt(buffer, ref procpos, lv);
            ProtocolHeader.WriteInt(buffer, ref procpos, entstep);
            ProtocolHeader.WriteInt(buffer, ref procpos, maxlv);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Header followed by two ints, the tag-wait remaining time and then the in-game remaining
    /// time; this code does not fix their unit.
    /// </summary>
    public class TimeSync : ProtocolHeader
    {
        public TimeSync()
        {
            pn = 323;
        }

        public int TagWaitRemainTime;
        public int InGameRemainTime;
        /// <summary>
        /// Reads the two ints in the same order they are written below; swapping them on one side
        /// alone would swap the timers silently.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            TagWaitRemainTime = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            InGameRemainTime = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, TagWaitRemainTime);
            ProtocolHeader.WriteInt(buffer, ref procpos, InGameRemainTime);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Payload is the pausing user followed by the maximum pause length in seconds.
    /// </summary>
    public class CombatPause : ProtocolHeader
    {
        public CombatPause()
        {
            pn = 324;
        }

        /// <summary>
        /// Starts as null, so a sender must set pauseUser before SerializeToBytes; the reader
        /// assigns a new record.
        /// </summary>
        public RealTimeArenaUserIdxInfo pauseUser;
        public int maxPauseTimeSec;
        /// <summary>
        /// The user record is read first and its size decides where maxPauseTimeSec is taken from.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            pauseUser = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
            maxPauseTimeSec = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        /// <summary>
        /// User record first, then the int, then the length patch at startpos.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            pauseUser.SerializeToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, maxPauseTimeSec);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Swap of the active unit: the unit coming in first, then the unit going out, both as
    /// character unit ids.
    /// </summary>
    public class HeroTag : ProtocolHeader
    {
        public HeroTag()
        {
            pn = 350;
        }

        public int in_cuid = 0; //! 등장할 chrUID;
        public int out_cuid = 0; //! 퇴장할 chrUID;
        /// <summary>
        /// Both values default to 0 and are overwritten here in the order in_cuid, out_cuid.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            in_cuid = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            out_cuid = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        /// <summary>
        /// Writes in_cuid before out_cuid; keep that order in step with the reader.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, in_cuid);
            ProtocolHeader.WriteInt(buffer, ref procpos, out_cuid);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Payload is one user index record after the header, under number 380.
    /// </summary>
    public class CombatResult : ProtocolHeader
    {
        public CombatResult()
        {
            pn = 380;
        }

        /// <summary>
        /// Pre-created so an instance can be serialized as soon as it is built.
        /// </summary>
        public RealTimeArenaUserIdxInfo userInfo = new RealTimeArenaUserIdxInfo();
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            userInfo = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            userInfo.SerializeToBytes(buffer, ref procpos, maxlen);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Final outcome of a match: the match result, then a counted list of per-user results.
    /// </summary>
    public class CombatResultNotification : ProtocolHeader
    {
        public CombatResultNotification()
        {
            pn = 381;
        }

        public RealTimeArenaMatchResultType matchResult;
        //! 참가자들의 결과가 리스트에 들어간다.
        public List<RealTimeArenaUserResultInfo> userResultList = new List<RealTimeArenaUserResultInfo>();
        /// <summary>
        /// Reads matchResult as an int cast to the enum, then a count and that many
        /// RealTimeArenaUserResultInfo records, each appended to userResultList in order.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            matchResult = (RealTimeArenaMatchResultType)ProtocolHeader.ReadInt(buffer, ref procpos, len);
            int size = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            for (int i = 0; i < size; i++)
            {
                RealTimeArenaUserResultInfo resp = RealTimeArenaUserResultInfo.DeserializeFromBytes(buffer, ref procpos, len);
                userResultList.Add(resp);
            }
        }
        /// <summary>
        /// Writes the enum as an int, then the list count, then each result inline. An empty list
        /// sends a count of 0 and no records.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, (int)matchResult);
            var size = userResultList.Count;
            ProtocolHeader.WriteInt(buffer, ref procpos, size);
            foreach (var markinfo in userResultList)
            {
                markinfo.SerializeToBytes(buffer, ref procpos, maxlen);
            }

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Room entry request: three strings, then the server id and the master flag.
    /// </summary>
    public class EnterRoomRequest : ProtocolHeader
    {
        public EnterRoomRequest()
        {
            pn = 100;
        }

        public String ctoken;
        public String countryCode;
        public String nickname;

        public int serverID;

        //! False: Watching
        public bool bRoomMaster = false;
        /// <summary>
        /// Order on the wire is ctoken, countryCode, nickname, serverID, bRoomMaster; the strings
        /// come first, so their lengths decide where the int and the bool are found.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            ctoken = ProtocolHeader.ReadString(buffer, ref procpos, len);
            countryCode = ProtocolHeader.ReadString(buffer, ref procpos, len);
            nickname = ProtocolHeader.ReadString(buffer, ref procpos, len);
            serverID = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            bRoomMaster = ProtocolHeader.ReadBool(buffer, ref procpos, len);
        }
        /// <summary>
        /// Writes the same five fields in the same order, then stores the total length at startpos.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteString(buffer, ref procpos, ctoken);
            ProtocolHeader.WriteString(buffer, ref procpos, countryCode);
            ProtocolHeader.WriteString(buffer, ref procpos, nickname);
            ProtocolHeader.WriteInt(buffer, ref procpos, serverID);
            ProtocolHeader.WriteBool(buffer, ref procpos, bRoomMaster);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Response under number 101 with no fields of its own.
    /// </summary>
    public class EnterRoomResponse : ResponseHeader
    {
        public EnterRoomResponse()
        {
            pn = 101;
        }
    }

    /// <summary>
    /// Tells the room who is in it: the master's index record, then full info for player A and
    /// player B.
    /// </summary>
    public class EnterRoomNotification : ProtocolHeader
    {
        public EnterRoomNotification()
        {
            pn = 102;
        }

        //! Player
        public RealTimeArenaUserIdxInfo Master = new RealTimeArenaUserIdxInfo();
        /// <summary>
        /// Both player records are pre-created so serialization works without assigning them, and
        /// the reader replaces them.
        /// </summary>
        public RealTimeArenaPlayerInfo playerA = new RealTimeArenaPlayerInfo();
        public RealTimeArenaPlayerInfo playerB = new RealTimeArenaPlayerInfo();
        /// <summary>
        /// Reads Master, then playerA, then playerB; each nested read advances procpos past a
        /// variable-length record because of its strings.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            Master = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
            playerA = RealTimeArenaPlayerInfo.DeserializeFromBytes(buffer, ref procpos, len);
            playerB = RealTimeArenaPlayerInfo.DeserializeFromBytes(buffer, ref procpos, len);
        }
        /// <summary>
        /// Writes the three records in the same order and returns the total byte count it stored at
        /// startpos.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            Master.SerializeToBytes(buffer, ref procpos, maxlen);
            playerA.SerializeToBytes(buffer, ref procpos, maxlen);
            playerB.SerializeToBytes(buffer, ref procpos, maxlen);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Header-only request under number 103.
    /// </summary>
    public class ReadyHeroSelectRequest : ProtocolHeader
    {
        public ReadyHeroSelectRequest()
        {
            pn = 103;
        }
    }

    /// <summary>
    /// Response under number 104 with no fields of its own.
    /// </summary>
    public class ReadyHeroSelectResponse : ResponseHeader
    {
        public ReadyHeroSelectResponse()
        {
            pn = 104;
        }
    }

    /// <summary>
    /// Header-only notification under number 105.
    /// </summary>
    public class ReadyHeroSelectNotification : ProtocolHeader
    {
        public ReadyHeroSelectNotification()
        {
            pn = 105;
        }
    }

    /// <summary>
    /// Pick request carrying one 64-bit hero value.
    /// </summary>
    public class HeroSelectRequest : ProtocolHeader
    {
        public HeroSelectRequest()
        {
            pn = 110;
        }

        /// <summary>
        /// Defaults to -1 and travels through ReadLong and WriteLong, so changing its type to int
        /// would change the packet size and break the reader on the other side.
        /// </summary>
        public Int64 hero_manidx = -1;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            hero_manidx = ProtocolHeader.ReadLong(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteLong(buffer, ref procpos, hero_manidx);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    public class HeroSelectResponse : ResponseHeader
    {
        public HeroSelectResponse()
        {
            pn = 111;
        }
    }

    /// <summary>
    /// Broadcast of a pick: the master flag, then seven ints ending with specialstep.
    /// </summary>
    public class HeroSelectNotification : ProtocolHeader
    {
        public HeroSelectNotification()
        {
            pn = 112;
        }

        public bool bMaster;
        public int slot;
        public int heroidx;
        public int costidx;
        public int lv;
        public int entstep;
        public int maxlv;
        public int specialstep;
        /// <summary>
        /// Reads bMaster, slot, heroidx, costidx, lv, entstep, maxlv, specialstep; the one bool
        /// comes before all the ints.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            bMaster = ProtocolHeader.ReadBool(buffer, ref procpos, len);
            slot = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            heroidx = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            costidx = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            lv = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            entstep = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            maxlv = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            specialstep = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        /// <summary>
        /// Same order as the reader, eight fields after the header, then the length patch.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteBool(buffer, ref procpos, bMaster);
            ProtocolHeader.WriteInt(buffer, ref procpos, slot);
            ProtocolHeader.WriteInt(buffer, ref procpos, heroidx);
            ProtocolHeader.WriteInt(buffer, ref procpos, costidx);
            ProtocolHeader.WriteInt(buffer, ref procpos, lv);
            ProtocolHeader.WriteInt(buffer, ref procpos, entstep);
            ProtocolHeader.WriteInt(buffer, ref procpos, maxlv);
            ProtocolHeader.WriteInt(buffer, ref procpos, specialstep);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Ban request naming one slot; slot starts at -1 until a caller sets it.
    /// </summary>
    public class HeroBanRequest : ProtocolHeader
    {
        public HeroBanRequest()
        {
            pn = 120;
        }

        public int slot = -1;
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            slot = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, slot);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    public class HeroBanResponse : ResponseHeader
    {
        public HeroBanResponse()
        {
            pn = 121;
        }
    }

    /// <summary>
    /// Broadcast of a ban: the master flag, then the banned slot.
    /// </summary>
    public class HeroBanNotification : ProtocolHeader
    {
        public HeroBanNotification()
        {
            pn = 122;
        }

        public bool bMaster;
        public int slot;
        /// <summary>
        /// Reads the bool before the int, matching the writer below.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            bMaster = ProtocolHeader.ReadBool(buffer, ref procpos, len);
            slot = ProtocolHeader.ReadInt(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteBool(buffer, ref procpos, bMaster);
            ProtocolHeader.WriteInt(buffer, ref procpos, slot);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Header-only request under number 9.
    /// </summary>
    public class BackOutRequest : ProtocolHeader
    {
        public BackOutRequest()
        {
            pn = 9;
        }
    }

    /// <summary>
    /// Response under number 10 with no fields of its own.
    /// </summary>
    public class BackOutResponse : ResponseHeader
    {
        public BackOutResponse()
        {
            pn = 10;
        }
    }

    /// <summary>
    /// Header-only notification under number 13.
    /// </summary>
    public class NoGameNotification : ProtocolHeader
    {
        public NoGameNotification()
        {
            pn = 13;
        }
    }

    /// <summary>
    /// Request under number 130; it overrides neither serializer, so its bytes come from the base
    /// class.
    /// </summary>
    public class ReadyCombatRequest : ProtocolHeader
    {
        public ReadyCombatRequest()
        {
            pn = 130;
        }

        public String ctoken;
    }

    /// <summary>
    /// Response under number 131 with no fields of its own.
    /// </summary>
    public class ReadyCombatResponse : ResponseHeader
    {
        public ReadyCombatResponse()
        {
            pn = 131;
        }
    }

    /// <summary>
    /// Starts combat for both sides: for each player, a list of special skill ints and a list of
    /// unit data.
    /// </summary>
    public class StartCombatNotification : ProtocolHeader
    {
        public StartCombatNotification()
        {
            pn = 140;
        }

        public List<int> playerA_SpecialSkillList = new List<int>();
        //! Combat Unit을 만드는 Data
        public List<CombatCharacterData> PlayerA_UnitList = new List<CombatCharacterData>();

        public List<int> playerB_SpecialSkillList = new List<int>();
        //! Combat Unit을 만드는 Data
        public List<CombatCharacterData> PlayerB_UnitList = new List<CombatCharacterData>();
        /// <summary>
        /// Reads player A's skill count and skills, then A's units as one JSON string, then the
        /// same for player B. The skill lists are appended to, while the unit lists are replaced by
        /// whatever Newtonsoft produces from the string.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            string jsonString;

            int playerA_SpecialSkillListcount = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            for (int i = 0; i < playerA_SpecialSkillListcount; i++)
            {
                playerA_SpecialSkillList.Add(ProtocolHeader.ReadInt(buffer, ref procpos, len));
            }
            jsonString = ProtocolHeader.ReadString(buffer, ref procpos, len);
            // The unit list travels as a single JSON string rather than field by field, so its
            // shape follows Newtonsoft's mapping of CombatCharacterData, and both sides need
            // compatible definitions of that class.
            PlayerA_UnitList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CombatCharacterData>>(jsonString);

            int playerB_SpecialSkillListcount = ProtocolHeader.ReadInt(buffer, ref procpos, len);
            for (int i = 0; i < playerB_SpecialSkillListcount; i++)
            {
                playerB_SpecialSkillList.Add(ProtocolHeader.ReadInt(buffer, ref procpos, len));
            }
            jsonString = ProtocolHeader.ReadString(buffer, ref procpos, len);
            PlayerB_UnitList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CombatCharacterData>>(jsonString);
        }
        /// <summary>
        /// Writes A's skill count and skills, A's units as JSON, then B's in the same pattern.
        /// Example: skills [7, 9] for A give the int 2, then 7 and 9, followed by A's JSON string.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            ProtocolHeader.WriteInt(buffer, ref procpos, playerA_SpecialSkillList.Count);
            foreach (var skill in playerA_SpecialSkillList)
            {
                ProtocolHeader.WriteInt(buffer, ref procpos, skill);
            }
            ProtocolHeader.WriteString(buffer, ref procpos, Newtonsoft.Json.JsonConvert.SerializeObject(PlayerA_UnitList));
            ProtocolHeader.WriteInt(buffer, ref procpos, playerB_SpecialSkillList.Count);
            foreach (var skill in playerB_SpecialSkillList)
            {
                ProtocolHeader.WriteInt(buffer, ref procpos, skill);
            }
            ProtocolHeader.WriteString(buffer, ref procpos, Newtonsoft.Json.JsonConvert.SerializeObject(PlayerB_UnitList));

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Reports one user's loading as done: header followed by that user's index record.
    /// </summary>
    public class LoadComplete : ProtocolHeader
    {
        public LoadComplete()
        {
            pn = 150;
        }

        /// <summary>
        /// Pre-created so the message can be sent without assigning a user; the reader replaces it.
        /// </summary>
        public RealTimeArenaUserIdxInfo completeUser = new RealTimeArenaUserIdxInfo();
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int procpos = startpos;

            this.DeserializeHeaderFromBytes(buffer, ref procpos, len);
            completeUser = RealTimeArenaUserIdxInfo.DeserializeFromBytes(buffer, ref procpos, len);
        }
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int procpos = startpos;

            this.SerializeHeaderToBytes(buffer, ref procpos, maxlen);
            completeUser.SerializeToBytes(buffer, ref procpos, maxlen);

            int length = procpos - startpos;
            BitConverter.GetBytes(length).CopyTo(buffer, startpos);
            return length;
        }
    }

    /// <summary>
    /// Header-only notification under number 160 with no fields of its own.
    /// </summary>
    public class StartInGameCombatNotification : ProtocolHeader
    {
        public StartInGameCombatNotification()
        {
            pn = 160;
        }
    }
}
