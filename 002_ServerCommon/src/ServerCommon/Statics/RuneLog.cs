/*
 * Rune log record types, each tagged with a RuneLogType through RuneLogAttr. RuneLog holds the
 * fields every rune log shares (rune index, option group and index, and two values) and is tagged
 * NONE. Each sealed subclass sets its own tag, and the option-change log also records the account
 * and the old and new option strings.
 */
using System;
using ServerCommon.Runes;

namespace ServerCommon.Statics
{
    /// <summary>
    /// Attribute usage is inherited by default, so a subclass without its own RuneLogAttr reports
    /// NONE from RuneLog.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class)]
    public class RuneLogAttr : System.Attribute
    {
        public RuneLogAttr(RuneLogType t)
        {
            rt = t;
        }


        public RuneLogType rt
        {
            get;
            set;
        }
    }
    
    
	/// <summary>
	/// The abstract base is tagged NONE; because AllowMultiple stays false, a subclass's own tag
	/// replaces this one when attributes are read with inheritance.
	/// </summary>
	[RuneLogAttr(RuneLogType.NONE)]
    public abstract class RuneLog
    {
        protected RuneLog()
        {
        }

        public int runeidx
        {
            get;
            set;
        }
        public int optgroup
        {
            get;
            set;
        }
        public int optidx
        {
            get;
            set;
        }

        public int v1
        {
            get;
            set;
        }

        public int v2
        {
            get;
            set;
        }
    }

    [RuneLogAttr(RuneLogType.CREATE)]
    public sealed class CreateRuneLog : RuneLog
    {
        public CreateRuneLog()
        {
        }
    }

    [RuneLogAttr(RuneLogType.TRANS)]
    public sealed class TransRuneLog : RuneLog
    {
        public TransRuneLog()
        {
        }
    }

    [RuneLogAttr(RuneLogType.COMPOSTION)]
    public sealed class ComposeRuneLog : RuneLog
    {
        public ComposeRuneLog()
        {
        }
    }

    [RuneLogAttr(RuneLogType.CHANGEOPT)]
    public sealed class ChangeOptRuneLog : RuneLog
    {
        /// <summary>
        /// Only this subclass adds fields beyond the shared five.
        /// </summary>
        public long accidx;
        public string oldoptstr;
        public string newoptstr;
        public ChangeOptRuneLog()
        {
        }

    }
    
    
}
