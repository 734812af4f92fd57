/*
 * Drives the defense-mode lobby screen. On Start it fills the header (rank, best record, join
 * count, honor points, season time) from the controller's EnterDefenseWorldResult, builds the
 * all-players ranking list, the reward lists and the exchange shop from tables, then hides every
 * popup. Button handlers either switch tabs and popups, or fill the shared packet list and send a
 * request through NetworkCS with RevDelegate as the receiver. The NetworkRev coroutine then waits
 * frame by frame for RevParam, acts on the reply by packet type and NetworkCS.ResultValue, and
 * clears RevParam and packet. Open popups are tracked on popupstack so a close hides the newest
 * one, and Escape only goes back when that stack is empty.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DefenseWorld;

public class DefenseLobbyUI : MonoBehaviour 
{
	/// <summary>
	/// Values index PvpPopups directly, so the inspector array must hold the popups in this order:
	/// reward info, honor exchange, request, result.
	/// </summary>
	private enum ePvpPopupList
	{
		REWARDINFO = 0,
		HONOREXCHANGE,
		REQUEST,
		RESULT,
	}

	private enum eRankTab
	{
		ALLRANK = 0,
		FRIENDRANK,
	}

	private enum eRewardTab
	{
		RANKREWARD = 0,
		JOINREWARD,
	}

	/// <summary>
	/// Looked up in Start from the object named "UIObject"; most methods use it without a null
	/// check.
	/// </summary>
	[HideInInspector]
	public UIController _uiController = null;

	public GameObject AllScroll;
	public GameObject FriendScroll;
	public GameObject Pvpinfo;
	public GameObject[] PvpPopups;

	/// <summary>
	/// Popups currently shown, pushed when opened and popped by ClosePopup; Update reads an empty
	/// stack as "no popup open".
	/// </summary>
	private Stack<GameObject> popupstack = new Stack<GameObject>();
	private GameObject _PvpRanking = null;

	/// <summary>
	/// Arguments for the next request, shared by every handler: confirm-style actions fill it
	/// before showing the request popup, the OK callback sends whatever it holds then, and
	/// NetworkRev clears it after the reply.
	/// </summary>
	private List<object> packet = new List<object>();
	private int curMatchTicket = 0;

	private bool selectbtn = false;
	private eRankTab ranktab = eRankTab.ALLRANK;
	private eRewardTab currentTab = eRewardTab.RANKREWARD;
	/// <summary>
	/// Latest friend ranking reply; SelectVisitFriend searches it while the friend tab is active,
	/// and that tab is only shown once this has been set.
	/// </summary>
	private GetDefenseFriendRankResultParameter friendRes = null;

	/// <summary>
	/// Raw reply text stored by RevDelegate; null means no reply yet, which is the condition
	/// NetworkRev polls on.
	/// </summary>
	private string RevParam = null;

	void Start()
	{		
		// If the lookup throws, the exception is only logged and setup continues with a null
		// controller.
		try
		{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch(System.Exception e)
		{
			Debug.Log (e);
		}

		InitPvpUI();

		ManagerCS.instance.MissionNoticePopup();

		StartCoroutine(SetBackBtn());
	}

	IEnumerator SetBackBtn()
	{
		// Waits one frame, then Clear followed by Add leaves SelectBackBtn as the only onClick
		// handler of the finance bar's back button.
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SelectBackBtn)));
	}

	public void SelectBackBtn()
	{		
		PopupManager.instance.RemoveSmallPops();
		// If the previous state is Battle_Adventure it switches straight there; any other previous
		// state is left through PopUI.
		if(UIState.Battle_Adventure == _uiController.PreState.Peek())
		{
			_uiController.ChangeUI2(UIState.Battle_Adventure, true);
		}
		else
		{
			_uiController.PopUI();
		}
	}

	#region Update

	void Update()
	{
		// Escape is ignored while a popup is open or a tutorial runs; if the chat escape flag is
		// set, the press is used up by clearing that flag instead of leaving the screen.
		if(popupstack.Count == 0 && Input.GetKeyDown(KeyCode.Escape))
		{
			if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
				return;

			if(_uiController != null && _uiController.GetChatUIEscapeFlag())
			{
				_uiController.SetChatUIEscapeFlag(false);
				return;
			}

			SelectBackBtn();
		}
	}

	#endregion

	#region init UI

	void InitPvpUI()
	{
		// Loaded once here and reused by SetRankIcon for both the all-rank and the friend-rank
		// grids.
		_PvpRanking = (GameObject)Resmanager.Load("UI/ListItem/PvpRanking", "prefab");
		DefensePlayScoreRecord highRecord = this._uiController.EnterDefenseWorldResult.highRecord;
		DefensePlayScoreRecord recentRecord = this._uiController.EnterDefenseWorldResult.recentRecord;
		UILabel rank = Pvpinfo.transform.FindChild("rank").GetComponent<UILabel>();
		UILabel highrecord = Pvpinfo.transform.FindChild("highrecord").GetComponent<UILabel>();
		UILabel highscore = Pvpinfo.transform.FindChild("highscore").GetComponent<UILabel>();
		UILabel joincnt = Pvpinfo.transform.FindChild("joincnt").GetComponent<UILabel>();
		UILabel honor = Pvpinfo.transform.FindChild("honor").GetComponent<UILabel>();
		UILabel remaintime = Pvpinfo.transform.FindChild("time").GetComponent<UILabel>();
		// Rating is shown with one decimal, e.g. 12.345 becomes "12.3".
		rank.text = string.Format(SSLocalization.Get("defenseMode", 39), this._uiController.EnterDefenseWorldResult.myRank, this._uiController.EnterDefenseWorldResult.myRating.ToString("0.0"));
		highrecord.text = string.Format(SSLocalization.Get("defenseMode", 40), highRecord.phase, highRecord.round);
		highscore.text = string.Format(SSLocalization.Get("defenseMode", 41), highRecord.scores);
		joincnt.text = string.Format(SSLocalization.Get("defenseMode", 46), _uiController.EnterDefenseWorldResult.joinCnt);
		honor.text = this._uiController.EnterDefenseWorldResult.defenseFinance.dfEmblPoint.ToString();
		// The remaining time is a count of seconds; e.g. 90061 gives 1 day, 1 hour, 1 minute, and
		// leftover seconds are not shown.
		TimeSpan t = new TimeSpan(0, 0, this._uiController.EnterDefenseWorldResult.seasonstateRemaintime);
		remaintime.text = SSLocalization.Format("defenseMode", 9, t.Days, t.Hours, t.Minutes);
		this.curMatchTicket = _uiController.EnterDefenseWorldResult.defenseFinance.curTicket;

		UIGrid grid = AllScroll.transform.FindChild("Grid").GetComponent<UIGrid>(); 
		// Removes any rows already in the grid, walking from the last child down, before the
		// rankings are added again.
		for(int i = grid.transform.childCount; i>0; i--)
		{
			NGUITools.Destroy(grid.transform.GetChild(i-1).gameObject);
		}
		
		for(int i=0; i<this._uiController.EnterDefenseWorldResult.rankings.Count; i++)
		{
			SetRankIcon(grid, this._uiController.EnterDefenseWorldResult.rankings[i]);
		}

		// Reposition lays out the newly added rows; without it they would sit unarranged.
		grid.Reposition();
		// The popups are built while present and hidden only afterwards by CloseAllPopup.
		this.SetRankTab(eRankTab.ALLRANK);
		this.InitRewardPopup();
		this.InitExchangePopup();
		this.CloseAllPopup();
	}

	void InitRewardPopup()
	{
		// Builds both reward lists from the table's client lists; rows share the DefenseReward
		// prefab and are named by their index.
		GameObject grid = PvpPopups[(int)(ePvpPopupList.REWARDINFO)].transform.FindChild("rankScroll").gameObject;
		UIGrid rankgrid = grid.transform.FindChild("Grid").GetComponent<UIGrid>();
		GameObject reward = (GameObject)Resmanager.Load("UI/ListItem/DefenseReward", "prefab");
		for(int i=0; i<TableManagerCS.instance.DefenseModeTable.rankRewardsForClient.Count; i++)
		{
			RankRewardExplainDesc rank = TableManagerCS.instance.DefenseModeTable.rankRewardsForClient[i];
			GameObject rankobj = NGUITools.AddChild(rankgrid.gameObject, reward);
			rankobj.name = i.ToString();
			rankobj.transform.FindChild("title").GetComponent<UILabel>().text = rank.rankString;
			rankobj.transform.FindChild("reward").GetComponent<UILabel>().text = rank.rewardFormat;
			rankobj.transform.FindChild("explain").GetComponent<UILabel>().text = rank.comment;
			rankobj.transform.FindChild("img").GetComponent<UISprite>().spriteName = "d_b_token";
			rankobj.transform.FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
			rankobj.transform.FindChild("value").GetComponent<UILabel>().text = rank.rewardv1.ToString();
			rankobj.transform.FindChild("rank1").gameObject.SetActive(false);
			// The first rank-reward row shows the rank1 marker in place of its title text.
			if(i == 0)
			{
				rankobj.transform.FindChild("rank1").gameObject.SetActive(true);
				rankobj.transform.FindChild("title").gameObject.SetActive(false);
			}
		}

		grid = PvpPopups[(int)(ePvpPopupList.REWARDINFO)].transform.FindChild("joinScroll").gameObject;
		rankgrid = grid.transform.FindChild("Grid").GetComponent<UIGrid>();
		for(int i=0; i<TableManagerCS.instance.DefenseModeTable.joinRewardsForClient.Count; i++)
		{
			JoinRewardExplainDesc join = TableManagerCS.instance.DefenseModeTable.joinRewardsForClient[i];
			GameObject joinobj = NGUITools.AddChild(rankgrid.gameObject, reward);
			joinobj.name = i.ToString();
			joinobj.transform.FindChild("rank1").gameObject.SetActive(false);
			joinobj.transform.FindChild("title").GetComponent<UILabel>().text = join.joinString;
			joinobj.transform.FindChild("reward").GetComponent<UILabel>().text = join.rewardFormat;
			joinobj.transform.FindChild("explain").GetComponent<UILabel>().text = join.comment;
			joinobj.transform.FindChild("img").GetComponent<UISprite>().spriteName = "diamond_i";
			joinobj.transform.FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
			joinobj.transform.FindChild("value").GetComponent<UILabel>().text = join.rewardv1.ToString();
		}

		// Starts on the rank tab, matching the initial value of currentTab.
		SetRewardInfoPopup(eRewardTab.RANKREWARD);
	}

	void SetRewardInfoPopup(eRewardTab reward)
	{
		// Resets both tabs to the inactive sprite and label color and hides both scrolls, then
		// highlights only the requested tab and shows its scroll.
		UISprite rank = PvpPopups[(int)(ePvpPopupList.REWARDINFO)].transform.FindChild("ranktab").GetComponent<UISprite>();
		UISprite join = PvpPopups[(int)(ePvpPopupList.REWARDINFO)].transform.FindChild("jointab").GetComponent<UISprite>();
		GameObject RankScroll = PvpPopups[(int)(ePvpPopupList.REWARDINFO)].transform.FindChild("rankScroll").gameObject;
		GameObject JoinScroll = PvpPopups[(int)(ePvpPopupList.REWARDINFO)].transform.FindChild("joinScroll").gameObject;
		RankScroll.SetActive(false);
		JoinScroll.SetActive(false);
		rank.spriteName = "b_black_2";
		rank.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(150, 130, 114, 255);
		join.spriteName = "b_black_2";
		join.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(150, 130, 114, 255);
		if(reward == eRewardTab.RANKREWARD)
		{
			rank.spriteName = "b_yellow";
			rank.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(254, 242, 207, 255);
			RankScroll.SetActive(true);
		}
		else if(reward == eRewardTab.JOINREWARD)
		{
			join.spriteName = "b_yellow";
			join.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(254, 242, 207, 255);
			JoinScroll.SetActive(true);
		}
	}
		
	/// <summary>
	/// Maps a reward type to a sprite name; types not listed give an empty string. For
	/// RandomCoupon, idx is matched against the coupon table's uidx and that row's g_index is used.
	/// </summary>
	string GetRewardImage(RewardType type, int idx)
	{
		string image = string.Empty;
		switch(type)
		{
		case RewardType.Gems:			image = "dia_i";		break;
		case RewardType.Clover:			image = "clover";		break;
		case RewardType.Gold:			image = "gold_i";		break;
		case RewardType.DPlayPoint:		image = "key";			break;
		case RewardType.HonorPoint:		image = "Coupon_Item6";	break;
		case RewardType.Ruby:			image = "ruby_i";		break;
		case RewardType.RandomCoupon:
										image = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == idx).g_index;
										break;
		}
		return image;
	}

	void InitExchangePopup()
	{
		GameObject grid = PvpPopups[(int)(ePvpPopupList.HONOREXCHANGE)].transform.FindChild("Scroll view").gameObject;
		UIGrid exchangegrid = grid.transform.FindChild("Grid").GetComponent<UIGrid>();
		GameObject exchange = (GameObject)Resmanager.Load("UI/ListItem/DefenseExchange", "prefab");
		GameObject btnobj = null;
		// Each row is named by its productno, which SelectExchangeBtn parses back from the clicked
		// button's parent, so "btn" must stay a direct child of the row.
		for(int i=0; i<TableManagerCS.instance.DefenseModeTable.shopList.Count; i++)
		{
			btnobj = NGUITools.AddChild(exchangegrid.gameObject, exchange);
			btnobj.name = TableManagerCS.instance.DefenseModeTable.shopList[i].productno.ToString();
			btnobj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = GetRewardImage(TableManagerCS.instance.DefenseModeTable.shopList[i].product_type, TableManagerCS.instance.DefenseModeTable.shopList[i].product_v1);
			btnobj.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
			btnobj.transform.FindChild("title").GetComponent<UILabel>().text = TableManagerCS.instance.DefenseModeTable.shopList[i].explain;
			btnobj.transform.FindChild("price").GetComponent<UILabel>().text = TableManagerCS.instance.DefenseModeTable.shopList[i].needpoint.ToString();
			EventDelegate.Add(btnobj.transform.FindChild("btn").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.SelectExchangeBtn));
		}
	}

	/// <summary>
	/// Adds one ranking row: named by rank, with nickname, score, a leader-hero costume icon and a
	/// country flag loaded by a coroutine started on this component.
	/// </summary>
	void SetRankIcon(UIGrid grid, DefenseRankDesc ranking)
	{
		GameObject ranklist = NGUITools.AddChild(grid.gameObject, this._PvpRanking);
		ranklist.name = ranking.rank.ToString();
		ranklist.transform.FindChild("nick").GetComponent<UILabel>().text = ranking.nicknamee;

		ranklist.transform.FindChild("score").GetComponent<UILabel>().text = string.Format(SSLocalization.Get("defenseMode", 41), ranking.highScore);

		string url = "";
		url = ManagerCS.instance.GetHeroCostumeIcon(ranking.leaderHeroIdx, ranking.leaderHero_cosidx, 0L);
		Texture2D mainTex = (Texture2D)Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, url);
		ranklist.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = mainTex; 

		UITexture flag = ranklist.transform.FindChild("flag").GetComponent<UITexture>();
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ranking.contryCode, flag));

		UISprite ranksprite = ranklist.transform.FindChild("rankimg").GetComponent<UISprite>();
		UILabel ranklabel = ranklist.transform.FindChild("ranknum").GetComponent<UILabel>();
		// Ranks 1 to 3 get a medal sprite and hide the number label; any other rank uses etc_i and
		// shows the number, e.g. rank 7 shows "7".
		if(ranking.rank == 1)
		{
			ranksprite.spriteName = "1st_i";
			ranklabel.gameObject.SetActive(false);
		}
		else if(ranking.rank == 2)
		{
			ranksprite.spriteName = "2nd_i";
			ranklabel.gameObject.SetActive(false);
		}
		else if(ranking.rank == 3)
		{
			ranksprite.spriteName = "3rd_i";
			ranklabel.gameObject.SetActive(false);
		}
		else
		{
			ranksprite.spriteName = "etc_i";
			ranklabel.gameObject.SetActive(true);
			ranklabel.text = ranking.rank.ToString();
		}
		ranksprite.MakePixelPerfect();

		// The player's own row hides the visit button; other rows store their accidx as the name
		// of visit/Sprite, which SelectVisitFriend reads back as the button's first child.
		if(ranking.accidx == _uiController.GetEnterLobby.primeInfo.accidx)
		{
			ranklist.transform.FindChild("visit").gameObject.SetActive(false);
		}
		else
		{
			UIButton btn = ranklist.transform.FindChild("visit").GetComponent<UIButton>();
			ranklist.transform.FindChild("visit/Sprite").name = ranking.accidx.ToString();
			EventDelegate.Add(btn.onClick, new EventDelegate.Callback(this.SelectVisitFriend));
		}
	}

	/// <summary>
	/// Set replaces any handlers left from an earlier request with SelectCloseBtn, then Add appends
	/// the action, so OK closes the popup first and runs only the current action.
	/// </summary>
	void SetRequestPopup(string text, EventDelegate.Callback callback)
	{
		PvpPopups[(int)(ePvpPopupList.REQUEST)].SetActive(true);
		this.popupstack.Push(PvpPopups[(int)(ePvpPopupList.REQUEST)]);
		PvpPopups[(int)(ePvpPopupList.REQUEST)].transform.FindChild("Label").GetComponent<UILabel>().text = text;
		UIButton OK = PvpPopups[(int)(ePvpPopupList.REQUEST)].transform.FindChild("enter").GetComponent<UIButton>();
		EventDelegate.Set(OK.onClick, new EventDelegate.Callback(this.SelectCloseBtn));
		EventDelegate.Add(OK.onClick, callback);
	}

	void SetResultPopup(string text)
	{
		PvpPopups[(int)ePvpPopupList.RESULT].SetActive(true);
		// The result popup goes on the stack like the others and is removed through
		// SelectCloseBtn.
		this.popupstack.Push(PvpPopups[(int)ePvpPopupList.RESULT]);
		PvpPopups[(int)ePvpPopupList.RESULT].transform.FindChild("Label").GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// Only called from InitPvpUI before anything has been pushed, so popupstack is not touched
	/// here.
	/// </summary>
	void CloseAllPopup()
	{
		for(int i=0; i<PvpPopups.Length; i++)
		{
			PvpPopups[i].SetActive(false);
		}
	}

	void ClosePopup()
	{
		// Hides the most recently opened popup; Stack.Pop throws InvalidOperationException if
		// nothing is open.
		GameObject popup = this.popupstack.Pop();
		popup.SetActive(false);
	}


	#endregion

	#region SetRankTab

	void SetRankTab(eRankTab rank)
	{
		// The stored tab decides which list SelectVisitFriend searches; both tabs are hidden first
		// so exactly one ends up active.
		this.ranktab = rank;
		this.transform.FindChild("Panel/alltab/active").gameObject.SetActive(false);
		AllScroll.SetActive(false);
		this.transform.FindChild("Panel/friendtab/active").gameObject.SetActive(false);
		FriendScroll.SetActive(false);

		if(rank == eRankTab.ALLRANK)
		{
			this.transform.FindChild("Panel/alltab/active").gameObject.SetActive(true);
			AllScroll.SetActive(true);
		}
		else if(rank == eRankTab.FRIENDRANK)
		{
			this.transform.FindChild("Panel/friendtab/active").gameObject.SetActive(true); 
			FriendScroll.SetActive(true);
		}
	}
		
	#endregion

	#region BtnDelegate

	#region RankTab

	/// <summary>
	/// The tab comes from the clicked button's name, and an unknown name falls back to ALLRANK;
	/// clicking the active tab does nothing.
	/// </summary>
	public void SelectRankTabBtn()
	{
		eRankTab rank = eRankTab.ALLRANK;
		if(UIButton.current.name == "alltab")
		{
			rank = eRankTab.ALLRANK;
		}
		else if(UIButton.current.name == "friendtab")
		{
			rank = eRankTab.FRIENDRANK;
		}
		if(this.ranktab == rank)
			return;
		
		SoundPlay.instance.BtnSoundPlay();
		if(rank == eRankTab.ALLRANK)
		{
			this.SetRankTab(eRankTab.ALLRANK);
		}
		else if(rank == eRankTab.FRIENDRANK)
		{
			// The friend tab is not switched here: an empty request is sent, and NetworkRev
			// switches the tab and fills the list when the reply succeeds, so each visit to that
			// tab fetches fresh data.
			this.packet.Clear();

			NetworkCS.instance.Connect(PacketType.GetDefenseFriendRankRequestParameter, this.packet, new delegateReceiveMessage(this.RevDelegate), false);
			StartCoroutine(NetworkRev(PacketType.GetDefenseFriendRankRequestParameter));
		}
	}

	void SelectVisitFriend()
	{
		PopupManager.instance.RemoveSmallPops();
		Debug.Log(UIButton.current.transform.GetChild(0).name);
		// Reads the accidx that SetRankIcon wrote into the visit button's first child name.
		long idx = long.Parse(UIButton.current.transform.GetChild(0).name);

		DefenseRankDesc ranking;
		if(this.ranktab == eRankTab.ALLRANK)
		{
			ranking = this._uiController.EnterDefenseWorldResult.rankings.Find(row => row.accidx == idx);
		}
		else
		{
			ranking = this.friendRes.rankings.Find(row => row.accidx == idx);
		}

		string nickname = ranking.nicknamee;
		string reqtext = string.Format(SSLocalization.Get("defenseMode", 38), nickname);

		// The packet holds accidx and false until the player confirms; _SelectVisitFriend then
		// sends it.
		this.packet.Clear();
		this.packet.Add(ranking.accidx);
		this.packet.Add(false);

		this.SetRequestPopup(reqtext, new EventDelegate.Callback(_SelectVisitFriend));
	}

	void _SelectVisitFriend()
	{
		NetworkCS.instance.Connect(PacketType.GetPlayerLobbyInfoRequestParameter, this.packet, new delegateReceiveMessage(this.RevDelegate), false);
		StartCoroutine(this.NetworkRev(PacketType.GetPlayerLobbyInfoRequestParameter));
	}

	#endregion

	#region RewardInfo

	public void SelectRewardInfoBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		PvpPopups[(int)(ePvpPopupList.REWARDINFO)].SetActive(true);
		this.popupstack.Push(PvpPopups[(int)(ePvpPopupList.REWARDINFO)]);
	}

	/// <summary>
	/// Unlike the rank tab, this one reads UIEventTrigger.current; the trigger objects must be
	/// named "ranktab" or "jointab", and any other name falls back to the rank tab.
	/// </summary>
	public void SelectRewardTabBtn()
	{
		eRewardTab reward = eRewardTab.RANKREWARD;
		if(UIEventTrigger.current.name == "ranktab")
		{
			reward = eRewardTab.RANKREWARD;
		}
		else if(UIEventTrigger.current.name == "jointab")
		{
			reward = eRewardTab.JOINREWARD;
		}

		if(this.currentTab == reward)
			return;

		SoundPlay.instance.BtnSoundPlay();
		this.currentTab = reward;
		PopupManager.instance.RemoveSmallPops();
		if(reward == eRewardTab.RANKREWARD)
		{
			SetRewardInfoPopup(eRewardTab.RANKREWARD);
		}
		else if(reward == eRewardTab.JOINREWARD)
		{
			SetRewardInfoPopup(eRewardTab.JOINREWARD);
		}
	}

	public void SelectReceiveReward()
	{
		PopupManager.instance.RemoveSmallPops();
		// With no pending rewards, it shows the result message locally and sends no request.
		if(this._uiController.EnterDefenseWorldResult.rewardlist.Count == 0)
		{
			this.SetResultPopup(SSLocalization.Get("defenseMode", 29));
			return;
		}

		this.packet.Clear();
		// The whole reward list is sent as a single packet element.
		this.packet.Add(_uiController.EnterDefenseWorldResult.rewardlist);

		NetworkCS.instance.Connect(PacketType.TakeDefenseRewardRequestParameter, this.packet, new delegateReceiveMessage(this.RevDelegate), false);
		StartCoroutine(NetworkRev(PacketType.TakeDefenseRewardRequestParameter));
	}

	#endregion

	#region HonorExchange

	public void SelectExchangePopupBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		PvpPopups[(int)(ePvpPopupList.HONOREXCHANGE)].SetActive(true);
		this.popupstack.Push(PvpPopups[(int)(ePvpPopupList.HONOREXCHANGE)]);
	}

	void SelectExchangeBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		// The product number comes from the row name set in InitExchangePopup; price and
		// description are then looked up in shopList for the confirm text.
		int productno = int.Parse(UIButton.current.transform.parent.name);
		int value = TableManagerCS.instance.DefenseModeTable.shopList.Find(row => row.productno == productno).needpoint;
		string title = TableManagerCS.instance.DefenseModeTable.shopList.Find(row => row.productno == productno).explain;

		string reqtext = string.Format(SSLocalization.Get("defenseMode", 36), value, title);

		this.packet.Clear();
		// productno stays in the packet until OK triggers BuyHonorShopProduct.
		this.packet.Add(productno);

		this.SetRequestPopup(reqtext, new EventDelegate.Callback(this.BuyHonorShopProduct));
	}

	void BuyHonorShopProduct()
	{
		NetworkCS.instance.Connect(PacketType.BuyDefenseShopProductRequestParameter, this.packet, new delegateReceiveMessage(this.RevDelegate), false);
		StartCoroutine(NetworkRev(PacketType.BuyDefenseShopProductRequestParameter));
	}

	#endregion

	#region Close

	public void SelectCloseBtn()
	{
		ClosePopup();
	}

	#endregion

	#region Enter

	public void SelectEnterDefense()
	{
		// selectbtn is set before leaving for the defense world; NetworkRev resets it after each
		// reply.
		if(!selectbtn)
		{
			selectbtn = true;
		}		
		_uiController.ChangeUI(UIState.DefenseWorld, null, false);
	}

	#endregion

	#endregion

	#region NetworkCallback

	/// <summary>
	/// Receiver passed to NetworkCS.Connect; it only stores the reply text for NetworkRev to pick
	/// up.
	/// </summary>
	void RevDelegate(ref string param)
	{
		this.RevParam = param; 
	}

	/// <summary>
	/// Polls once per frame until RevParam is set, with no timeout, then handles the reply for the
	/// packet type it was started with.
	/// </summary>
	IEnumerator NetworkRev(PacketType pType)
	{
		do
		{
			yield return null;
		}while(RevParam == null);

		selectbtn = false;

		// The honor label is fetched up front because both the purchase and the reward branches
		// refresh it from the reply's finance data.
		UILabel honor = Pvpinfo.transform.FindChild("honor").GetComponent<UILabel>();
		string text = string.Empty;
		// A result value of 0 is treated as success, and the reply text is then deserialized into
		// the type for this packet.
		if(NetworkCS.ResultValue == 0)
		{
			switch(pType)
			{
			case PacketType.GetDefenseFriendRankRequestParameter:
				{
					// The tab is switched before the list is rebuilt, and old rows are removed the
					// same way as in InitPvpUI.
					this.SetRankTab(eRankTab.FRIENDRANK);
					friendRes = JsonConvert.DeserializeObject<GetDefenseFriendRankResultParameter>(this.RevParam);
					UIGrid grid = this.FriendScroll.transform.FindChild("Grid").GetComponent<UIGrid>();
					for(int i=grid.transform.childCount; i>0; i--)
					{
						NGUITools.Destroy(grid.transform.GetChild(i-1).gameObject);
					}

					for(int i=0; i<this.friendRes.rankings.Count; i++)
					{
						this.SetRankIcon(grid, this.friendRes.rankings[i]);
					}

					grid.Reposition();
					break;
				}
			case PacketType.BuyDefenseShopProductRequestParameter:
				{
					BuyDefenseShopProductResultParameter res = JsonConvert.DeserializeObject<BuyDefenseShopProductResultParameter>(this.RevParam);
					// The product name for the message comes from shopList, matched on the
					// productno the server returned; the message count is then raised by one.
					DefenseEmblemShopProductInfo info = TableManagerCS.instance.DefenseModeTable.shopList.Find(row => row.productno == res.productno);
					honor.text = res.defenseFinance.dfEmblPoint.ToString();
					text = string.Format(SSLocalization.Get("defenseMode", 37), info.explain);
					SetResultPopup(text);
					_uiController.GetEnterLobby.newMsgCnt++;
					break;
				}
			case PacketType.TakeDefenseRewardRequestParameter:
				{
					TakeDefenseRewardResultParameter res = JsonConvert.DeserializeObject<TakeDefenseRewardResultParameter>(this.RevParam);
					// Clearing the local list means a later press takes the empty-list path in
					// SelectReceiveReward without a request.
					this._uiController.EnterDefenseWorldResult.rewardlist.Clear();
					honor.text = res.defenseFinance.dfEmblPoint.ToString();
					SetResultPopup(string.Format(SSLocalization.Get("defenseMode", 30), res.addPoint));
					break;
				}
			case PacketType.GetPlayerLobbyInfoRequestParameter:
				{
					// The visited player's lobby info is stored on the controller before switching
					// to FriendLobby.
					this._uiController.GetPlayerLobbyInfo = JsonConvert.DeserializeObject<GetPlayerLobbyInfoResultParameter>(this.RevParam);
					ManagerCS.instance.SetFriendCostumeArticle(_uiController.GetPlayerLobbyInfo.costumeList);
					_uiController.ChangeUI(UIState.FriendLobby, null, false);
					break;
				}
			}
		}
		else
		{
			// On failure, one specific result code per packet type gets its own message popup;
			// every other code goes to NetworkCS.CheckNetworkError.
			bool bMakePopup = false;
			switch(pType)
			{
			case PacketType.BuyDefenseShopProductRequestParameter:
				if(NetworkCS.ResultValue == 56)
				{
					SetResultPopup(SSLocalization.Get("defenseMode", 42));
					bMakePopup = true;
				}
				break;
			case PacketType.TakeDefenseRewardRequestParameter:
				if(NetworkCS.ResultValue == 142)
				{
					SetResultPopup(SSLocalization.Get("defenseMode", 29));
					bMakePopup = true;
				}
				break;
			}
			if(!bMakePopup)
			{
				NetworkCS.CheckNetworkError(null);
			}
		}
		// Reset so the next NetworkRev waits for a new reply and the next request starts from an
		// empty packet.
		RevParam = null;
		packet.Clear();
	}

	void MoveToStore()
	{
		
	}

	#endregion
}
