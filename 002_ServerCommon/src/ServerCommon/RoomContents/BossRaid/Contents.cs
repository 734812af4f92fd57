/*
 * Defines the boss-raid room messages as classes that turn their fields into bytes and back. Each
 * class sets its packet number `pn` in its constructor. `SerializeToBytes` writes the inherited
 * header, then the class's fields in a fixed order, then overwrites the first four bytes at
 * `startpos` with the total byte count and returns that count. `DeserializeFromBytes` reads the
 * header and then the same fields in the same order through one shared `buffpos` cursor. The
 * groups are room entry, exit, ready, start and kick pairs; skill-effect messages; and in-game
 * keep-alive, status, refresh, broadcast and ping messages.
 */
using System.Collections.Generic;

using ServerCommon.RoomContents;
using static ServerCommon.RoomContents.ProtocolHeader;
using ServerCommon.RoomContents.BossRaid.InGameProtocol;
using ServerCommon.RoomContents.BossRaid;

using ServerCommon.RoomContents.BossRaid.HitSkillEffects;
using ServerCommon;

namespace ServerCommon.RoomContents.BossRaid
{
    /// <summary>
    /// Join request, packet number 2, answered by `EnterRoomResponse` (3). On the wire the header
    /// is followed by three strings in this order: `ctoken`, `ticket`, `gameDatasJSON`.
    /// </summary>
    public class EnterRoomRequest : ProtocolHeader
    {
        /// <summary>
        /// Unlike the later requests' `ctoken` fields, these three start with values, so an unset
        /// field is written as an empty string or as "{}" rather than whatever `WriteString` does
        /// with null.
        /// </summary>
        public string                   ctoken = string.Empty;
        public string                   ticket = string.Empty;
        public string                   gameDatasJSON = "{}";

        public EnterRoomRequest()
        {
            pn = 2;
        }

        /// <summary>
        /// Reads each field only by advancing `buffpos`, so the reads must stay in exactly the
        /// order `SerializeToBytes` writes them. Reordering either side makes every later field
        /// decode from the wrong bytes.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            ctoken                          = ReadString(buffer, ref buffpos, len);
            ticket                          = ReadString(buffer, ref buffpos, len);
            gameDatasJSON                   = ReadString(buffer, ref buffpos, len);
        }

        /// <summary>
        /// Writes the header first and the strings after it, then fills the header's leading four
        /// bytes with the full packet length.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, ctoken);
            WriteString(buffer, ref buffpos, ticket);
            WriteString(buffer, ref buffpos, gameDatasJSON);

            // The size covers the header and body together. For example, with `startpos` 10 and
            // the last string ending at 60, `packetsize` is 50. `BitConverter` turns it into four
            // bytes in machine byte order, which replace `buffer[10]` to `buffer[13]`. This step
            // must come after every write, or the size would be short.
            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Join reply, packet number 3. After the response header come the room number, the game data
    /// JSON, nine player values (`memberNo` through `bMovieOnOff`) and a count-prefixed list of AI
    /// players.
    /// </summary>
    public class EnterRoomResponse : ResponseHeader
    {
        public long                 roomNo              = 0;
        public string               gameDatasJSON       = "{}";
        public int                  memberNo            = 0;
        public bool                 bMaster             = false;
        public int                  roleType            = 0;
        public int                  atkPW               = 0;
        public int                  defPW               = 0;
        public int                  maxHP               = 0;
        public int                  leaderidx           = 0;
        public int                  costidx             = 0;
        public bool                 bMovieOnOff         = false;

        /// <summary>
        /// Initialised to an empty list so that a reply with no AI players serializes a count of 0
        /// and loops zero times.
        /// </summary>
        public List<AIPlayerInfo>   aIPlayers           = new List<AIPlayerInfo>();

        public EnterRoomResponse()
        {
            pn = 3;
        }

        /// <summary>
        /// Field order matches `SerializeToBytes` exactly: long, string, int, bool, six ints, bool,
        /// then the AI list.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            roomNo          = ReadLong(buffer, ref buffpos, len);
            gameDatasJSON   = ReadString(buffer, ref buffpos, len);
            memberNo        = ReadInt(buffer, ref buffpos, len);
            bMaster         = ReadBool(buffer, ref buffpos, len);
            roleType        = ReadInt(buffer, ref buffpos, len);
            atkPW           = ReadInt(buffer, ref buffpos, len);
            defPW           = ReadInt(buffer, ref buffpos, len);
            maxHP           = ReadInt(buffer, ref buffpos, len);
            leaderidx       = ReadInt(buffer, ref buffpos, len);
            costidx         = ReadInt(buffer, ref buffpos, len);
            bMovieOnOff     = ReadBool(buffer, ref buffpos, len);

