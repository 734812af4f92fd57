using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.ArenaTournament;

/// <summary>
/// The arena tournament's team setting screen: the defense team (bDefense) or the attack team of
/// the current match. ArenaChampionship pushes the ban list first; for the attack team, the
/// opponent's defender info, the match group, and the leader hero and costume follow.
/// </summary>
public class ArenaTournamentDefSettingUI : MonoBehaviour
{
	private bool bDefense;
	private List<Numeric32> BanList = new List<Numeric32>();
	private ArenaTournamentGetMatchDefenderInfoResultParameter MatchDefenderInfo;
	private int GroupIdx;
	private int LeaderIdx;
	private int LeaderCosIdx;

	public void InitTeamSettingUI(bool _bDefense, List<object> param)
	{
		bDefense = _bDefense;

		if (param == null)
			return;

		if (param.Count > 0 && param[0] != null)
			BanList = (List<Numeric32>)param[0];

		if (bDefense == false && param.Count > 4)
		{
			MatchDefenderInfo = (ArenaTournamentGetMatchDefenderInfoResultParameter)param[1];
			GroupIdx = (int)param[2];
			LeaderIdx = (int)param[3];
			LeaderCosIdx = (int)param[4];
		}
	}
}
