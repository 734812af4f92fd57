/*
 * Rankings for one adventure didx; the result echoes that didx with its rank nodes.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class GetAdventureLevelRankingsRequestParameter : ClientProtocolGenenal
	{
		public int didx;
	}

	public class GetAdventureLevelRankingsResultParameter
	{
		public int didx;

		//모험마스터 랭킹
		public List<AdventureSocialRankNode> rankings = new List<AdventureSocialRankNode>();
	}
}
