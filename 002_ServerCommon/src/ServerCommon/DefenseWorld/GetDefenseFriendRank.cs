/*
 * An empty request and a reply holding season state plus a list of DefenseRankDesc rows for the
 * friend ranking.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	public class GetDefenseFriendRankRequestParameter : ClientProtocolGenenal
	{
		
	}

	public class GetDefenseFriendRankResultParameter
	{
		public DefenseWorldState seasonstate;
		public int seasonstateRemaintime;
		public List<DefenseRankDesc> rankings = new List<DefenseRankDesc>();
	}
}