            // `aicnt` is read from the buffer and drives the loop directly. A value of 0 or below
            // adds no entries.
            int aicnt       = ReadInt(buffer, ref buffpos, len);
            for(int i =0; i < aicnt; i++)
            {
                // Each `AIPlayerInfo` reads its own fields from the shared cursor, so entries must
                // be laid out one after another with no framing. Entries are appended to the
                // existing list, which is not cleared first, so deserializing into an instance
                // that already holds players keeps the old ones.
                aIPlayers.Add(AIPlayerInfo.DeserializeFromBytes(buffer, ref buffpos, len));
            }
        }

        /// <summary>
        /// Writes the same layout that `DeserializeFromBytes` reads.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteLong(buffer, ref buffpos, roomNo);
            WriteString(buffer, ref buffpos, gameDatasJSON);
            WriteInt(buffer, ref buffpos, memberNo);
            WriteBool(buffer, ref buffpos, bMaster);
            WriteInt(buffer, ref buffpos, roleType);
            WriteInt(buffer, ref buffpos, atkPW);
            WriteInt(buffer, ref buffpos, defPW);
            WriteInt(buffer, ref buffpos, maxHP);
            WriteInt(buffer, ref buffpos, leaderidx);
            WriteInt(buffer, ref buffpos, costidx);
            WriteBool(buffer, ref buffpos, bMovieOnOff);
            
            // The count is written before the entries so the reader knows how many `AIPlayerInfo`
            // records follow. For example, with two AI players the body ends with the int 2 and
            // then two serialized entries.
            int aicnt = aIPlayers.Count;
            WriteInt(buffer, ref buffpos, aicnt);
            for(int i = 0; i < aicnt; i++)
            {
                aIPlayers[i].SerializeToBytes(buffer, ref buffpos, maxlen);
            }

            // Back-patches the total length into the start of the header, as in every message
            // here.
            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Leave request, packet number 4. Its body is only `ctoken`.
    /// </summary>
    public class LeaveRoomRequest : ProtocolHeader
    {
        /// <summary>
        /// Has no default value, unlike `EnterRoomRequest.ctoken`, so it should be assigned before
        /// `SerializeToBytes` is called.
        /// </summary>
        public string               ctoken;

