/*
 * Guild war league rows giving the minimum and maximum join counts for each league type.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class GuildWarTable
    {
		public List<LeagueInfo> leaguelist = new List<LeagueInfo>();

		public class LeagueInfo
        {
			public int leaguetype;
			public int joinMaxCount;
			public int joinMinCount;
		}
    }
}
