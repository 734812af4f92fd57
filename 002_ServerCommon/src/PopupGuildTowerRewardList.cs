/*
 * Lists the rewards of one grade at one difficulty. Init stores the popup and the difficulty, then
 * setUI titles the popup with the grade's localized name. It then adds one row for each reward box
 * table entry whose grade and difficulty both match, naming the row by the entry's order id and
 * filling in its icon and explanation text.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.GuildConquest;
using static ServerCommon.DataTables.GuildRaidTable;

public class PopupGuildTowerRewardList : MonoBehaviour 
{
	public UILabel TitleLabel;
	public UIScrollView RewardScrollView;
	public UIGrid RewardGrid;
	
	private GameObject tGuildTowerRewardList = null;
	
	private Popup popup = null;
	private UIController _uiController = null;
	
	private int nDifficult = 0;
	
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}
	
	void Update()
	{

	}
	
	public void Init(Popup _popup, GuildTowerRewardGrade _type, int _nDifficult)
	{
		popup = _popup;
		nDifficult = _nDifficult;
		
		setUI (_type);
	}
	
	private void setUI(GuildTowerRewardGrade _type)
	{
		string ratingName = string.Empty;
		switch (_type)
		{
		case GuildTowerRewardGrade.Master:
			ratingName = SSLocalization.Format ("GuildRaidUI", 139);//Master 등급
			break;
		case GuildTowerRewardGrade.SSS:
			ratingName = SSLocalization.Format ("GuildRaidUI", 91);//SSS 등급
			break;
		case GuildTowerRewardGrade.SS:
			ratingName = SSLocalization.Format ("GuildRaidUI", 92);//SS 등급
			break;
		case GuildTowerRewardGrade.S:
			ratingName = SSLocalization.Format ("GuildRaidUI", 93);//S 등급
			break;
		case GuildTowerRewardGrade.A:
			ratingName = SSLocalization.Format ("GuildRaidUI", 94);//A 등급
			break;
		case GuildTowerRewardGrade.B:
			ratingName = SSLocalization.Format ("GuildRaidUI", 95);//B 등급
			break;
		case GuildTowerRewardGrade.C:
			ratingName = SSLocalization.Format ("GuildRaidUI", 96);//C 등급
			break;
		}
		
		TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 39, ratingName);
		
		// The prefab is loaded once per instance and reused for every row.
		if(tGuildTowerRewardList == null)
		{
			tGuildTowerRewardList = Resmanager.Load("UI/ListItem/GuildTowerRewardList", "prefab") as GameObject;
		}
		
		GameObject ts = null;
		for(int i = 0; i < TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList.Count; i ++)
		{
			// Both grade and difficulty must match; when nothing matches, no rows are added.
			if (TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList [i].rewardIdx == (int)_type &&
			    TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList [i].difficult == nDifficult)
			{
				ts = NGUITools.AddChild (RewardGrid.gameObject, tGuildTowerRewardList);
				ts.name = TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList [i].orderid.ToString();
				
				//Icon
				ts.transform.FindChild ("icon").GetComponent<UISprite> ().spriteName = TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList [i].iconname;
				// MakePixelPerfect first sizes the sprite to its source, and the next line then
				// halves that size.
				ts.transform.FindChild ("icon").GetComponent<UISprite> ().MakePixelPerfect ();
				ts.transform.FindChild ("icon").transform.localScale = Vector3.one * 0.5f;
				
				//Explain
				ts.transform.FindChild ("explain").GetComponent<UILabel> ().text = TableManagerCS.instance.GuildRaidTable.GetRewardBoxBoardExplainCSV (TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList[i].explain_csv);
			}
		}
		
		RewardScrollView.ResetPosition ();
	}
	
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
