/*
 * Starts a defense run. The request picks a team, payment and continue options, and boosters to
 * buy. The reply returns the boosters split into all, passive and active lists, updated balances,
 * the crystal's stats, the starting record and the heroes in play.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	public class StartDefenseCombatRequestParameter : ClientProtocolGenenal 
	{
		/// <summary>
		/// A request left unset uses team 1 with every flag false and no boosters.
		/// </summary>
		public int usingTeamIdx = 1;
		public bool bUseDia = false;
		public bool bContinue = false;
		public bool bUseAuto = false;
		public List<Numeric32> buyBoosterList = new List<Numeric32>();
	}

	public class StartDefenseCombatResultParameter
	{
		public bool bContinue;
		public int usingTeamIdx;
		public List<Numeric32> buyBoosterList = new List<Numeric32>();
		public List<Numeric32> buyPassiveBoosterList = new List<Numeric32>();
		public List<Numeric32> buyActiveBoosterList = new List<Numeric32>();
		public FinanceParameter finance = new FinanceParameter();
		public PlayerDefenseFinance defenseFinance = new PlayerDefenseFinance ();
		public CombatUnitAbilities crystalInfo = new CombatUnitAbilities ();
		public DefensePlayScoreRecord startInfo = new DefensePlayScoreRecord();
		public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
	}
}
