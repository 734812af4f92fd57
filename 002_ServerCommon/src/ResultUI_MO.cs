/*
 * Shows the end-of-raid screen for a boss raid: a win or lose panel, then, after a win, a reward
 * panel where a dice roll decides the party reward and an extra reward can be bought, then a
 * result panel with each member's role, aggro and damage gauges plus a chat module. InitMOResultUI
 * must run first; it caches the end-of-combat data and member list, builds both panels and starts
 * a timed chain of panel changes. CurState moves from NONE to WinOrLose, Reward and Result, and
 * guards each step so a timer and a button firing for the same step don't repeat it. bRemainStop
 * pauses every countdown. Server replies are read by polling flags on NetworkCS.MOStorage.Values
 * each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.RoomContents.BossRaid.DataClass;
using ServerCommon.RoomContents.BossRaid.Flow;
using ServerCommon.Enums;
using RewardType = ServerCommon.RewardType;

public class ResultUI_MO : MonoBehaviour {
	#region Reference
	public BattleManager _BattleManager;

	public GameObject PanelWin;
	public GameObject PanelLose;
	public GameObject PanelReward;
	public GameObject PanelResult;

	public UIEventTrigger LoseCloseBtn;
	public UILabel LoseRemainTimeLbl;

	public UIGrid MemberDiceGrid;
	public GameObject[] MemberDiceObj = new GameObject[4];
	public UILabel[] MemberDiceLbl = new UILabel[4];
	public UITexture[] MemberDiceTex = new UITexture[4];
	public GameObject[] MemberDiceBorder = new GameObject[4];
	public IconManage[] CardReward = new IconManage[3];
	public UIEventTrigger AddRewardBtn;
	public UISprite AddRewardSprite;
	public UILabel AddRewardLbl;
	public UIEventTrigger CloseRewardBtn;
	public UILabel RewardRemainTimeLbl;
	public UISprite CurrentFinanceSpr;
	public UILabel CurrentFinanceLbl;
	public GameObject[] RewardCardEffect = new GameObject[3];
	/// <summary>
	/// Seconds from the reward panel opening until the card effects appear; 0.25 s of it passes
	/// before the reward sound plays.
	/// </summary>
	private float rewardCardEffectDelay = 1.5f;
	public GameObject DiceRewardAcquiredObj;
	public GameObject AddRewardAcquiredObj;
	public GameObject PrivateRewardAcquiredObj;
	public GameObject PrivateRewardLockObj;
	public GameObject AddRewardLockObj;
	public UILabel RewardExplainLbl;

	public GameObject TryAgainLoadingObj;
	public UILabel TryAgainLoadingTimeLabel;
	/// <summary>
	/// The retry-loading counter keeps a fractional accumulator here and the whole seconds shown on
	/// the label in nTryAgainLoadingTimeSec.
	/// </summary>
	private float fTryAgainLoadingTime = 0;
	private int nTryAgainLoadingTimeSec = 0;
	private bool bTryAgainLoadingActive = false;

	public UIEventTrigger GoToReadyBtn;
	public UIEventTrigger GoToPartyBtn;
	public UIEventTrigger GoMainLobbyBtn;
	public UIGrid MemberInfoGrid;
	public UILabel ResultRemainTimeLbl;

	private GameObject ChatModule;
	private BossRaidChatUI BossRaidChatUIScript;
	#endregion

	#region Private Variable
	private EndCombatNotificationData EndData;
	private List<MoUserData> UserData;
	/// <summary>
	/// The order of the enum values matters: SelectWinOrLoseBtn compares states with &gt;=.
	/// </summary>
	private MOResultState CurState = MOResultState.NONE;
	private long Accidx;
	/// <summary>
	/// While true, the countdown coroutines keep running but stop subtracting elapsed time.
	/// </summary>
	private bool bRemainStop = false;
	private bool bWin = false;
	/// <summary>
	/// Set when this player's reward entry is flagged bExclude; the private and additional cards
	/// are then locked.
	/// </summary>
	private bool bExlude = false;
	/// <summary>
	/// Slot index in the MemberDice arrays of the member whose bDiceTake is set; if several are
	/// flagged the last match wins, and it stays 0 if none is.
	/// </summary>
	private int DiceTakeIdx;
	private bool bDiceAcquired = false;
	private bool bResultAllConnectFinish = false;
	#endregion

	#region Mono
	/// <summary>
	/// Escape is handled in a fixed order: an active tutorial ignores it, a loading scene swallows
	/// it, with no popup open it leaves to the ready screen unless the chat is enlarged, otherwise
	/// it closes a RESOKCLR popup if one exists.
	/// </summary>
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
            if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
                return;
			if (GameObject.Find("LoadScene") != null) {
				// Resetting input axes clears the pressed key so nothing else reacts to this press
				// while the load is in progress.
				Input.ResetInputAxes();
				return;
			}
			if (PopupManager.CurrentPops.Count <= 0) {
				if( BossRaidChatUIScript != null && BossRaidChatUIScript._BossRaidChatState == BossRaidChatUI.BossRaidChatState.Big ) {
					return;
				}
				GotoBossRaidReady();
			}
			else {
				Popup popup = PopupManager.instance.GetPopup(PopupType.RESOKCLR);
				if (popup != null)
					popup.PressCloseBtn();
			}
		}
		//rBossraid $init
		if (ManagerCS.instance.bBossRaidDisconnectToNetwork) {
			DeactiveTryAgainLoading();
			bRemainStop = true;
		} else {
			bRemainStop = false;
		}
		updateTryAgainLoadingTime();
		UpdateResultConnectUserResponse();
	}
	#endregion

	#region Init
	/// <summary>
	/// Accidx, EndData and UserData must be set before the two panel builders run, because both
	/// read them. The chat module is parented under PanelResult so it appears only with the result
	/// panel.
	/// </summary>
	public void InitMOResultUI(EndCombatNotificationData _data) {
		Accidx = NetworkCS.UserAccount.pid;
		EndData = _data;
		UserData = _BattleManager.GetMoUserDataList();

		InitRewardPanel();
		InitResultPanel();

		ChatModule = GameObject.Instantiate(Resmanager.Load("UI/Lobby/New_BossRaidChat", "prefab")) as GameObject;
		// Instantiate appends "(Clone)" to the name; removing it leaves the object named like the
		// prefab.
		ChatModule.name = ChatModule.name.Replace("(Clone)", string.Empty);
		ChatModule.transform.parent = PanelResult.transform;
		ChatModule.transform.localPosition = Vector3.zero;
		ChatModule.transform.localScale = Vector3.one;

		BossRaidChatUIScript = ChatModule.GetComponent<BossRaidChatUI>();

		bWin = EndData.bWin;
		// A null label with localization id 0 means the 4-second wait before the win or lose panel
		// shows no countdown.
		CoroutinePanelChange(null, 0, 4f, SetWinOrLose());
	}
	/// <summary>
	/// Runs only after a win. Card slots are indexed through MOReward: 0 is the party dice reward,
	/// 1 the private reward, 2 the purchasable additional reward.
	/// </summary>
	private void InitRewardPanel() {
		if (EndData.bWin == false) {
			return;
		}

		BossRaidPlayerRewardInfo MyReward = EndData.players.Find(row => row.accidx == Accidx);
		string Diamond_SpriteName = TableManagerCS.instance.FindIconName(RewardType.Gems);
		long CurrentFinance = ManagerCS.instance.MoFinance.cash;

		//깡통 보상인지 체크
		if (MyReward.bExclude) {
			bExlude = true;
			CardReward[1].SetLockingCard();
			CardReward[2].SetLockingCard();
			DiceRewardAcquiredObj.SetActive(false);
			AddRewardBtn.gameObject.SetActive(false);
			PrivateRewardAcquiredObj.SetActive(false);
			RewardExplainLbl.text = SSLocalization.Format("BossRaidUI", 239);
		} else {
			// Here the close button stays hidden until IEnumeratorRewardAnimation shows it after
			// the dice roll.
			DiceRewardAcquiredObj.SetActive(false);
			AddRewardBtn.gameObject.SetActive(false);
			PrivateRewardAcquiredObj.SetActive(false);
			CloseRewardBtn.gameObject.SetActive(false);
        
			CardReward[(int)MOReward.Private].SetCardLabel(ConvertRewardToDropNode(MyReward.baseP));
			CardReward[(int)MOReward.Additional].SetCardLabel(ConvertRewardToDropNode(EndData.saleProduct.takeProduct));

			// The currency icon switches to the purchase's spend type, while the balance shown is
			// always MoFinance.cash; an excluded player sees the gems icon instead.
			Diamond_SpriteName = TableManagerCS.instance.FindIconName(EndData.saleProduct.spend_value.type);
			AddRewardSprite.spriteName = Diamond_SpriteName;
			AddRewardSprite.MakePixelPerfect();
			AddRewardLbl.text = EndData.saleProduct.spend_value.v1.ToString();
			// With less cash than the price the button is greyed and gets no click handler; for
			// example cash 50 against price 100 disables it, while cash equal to the price enables
			// it.
			if (CurrentFinance < EndData.saleProduct.spend_value.v1) {
				SetAddButtonDisable();
			} else {
				EventDelegate.Set(AddRewardBtn.onClick, new EventDelegate.Callback(SelectAddRewardBtn));
			}
			RewardExplainLbl.text = SSLocalization.Format("BossRaidUI", 140);
		}

		CurrentFinanceSpr.spriteName = Diamond_SpriteName;
		CurrentFinanceSpr.MakePixelPerfect();
		CurrentFinanceLbl.text = CurrentFinance.ToString();

		CardReward[(int)MOReward.Party].SetCardLabel(ConvertRewardToDropNode(EndData.diceReward));

		string IconName = null;
		// Marks which dice slots got a member; slots still false afterwards are hidden. The array
		// is as long as MemberDiceObj.
		bool[] CheckDisAble = new bool[MemberDiceObj.Length];
		// The dice slot is the member's index in UserData, not in players, so slot order follows
		// the battle manager's list; AI entries are matched the same way below.
		for (int i = 0; i < EndData.players.Count; ++i) {
			for (int j = 0; j < UserData.Count; ++j) {
				if (EndData.players[i].accidx == UserData[j].accidx) {
					MemberDiceObj[j].SetActive(true);
					MemberDiceLbl[j].text = EndData.players[i].dice_value.ToString();
					int skinID = 0;
					if (UserData[j].costumeidx == 0) {
						skinID = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(UserData[j].heroidx);
					} else {
						skinID = UserData[j].costumeidx;
					}
					IconName = ManagerCS.instance.GetHeroCostumeIcon(UserData[j].heroidx, UserData[j].costumeidx);
					MemberDiceTex[j].mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, IconName);
					if (EndData.players[i].bDiceTake) {
						DiceTakeIdx = j;
					}

					MemberDiceBorder[j].SetActive(false);
					// bDiceAcquired is set only when the member who took the dice is this account.
					if ((EndData.players[i].bDiceTake == true) && (EndData.players[i].accidx == Accidx)) {
						bDiceAcquired = true;
					}
				}
				CheckDisAble[j] = true;
			}
		}
		for (int i = 0; i < EndData.ailist.Count; ++i) {
			for (int j = 0; j < UserData.Count; ++j) {
				if (EndData.ailist[i].accidx == UserData[j].accidx) {
					MemberDiceObj[j].SetActive(true);
					MemberDiceLbl[j].text = EndData.ailist[i].dice_value.ToString();

					int skinID = 0;
					if (UserData[j].costumeidx == 0) {
						skinID = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(UserData[j].heroidx);
					} else {
						skinID = UserData[j].costumeidx;
					}
					IconName = ManagerCS.instance.GetHeroCostumeIcon(UserData[j].heroidx, UserData[j].costumeidx);
					MemberDiceTex[j].mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, IconName);

					if (EndData.ailist[i].bDiceTake) {
						DiceTakeIdx = j;
					}

					MemberDiceBorder[j].SetActive(false);
					if ((EndData.ailist[i].bDiceTake == true) && (EndData.ailist[i].accidx == Accidx)) {
						bDiceAcquired = true;
					}

					CheckDisAble[j] = true;
				}
			}
		}
		// Unmatched slots are hidden and the grid repositions so the visible dice close up.
		for (int i = 0; i < CheckDisAble.Length; ++i) {
			if (CheckDisAble[i] == false) {
				MemberDiceObj[i].SetActive(false);
			}
		}
		MemberDiceGrid.repositionNow = true;

		EventDelegate.Set(CloseRewardBtn.onClick, new EventDelegate.Callback(SelectCloseRewardBtn));
		// This reward-close countdown starts at init time, so it also runs through the initial
		// delay and the win panel, paused only by bRemainStop; when it ends it moves to the result
		// panel.
		CoroutinePanelChange(RewardRemainTimeLbl, 134, (float)ServerCommon.GameConstraints.BossRaid_ResultRewardCloseTimeSec, SetResultPanel());
	}
	/// <summary>
	/// Builds four member rows under MemberInfoGrid: first one per human player, then AI entries
	/// fill the remaining slots, and any slot still left gets an empty placeholder. Each filled row
	/// is named with its account index, which SetResultConnectUser and RemovePlayerLeave use to
	/// find it.
	/// </summary>
	private void InitResultPanel() {
		GameObject Childobj = Resmanager.Load("UI/BossRaid/ListItem/New_BossRaidmemberList", "prefab") as GameObject;

		//rSetBoard
		int _Costume = 0;
		string _CostumeName = null;
		for (int i = 0; i < EndData.players.Count; ++i) {
			GameObject UserOjb = NGUITools.AddChild(MemberInfoGrid.gameObject, Childobj);

			if (EndData.players.Count > i) {

				// Result rows show the partyresult view and hide the party-setup, member-out and
				// level sub-objects of the shared list-item prefab.
				Transform UserAniObj = UserOjb.transform.FindChild("partyresult");
				UserAniObj.gameObject.SetActive(true);
				UserOjb.transform.FindChild("partysetting").gameObject.SetActive(false);
				UserOjb.transform.FindChild("member_out").gameObject.SetActive(false);
				UserOjb.transform.FindChild("rule/level").gameObject.SetActive(false);

				UISprite SpriteObj = UserOjb.transform.FindChild("rule").GetComponent<UISprite>();
				UISprite AniObj = UserAniObj.transform.FindChild("rule_icon2").GetComponent<UISprite>();

				string _Spr_Role = string.Empty;
				string _Ani_Role = string.Empty;
				// User info, scoreboard entry and reward entry are all looked up by the same
				// account index.
				BossRaidUser _UserObj = ManagerCS.instance.GetBossRaidUserData(EndData.players[i].accidx);
				ScoredBoardDesc.Board _UserBoardData = EndData.board.boaders.Find(row => row.accidx == EndData.players[i].accidx);
				BossRaidPlayerRewardInfo _UserReward = EndData.players.Find(row => row.accidx == _UserBoardData.accidx);

				// Only Dealer, Healer and Tanker set sprite names; any other role leaves both
				// empty. The "dealer" style name goes to the rule sprite and the "in_" name to the
				// animated icon.
				switch (_UserObj.roleType) {
				case BossRaidRoleType.Dealer: _Ani_Role = "dealer"; _Spr_Role = "in_dealer"; break;
				case BossRaidRoleType.Healer: _Ani_Role = "healer"; _Spr_Role = "in_healer"; break;
				case BossRaidRoleType.Tanker: _Ani_Role = "tanker"; _Spr_Role = "in_tanker"; break;
				}
				SpriteObj.spriteName = _Ani_Role;
				AniObj.spriteName = _Spr_Role;
			
				_Costume = UserData.Find(row => row.accidx == EndData.players[i].accidx).costumeidx;
				_CostumeName = ManagerCS.instance.GetHeroCostumeIcon(_UserObj.heroIdx, (int)_Costume);

				UserOjb.transform.FindChild("photo/IconE").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _CostumeName);
				UserOjb.transform.FindChild("photo/IconE/Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(_UserObj.heroIdx)); //backFrame

				// Human rows start marked as not connected; SetResultConnectUser clears the mark
				// when that member reports back.
				UserOjb.transform.FindChild("photo/NotConnect").gameObject.SetActive(true);
				UserOjb.transform.FindChild("user_name").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 45, _UserObj.level) + "\n" + _UserObj.nickname;
				UserAniObj.FindChild("rule_level").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 45, _UserObj.roleLevel);

				MoHeroResult MoHeroResult_rule = UserAniObj.FindChild("rule_gauge").GetComponent<MoHeroResult>();
				MoHeroResult MoHeroResult_aggro = UserAniObj.FindChild("aggro_gauge").GetComponent<MoHeroResult>();
				MoHeroResult MoHeroResult_deal = UserAniObj.FindChild("deal_gauge").GetComponent<MoHeroResult>();

				// The role gauge moves from the current to the changed role level and exp; aggro
				// and damage gauges fill from 0 to this member's value out of the party totals.
				MoHeroResult_rule.RoleType = (BossRaidRoleType)_UserReward.curRoleType;
				MoHeroResult_rule.RoleLevel_From = _UserReward.curRoleLv;
				MoHeroResult_rule.RoleLevel_To = _UserReward.changeRoleLv;
				MoHeroResult_rule.Value_From = _UserReward.curRoleExp;
				MoHeroResult_rule.Value_To = _UserReward.changeRoleExp;
				MoHeroResult_aggro.Value_From = 0f;
				MoHeroResult_aggro.Value_To = _UserBoardData.hate;
				MoHeroResult_aggro.Value_Max = EndData.board.tot_hate;
				MoHeroResult_deal.Value_From = 0f;
				MoHeroResult_deal.Value_To = _UserBoardData.atk;
				MoHeroResult_deal.Value_Max = EndData.board.tot_atk;

				//rObject _Name
				UserOjb.name = EndData.players[i].accidx.ToString();
			}
		}

		//rDisable _No Data User and Set _Null
		string _NullString = "default";
		// Slots from players.Count up to 4 take AI entries in order; for example with 2 players
		// and 1 AI, slot 2 gets AI 0 and slot 3 has _AIIdx 1, beyond ailist, so it becomes a
		// placeholder.
		for (int i = EndData.players.Count; i < 4; ++i) {
			GameObject UserOjb = NGUITools.AddChild(MemberInfoGrid.gameObject, Childobj);
			int _AIIdx = i - EndData.players.Count;

			if (EndData.ailist.Count > _AIIdx) {
				Transform UserAniObj = UserOjb.transform.FindChild("partyresult");
				UserAniObj.gameObject.SetActive(true);
				UserOjb.transform.FindChild("partysetting").gameObject.SetActive(false);
				UserOjb.transform.FindChild("member_out").gameObject.SetActive(false);
				UserOjb.transform.FindChild("rule/level").gameObject.SetActive(false);

				UISprite SpriteObj = UserOjb.transform.FindChild("rule").GetComponent<UISprite>();
				UISprite AniObj = UserAniObj.transform.FindChild("rule_icon2").GetComponent<UISprite>();

				string _Spr_Role = string.Empty;
				string _Ani_Role = string.Empty;
				BossRaidUser _UserObj = ManagerCS.instance.GetBossRaidUserData(EndData.ailist[_AIIdx].accidx);
				ScoredBoardDesc.Board _UserBoardData = EndData.board.boaders.Find(row => row.accidx == EndData.ailist[_AIIdx].accidx);
				BossRaidAIPlayerRewardInfo _UserReward = EndData.ailist.Find(row => row.accidx == _UserBoardData.accidx);

				switch (_UserObj.roleType) {
				case BossRaidRoleType.Dealer: _Ani_Role = "dealer"; _Spr_Role = "in_dealer"; break;
				case BossRaidRoleType.Healer: _Ani_Role = "healer"; _Spr_Role = "in_healer"; break;
				case BossRaidRoleType.Tanker: _Ani_Role = "tanker"; _Spr_Role = "in_tanker"; break;
				}
				SpriteObj.spriteName = _Ani_Role;
				AniObj.spriteName = _Spr_Role;
			
				_Costume = UserData.Find(row => row.accidx == EndData.ailist[_AIIdx].accidx).costumeidx;
				_CostumeName = ManagerCS.instance.GetHeroCostumeIcon(_UserObj.heroIdx, (int)_Costume);

				UserOjb.transform.FindChild("photo/IconE").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _CostumeName);
				UserOjb.transform.FindChild("photo/IconE/Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(_UserObj.heroIdx)); //backFrame

				// AI rows show only the nickname; the leading newline takes the place of the level
				// line human rows have.
				UserOjb.transform.FindChild("user_name").GetComponent<UILabel>().text = "\n" + _UserObj.nickname;
				UserAniObj.FindChild("rule_level").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 45, _UserObj.roleLevel);

				MoHeroResult MoHeroResult_rule = UserAniObj.FindChild("rule_gauge").GetComponent<MoHeroResult>();
				MoHeroResult MoHeroResult_aggro = UserAniObj.FindChild("aggro_gauge").GetComponent<MoHeroResult>();
				MoHeroResult MoHeroResult_deal = UserAniObj.FindChild("deal_gauge").GetComponent<MoHeroResult>();

				MoHeroResult_rule.RoleType = (BossRaidRoleType)_UserReward.curRoleType;
				MoHeroResult_rule.RoleLevel_From = _UserReward.curRoleLv;
				// AI role gauges show no progress: level and exp stay where they start.
				MoHeroResult_rule.RoleLevel_To = _UserReward.curRoleLv;
				MoHeroResult_rule.Value_From = 0f;
				MoHeroResult_rule.Value_To = 0f;
				MoHeroResult_aggro.Value_From = 0f;
				MoHeroResult_aggro.Value_To = _UserBoardData.hate;
				MoHeroResult_aggro.Value_Max = EndData.board.tot_hate;
				MoHeroResult_deal.Value_From = 0f;
				MoHeroResult_deal.Value_To = _UserBoardData.atk;
				MoHeroResult_deal.Value_Max = EndData.board.tot_atk;

				//rObject _Name
				UserOjb.name = EndData.ailist[_AIIdx].accidx.ToString();
			} else {
				//photo_Icon
				UserOjb.transform.FindChild("photo/IconE/Sprite (backframe)/CharIcon").GetComponent<UITexture>().mainTexture = null;
				UserOjb.transform.FindChild("photo/IconE/Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
				UserOjb.transform.FindChild("rule").GetComponent<UISprite>().spriteName = _NullString;
			
				UserOjb.transform.FindChild("user_name").gameObject.SetActive(false);
				UserOjb.transform.FindChild("partysetting").gameObject.SetActive(false);
				UserOjb.transform.FindChild("member_out").gameObject.SetActive(false);
				UserOjb.transform.FindChild("resultlabel").gameObject.SetActive(true);
				UserOjb.transform.FindChild("resultlabel").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 236);
				UserOjb.transform.FindChild("photo/IconE/Sprite (backframe)/Label").gameObject.SetActive(true);
			}
		}
		// Navigation buttons are bound once here; each handler leaves the room or hands off to the
		// battle manager.
		EventDelegate.Set(GoToPartyBtn.onClick, new EventDelegate.Callback(GotoBossRaidParty));
		EventDelegate.Set(GoToReadyBtn.onClick, new EventDelegate.Callback(GotoBossRaidReady));
		EventDelegate.Set(GoMainLobbyBtn.onClick, new EventDelegate.Callback(GotoMainLobby));
    }
	#endregion Init

	#region Button
	/// <summary>
	/// Sends the purchase request for the additional reward, then waits for the reply in a
	/// coroutine.
	/// </summary>
	private void SelectAddRewardBtn() {
		ChooseAdditoryReward_Request _Send_ChoiceAge = new ChooseAdditoryReward_Request();
		_Send_ChoiceAge.accidx = NetworkCS.UserAccount.pid;
		MOConnection.instance.ResultChooseAdditoryReward_Request(_Send_ChoiceAge);

		CoroutineSelectAddRewardBtn();
	}
	/// <summary>
	/// Reached from LoseCloseBtn or from the win or lose timer, so it can run twice; the state
	/// checks keep the second call from reopening the reward panel or restarting the result step.
	/// After a win it opens the reward panel and starts the card-effect and dice coroutines; after
	/// a loss it goes straight to the result panel.
	/// </summary>
	public void SelectWinOrLoseBtn() {
		if (bWin) {
			if (PanelWin.activeSelf) {
				PanelWin.SetActive(false);
			}

			if (PanelReward.activeSelf == false) {
				if (CurState == MOResultState.Reward) {
					return;
				}
				PanelReward.SetActive(true);
				StartCoroutine(IEnumeratorRewardCardEffect());
				StartCoroutine(IEnumeratorRewardAnimation());
				CurState = MOResultState.Reward;
			}
		} else {
			if (PanelLose.activeSelf) {
				PanelLose.SetActive(false);
			}

			if (PanelResult.activeSelf == false) {
				if (CurState >= MOResultState.Result) {
					return;
				}
				CoroutinePanelChange(null, 0, 0f, SetResultPanel());
			}
		}
	}
	//DB read time
	public void ActiveTryAgainLoading() {
		TryAgainLoadingObj.SetActive(true);
		bTryAgainLoadingActive = true;
		fTryAgainLoadingTime = 0.0f;
		nTryAgainLoadingTimeSec = 0;
		bRemainStop = true;
		TryAgainLoadingTimeLabel.text = nTryAgainLoadingTimeSec.ToString();
	}

	public void DeactiveTryAgainLoading() {
		TryAgainLoadingObj.SetActive(false);
		bTryAgainLoadingActive = false;
	}

	/// <summary>
	/// Counts whole seconds while the overlay is active. When the accumulator passes 1 s, its
	/// truncated value is added and the rest dropped; for example 0.6 s plus 0.5 s gives 1.1,
	/// adding 1 and discarding 0.1. On timeout the overlay is closed before the popup is made, so
	/// the popup isn't repeated on the next frame; confirming it goes to the main lobby.
	/// </summary>
	void updateTryAgainLoadingTime() {
		if (bTryAgainLoadingActive) {
			fTryAgainLoadingTime += Time.deltaTime;
			if (fTryAgainLoadingTime >= 1f) {
				nTryAgainLoadingTimeSec += (int)fTryAgainLoadingTime;
				fTryAgainLoadingTime = 0f;
				TryAgainLoadingTimeLabel.text = nTryAgainLoadingTimeSec.ToString();
			}
            if (nTryAgainLoadingTimeSec >= (int)ServerCommon.GameConstraints.BossRaid_TryAgainDBLoadingTimeOutSec )
            {
				DeactiveTryAgainLoading();
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 267), new delegatePopupMessage(GotoMainLobby));
			}
		}
	}
	#endregion Button
	#region Close BtnDelegate
	/// <summary>
	/// Moves to the result panel at once, with no countdown.
	/// </summary>
	private void SelectCloseRewardBtn() {
		CoroutinePanelChange(null, 0, 0f, SetResultPanel());
	}
	#endregion
	#region Delegate
	/// <summary>
	/// Returns the callback run after the initial 4-second wait. It dims the screen, stops the BGM
	/// and shows the win or lose panel with a delayed sound. Only a loss shows a countdown label; a
	/// win waits the win time without one. Both the close button and the timer then lead to
	/// SelectWinOrLoseBtn.
	/// </summary>
	private EventDelegate.Callback SetWinOrLose() {
		return new EventDelegate.Callback(() => {
			if (CurState == MOResultState.WinOrLose) {
				return;
			}
			gameObject.transform.FindChild("black").gameObject.SetActive(true);

			UILabel _CloseLbl = null;
			float _Delay = 0f;

			SoundBGM.instance.Stop();

			if (bWin) {
				if (PanelWin.activeSelf == false) {
					PanelWin.SetActive(true);
				}
				_Delay = ServerCommon.GameConstraints.BossRaid_ResultWinCloseTimeSec;
				StartCoroutine(DelaySoundPlay(0.5f, (int)SOUND_ENUM.BGM_BOSSRAID_CLEAR));
			} else {
				if (PanelLose.activeSelf == false) {
					PanelLose.SetActive(true);
				}
				_CloseLbl = LoseRemainTimeLbl;
				_Delay = ServerCommon.GameConstraints.BossRaid_ResultLoseCloseTimeSec;
				StartCoroutine(DelaySoundPlay(0.7f, (int)SOUND_ENUM.EFFECT_BOSSRAID_FAILED));
			}

			CurState = MOResultState.WinOrLose;
			EventDelegate.Set(LoseCloseBtn.onClick, new EventDelegate.Callback(SelectWinOrLoseBtn));
			CoroutinePanelChange(_CloseLbl, 134, _Delay, new EventDelegate.Callback(SelectWinOrLoseBtn));
		});
	}

	//rPartyResult
	private void UpdateResultConnectUserResponse() {
		//reward card response
		if (NetworkCS.MOStorage.Values.bCancelChooseRewardResponse) {
			NetworkCS.MOStorage.Values.bCancelChooseRewardResponse = false;
			CancelChooseReward_Response _Receive_CancelChoiceRewardInfo = NetworkCS.MOStorage.Values.CancelRewardResponse;
			if (_Receive_CancelChoiceRewardInfo != null) {
				SetResultConnectUser(-1, Accidx);
			}
		}
	}
	/// <summary>
	/// A member number above -1 that matches a player replaces _Accidx; otherwise _Accidx is used
	/// as given. The row whose name equals that account index loses its not-connected mark; with
	/// both arguments left at -1 nothing changes.
	/// </summary>
	public void SetResultConnectUser(int _MemberNo = -1, long _Accidx = -1) {
		//rCheck _MemberNo or _Accidx
		long _UserIDX = _Accidx;
	
		if (_MemberNo > -1) {
			for (int i = 0; i < EndData.players.Count; ++i) {
				if (EndData.players[i].memberNo == _MemberNo) {
					_UserIDX = EndData.players[i].accidx;
					break;
				}
			}
		}

		//rNotCheck _Accidx
		if (_UserIDX > -1) {
			for (int i = 0; i < MemberInfoGrid.transform.childCount; ++i) {
				if (MemberInfoGrid.transform.GetChild(i).gameObject.name == _UserIDX.ToString()) {
					MemberInfoGrid.transform.GetChild(i).transform.FindChild("photo/NotConnect").gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Returns true as soon as any row still shows the not-connected mark.
	/// </summary>
	private bool CheckLock_GoBossRaidPartyRoom() {
		bool CheckLock = false;
		for (int i = 0; i < MemberInfoGrid.transform.childCount; ++i) {
			if (MemberInfoGrid.GetChild(i).transform.FindChild("photo/NotConnect").gameObject.activeSelf) {
				CheckLock = true;
				break;
			}
		}
		return CheckLock;
	}

	//rSetResultPanel
	private EventDelegate.Callback SetResultPanel() {
		return new EventDelegate.Callback(() => {
			if (CurState != MOResultState.Result) {
				MOConnection.instance.CancelChooseRewardRequest(NetworkCS.UserAccount.pid);
				if (PanelLose.activeSelf) {
					PanelLose.SetActive(false);
				}
				if (PanelReward.activeSelf) {
					PanelReward.SetActive(false);
				}
				if (PanelResult.activeSelf == false) {
					PanelResult.SetActive(true);
				}
				CurState = MOResultState.Result;
				bRemainStop = false;

				CoroutineCloseResult(ResultRemainTimeLbl, (float)ServerCommon.GameConstraints.BossRaid_ResultChatCloseTimeSec, new EventDelegate.Callback(GotoBossRaidReady));
			}
		});
	}
	#endregion Delegate

	#region GoToPlace
	private void GotoBossRaidParty() {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, UIEventTrigger.current));
        _BattleManager.CheckBossRaidRestartForGoToParty();
	}

	/// <summary>
	/// The room is left first; the coroutine then waits for the server's leave reply before
	/// changing screens.
	/// </summary>
	private void GotoBossRaidReady() {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, UIEventTrigger.current));
		NetworkCS.MOServer.LeaveRoom();
		StartCoroutine(ExitBossRaidReady());
	}
	/// <summary>
	/// Polls the leave-room flag each frame with no timeout, clears it, and moves on only when
	/// CheckMoConnectionNetworkError returns true.
	/// </summary>
	private IEnumerator ExitBossRaidReady() {
		while (NetworkCS.MOStorage.Values.bLeaveRoomResponse == false) {
			yield return null;
		}
		NetworkCS.MOStorage.Values.bLeaveRoomResponse = false;


		if (MOConnection.CheckMoConnectionNetworkError()) {
			_BattleManager.SelectBossRaidReady();
		}
	}

	private void GotoMainLobby() {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, UIEventTrigger.current));
		NetworkCS.MOServer.LeaveRoom();
		StartCoroutine(ExitMainLobby());
	}
	/// <summary>
	/// Same wait as ExitBossRaidReady, ending at the main lobby instead.
	/// </summary>
	private IEnumerator ExitMainLobby() {
		while (NetworkCS.MOStorage.Values.bLeaveRoomResponse == false) {
			yield return null;
		}
		NetworkCS.MOStorage.Values.bLeaveRoomResponse = false;


		if (MOConnection.CheckMoConnectionNetworkError()) {
			_BattleManager.SelectBossRaidGoLobbyBtn();
		}
	}
	#endregion GoToPlace
	#region Coroutine
	private void CoroutineSelectAddRewardBtn() {
		StartCoroutine(IEnumeratorSelectAddRewardBtn());
	}
	/// <summary>
	/// The button is disabled first, which clears its click handlers, so a second tap can't send
	/// the request again. bRemainStop is set every frame while waiting because Update resets it
	/// each frame. On success the balance label is reduced by the price label, for example 300
	/// minus 100 shows 200.
	/// </summary>
	private IEnumerator IEnumeratorSelectAddRewardBtn() {
		SetAddButtonDisable();

        while ( NetworkCS.MOStorage.Values.bChooseAdditoryRewadResponse == false ) {
			bRemainStop = true;
			yield return null;
		}
		NetworkCS.MOStorage.Values.bChooseAdditoryRewadResponse = false;
		bRemainStop = false;

		if ( MOConnection.CheckMoConnectionNetworkError() ) {
			long spend = long.Parse( AddRewardLbl.text.ToString() );
			long cur = long.Parse( CurrentFinanceLbl.text );

			CurrentFinanceLbl.text = ( cur - spend ).ToString();

			AddRewardAcquiredObj.SetActive(true);
		}
	}

	private void CoroutinePanelChange(UILabel _lbl, int _localize, float _delay, EventDelegate.Callback _dlg) {
		StartCoroutine(IEnumeratorPanelChange(_lbl, _localize, _delay, _dlg));
	}
	/// <summary>
	/// Counts down only while more than 1 s remains, so a 10 s delay fires after about 9 s of
	/// unpaused time and the label last shows 1. A delay of 1 or less, such as 0f, runs the
	/// callback during the StartCoroutine call itself.
	/// </summary>
	private IEnumerator IEnumeratorPanelChange(UILabel _lbl, int _localize, float _delay, EventDelegate.Callback _dlg) {
		while (_delay > 1.0f) {
			if ( _lbl != null ) {
				_lbl.text = SSLocalization.Format("BossRaidUI", _localize, (int)_delay);
			}
			if (bRemainStop == false) {
				_delay -= Time.deltaTime;
			}
			yield return null;
		}
		if (_dlg != null) {
			_dlg();
		}
	}

	private void CoroutineCloseResult (UILabel _lbl, float _delay, EventDelegate.Callback _dlg) {
		StartCoroutine(IEnumeratorCloseResult(_lbl, _delay, _dlg));
	}
	
	/// <summary>
	/// Same countdown as IEnumeratorPanelChange, shown as minutes and seconds once a minute or more
	/// remains; for example 90 s uses the two-value format with 1 and 30, while 45 s uses the
	/// seconds-only format.
	/// </summary>
	private IEnumerator IEnumeratorCloseResult (UILabel _lbl, float _delay, EventDelegate.Callback _dlg) {
		while (_delay > 1.0f) {
			if ( _lbl != null ) {
				System.TimeSpan _span = new System.TimeSpan(0, 0, (int)_delay);
				if (_span.Minutes > 0) {
					_lbl.text = SSLocalization.Format("BossRaidUI", 213, _span.Minutes, _span.Seconds);
				} else {
					_lbl.text = SSLocalization.Format("BossRaidUI", 141, _span.Seconds);
				}
			}
			if (bRemainStop == false) {
				_delay -= Time.deltaTime;
			}
			yield return null;
		}
		if (_dlg != null) {
			_dlg();
		}
	}

	/// <summary>
	/// Plays the reward sound 0.25 s after the panel opens and shows every card effect at
	/// rewardCardEffectDelay; an excluded player's private and additional cards are then locked.
	/// </summary>
	private IEnumerator IEnumeratorRewardCardEffect() {
		yield return new WaitForSeconds(0.25f);
		SoundPlay.instance.Play((int)SOUND_ENUM.EFFECT_BOSSRAIDREWAD_ON, SOUND_TYPE.EFFECT_TYPE);
		yield return new WaitForSeconds(rewardCardEffectDelay - 0.25f);
		for (int i = 0; i < RewardCardEffect.Length; ++i) {
			RewardCardEffect[i].SetActive(true);
		}

		//단돈 보상체크후 lock
		if (bExlude) {
			PrivateRewardLockObj.SetActive(true);
			AddRewardLockObj.SetActive(true);
		}
	}

	/// <summary>
	/// Counts the visible dice slots and reads the real values from the first that many labels
	/// before overwriting them. Labels show random values from 10 to 98 for 3 s, then one more
	/// label is fixed every 0.3 s. With 3 slots, at 3.35 s cut is 1, so label 0 gets its real value
	/// and labels 1 and 2 keep rolling; the loop ends at 3.9 s.
	/// </summary>
	private IEnumerator IEnumeratorRewardAnimation() {
		int cnt = 0;
		for (int i = 0; i < MemberDiceObj.Length; ++i) {
			if (MemberDiceObj[i].activeSelf) {
				++cnt;
			}
		}
		int[] RollNumber = new int[cnt];
		for (int i = 0; i < RollNumber.Length; ++i) {
			RollNumber[i] = int.Parse(MemberDiceLbl[i].text);
		}
		float RollTime = 0f;
		int st = 0;
		while (RollTime < 3f + cnt * 0.3f) {
			RollTime += Time.deltaTime;
			if (RollTime > 3f) {
				int cut = (int)((RollTime - 3f) / 0.3f);
				if (cut > 0) {
					st = cut;
					if (st <= cnt) {
						MemberDiceLbl[st - 1].text = RollNumber[st - 1].ToString();
					}
				}
			}
			while (st < cnt) {
				MemberDiceLbl[st].text = Random.Range(10, 99).ToString();
				++st;
			}
			st = 0;
			yield return null;
		}

		// After the roll the close button appears, the winning slot gets a border and every other
		// slot's icon is dimmed to 30% grey.
		CloseRewardBtn.gameObject.SetActive(true);
		for (int i = 0; i < MemberDiceTex.Length; ++i) {
			if (i == DiceTakeIdx) {
				MemberDiceBorder[i].SetActive(true);
			} else {
				MemberDiceTex[i].color = new Color(0.3f, 0.3f, 0.3f);
			}
		}
		if (bDiceAcquired) {
			DiceRewardAcquiredObj.SetActive(true);
		}
   
		//단돈보상 체크 후 add 버튼 및 구매완료 출력
		if (bExlude == false) {
			AddRewardBtn.gameObject.SetActive(true);

			yield return new WaitForSeconds (0.7f);
			PrivateRewardAcquiredObj.SetActive(true);
		}
	}
	#endregion Coroutine

	#region Field

	/// <summary>
	/// Copies type and the three values field by field into a new drop node for the card labels.
	/// </summary>
	private ServerCommon.RewardDropNodeDesc ConvertRewardToDropNode(ServerCommon.RewardValueDesc _reward) {
		ServerCommon.RewardDropNodeDesc _rewardNode = new ServerCommon.RewardDropNodeDesc();
		_rewardNode.type = _reward.type;
		_rewardNode.v1 = _reward.v1;
		_rewardNode.v2 = _reward.v2;
		_rewardNode.v3 = _reward.v3;
		return _rewardNode;
	}
	/// <summary>
	/// Greys the button, its price label and icon, and removes every click handler so it no longer
	/// sends requests.
	/// </summary>
	private void SetAddButtonDisable() {
		AddRewardBtn.GetComponent<UISprite>().color = Color.gray;
		AddRewardLbl.color = Color.gray;
		AddRewardSprite.color = Color.gray;
		AddRewardBtn.onClick.Clear();
	}
	#endregion Field

	/// <summary>
	/// Finds the row by its account-index name among the grid's direct children, logs an error and
	/// returns if it is missing, otherwise turns it into an empty slot with a localized leave
	/// label. The user's data is removed from ManagerCS only after the row is updated.
	/// </summary>
	public void RemovePlayerLeave(long _accidx) {
		Transform _user = MemberInfoGrid.transform.FindChild(_accidx.ToString());
		if (_user == null) {
			Debug.LogError("RemovePlayerLeave :: obj is null");
			return;
		}

		_user.transform.FindChild("photo/IconE/Sprite (backframe)/CharIcon").GetComponent<UITexture>().mainTexture = null;
		_user.transform.FindChild("photo/IconE/Sprite (backframe)").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
		_user.transform.FindChild("rule").GetComponent<UISprite>().spriteName = "default";
		_user.transform.FindChild("user_name").gameObject.SetActive(false);
		_user.transform.FindChild("partyresult").gameObject.SetActive(false);
		_user.transform.FindChild("partysetting").gameObject.SetActive(false);
		_user.transform.FindChild("member_out").gameObject.SetActive(false);
		_user.transform.FindChild("resultlabel").gameObject.SetActive(true);
		_user.transform.FindChild("resultlabel").GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 237);
		_user.transform.FindChild("rule/level").gameObject.SetActive(true);
		_user.transform.FindChild("photo/IconE/Sprite (backframe)/Label").gameObject.SetActive(true);


		ManagerCS.instance.RemoveBossRaidUserData(_accidx);
	}

	/// <summary>
	/// Waits the given seconds, then plays the given sound id through SoundPlay.
	/// </summary>
	private IEnumerator DelaySoundPlay(float _delay, int _soundnum) {
		yield return new WaitForSeconds(_delay);
		SoundPlay.instance.Play(_soundnum, SOUND_TYPE.EFFECT_TYPE);
	}

	/// <summary>
	/// Steps of the result screen in the order they occur; the comparisons depend on this order.
	/// </summary>
	private enum MOResultState {
		NONE,
		WinOrLose,
		Reward,
		Result,
	}

	/// <summary>
	/// Values index the CardReward slots.
	/// </summary>
	private enum MOReward {
		Party,
		Private,
		Additional,
	}
}
