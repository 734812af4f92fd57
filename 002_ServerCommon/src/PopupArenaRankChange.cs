/*
 * Shows a move between two arena leagues by looking both up in the world arena rank table, then
 * setting before and after icons and a localized message that names the new league. The rank-up
 * path shows the animation panel, keeps the main panel hidden and blocks closing until
 * OpenMainPopupPanel and OpenCloseCollider are called. The rank-down path sets only small icons
 * and the text.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class PopupArenaRankChange : MonoBehaviour {

	public GameObject AnimationPanel;
	public GameObject MainPopupPanel;
	public UIEventTrigger CloseCollider;
	
	public UISprite Before_RankIcon;
	public UISprite Current_RankIcon;
	public UILabel RankText;

	WorldArenaRankTable.LeagueInfo before_leagueinfo;
	WorldArenaRankTable.LeagueInfo current_leagueinfo;

	public void SetArenaRankUpPopup(int _beforeLeague, int _currentLeague)
	{
		// Both league ids must exist in the table: Find returns null when no row matches, and the
		// fields are read right after.
		before_leagueinfo = TableManagerCS.instance.WorldArenaRankTable.league.Find(row=>row.leagueidx == _beforeLeague);
		current_leagueinfo = TableManagerCS.instance.WorldArenaRankTable.league.Find(row=>row.leagueidx == _currentLeague);
		
		
		Before_RankIcon.spriteName = before_leagueinfo.gidx_big;
		Current_RankIcon.spriteName = current_leagueinfo.gidx_big;
		RankText.text = SSLocalization.Format ("Arena", 351, SSLocalization.Get("Arena", current_leagueinfo.leaguename_csv));
		AnimationPanel.SetActive(true);
		MainPopupPanel.SetActive(false);
		// Emptying onClick stops the popup from closing until OpenCloseCollider binds the close
		// handler again.
		CloseCollider.onClick.Clear();
	}

	public void OpenMainPopupPanel()
	{
		MainPopupPanel.SetActive(true);
	}

	public void OpenCloseCollider()
	{
		// Set replaces every existing handler with the single close call of the Popup on this same
		// object.
		EventDelegate.Set(CloseCollider.onClick, GetComponent<Popup>().PressCloseBtn);	
	}

	public void SetArenaRankDownPopup(int _beforeLeague, int _currentLeague)
	{
		before_leagueinfo = TableManagerCS.instance.WorldArenaRankTable.league.Find(row=>row.leagueidx == _beforeLeague);
		current_leagueinfo = TableManagerCS.instance.WorldArenaRankTable.league.Find(row=>row.leagueidx == _currentLeague);
		
		
		Before_RankIcon.spriteName = before_leagueinfo.gidx_small;
		Current_RankIcon.spriteName = current_leagueinfo.gidx_small;
		RankText.text = SSLocalization.Format ("Arena", 352, SSLocalization.Get("Arena", current_leagueinfo.leaguename_csv));
	
	} 
}
