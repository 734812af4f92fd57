/*
 * Sweep request naming a didx and a team index, which defaults to 1.
 */
namespace ServerCommon
{
	public class SweepAdventureRequestParameter : ClientProtocolGenenal
	{
		public int didx;
		public int usingTeamIdx = 1;
	}
}
