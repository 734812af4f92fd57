/*
 * Log record types, each tagged with a UnifiedLogType through UnifiedLogAttr so the log kind of a
 * class can be read back by reflection. Every concrete log derives from the abstract UnifiedLog,
 * whose protected constructor lets instances exist only as subclasses.
 */
using System;
using ServerCommon;

namespace ServerCommon.Statics
{
    /// <summary>
    /// Restricted to classes; AllowMultiple stays at its default of false, so a class carries at
    /// most one tag.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class)]
    public class UnifiedLogAttr : System.Attribute
    {
        public UnifiedLogAttr( UnifiedLogType t)
        {
            rt = t;
        }

        /// <summary>
        /// Set by the constructor from the attribute argument.
        /// </summary>
        public UnifiedLogType rt
        {
            get;
            set;
        }
    }

    public abstract class UnifiedLog
    {
        protected UnifiedLog()
        {
        }
    }

    [UnifiedLogAttr(UnifiedLogType.SINGLOG)]
    public class WrongSingLog : UnifiedLog
    {
        public int mktype;
        public string vid;
        public string did;
        public string uid;
        public int bGuest;
        public string version;
        public string signCode;
        public DateTime regtime;
    }

    [UnifiedLogAttr(UnifiedLogType.RAID_PLAY)]
    public class BossRaidPlayHistory : UnifiedLog
    {
        public DateTime regDate;
        /// <summary>
        /// Stored as a single string, not a list, so any list of account indexes has to be packed
        /// into it.
        /// </summary>
        public string accidxlist;
        public bool bWin;
        public string detailInfo;
    }

    [UnifiedLogAttr(UnifiedLogType.GUILD_TRASUREHUNTER)]
    public class GuildTreasureHunter_RemoveHistory : UnifiedLog
    {
        /// <summary>
        /// Nested type whose fields are all strings, dates included.
        /// </summary>
        public class Info
        {
            public int tidx;
            public string helperjson;
            public string expiredate;
            public string dondate;
            public string regdate;
        }

        public int guildidx;
        public long accidx;
        public int reason;
        public string datajson;
        public DateTime regdate;
    }
}
