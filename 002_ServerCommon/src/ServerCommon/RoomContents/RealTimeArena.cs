/*
 * Defines the packets for real-time arena matchmaking and combat readiness, each a subclass of
 * ProtocolHeader or ResponseHeader whose constructor stores its own RTArenaPacketType value.
 * Packets with a payload override SerializeToBytes and DeserializeFromBytes. These write and read
 * fields in one fixed order after the base header, moving a shared position forward through ref
 * incpos. Team lists travel as a JSON string inside the binary stream. After writing, each
 * overriding serializer puts the total byte count over the first four bytes at startpos and
 * returns it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using static ServerCommon.RoomContents.ProtocolHeader;

namespace ServerCommon.RoomContents
{
    /// <summary>
    /// Members are numbered implicitly from FinAck = 0, so MatchingRequest is 2,
    /// ReadyCombatNotification is 7 and EndCombatNotification is 9; inserting or reordering a
    /// member shifts every later number stored by the constructors below.
    /// </summary>
    public enum RTArenaPacketType
    {

        FinAck = 0,
        CommonResponse,
        MatchingRequest,
        MatchingResponse,
        MatchingNotification,
        ReadyCombatRequest,
        ReadyCombatResponse,
        ReadyCombatNotification,
        StartCombatNotification,
        EndCombatNotification,
    };
}


namespace ServerCommon.RoomContents.RealTimeArena
{
    /// <summary>
    /// One hero entry in a team summary. Json.NET writes each public field under its own name, so
    /// renaming a field changes the JSON keys, and any key missing on read leaves that field at 0.
    /// </summary>
    public class RealTimeArenaTeamOverviewNode
    {
        public int slot = 0;
        public long heromanidx = 0;
        public int heroidx = 0;
        public int costidx = 0;
        public int lv = 0;
        public int entstep = 0;
        public int maxlv = 0;
    };

    public class MatchingRequest : ProtocolHeader
    {
        public string ctoken = string.Empty;
        public string countryCode;
        public string nickname;
        /// <summary>
        /// Starts as an empty list, so a fresh request serializes this as "[]" rather than "null".
        /// </summary>
        public List<RealTimeArenaTeamOverviewNode> teamOverview = new List<RealTimeArenaTeamOverviewNode>();

        public MatchingRequest() : base()
        {
            this.pn = (int)RTArenaPacketType.MatchingRequest;
        }

        /// <summary>
        /// Must read fields in exactly the order SerializeToBytes writes them: header, ctoken,
        /// countryCode, nickname, then the team JSON; any mismatch misaligns every later read.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int incpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref incpos, len);

            ctoken = ReadString(buffer, ref incpos, len);
            countryCode = ReadString(buffer, ref incpos, len);
            nickname = ReadString(buffer, ref incpos, len);

            string jstr_TeamOverview = ReadString(buffer, ref incpos, len);
            // A list that was null when written arrives as the text "null", which Json.NET turns
            // back into null and replaces the empty default.
            teamOverview = JsonConvert.DeserializeObject<List<RealTimeArenaTeamOverviewNode>>(jstr_TeamOverview);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int incpos = startpos;
            SerializeHeaderToBytes(buffer, ref incpos, maxlen);

            WriteString(buffer, ref incpos, ctoken);
            WriteString(buffer, ref incpos, countryCode);
            WriteString(buffer, ref incpos, nickname);

            string jstr_TeamOverview = JsonConvert.SerializeObject(teamOverview);
            WriteString(buffer, ref incpos, jstr_TeamOverview);

            // The length covers header and body, e.g. writing from startpos 100 up to position 160
            // gives 60.
            int EndPos = incpos;
            int tot_len = EndPos - startpos;
            // GetBytes on an int yields four bytes in the machine's byte order, and they overwrite
            // the first four bytes at startpos after the header has already been written there.
            BitConverter.GetBytes(tot_len).CopyTo(buffer, startpos);
            return tot_len;
        }
    };

    /// <summary>
    /// Adds no fields and overrides nothing, so its bytes come wholly from ResponseHeader; only the
    /// value stored by the constructor differs.
    /// </summary>
    public class MatchingResponse : ResponseHeader
    {
        public MatchingResponse() : base()
        {
            this.pn = (int)RTArenaPacketType.MatchingResponse;
        }
    };

    /// <summary>
    /// Carries both sides of a match. Player A's fields always come before player B's, and each
    /// half uses the same layout: country code, nickname and team JSON.
    /// </summary>
    public class MatchingNotification : ResponseHeader
    {
        public long roomNo;
        public string PlayerA_CountryCode;
        public string PlayerA_Nickname;
        public List<RealTimeArenaTeamOverviewNode> PlayerA_Team = new List<RealTimeArenaTeamOverviewNode>();

        public string PlayerB_CountryCode;
        public string PlayerB_Nickname;
        public List<RealTimeArenaTeamOverviewNode> PlayerB_Team = new List<RealTimeArenaTeamOverviewNode>();
        public MatchingNotification() : base()
        {
            this.pn = (int)RTArenaPacketType.MatchingNotification;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int incpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref incpos, len);

            // roomNo is read first as a long to mirror WriteLong in SerializeToBytes; moving it
            // would misalign every string that follows.
            roomNo = ReadLong(buffer, ref incpos, len);
            PlayerA_CountryCode = ReadString(buffer, ref incpos, len);
            PlayerA_Nickname = ReadString(buffer, ref incpos, len);
            string jstr_TeamA = ReadString(buffer, ref incpos, len);
            PlayerA_Team = JsonConvert.DeserializeObject<List<RealTimeArenaTeamOverviewNode>>(jstr_TeamA);

            PlayerB_CountryCode = ReadString(buffer, ref incpos, len);
            PlayerB_Nickname = ReadString(buffer, ref incpos, len);
            string jstr_TeamB = ReadString(buffer, ref incpos, len);
            // Each team is decoded independently, so a "null" text for one side leaves only that
            // list null.
            PlayerB_Team = JsonConvert.DeserializeObject<List<RealTimeArenaTeamOverviewNode>>(jstr_TeamB);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int incpos = startpos;
            SerializeHeaderToBytes(buffer, ref incpos, maxlen);

            WriteLong(buffer, ref incpos, roomNo);
            WriteString(buffer, ref incpos, PlayerA_CountryCode);
            WriteString(buffer, ref incpos, PlayerA_Nickname);
            string jstr_TeamA = JsonConvert.SerializeObject(PlayerA_Team);
            WriteString(buffer, ref incpos, jstr_TeamA);

            WriteString(buffer, ref incpos, PlayerB_CountryCode);
            WriteString(buffer, ref incpos, PlayerB_Nickname);
            string jstr_TeamB = JsonConvert.SerializeObject(PlayerB_Team);
            WriteString(buffer, ref incpos, jstr_TeamB);

            int EndPos = incpos;
            int tot_len = EndPos - startpos;
            BitConverter.GetBytes(tot_len).CopyTo(buffer, startpos);
            return tot_len;
        }
    };

    /// <summary>
    /// Only ctoken follows the header, so the total length is the header size plus one written
    /// string.
    /// </summary>
    public class ReadyCombatRequest : ProtocolHeader
    {
        public string ctoken;

        public ReadyCombatRequest() : base()
        {
            this.pn = (int)RTArenaPacketType.ReadyCombatRequest;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int incpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref incpos, len);

            ctoken = ReadString(buffer, ref incpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int incpos = startpos;
            SerializeHeaderToBytes(buffer, ref incpos, maxlen);

            WriteString(buffer, ref incpos, ctoken);


            int EndPos = incpos;
            int tot_len = EndPos - startpos;
            BitConverter.GetBytes(tot_len).CopyTo(buffer, startpos);
            return tot_len;
        }
    };

    public class ReadyCombatResponse : ResponseHeader
    {
        public ReadyCombatResponse() : base()
        {
            this.pn = (int)RTArenaPacketType.ReadyCombatResponse;
        }
    };

    /// <summary>
    /// The body is an account index followed by a ready flag, written and read back in that order.
    /// </summary>
    public class ReadyCombatNotification : ProtocolHeader
    {
        public long accidx;
        public bool bReady;

        public ReadyCombatNotification() : base()
        {
            this.pn = (int)RTArenaPacketType.ReadyCombatNotification;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int incpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref incpos, len);

            accidx = ReadLong(buffer, ref incpos, len);
            // The bool is read after the long; swapping these two reads would decode the wrong
            // bytes.
            bReady = ReadBool(buffer, ref incpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int incpos = startpos;
            SerializeHeaderToBytes(buffer, ref incpos, maxlen);

            WriteLong(buffer, ref incpos, accidx);
            WriteBool(buffer, ref incpos, bReady);


            int EndPos = incpos;
            int tot_len = EndPos - startpos;
            BitConverter.GetBytes(tot_len).CopyTo(buffer, startpos);
            return tot_len;
        }
    };

    /// <summary>
    /// With no overrides, both serialization and deserialization fall through to ProtocolHeader.
    /// </summary>
    public class StartCombatNotification : ProtocolHeader
    {
        public StartCombatNotification() : base() 
        {
            this.pn = (int)RTArenaPacketType.StartCombatNotification;
        }
    }

    public class EndCombatNotification : ProtocolHeader
    {
        public EndCombatNotification() : base() 
        {
            this.pn = (int)RTArenaPacketType.EndCombatNotification;
        }

        /// <summary>
        /// Reads only the header, because the serializer below writes nothing after it.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int incpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref incpos, len);
        }

        /// <summary>
        /// The returned length equals the header size alone, and it is still written over the first
        /// four bytes at startpos.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int incpos = startpos;
            SerializeHeaderToBytes(buffer, ref incpos, maxlen);
            
            int EndPos = incpos;
            int tot_len = EndPos - startpos;
            BitConverter.GetBytes(tot_len).CopyTo(buffer, startpos);
            return tot_len;
        }
    }
}
