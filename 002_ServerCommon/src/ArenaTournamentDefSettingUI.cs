using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The arena tournament team setting screen, for the defence team or (bDefense false) the attack team.
/// </summary>
public class ArenaTournamentDefSettingUI : MonoBehaviour
{
	public bool bDefense;
	public List<object> Params;

	public void InitTeamSettingUI(bool _bDefense, List<object> _param)
	{
		bDefense = _bDefense;
		Params = _param;
	}
}
