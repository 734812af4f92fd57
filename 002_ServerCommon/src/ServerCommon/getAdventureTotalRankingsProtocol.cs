/*
 * Overall adventure rankings; the request carries only the shared client fields.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class GetAdventureTotalRankingsRequestParameter : ClientProtocolGenenal
	{

	}

	public class GetAdventureTotalRankingsResultParameter
	{
		//모험마스터 랭킹
		public List<AdventureSocialRankNode> rankings = new List<AdventureSocialRankNode>();
	}
}
