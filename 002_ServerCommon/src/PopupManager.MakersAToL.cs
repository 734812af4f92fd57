using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.ArenaTournament;
using ServerCommon.WorldArena;
using ServerCommon.DataTables.Pets;
using ServerCommon.SpecialDungeon;
using Guild = ServerCommon.Guild;
using GuildConquest = ServerCommon.GuildConquest;
using SpecialDungeon = ServerCommon.SpecialDungeon;

/// <summary>
/// The Make...Popup methods from Arena to Lucky: each makes its popup from the prefab
/// (UI/Popup/New_Popup..., named after the popup's own component where it has one, as
/// New_PopupWorshipResult is for PopupWorshipResult) and hands it to the Popup.Set... method that
/// fills it. Those Set... methods put the popup on CurrentPops themselves; where a Set... method
/// only fills the widgets, the Make method places and stacks the popup (PlacePopup, PushPopup).
/// </summary>
public partial class PopupManager
{
	// Puts the popup 5 units nearer the camera than the one below it, as every Set... method does.
	static void PlacePopup(Popup popup)
	{
		popup.transform.position = new Vector3(popup.transform.position.x, popup.transform.position.y, (CurrentPops.Count + 1) * -5f);
	}

	// Closes the small popups, puts the popup on the stack and sorts the cameras.
	void PushPopup(Popup popup)
	{
		RemoveSmallPops();
		CurrentPops.Add(popup);
		SortCamera();
	}

	// A help or guide page: nothing to fill, its close button closes it.
	Popup CreateHelpPopup(string _prefab)
	{
		Popup popup = CreatePopup(_prefab);
		if (popup != null)
			popup.SetMakeBagicPopup();
		return popup;
	}

	// Arena ------------------------------------------------------------------------------------

