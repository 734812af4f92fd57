/*
 * Ends a defense run: the client sends its starting and final score records, and the reply returns
 * one score record.
 */
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	public class EndDefenseCombatRequestParameter : ClientProtocolGenenal
	{
		public DefensePlayScoreRecord startinfo = new DefensePlayScoreRecord();
		public DefensePlayScoreRecord scoreinfo = new DefensePlayScoreRecord ();
	}

	public class EndDefenseCombatResultParameter
	{
		public DefensePlayScoreRecord scoreinfo = new DefensePlayScoreRecord ();
	}
}
