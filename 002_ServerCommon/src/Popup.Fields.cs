using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.ArenaTournament;
using ServerCommon.Runes;

/// <summary>
/// Popup's fields (the prefab's widgets and the popup's state) and its frame loop. PopupManager
/// makes the popup and calls one of the Set... methods of the other Popup files; those fill the
/// widgets, store the callbacks in Btn1Dlg (OK), Btn2Dlg (cancel) and Btn3Dlg (close), and add the
/// popup to PopupManager.CurrentPops.
/// </summary>
public partial class Popup : MonoBehaviour
{
	public PopupType _PType;

	public delegatePopupMessage Btn1Dlg;
	public delegatePopupMessage Btn2Dlg;
	public delegatePopupMessage Btn3Dlg;

	// When the popup was made (Time.time), and the seconds left before it closes itself (0: it
	// stays).
	public float MakeTime;
	public float DestroyTime;

	// OK leaves the popup open (SetBasicOKCLRPopup's bDestroy).
	public bool bDontDestroy;

	public UILabel PopupText;
	public UILabel[] SubText;
	public UILabel ItemName;
	public UILabel Itemtype;
	public UILabel NeedGrade;
	public UILabel SellCount;
	public UILabel Explain;

	public GameObject LeftBtn;
	public GameObject CenterBtn;
	public GameObject RightBtn;
	public GameObject SmallPop;
	public GameObject SetInfo;
	public GameObject SellObj;
	public GameObject ItemIconPos;
	public GameObject ItemBtnGroup1;
	public GameObject ItemBtnGroup2;
	// The dark background behind the popup.
	public GameObject BlackPlain;
	public GameObject[] SetItemPos;
	public List<GameObject> MakeMaterialRes;

	public UILabel[] ItemToolTips;
	public UILabel[] ItemToolTipsValue;
	public int[] ItemToolTipsIdx;
	public UISprite[] ItemTopTipsArrow;
	public UILabel[] SetItemToolTips;
	public UILabel[] SetItemToolTipsValue;
	public UIToggle LockToggleBtn;

	public CharModelViewUI ModelView;
	public CharModelViewUI ModelView2;

	public IconManage ItemIcon;
	public IconManage SelectedIcon;
	public int ItemIdx;
	public long selectedmanidx;
	public long MakeItemUIdx;
	public EquipItemContext EquipItemInfo;
	public long EquipItemManIdx;
	public RuneArticle RuneItemInfo;

	IEnumerator closeequip;
	List<int> list_ablestageidx = new List<int>();
	bool bOpenItemNaviUI;

	// Rune options shown (main, two base, four extra) and those of the rune compared with it (...2).
	public string RuneMainOpt;
	public int RuneMainOptv;
	public string[] RuneBaseOptb = new string[2];
	public int[] RuneBaseOptv = new int[2];
	public string[] RuneExOptb = new string[4];
	public int[] RuneExOptv = new int[4];
	public string RuneMainOpt2;
	public int RuneMainOptv2;
	public string[] RuneBaseOptb2 = new string[2];
	public int[] RuneBaseOptv2 = new int[2];
	public string[] RuneExOptb2 = new string[4];
	public int[] RuneExOptv2 = new int[4];
	public bool RuneExMatch;
	// The prefab's anchors of the seven tooltip arrows (left, right, bottom, top).
	int[,] ArrowPos = new int[7, 4];

	bool bUpdateItemLock;
	Equip_LockSwitchResultParameter Equip_LockSwitchResultData;
	bool bUpdateRuneLock;
	Rune_LockSwitchResultParameter Rune_LockSwitchResultData;

	UniWebView _webView;
	string _errorMessage;

	// Arena tournament
	public long ArenaTournamentCheerManIdx;
	public UIButton TournamentCurButton;
	ArenaTournamentCheerResultParameter ArenaTournamentSelectCheerParam;
	bool bSelectCheer;
	ArenaTournamentJoinPlayerInfoResultParameter ArenaTournamentSelectUserInfo;
	bool bArenaTournamentSelectUserInfo;

	// Purchase accumulation event
	Transform AccureSystemPopupTrans;
	UIScrollView AccureSystemPopupScrollView;
	UIGrid AccureSystemPopupGrid;
	GameObject AccureSystemBlackPanel;
	UILabel AccureSystemTimeLabel;
	bool AccureSystemPopupOpen;
	bool bAccureSystemStart;
	float fAccureSystemTime;
	int AccureSystemSec;

	// Raid hero pick
	bool bRaidHeroPickDestroy;
	float fRaidHeroPickTickTime;
	float fRaidHeroPickDestroyTime;

	// Synastry detail
	int nSynastryType;
	bool bSynastryBtnSelect;

	// Fusion event hero skill box
	bool bFusionEventHeroInfoSkill;
	float fSkillInfoMakeTime;

	void Awake()
	{
		MakeTime = Time.time;
	}

	void Update()
	{
		if (DestroyTime > 0f)
		{
			DestroyTime -= Time.deltaTime;
			if (DestroyTime <= 0f)
			{
				RemovePop();
				return;
			}
		}

		UpdateItemLock();
		UpdateRuneLock();
		UpdateArenaTournamentSelectCheer();
		InitArenaTournamentSelectUserInfo();
		updateAccreSystemTime();
		updateRaidHeroPick();
	}

	// The close button of the hero dungeon clear reward popup: cancel callback, then closed.
	void OnPressPopupBtn()
	{
		PressCLRBtn();
	}
}
