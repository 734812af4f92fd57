/*
 * Shows the guild raid buff now in effect and a list of every raid buff in the table. Init stores
 * the popup and calls setUI, which fills the active-buff panel and then adds one row per table
 * buff with its step, member requirement and attack, defence and HP rates.
 */
using UnityEngine;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using ServerCommon.Guild;
using Newtonsoft.Json;

public class PopupGuildTowerBossBuffInfo : MonoBehaviour 
{
	//구분 오브젝트
	public GameObject[]			BuffObjs;

	//현재 가지고 있는 버프 요소 최신화
	public UILabel				HaveBuffStepLabel;
	public UILabel				HaveBuffExplainLabel;
	public UILabel[]			HaveBuffAbilityLabels;
	/// <summary>
	/// These values index HaveBuffAbilityLabels, so that array needs at least three labels in this
	/// order.
	/// </summary>
	enum GuildTowerBuffAbilityType
	{
		Attack		= 0,
		Defence		= 1,
		Hp			= 2,
		Max,
	}

	//버프 목록
	public UIScrollView			BuffScrollView;
	public UIGrid				BuffGrid;
	GameObject 					tGuildTowerBossBuffList	= null;


	/// <summary>
	/// Max is set to 2, the same value as Have; the loop in setHaveBuffUI uses it as the number of
	/// BuffObjs panels.
	/// </summary>
	enum GuildTowerBossBuffState
	{
		None	= 0,
		NoHave,
		Have,
		Max		= 2,
	}

	Popup							popup								= null;
	UIController					_uiController						= null;

	//정렬하는 함수. 이 클래스 전용
	int sortAscMemberByNumber(Transform a, Transform b)
	{
		int sortIndex1 = int.Parse(a.name);
		int sortIndex2 = int.Parse(b.name);
		
		if(sortIndex1 > sortIndex2)
			return 1;
		else if(sortIndex1 < sortIndex2)
			return -1;
		return 0;
	}
	
	int sortDesMemberByNumber(Transform a, Transform b)
	{
		int sortIndex1 = int.Parse(a.name);
		int sortIndex2 = int.Parse(b.name);
		
		if(sortIndex1 > sortIndex2)
			return -1;
		else if(sortIndex1 < sortIndex2)
			return 1;
		return 0;
	}

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	public void Init(Popup _popup, ServerCommon.DataTables.GuildRaidTable.GuildRaidBuff _activeBuff)
	{
		popup = _popup;
		setUI(_activeBuff);
	}

	void setUI(ServerCommon.DataTables.GuildRaidTable.GuildRaidBuff _activeBuff)
	{
		//버프 없음/ 버프 보유
		setHaveBuffUI(_activeBuff);

		//버프 목록
		if(tGuildTowerBossBuffList == null)
		{
			// The prefab is loaded once per component and reused.
			tGuildTowerBossBuffList = Resmanager.Load("UI/ListItem/GuildTowerBossBuffList", "prefab") as GameObject;
		}
		
		Transform t_obj = null;
		for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.raidBuff.Count; i++)
		{
			t_obj = NGUITools.AddChild(BuffGrid.gameObject , tGuildTowerBossBuffList).transform;

			// Row names are buffIdx padded to two digits, so the alphabetic grid sort matches
			// numeric order for indexes up to 99, e.g. "02" before "10".
			t_obj.name = string.Format("{0}", TableManagerCS.instance.GuildRaidTable.raidBuff[i].buffIdx.ToString("00") );

			//guild_step1	achieve	=GuildRaidUI_Fixed.txt,81,%0 단계 달성
			t_obj.FindChild("step").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  81, TableManagerCS.instance.GuildRaidTable.raidBuff[i].buffIdx);   

			t_obj.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  80, TableManagerCS.instance.GuildRaidTable.raidBuff[i].needMembers); //길드원 {0}명 이상 참여
			t_obj.FindChild("atk/value").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  111, TableManagerCS.instance.GuildRaidTable.raidBuff[i].atkIncRate);
			t_obj.FindChild("def/value").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  111, TableManagerCS.instance.GuildRaidTable.raidBuff[i].defIncRate);
			t_obj.FindChild("hp/value").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI",  111, TableManagerCS.instance.GuildRaidTable.raidBuff[i].hpIncRate);
		}
		
		BuffGrid.sorting = UIGrid.Sorting.Alphabetic;
		BuffGrid.Reposition();
		BuffScrollView.ResetPosition();
	}

	void setHaveBuffUI(ServerCommon.DataTables.GuildRaidTable.GuildRaidBuff _activeBuff)
	{
		// A null buff or a buffIdx of 0 or less counts as no buff; the NoHave case leaves the
		// labels unchanged.
		GuildTowerBossBuffState state = GuildTowerBossBuffState.NoHave;
		if(_activeBuff != null)
		{
			if(_activeBuff.buffIdx > 0)
			{
				state = GuildTowerBossBuffState.Have;
			}
		}

		switch(state)
		{
		case GuildTowerBossBuffState.NoHave:
		{
		}
			break;
		case GuildTowerBossBuffState.Have:
		{
			// guild_Failed_step	achieve	=GuildRaidUI_Fixed.txt,81,%0 단계 달성
			HaveBuffStepLabel.text = SSLocalization.Format("GuildRaidUI",  81, _activeBuff.buffIdx);   
			
			// guild_Failed_middle	GuildRaid_Failed	=GuildRaidUI_Fixed.txt,80,길드원 %0명 이상 참여
			HaveBuffExplainLabel.text = SSLocalization.Format("GuildRaidUI",  80, _activeBuff.needMembers); //길드원 {0}명 이상 참여
			
			//1. 공격력
			HaveBuffAbilityLabels[(int)GuildTowerBuffAbilityType.Attack].text = SSLocalization.Format("GuildRaidUI",  111, _activeBuff.atkIncRate); 
			//2. 방어력
			HaveBuffAbilityLabels[(int)GuildTowerBuffAbilityType.Defence].text = SSLocalization.Format("GuildRaidUI",  111, _activeBuff.defIncRate); 
			//3. 체력
			HaveBuffAbilityLabels[(int)GuildTowerBuffAbilityType.Hp].text = SSLocalization.Format("GuildRaidUI",  111, _activeBuff.hpIncRate); 
		}
			break;
		}

		//노출되는 버프 정보 Object 노출정보 갱신
		for (int i = 0; i < (int)GuildTowerBossBuffState.Max; ++i)
		{
			// State values start at 1, so BuffObjs[0] shows for NoHave and BuffObjs[1] for Have,
			// and the other panel is hidden.
			if(i + 1 == (int)state)
			{
				BuffObjs[i].SetActive(true);
			}
			else
			{
				BuffObjs[i].SetActive(false);
			}
		}

	}
	

	//팝업
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
	
}
