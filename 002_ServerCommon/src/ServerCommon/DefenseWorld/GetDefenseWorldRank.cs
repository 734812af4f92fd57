/*
 * Same shape as the friend ranking pair: an empty request and a reply with season state and
 * DefenseRankDesc rows.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	public class GetDefenseWorldRankRequestParameter : ClientProtocolGenenal
	{
		
	}

	public class GetDefenseWorldRankResultParameter
	{
		public DefenseWorldState seasonstate;
		public int seasonstateRemaintime;
		public List<DefenseRankDesc> rankings = new List<DefenseRankDesc>();
	}
}