	public Popup MakeAccureSystemPopup(PurchaseAccumulationEventResultParameter res)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAccureSystem");
		if (popup != null)
			popup.SetAccureSystemPopup(PopupType.ACCURESYSTEM, res);
		return popup;
	}

	public Popup MakeAdventureFailGuidePopup(int SelectIdx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAdventureFailGuide");
		if (popup != null)
			popup.SetAdventureFailGuidePopup(SelectIdx);
		return popup;
	}

	public Popup MakeArenaGradeInfo(int curGrade)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaGradeInfo");
		if (popup != null)
			popup.SetArenaGradeInfoPopup(PopupType.ARENAGRADEINFO, curGrade);
		return popup;
	}

	public Popup MakeArenaHeroInfo(HeroBases herobase, WorldArenaTeamOverviewNode node)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaHeroInfo");
		if (popup != null)
			popup.SetArenaHeroInfoPopup(PopupType.ARENAHEROINFO, herobase, node);
		return popup;
	}

	public Popup MakeArenaPetInfo(PetPrime petbases, WorldArenaTeamOverviewNode node)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaPetInfo");
		if (popup != null)
			popup.SetArenaPetInfoPopup(PopupType.ARENAPETINFO, petbases, node);
		return popup;
	}

	// The league change after an arena season (both directions share PopupArenaRankChange).
	public Popup MakeArenaRankUpPopup(int beforeLeague, int currentLeague)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaRankChange");
		if (popup != null)
			popup.SetArenaRankUpPopup(beforeLeague, currentLeague);
		return popup;
	}

	public Popup MakeArenaRankDownPopup(int beforeLeague, int currentLeague)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaRankChange");
		if (popup != null)
			popup.SetArenaRankDownPopup(beforeLeague, currentLeague);
		return popup;
	}

	/// <summary>
	/// Another player's team, shown as a bubble at pos (beside the row tapped), like a small popup.
	/// </summary>
	public Popup MakeArenaSimpleTeamInfoPopup(string country, int serverid, int userlv, string nickname, string teamJson, Vector3 pos)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaSimpleTeamInfo");
		if (popup == null)
			return null;

		popup.SetArenaSimpleTeamInfoPopup(PopupType.ARENASIMPLETEAMINFO, country, serverid, userlv, nickname, teamJson);
		if (popup.SmallPop != null)
		{
			popup.SmallPop.transform.position = new Vector3(pos.x, pos.y, popup.SmallPop.transform.position.z);
		}
		return popup;
	}

	// The defence team (its overview JSON) ...
	public Popup MakeArenaTeamInfoPopup(string titleLabel, string teaminfo, WorldArenaTeamExtInfo autoskillinfo)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTeamInfo");
		if (popup != null)
			popup.SetArenaTeamInfoPopup(PopupType.ARENATEAMINFO, titleLabel, teaminfo, autoskillinfo);
		return popup;
	}

	// ... or the attack team being set up; setupMethod saves its auto-skill settings.
	public Popup MakeArenaTeamInfoPopup(string titleLabel, HeroCompanion[] herolist, ServerCommon.Pets.PetCompanion[] petlist, delegatePopupMessage setupMethod)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTeamInfo");
		if (popup != null)
			popup.SetArenaTeamInfoPopup(PopupType.ARENATEAMINFO, titleLabel, herolist, petlist, setupMethod);
		return popup;
	}

	// Arena tournament -------------------------------------------------------------------------

	// The gold the cheers of the tournament pay (the cheer popup's info button).
	public Popup MakeArenaTourmentCheerRewardInfoPopup(int Gold)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTourmentCheerRewardInfo");
		if (popup != null)
			popup.SetArenaTourmentRewardInfoPopup(Gold);
		return popup;
	}

	public Popup MakeArenaTourmentEnterCheerPopup(bool bCheer, int TotalCheerNum, List<ArenaTournamentCheer> CheerPossibleList, long CheerManidx, bool bSeasonEnd, bool bCheerPossible)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTourmentEnterCheer");
		if (popup != null)
			popup.SetMakArenaTournamentEnterCheerPopup(bCheer, TotalCheerNum, CheerPossibleList, CheerManidx, bSeasonEnd, bCheerPossible);
		return popup;
	}

	public Popup MakeArenaTourmentEnterUserDetailPopup(ArenaTournamentJoinPlayerInfoResultParameter info)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTourmentEnterUserDetail");
		if (popup != null)
			popup.SetMakArenaTournamentEnterUserDetailPopup(info);
		return popup;
	}

	public Popup MakeArenaTourmentEnterUserResultPopup(List<ArenaTournamentEndCombatDesc> playerList, ArenaTournamentRound SelectRound, int groupIdx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTourmentEnterUserResult");
		if (popup != null)
			popup.SetArenaTourmentEnterUserResultPopup(playerList, SelectRound, groupIdx);
		return popup;
	}

	public Popup MakeArenaTourmentFinalResultPopup(List<ArenaTournamentSeasonHistory> PrevHistory, ArenaTournamentSeasonHistory CurHistory, int CurSeasonNum)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTourmentFinalResult");
		if (popup != null)
			popup.SetArenaTourmentFinalResultPopup(PrevHistory, CurHistory, CurSeasonNum);
		return popup;
	}

	public Popup MakeArenaTourmentGiveRewardPopup(ArenaTournamentGetRewardResultParameter RewardInfo, delegatePopupMessage TopDlg, delegatePopupMessage BottomLeftDlg, delegatePopupMessage BottomRightDlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupArenaTourmentGiveReward");
		if (popup != null)
			popup.SetArenaTourmentGiveRewardPopup(RewardInfo, TopDlg, BottomLeftDlg, BottomRightDlg);
		return popup;
	}

	public Popup MakeArenaTourmentHelpPopup()
	{
		return CreateHelpPopup("UI/Popup/New_PopupArenaTourmentHelp");
	}

	// Awakening --------------------------------------------------------------------------------

	public Popup MakeAwakenFragmentStorePopup(ItemTable.eFragmentType type)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenFragmentStore");
		if (popup != null)
			popup.SetAwakenFragmentStorePopup(type);
		return popup;
	}

	public Popup MakeAwakenFragmentBuyPopup(Shop_AwakeningEquip.FragmentList fragmentProduct, ItemTable.eFragmentType type, int fragmentBuyValue, int fragmentCntValue)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenFragmentBuy");
		if (popup != null)
			popup.SetAwakenFragmentBuyPopup(fragmentProduct, type, fragmentBuyValue, fragmentCntValue);
		return popup;
	}

	public Popup MakeAwakenFragmentEquipPickPopup(Shop_AwakeningEquip.EquipProductList awakeningEquip)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenFragmentEquipPick");
		if (popup != null)
			popup.SetAwakenFragmentEquipPickPopup(awakeningEquip);
		return popup;
	}

	public Popup MakeAwakenFragmentEquipPickResultPopup(Shop_AwakeningEquip.EquipProductList awakeningEquip, EquipItemContext item)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenFragmentEquipPickResult");
		if (popup != null)
			popup.SetAwakenFragmentEquipPickResultPopup(awakeningEquip, item);
		return popup;
	}

	public Popup MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType type)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenMaterialDictionary");
		if (popup != null)
			popup.SetAwakenMaterialDictionaryPopup(type);
		return popup;
	}

	public Popup MakeAwakenSkillSalfBuffPopup(string PopupMsg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenSkillSalfBuff");
		if (popup != null)
			popup.SetAwakenSkillSalfBuffPopup(PopupMsg);
		return popup;
	}

	// B .. C -----------------------------------------------------------------------------------

	/// <summary>
	/// An OK/cancel message with the discount event's tooltip of the category; the buttons are
	/// wired as in MakeBasicOKCLRPopup.
	/// </summary>
	public Popup MakeBagicDiscountPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, DiscountCategory category, PacketType packetType)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupBagicDiscount");
		if (popup == null)
			return null;

		if (popup.SetInfo != null)
		{
			EventDelegate.Set(popup.SetInfo.GetComponent<UIButton>().onClick, popup.PressOKBtn);
		}
		if (popup.RightBtn != null)
		{
			EventDelegate.Set(popup.RightBtn.GetComponent<UIButton>().onClick, popup.PressCLRBtn);
		}

		popup.SetBagicDiscountPopup(type, msg, okdlg, clrdlg, category, packetType);
		return popup;
	}

	public Popup MakeBossRaidHelpPopup()
	{
		return CreateHelpPopup("UI/Popup/New_PopupBossRaidHelp");
	}

	/// <summary>
	/// Asks to buy a growth-room ticket at the table's price; the buy button runs
	/// PopupBuyGrowthTicket.BuyTicket, which closes the popup when the ticket is bought.
	/// </summary>
	public Popup MakeBuyGrowthTicketPopup(string msg, RewardType priceType, int priceValue)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupBuyGrowthTicket");
		if (popup == null)
			return null;

		popup.SetCheckCostPopup(msg, null, priceType, priceValue);
		PopupBuyGrowthTicket buy = popup.GetComponent<PopupBuyGrowthTicket>();
		if (buy != null)
			buy.Init(popup);
		return popup;
	}

	public Popup MakeCharacterDetailRaceInfoPopup(string Race)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCharacterDetailRaceInfo");
		if (popup != null)
			popup.SetMakeCharacterDetailRaceInfoPopup(Race);
		return popup;
	}

	public Popup MakeCharacterDetailRoleTypeInfoPopup(HeroCombatRoleType RoleType)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCharacterDetailRoleTypeInfo");
		if (popup != null)
			popup.SetMakeCharacterDetailRoleTypeInfoPopup(RoleType);
		return popup;
	}

	public Popup MakeCostumePackageHelpPopup()
	{
		return CreateHelpPopup("UI/Popup/New_PopupCostumePackageHelp");
	}

	public Popup MakeCostumeSaleBuffPopup(string SaleMsg, string Msg, int DiscountRate, string RemainMsg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCostumeSaleBuff");
		if (popup != null)
			popup.SetCostumeSaleBuff(SaleMsg, Msg, DiscountRate, RemainMsg);
		return popup;
	}

	public Popup MakeCostumeSaleBuffOkClrPopup(string MainMSG, float DiaCost, float RubyCost, int DiscountRate, delegatePopupMessage OKDelegate)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCostumeSaleBuffOkClr");
		if (popup != null)
			popup.SetCostumeSaleBuffOkClr(MainMSG, DiaCost, RubyCost, DiscountRate, OKDelegate);
		return popup;
	}

	// D ----------------------------------------------------------------------------------------

	/// <summary>
	/// Asks to divide the hero idx (manidx uidx) in two; bequip shows the warning that its
	/// equipment comes off. okdlg runs on OK.
	/// </summary>
	public Popup MakeDividePopup(PopupType type, int idx, long uidx, bool bequip, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupDivide");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = null;
		popup.SetDivideIcon(idx, uidx, bequip);
		PushPopup(popup);
		return popup;
	}

	// The two heroes the division gave.
	public Popup MakeDivideFinishPopup(PopupType type, int idx, int idx2)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupDivideFinish");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = null;
		popup.Btn2Dlg = null;
		popup.SetDivideFinishIcon(idx, idx2);
		PushPopup(popup);
		return popup;
	}

	// E ----------------------------------------------------------------------------------------

	public Popup MakeEquipChangeConfirmPopup(List<int> EquipItemIdxs, long ManIdx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEquipChangeConfirm");
		if (popup != null)
			popup.SetEquipChangeConfirmPopup(EquipItemIdxs, ManIdx);
		return popup;
	}

	public Popup MakeEquipDecompositionConfirmPopup(EquipItemContext[] DecompositionSlotList, delegatePopupMessage onConfirm)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEquipDecompositionConfirm");
		if (popup != null)
			popup.SetEquipDecompositionConfirmPopup(DecompositionSlotList, onConfirm);
		return popup;
	}

	public Popup MakeEquipDecompositionResultPopup(List<ItemArticle> shardList)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEquipDecompositionResult");
		if (popup != null)
			popup.SetEquipDecompositionResultPopup(shardList);
		return popup;
	}

	public Popup MakeEquipItemOptionChnageOkCLRPopup(string str, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEquipItemOptionChnageOkCLR");
		if (popup != null)
			popup.SetEquipItemOptionChnageOkCLRPopup(str, okdlg);
		return popup;
	}

	/// <summary>
	/// Asks to evolve _left with _right (their icons side by side); okdlg runs on OK.
	/// </summary>
	public Popup MakeEvolutionReadyPopup(HeroCompanion _left, HeroCompanion _right, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEvolutionReady");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.OKCLR;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = null;
		popup.SetEvolutionReady(_left, _right);
		PushPopup(popup);
		return popup;
	}

	public Popup MakeExRewardPopup(List<HeroDungonClrReward> rewardlist, delegatePopupMessage dlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExReward");
		if (popup != null)
			popup.SetExRewardPopup(PopupType.EXREWARD, rewardlist, dlg);
		return popup;
	}

	// F ----------------------------------------------------------------------------------------

	/// <summary>
	/// Asks to fuse _left with _right (their icons side by side); okdlg runs on OK.
	/// </summary>
	public Popup MakeFusionReadyPopup(HeroCompanion _left, HeroCompanion _right, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupFusionReady");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.OKCLR;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = null;
		popup.SetFusionReady(_left, _right);
		PushPopup(popup);
		return popup;
	}

	// G ----------------------------------------------------------------------------------------

	public Popup MakeGetRewardPopup(RewardValueDesc reward)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGetReward");
		if (popup != null)
			popup.SetGetRewardPopup(reward);
		return popup;
	}

	// The goblin store with the product list the server sent.
	public Popup MakeGoblinStorePopup(ServerCommon.PersonalVendor.PersonalVendor_GetProductListResultParameter info)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGoblinStore");
		if (popup != null)
			popup.SetGoblinStorePopup(PopupType.GOBLINSTORE, info);
		return popup;
	}

	public Popup MakeGrowthRoomEnterPopup(int roomidx, long selectidx = 0, delegatePopupMessage selectdlg = null)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGrowthRoomHeroSelect");
		if (popup != null)
			popup.SetGrowthRoomEnterPopup(roomidx, selectidx, selectdlg);
		return popup;
	}

	public Popup MakeGrowthStartPopup(string msg, int ticket, RewardType type, int value, delegatePopupMessage okbtn)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGrowthStart");
		if (popup != null)
			popup.SetGrowthStartPopup(msg, ticket, type, value, okbtn);
		return popup;
	}

	public Popup MakeGrowthInfoPopup(HeroCompanion herodata, HeroGrowth before, HeroGrowth after)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGrowthRoom_GrowthInfo");
		if (popup != null)
			popup.SetGrowthInfoPopup(herodata, before, after);
		return popup;
	}

	public Popup MakeGrowthCompletePopup(HeroCompanion herodata, HeroGrowth before, HeroGrowth after)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGrowthRoom_GrowthInfo");
		if (popup != null)
			popup.SetGrowthCompletePopup(herodata, before, after);
		return popup;
	}

	public Popup MakeGrowthGuidePopup()
	{
		return CreateHelpPopup("UI/Popup/New_PopupGrowthGuide");
	}

	public Popup MakeGuideQuestClearPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuideQuestClear");
		if (popup != null)
			popup.SetGuideQuestClearPopup(PopupType.GUIDEQUESTCLEAR);
		return popup;
	}

	public Popup MakeGuideQuestHelpPopup(PerformGuideQuestTask currentTask)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuideQuestHelp");
		if (popup != null)
			popup.SetGuideQuestHelpPopup(PopupType.GUIDEQUESTHELP, currentTask);
		return popup;
	}

	public Popup MakeGuideQuestRewardPopup(NewGuideQuest_TakeRewardResultParameter res)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuideQuestComplete");
		if (popup != null)
			popup.SetGuideQuestRewardPopup(PopupType.GUIDEQUESTREWARD, res);
		return popup;
	}

	// Guild ------------------------------------------------------------------------------------

	public Popup MakeGuildInfoPopup(Guild.GetGuildVisibleInfoResultParameter res)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildInfo");
		if (popup != null)
			popup.SetGuildInfoPopup(res);
		return popup;
	}

	public Popup MakeGuildNameChangePopup(int pidx, delegateReceiveMessage dlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildNameChange");
		if (popup != null)
			popup.SetGuildNameChangePopup(pidx, dlg);
		return popup;
	}

	public Popup MakeGuildShopCharge(Guild.GuildFinance finance, List<Guild.GuildCoinShopDesc> productList)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildShopCharge");
		if (popup != null)
			popup.SetGuildShopChargePopup(finance, productList);
		return popup;
	}

	/// <summary>
	/// The answer to taking a guild war reward (pType: the season's or the warfare's): its
	/// "season" or "warfare" part, and "reward" when one was given, "nojoin" when the guild did
	/// not take part, "noreward" otherwise. OK runs okdlg (the caller refreshes its reward images).
	/// </summary>
	public Popup MakeGuildWarRewardPopup(PacketType pType, bool bReward, bool bJoinGuild, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildWarReward");
		if (popup == null)
			return null;

		ShowChild(popup, "season", pType == PacketType.TakeGuildWarSeasonRewardRequestParameter);
		ShowChild(popup, "warfare", pType != PacketType.TakeGuildWarSeasonRewardRequestParameter);
		ShowChild(popup, "reward", bReward);
		ShowChild(popup, "nojoin", !bReward && !bJoinGuild);
		ShowChild(popup, "noreward", !bReward && bJoinGuild);

		WirePopupButtons(popup);
		PlacePopup(popup);
		popup._PType = PopupType.OK;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = null;
		PushPopup(popup);
		return popup;
	}

	static void ShowChild(Popup popup, string name, bool show)
	{
		Transform child = popup.transform.FindChild(name);
		if (child != null)
			child.gameObject.SetActive(show);
	}

	public Popup MakeGuildTowerNoticePopup(GuildConquest.GetGuildNoticeBoardResultParameter res, Guild.GuildMemberGrade guildGrade, int nMyGuildIdx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerNotice");
		if (popup != null)
			popup.SetGuildTowerNoticePopup(res, guildGrade, nMyGuildIdx);
		return popup;
	}

	public Popup MakeGuildTowerRewardPopup(GuildConquest.GetGuildRaidRewardInfoResultParameter res, int nDifficult, int nMyGuildIdx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerReward");
		if (popup != null)
			popup.SetGuildTowerRewardPopup(res, nDifficult, nMyGuildIdx);
		return popup;
	}

	public Popup MakeGuildTowerRewardListPopup(GuildTowerRewardGrade type, int nDifficult)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerRewardList");
		if (popup != null)
			popup.SetGuildTowerRewardListPopup(type, nDifficult);
		return popup;
	}

	public Popup MakeGuildTowerRewardRoulettePopup(GuildConquest.TakeGuildRaidRewardResultParameter res, int difficult)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerRewardRoulette");
		if (popup != null)
			popup.SetGuildTowerRewardRoulettePopup(res, difficult);
		return popup;
	}

	public Popup MakeGuildTowerRewardRouletteOkPopup(GuildConquest.TakeGuildRaidRewardResultParameter res)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerRewardRouletteOk");
		if (popup != null)
			popup.SetGuildTowerRewardRouletteOkPopup(res);
		return popup;
	}

	public Popup MakeGuildTowerHelpPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerHelp");
		if (popup != null)
			popup.SetGuildTowerHelpPopup();
		return popup;
	}

	public Popup MakeGuildTowerFloorInfoPopup(List<GuildConquest.GuildRaidMemberInfo> memberList)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerFloorInfo");
		if (popup != null)
			popup.SetGuildTowerFloorInfoPopup(memberList);
		return popup;
	}

	public Popup MakeGuildTowerBossBuffInfoPopup(GuildRaidTable.GuildRaidBuff activeBuff)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTowerBossBuffInfo");
		if (popup != null)
			popup.SetGuildTowerBossBuffInfoPopup(activeBuff);
		return popup;
	}

	public Popup MakeGuildTreasureHunterFilterPopup(PopupGuildTreasureHunterFilter.SetFilterDelegate del, GuildTreasureHunterUI.FilterType type)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTreasureHunterFilter");
		if (popup != null)
			popup.SetGuildTreasureHunterFilterPopup(del, type);
		return popup;
	}

	// The rewards of a treasure hunt's owner and of its helpers (reward group ids of the table).
	public Popup MakeGuildTreasureHunterRewardPopup(int groupidx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTreasureHunterReward");
		if (popup != null)
			popup.SetGuildTreasureHunterRewardPopup(groupidx);
		return popup;
	}

	public Popup MakeGuildTreasureHunterHelperRewardPopup(int groupidx)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildTreasureHunterHelperReward");
		if (popup != null)
			popup.SetGuildTreasureHunterHelperRewardPopup(groupidx);
		return popup;
	}

	// Hero mix ---------------------------------------------------------------------------------

	// Asks to mix the hero _bases; okdlg runs on OK.
	public Popup MakeHeroMixPopup(delegatePopupMessage okdlg, HeroBases _bases)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupHeroMix");
		if (popup != null)
			popup.SetMakeMix(okdlg, _bases);
		return popup;
	}

	// The hero the mix made; OkBtn runs on OK.
	public Popup MakeHeroMixCompletePopup(HeroBases _Bases, delegatePopupMessage _OkBtn = null)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupHeroMixComplete");
		if (popup != null)
			popup.SetMakeMixComplete(_Bases, _OkBtn);
		return popup;
	}

	// The list of the heroes the player has for a material slot: the caller fills the grid
	// (the popup's CenterBtn).
	public Popup MakeHeroMixMaterialPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupHeroMixMaterial");
		if (popup != null)
			popup.SetMakeHeroMix();
		return popup;
	}

	public Popup MakeHeroMixHelpPopup()
	{
		return CreateHelpPopup("UI/Popup/New_PopupHeroMixHelp");
	}

	// L ----------------------------------------------------------------------------------------

	// The lucky dice board the server sent.
	public Popup MakeLuckyDicePopup(ServerCommon.LuckyDice.LuckyDice_GetBoardResultParameter res)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupLuckyDice");
		if (popup != null)
			popup.SetLuckyDicePopup(res);
		return popup;
	}

	public Popup MakeLuckyDiceRewardPopup(RewardValueDesc reward, bool bShowChat, delegatePopupMessage dlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupLuckyDiceReward");
		if (popup != null)
			popup.SetLuckyDiceRewardPopup(reward, bShowChat, dlg);
		return popup;
	}

	// Costumes -----------------------------------------------------------------------------------

	// The costume package on sale; the caller fills it (CostumeStore.SetCostumePackagePopup).
	public GameObject MakeCostumePackagePopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCostumePackage");
		if (popup == null)
			return null;

		popup.SetCostumePopup(PopupType.COSTUMEPACKAGE);
		return popup.gameObject;
	}

	// A hero's costumes to put on; the caller fills it, clrDlg runs when it is closed.
	public GameObject MakeEquipCostumePopup(delegatePopupMessage clrDlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEquipCostume");
		if (popup == null)
			return null;

		popup.SetCostumePopup(PopupType.EQUIPCOSTUME, clrDlg);
		return popup.gameObject;
	}

	// E (more) ------------------------------------------------------------------------------------

	// The experience potions to use on a hero or pet: the caller's screen fills it.
	public Popup MakeEXPPotionPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupEXPPotion");
		if (popup != null)
			popup.SetEXPPotionPopup(PopupType.EXPPotion);
		return popup;
	}

	/// <summary>
	/// The event package's notice: the event names its popup's prefab (imageurl, e.g.
	/// PopupEventGuerillaStore01), whose popup is a UIEventCashProductPopupButton; null when there is no such prefab. The caller fills it.
	/// </summary>
	public UIEventCashProductPopupButton MakeEventCashProductPopup(string imageurl)
	{
		UIEventCashProductPopupButton popup = CreatePopup("UI/Popup/" + imageurl) as UIEventCashProductPopupButton;
		if (popup != null)
			popup.SetEventCashProductPopup();
		return popup;
	}

	// Asks to expand a storage by one step from cur places, for gems; okdlg sends the request.
	public Popup MakeExpandEquipPopup(int cur, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExpandEquip");
		if (popup != null)
			popup.SetExpandEquip(PopupType.OKCLR, cur, okdlg);
		return popup;
	}

	public Popup MakeExpandHeroPopup(int cur, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExpandHero");
		if (popup != null)
			popup.SetExpandHero(PopupType.OKCLR, cur, okdlg);
		return popup;
	}

	public Popup MakeExpandPetPopup(int cur, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExpandPet");
		if (popup != null)
			popup.SetExpandPet(PopupType.OKCLR, cur, okdlg);
		return popup;
	}

	public Popup MakeExpandRunePopup(int cur, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExpandRune");
		if (popup != null)
			popup.SetExpandRune(PopupType.OKCLR, cur, okdlg);
		return popup;
	}

	public Popup MakeExpandJewelPopup(int cur, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExpandJewel");
		if (popup != null)
			popup.SetExpandJewel(PopupType.OKCLR, cur, okdlg);
		return popup;
	}

	// The older screens (TeamManagement, EquipUI) ask the same through these names.
	public Popup MakeExtendEquipPopup(int cur, delegatePopupMessage okdlg)
	{
		return MakeExpandEquipPopup(cur, okdlg);
	}

	public Popup MakeExtendHeroPopup(int cur, delegatePopupMessage okdlg)
	{
		return MakeExpandHeroPopup(cur, okdlg);
	}

	public Popup MakeExtendRunePopup(int cur, delegatePopupMessage okdlg)
	{
		return MakeExpandRunePopup(cur, okdlg);
	}

	// Exploration: the caller fills the popup (its Camera/Panel) ---------------------------------

	public GameObject MakeExploreArmesPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExploreArmes");
		if (popup == null)
			return null;
		popup.SetExploreArmesPopup();
		return popup.gameObject;
	}

	public GameObject MakeExploreArmesJoinPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExploreArmesJoin");
		if (popup == null)
			return null;
		popup.SetExploreArmesJoinPopup();
		return popup.gameObject;
	}

	public GameObject MakeExploreArmesStartPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExploreArmesStart");
		if (popup == null)
			return null;
		popup.SetExploreArmesStartPopup();
		return popup.gameObject;
	}

	public GameObject MakeExploreArmesRewardPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExploreArmesReward");
		if (popup == null)
			return null;
		popup.SetExploreArmesRewardPopup();
		return popup.gameObject;
	}

	public GameObject MakeExploreArmesRewardInfoPopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupExploreArmesRewardInfo");
		if (popup == null)
			return null;
		popup.SetExploreArmesRewardInfoPopup();
		return popup.gameObject;
	}

	// F (more) ------------------------------------------------------------------------------------

	/// <summary>
	/// The hero idx a fusion or evolution gave. okdlg runs on OK; with recompositiondlg the popup
	/// also offers to fuse again (a 6-star result), which runs it.
	/// </summary>
	public Popup MakeFusionPopup(int idx, delegatePopupMessage okdlg, delegatePopupMessage recompositiondlg = null)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupFusion");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.FUSION;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = null;
		popup.SetFusionPopup(idx, recompositiondlg);
		PushPopup(popup);
		return popup;
	}

	// L (more) ------------------------------------------------------------------------------------

	/// <summary>
	/// The hero's limit break result; obj: the new limit stage, the new max level (both strings),
	/// the hero and the manidx list of the heroes used. okdlg runs on OK.
	/// </summary>
	public Popup MakeLimitUPPopup(List<object> obj, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupLimitUP");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.LimitResult;
		popup.Btn1Dlg = okdlg;
		popup.SetLimitUPPopup(obj);
		PushPopup(popup);
		return popup;
	}

	// Items ----------------------------------------------------------------------------------------

	/// <summary>
	/// An equipment item below grade 7: the item idx (a table item, e.g. a craft's result) or the
	/// owned item equip, selectIcon the inventory icon tapped. okdlg runs on OK (equip, unequip),
	/// clrdlg on sell, closedlg on close. ITEM and ITEM2 (the equipped one) stand side by side to be
	/// compared (New_PopupEquip and New_PopupEquip2); ITEMSELL sells from the one count. The item
	/// popup shows no message: msg is not shown.
	/// </summary>
	public Popup MakeItemPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, int idx, PopupItemSubType subtype = PopupItemSubType.NORMAL)
	{
		return MakeItemPopup(type, null, okdlg, clrdlg, closedlg, idx, null, subtype);
	}

	public Popup MakeItemPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, EquipItemContext equip, PopupItemSubType subtype = PopupItemSubType.NORMAL)
	{
		return MakeItemPopup(type, null, okdlg, clrdlg, closedlg, 0, equip, subtype);
	}

	public Popup MakeItemPopup(PopupType type, string msg, IconManage selectIcon, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, EquipItemContext equip, PopupItemSubType subtype = PopupItemSubType.NORMAL)
	{
		return MakeItemPopup(type, selectIcon, okdlg, clrdlg, closedlg, 0, equip, subtype);
	}

	Popup MakeItemPopup(PopupType type, IconManage selectIcon, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, int idx, EquipItemContext equip, PopupItemSubType subtype)
	{
		Popup popup = CreatePopup(type == PopupType.ITEM2 ? "UI/Popup/New_PopupEquip2" : "UI/Popup/New_PopupEquip");
		if (popup == null)
			return null;

		if (type == PopupType.ITEMSELL)
		{
			SellCount = 1;
		}

		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = clrdlg;
		popup.SetItemIcon(selectIcon, idx, equip, subtype, closedlg);
		PushPopup(popup);
		return popup;
	}

	/// <summary>
	/// An equipment item of grade 7 and up (New_PopupAwakenItem): as MakeItemPopup, and its centre
	/// button opens the item's jewel sockets (state: whether a hero wears it); refreshDlg runs
	/// after a jewel change. equipDlg runs on equip (OK), sellDlg on sell, closeDlg on close.
	/// </summary>
	public Popup MakeItemAwakenPopup(PopupType type, string msg, EquipItemContext equip, delegatePopupMessage equipDlg, delegatePopupMessage sellDlg, delegatePopupMessage closeDlg, delegatePopupMessage refreshDlg, PopupJewelEquip.EquipItemState state)
	{
		return MakeItemAwakenPopup(type, msg, null, equip, equipDlg, sellDlg, closeDlg, refreshDlg, state);
	}

	public Popup MakeItemAwakenPopup(PopupType type, string msg, IconManage selectIcon, EquipItemContext equip, delegatePopupMessage equipDlg, delegatePopupMessage sellDlg, delegatePopupMessage closeDlg, delegatePopupMessage refreshDlg, PopupJewelEquip.EquipItemState state = PopupJewelEquip.EquipItemState.NotEquiped)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupAwakenItem");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = equipDlg;
		popup.Btn2Dlg = sellDlg;
		popup.SetAwakenItemIcon(selectIcon, equip, equipDlg, sellDlg, closeDlg, refreshDlg, state);
		PushPopup(popup);
		return popup;
	}

	/// <summary>
	/// A hero material the player has (HEROMATERIALITEM): okdlg on OK, clrdlg sells the count
	/// chosen (the popup stays open), closedlg on close.
	/// </summary>
	public Popup MakeHeroMaterialPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, ItemArticle item, PopupItemSubType subtype = PopupItemSubType.NORMAL)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupHeroMaterial");
		if (popup == null)
			return null;

		SellCount = 1;
		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = clrdlg;
		popup.SetHeroMaterialIcon(item, subtype, closedlg);
		PushPopup(popup);
		return popup;
	}

	// Jewels ---------------------------------------------------------------------------------------

	/// <summary>
	/// A jewel the player has (PopupJewelDetail, which wires its enchant, upgrade and sell buttons
	/// to the callbacks); closeDlg runs on close.
	/// </summary>
	public Popup MakeJewelPopup(IconManage selectIcon, ServerCommon.Jewels.JewelPrime jewel, delegatePopupMessage enchantDlg, delegatePopupMessage upgradeDlg, delegatePopupMessage evolutionDlg, delegatePopupMessage sellDlg, delegatePopupMessage closeDlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupJewelDetail");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.Jewel;
		popup.Btn1Dlg = null;
		popup.Btn2Dlg = null;
		popup.Btn3Dlg = closeDlg;
		PopupJewelDetail detail = popup.GetComponent<PopupJewelDetail>();
		detail.SetJewelDetailPopup(selectIcon, jewel, enchantDlg, upgradeDlg, evolutionDlg, sellDlg, closeDlg);
		PushPopup(popup);
		return popup;
	}

	/// <summary>
	/// The jewel sockets of the item equip (PopupJewelEquip); refreshDlg runs after a change.
	/// </summary>
	public Popup MakeJewelEquipPopup(EquipItemContext equip, PopupJewelEquip.EquipItemState state, delegatePopupMessage refreshDlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupJewelEquip");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.Jewel;
		popup.Btn1Dlg = null;
		popup.Btn2Dlg = null;
		popup.GetComponent<PopupJewelEquip>().SetJewelEquipPopup(equip, state, refreshDlg);
		PushPopup(popup);
		return popup;
	}

	/// <summary>
	/// The options the jewel will have after the enchant (enchantExp experience, enchantStep steps
	/// gained); okdlg runs the enchant.
	/// </summary>
	public Popup MakeJewelEnchantReadyPopup(ServerCommon.Jewels.JewelPrime jewel, int enchantExp, int enchantStep, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupJewelEnchantReady");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = PopupType.OKCLR;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = null;
		popup.GetComponent<PopupJewelEnchantReady>().SetJewelEnchantReadyPopup(jewel, enchantExp, enchantStep);
		PushPopup(popup);
		return popup;
	}

	/// <summary>
	/// The jewel an enchant, composition or evolution gave, under the title; the popup's detail
	/// (PopupJewelDetail) shows it and its close button closes it.
	/// </summary>
	public Popup MakeJewelResultPopup(PopupType type, ServerCommon.Jewels.JewelPrime jewel, string title)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupJewelResult");
		if (popup == null)
			return null;

		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = null;
		popup.Btn2Dlg = null;
		PopupJewelDetail detail = popup.GetComponent<PopupJewelDetail>();
		detail.SetJewelInfo(jewel, title);
		if (detail.CloseBtn != null)
		{
			EventDelegate.Set(detail.CloseBtn.onClick, popup.PressCloseBtn);
		}
		PushPopup(popup);
		return popup;
	}

	// Guild (more) ---------------------------------------------------------------------------------

	// The guild's emblems to pick from; OK puts the one picked on the open rename popup.
	public Popup MakeGuildEmblemChangePopup()
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupGuildEmblemChange");
		if (popup != null)
			popup.MakeEmblemPopup();
		return popup;
	}
}
