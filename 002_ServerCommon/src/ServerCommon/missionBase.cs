/*
 * Mission progress records: standard tasks with byte flags, dated event tasks with a computed
 * remaining time, and guide-quest tasks with progress counters.
 */
using System;

namespace ServerCommon
{
	public class PerformMissionTask
	{
		public int lineno;
		public int uidx;
		public int progress;
		/// <summary>
		/// Flags are bytes here, while the event and guide tasks use an int bDone.
		/// </summary>
		public byte bdone;
		public byte btaking;
	}

	public class PerformEventMissionTask
	{
		public int uidx;
		public string planImage;
		public DateTime startDate;
		public DateTime endDate;
		public int prgMax;
		public int prgCur;
		public int bDone;

		/// <summary>
		/// Seconds from now to endDate, cast to int so the fraction is dropped; e.g. 90.7 seconds
		/// left gives 90, and after endDate the value is negative. It is recomputed from
		/// DateTime.Now on every read.
		/// </summary>
		public int RemainTimeSec
		{
			get { return (int)(endDate - DateTime.Now).TotalSeconds; }
		}
	}

	public class PerformGuideQuestTask
	{
		public int evtidx;
		public int midx;
		public int prgMax;
		public int prgCur;
		public int bDone;
	}
}