        public LeaveRoomRequest()
        {
            pn = 4;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            ctoken = ReadString(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, ctoken);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Leave reply, packet number 5. It has no body beyond the response header, so its size is just
    /// the header length.
    /// </summary>
    public class LeaveRoomResponse : ResponseHeader
    {
        public LeaveRoomResponse()
        {
            pn = 5;
        }

        /// <summary>
        /// Only the header is read. Anything after it in the buffer is ignored.
        /// </summary>
        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
        }

        /// <summary>
        /// With no body fields, `packetsize` equals the number of bytes `SerializeHeaderToBytes`
        /// wrote.
        /// </summary>
        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Request to start combat, packet number 12, answered by `StartCombatResponse` (13). The body
    /// is `ctoken` alone.
    /// </summary>
    public class StartCombatRequest : ProtocolHeader
    {
        public string               ctoken;

        public StartCombatRequest()
        {
            pn = 12;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            ctoken = ReadString(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, ctoken);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Start-combat reply, packet number 13, made only of the response header.
    /// </summary>
    public class StartCombatResponse : ResponseHeader
    {
        public StartCombatResponse()
        {
            pn = 13;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Kick request, packet number 16, answered by `KickPlayerResponse` (17). `ctoken` is written
    /// first and `targetpid` second.
    /// </summary>
    public class KickPlayerRequest : ProtocolHeader
    {
        public string ctoken;
        /// <summary>
        /// Identifies the player being kicked as a string. Like `ctoken`, it has no default value.
        /// </summary>
        public string targetpid;

        public KickPlayerRequest()
        {
            pn = 16;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            ctoken = ReadString(buffer, ref buffpos, len);
            targetpid = ReadString(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, ctoken);
            WriteString(buffer, ref buffpos, targetpid);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Kick reply, packet number 17, with no fields beyond the response header.
    /// </summary>
    public class KickPlayerResponse : ResponseHeader
    {
        public KickPlayerResponse()
        {
            pn = 17;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Ready request, packet number 9, carrying only `ctoken`. The matching reply is
    /// `ReadyCombatResponse` (10).
    /// </summary>
    public class ReadyCombatRequest : ProtocolHeader
    {
        public string           ctoken;

        public ReadyCombatRequest()
        {
            pn = 9;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            ctoken = ReadString(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, ctoken);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Ready reply, packet number 10. A single bool follows the response header.
    /// </summary>
    public class ReadyCombatResponse : ResponseHeader
    {
        /// <summary>
        /// Written and read with `WriteBool` and `ReadBool`, so it takes whatever width those
        /// helpers use for a bool.
        /// </summary>
        public bool             bReady;

        public ReadyCombatResponse()
        {
            pn = 10;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            bReady = ReadBool(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteBool(buffer, ref buffpos, bReady);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
}

namespace ServerCommon.RoomContents.BossRaid.HitSkillEffects
{
    /// <summary>
    /// Skill-effect message with packet number 150004. It holds five ints in order: giver id,
    /// target id, action type, skill number and power. None of these messages in this namespace has
    /// a string or a list, so its size is fixed once the header size is known.
    /// </summary>
    public class TryResurrection : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        public int              power;

        public TryResurrection()
        {
            pn = 150004;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id = ReadInt(buffer, ref buffpos, len);
            target_cu_id = ReadInt(buffer, ref buffpos, len);
            actType = ReadInt(buffer, ref buffpos, len);
            skillNo = ReadInt(buffer, ref buffpos, len);
            power = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, power);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 100009. It shares the first four ints with
    /// `TryResurrection` but carries `curHP` and `duration` in place of `power`.
    /// </summary>
    public class Resurrection : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        public int              curHP;
        public int              duration;

        public Resurrection()
        {
            pn = 100009;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id         = ReadInt(buffer, ref buffpos, len);
            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
            curHP               = ReadInt(buffer, ref buffpos, len);
            duration            = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, curHP);
            WriteInt(buffer, ref buffpos, duration);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 150012. After the shared four ints come `power` and
    /// `duration`, six ints in all.
    /// </summary>
    public class TryProvoke : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        public int              power;
        /// <summary>
        /// The original comment marks this value as in seconds.
        /// </summary>
        public int              duration;           //초단위


        public TryProvoke()
        {
            pn = 150012;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id         = ReadInt(buffer, ref buffpos, len);
            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
            power               = ReadInt(buffer, ref buffpos, len);
            duration            = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, power);
            WriteInt(buffer, ref buffpos, duration);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 100027. It has only the four shared ints: giver,
    /// target, action type and skill number.
    /// </summary>
    public class HaveDeath : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;

        public HaveDeath()
        {
            pn = 100027;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id         = ReadInt(buffer, ref buffpos, len);
            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 150016, laid out exactly like `HaveDeath` but under
    /// a different packet number. Only `pn` tells the two apart on the wire.
    /// </summary>
    public class TryCureAilment : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;


        public TryCureAilment()
        {
            pn = 150016;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id         = ReadInt(buffer, ref buffpos, len);
            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 150015. It adds `decaggro` after the four shared
    /// ints.
    /// </summary>
    public class TryDecAggro : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        public int              decaggro;

        public TryDecAggro()
        {
            pn = 150015;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id         = ReadInt(buffer, ref buffpos, len);
            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
            decaggro            = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, decaggro);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 150014. It adds `sType` and `v1` after the four
    /// shared ints, the same six-int prefix that `Interrupted` starts with.
    /// </summary>
    public class TryInterrupt : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        /// <summary>
        /// Per the original comments, `sType` is the interrupting type and `v1` holds additional
        /// information. The code only carries them and never reads their meaning here.
        /// </summary>
        public int              sType;                          //인터럽팅 타입
        public int              v1;                             //부가정보

        public TryInterrupt()
        {
            pn = 150014;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id         = ReadInt(buffer, ref buffpos, len);
            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
            sType               = ReadInt(buffer, ref buffpos, len);
            v1                  = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, sType);
            WriteInt(buffer, ref buffpos, v1);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
    /// <summary>
    /// Skill-effect message with packet number 150017. It has no giver id, so `target_cu_id` comes
    /// first, followed by action type, skill number, current HP and two values for the unbeatable
    /// state.
    /// </summary>
    public class AutoResurrection : ProtocolHeader
    {
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        public int              curHP;
        public int              unbeatableDuration;
        public int              unbeatableSType;

        public AutoResurrection()
        {
            pn = 150017;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            target_cu_id        = ReadInt(buffer, ref buffpos, len);
            actType             = ReadInt(buffer, ref buffpos, len);
            skillNo             = ReadInt(buffer, ref buffpos, len);
            curHP               = ReadInt(buffer, ref buffpos, len);
            unbeatableDuration  = ReadInt(buffer, ref buffpos, len);
            unbeatableSType     = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, curHP);
            WriteInt(buffer, ref buffpos, unbeatableDuration);
            WriteInt(buffer, ref buffpos, unbeatableSType);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Message with packet number 100028. It carries the same six ints as `TryInterrupt`, followed
    /// by two `Position3D` values.
    /// </summary>
    public class Interrupted : ProtocolHeader
    {
        public int              giver_cu_id;
        public int              target_cu_id;
        public int              actType;
        public int              skillNo;
        public int              sType;              //인터럽팅 타입
        public int              v1;                 //부가정보
        /// <summary>
        /// `curPos` and `dirPos` are not initialised here and are dereferenced in
        /// `SerializeToBytes`, so both must be assigned before serializing.
        /// </summary>
        public Position3D       curPos;
        public Position3D       dirPos; 

        public Interrupted()
        {
            pn = 100028;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);

            giver_cu_id = ReadInt(buffer, ref buffpos, len);
            target_cu_id = ReadInt(buffer, ref buffpos, len);
            actType = ReadInt(buffer, ref buffpos, len);
            skillNo = ReadInt(buffer, ref buffpos, len);
            sType = ReadInt(buffer, ref buffpos, len);
            v1 = ReadInt(buffer, ref buffpos, len);
            // Each `Position3D` reads itself from the shared cursor. `curPos` must come before
            // `dirPos` to match the write order.
            curPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);   
            dirPos = Position3D.DeserializeFromBytes(buffer, ref buffpos, len);   
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, giver_cu_id);
            WriteInt(buffer, ref buffpos, target_cu_id);
            WriteInt(buffer, ref buffpos, actType);
            WriteInt(buffer, ref buffpos, skillNo);
            WriteInt(buffer, ref buffpos, sType);
            WriteInt(buffer, ref buffpos, v1);
            // The positions are appended after the six ints with no length prefix. Their byte
            // count depends entirely on `Position3D`'s own serializer.
            curPos.SerializeToBytes(buffer, ref buffpos, maxlen);
            dirPos.SerializeToBytes(buffer, ref buffpos, maxlen);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

}


namespace ServerCommon.RoomContents.BossRaid.InGameProtocol
{
    /// <summary>
    /// Keep-alive message, packet number 21. It carries one long `accidx` written with `WriteLong`.
    /// </summary>
    public class KeepAlive : ProtocolHeader
    {
        public long accidx;

        public KeepAlive()
        {
            pn = 21;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            accidx = ReadLong(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteLong(buffer, ref buffpos, accidx);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// A header-less block holding two ints: `cu_id` and `pingState`. It writes no size and no
    /// packet number, so it can only be embedded in a message that supplies a header.
    /// `PlayerSystemStatusPushing` and `PlayerSystemStatusNotification` both embed it.
    /// </summary>
    public class PlayerSystemStatusDesc
    {
        public int              cu_id;
        public int              pingState;

        public PlayerSystemStatusDesc()
        {

        }

        /// <summary>
        /// Static factory that creates a new instance and advances the caller's `buffpos` by the
        /// two ints it reads. The outer message's header must already have been consumed.
        /// </summary>
        public static PlayerSystemStatusDesc DeserializeFromBytes(byte[] buffer, ref int buffpos, int len)
        {
            PlayerSystemStatusDesc desc      = new PlayerSystemStatusDesc();

            desc.cu_id                       = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            desc.pingState                   = ProtocolHeader.ReadInt(buffer, ref buffpos, len);
            return desc;
        }

        /// <summary>
        /// Writes at the caller's cursor and returns nothing, because the enclosing message
        /// computes and patches the packet size.
        /// </summary>
        public void SerializeToBytes(byte[] buffer, ref int buffpos, int maxlen)
        {
            ProtocolHeader.WriteInt(buffer, ref buffpos, cu_id);
            ProtocolHeader.WriteInt(buffer, ref buffpos, pingState);
        }
    }

    /// <summary>
    /// Packet number 27. The body is one `PlayerSystemStatusDesc`.
    /// </summary>
    public class PlayerSystemStatusPushing : ProtocolHeader
    {
        public PlayerSystemStatusDesc info = new PlayerSystemStatusDesc();

        public PlayerSystemStatusPushing()
        {
            pn = 27;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            // Replaces the preset `info` with a fresh instance rather than filling in the existing
            // one.
            info = PlayerSystemStatusDesc.DeserializeFromBytes(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            info.SerializeToBytes(buffer, ref buffpos, maxlen);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Packet number 28. Its layout is byte-for-byte the same as `PlayerSystemStatusPushing`, so
    /// only `pn` separates the two.
    /// </summary>
    public class PlayerSystemStatusNotification : ProtocolHeader
    {
        public PlayerSystemStatusDesc info = new PlayerSystemStatusDesc();

        public PlayerSystemStatusNotification()
        {
            pn = 28;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            info = PlayerSystemStatusDesc.DeserializeFromBytes(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            info.SerializeToBytes(buffer, ref buffpos, maxlen);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Refresh request, packet number 29, answered by `RefrershInGameResponse` (30). `ctoken`
    /// defaults to empty.
    /// </summary>
    public class RefreshInGameRequest : ProtocolHeader
    {
        public string               ctoken = string.Empty;

        public RefreshInGameRequest()
        {
            pn = 29;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            ctoken = ReadString(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, ctoken);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }


    /// <summary>
    /// Refresh reply, packet number 30. It carries the game data JSON and a room state.
    /// </summary>
    public class RefrershInGameResponse : ResponseHeader
    {
        public int                  roomstate;
        public string               gameDatasJSON = "{}";

        public RefrershInGameResponse()
        {
            pn = 30;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            // On the wire `gameDatasJSON` comes before `roomstate`, the reverse of the field
            // declarations. `SerializeToBytes` uses the same order, and both must be changed
            // together.
            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            gameDatasJSON           = ReadString(buffer, ref buffpos, len);
            roomstate               = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteString(buffer, ref buffpos, gameDatasJSON);
            WriteInt(buffer, ref buffpos, roomstate);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }

    }

    /// <summary>
    /// Packet number 100030. It carries an arbitrary byte payload preceded by an int length.
    /// </summary>
    public class BroadCastCustomMSG : ProtocolHeader
    {
        public byte[] datas;

        public BroadCastCustomMSG()
        {
            pn = 100030;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            // The int length is read first. A payload is read only when this length is positive.
            int datalen = ReadInt(buffer, ref buffpos, len);
            // When the length is zero or negative, `ReadBytes` is not called and `datas` keeps its
            // previous value, which is null on a new instance.
            if (0 < datalen)
            {
                datas = ReadBytes(buffer, ref buffpos, len);
            }
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            // `datas` must be non-null here, because its `Length` is read directly. An empty array
            // writes a length of 0, which the reader treats as "no payload".
            WriteInt(buffer, ref buffpos, datas.Length);
            Write(buffer, ref buffpos, datas);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Ping request, packet number 35. `seqid` follows the header.
    /// </summary>
    public class CheckPingStatusRequest : ProtocolHeader
    {
        public int              seqid;

        public CheckPingStatusRequest()
        {
            pn = 35;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            seqid             = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, seqid);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }

    /// <summary>
    /// Ping reply, packet number 36. It carries a `seqid` in the same position after the header as
    /// the request does.
    /// </summary>
    public class CheckPingStatusResponse : ResponseHeader
    {
        public int seqid;

        public CheckPingStatusResponse()
        {
            pn = 36;
        }

        public override void DeserializeFromBytes(byte[] buffer, int startpos, int len)
        {
            int buffpos = startpos;

            DeserializeHeaderFromBytes(buffer, ref buffpos, len);
            seqid = ReadInt(buffer, ref buffpos, len);
        }

        public override int SerializeToBytes(byte[] buffer, int startpos, int maxlen)
        {
            int buffpos = startpos;
            SerializeHeaderToBytes(buffer, ref buffpos, maxlen);
            WriteInt(buffer, ref buffpos, seqid);

            int packetsize = buffpos - startpos;
            System.BitConverter.GetBytes(packetsize).CopyTo(buffer, startpos);
            return packetsize;
        }
    }
}
