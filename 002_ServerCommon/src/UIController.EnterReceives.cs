/*
 * Part of UIController that turns server replies for entering screens into UI changes. Most Dlg
 * callbacks parse the reply JSON into a result field and raise a bool flag. The matching Receive
 * or Update method then clears that flag, checks NetworkCS.CheckNetworkError, updates shared state
 * in ManagerCS, GetEnterLobby or NetworkCS, and switches screens with ChangeUI or ChangeUI2. Some
 * receivers send a follow-up request instead of switching, and its callback continues the flow.
 * PopUI handles back navigation, and the DestroyObj coroutine tears down the current screen while
 * blocking the back and top buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

using ServerCommon;
using ServerCommon.WorldGuildWar;

public partial class UIController : MonoBehaviour {

	#region BossRaid
	/// <summary>
	/// Does nothing until the season info flag is set. bBossRaidReadyUI is used once: when it is
	/// set, the ready screen opens and the flag is cleared; otherwise the boss raid menu opens.
	/// </summary>
	private void BossRaid_GetBossRaidSeasonInfoReceive()
    {
		if (this.bBossRaid_GetBossRaidSeasonInfoResult)
        {
			// The flag is cleared before the error check, so a failed reply is handled once and is
			// not acted on again by a later call.
			this.bBossRaid_GetBossRaidSeasonInfoResult = false;

			if (NetworkCS.CheckNetworkError() == true)
            {
				if (this.bBossRaidReadyUI)
                {
					this.bBossRaidReadyUI = false;
					ChangeUI(UIState.BossRaidReady);
				}
				else
                {
					ChangeUI(UIState.BossRaidMenu);
				}
			}
		}
    }
	#endregion

	/// <summary>
	/// Stores the parsed shop reply and raises the flag that Costume_EnterShopReceive reads.
	/// </summary>
	private void Costume_EnterShopDlg(ref string obj)
	{
		Costume_EnterShopResult = JsonConvert.DeserializeObject<ServerCommon.Costume.Costume_EnterShopResultParameter>(obj); 
		bCostume_EnterShopResult = true;
	}

	private void Costume_EnterShopReceive()
	{
		if (bCostume_EnterShopResult)
		{			
			bCostume_EnterShopResult = false;
			if(NetworkCS.CheckNetworkError())
			{
				ManagerCS.instance.StartCostumeStoreTimer();                
				ChangeUI(UIState.CostumeStore);
				GetEnterLobby.costume_discount_rate = Costume_EnterShopResult.costume_discount_rate;
				
				// The server's discount rate wins unless it is zero or negative and a sale buff
				// came with it. For example, a rate of 0 with saleBuff.dcRate 10 gives 10, while a
				// rate of 5 stays 5 whatever the buff holds.
				if (GetEnterLobby.costume_discount_rate <= 0 && Costume_EnterShopResult.saleBuff != null)
				{
					GetEnterLobby.costume_discount_rate = Costume_EnterShopResult.saleBuff.dcRate;
				}
			}
		}
	}

	private void EnterSpecialDungeonModeDlg(ref string obj)
	{ 
		EnterSpecialDungeonModeResult = JsonConvert.DeserializeObject<ServerCommon.EnterSpecialDungeonModeResultParameter>(obj); 
		bEnterSpecialDungeonModeResult = true; 
	}

	private void EnterSpecialDungeonModeReceive()
	{
		if (bEnterSpecialDungeonModeResult)
		{			
			bEnterSpecialDungeonModeResult = false;
			if(NetworkCS.CheckNetworkError())
			{	
				// Passes the parsed reply to the EnterSpecialDungeonsInfo held by ManagerCS
				// through its CopyTo method before any screen change.
				ManagerCS.instance.EnterSpecialDungeonsInfo.CopyTo(EnterSpecialDungeonModeResult);
				
				// bAgain is consumed here. When it is set, the skewed ready screen opens and the
				// flag is reset; otherwise the normal special dungeon screen opens.
				if (ManagerCS.instance.bAgain)
				{
					ManagerCS.instance.bAgain = false;
					ChangeUI(UIState.SkewedSpecialDungeonReady);	
				}
				else 
				{
					ChangeUI(UIState.SpecialDungeon);	
				}				
			}
		}
	}

	/// <summary>
	/// Writes to the same EnterSpecialDungeonModeResult field as the other special dungeon
	/// callbacks, so only the flag tells the replies apart. A later reply overwrites an earlier
	/// unread one.
	/// </summary>
	private void EnterAwakenSpecialDungeonModeAdventureDlg(ref string obj)
	{ 
		EnterSpecialDungeonModeResult = JsonConvert.DeserializeObject<ServerCommon.EnterSpecialDungeonModeResultParameter>(obj);		
		bEnterAwakenSpecialDungeonModeAdventureResult = true; 
	}
	
	private void EnterAwakenSpecialDungeonModeAdventureReceive()
	{
		if (bEnterAwakenSpecialDungeonModeAdventureResult)
		{			
			bEnterAwakenSpecialDungeonModeAdventureResult = false;
			if(NetworkCS.CheckNetworkError())
			{	
				ManagerCS.instance.EnterSpecialDungeonsInfo.CopyTo(EnterSpecialDungeonModeResult);

				// No screen change happens here. The next step depends on the helper list reply
				// that is handled by GetHelperListAwakenSpecialDungeonDlg.
				NetworkCS.instance.Connect(PacketType.GetHelperListRequestParameter,null,GetHelperListAwakenSpecialDungeonDlg,false);
			}
		}
	}

	private void EnterSuperAwakenSpecialDungeonModeAdventureDlg(ref string obj)
	{ 
		EnterSpecialDungeonModeResult = JsonConvert.DeserializeObject<ServerCommon.EnterSpecialDungeonModeResultParameter>(obj);		
		bEnterSuperAwakenSpecialDungeonModeAdventureResult = true; 
	}
	
	private void EnterSuperAwakenSpecialDungeonModeAdventureReceive()
	{
		if (bEnterSuperAwakenSpecialDungeonModeAdventureResult)
		{			
			bEnterSuperAwakenSpecialDungeonModeAdventureResult = false;
			if(NetworkCS.CheckNetworkError())
			{	
				ManagerCS.instance.EnterSpecialDungeonsInfo.CopyTo(EnterSpecialDungeonModeResult);

				ChangeUI(UIState.SuperAwakenSpecialDungeonAdventure);
			}
		}
	}
	
	private void EnterGuildWarLobbyDlg(ref string obj) { EnterGuildWarLobbyResult = JsonConvert.DeserializeObject<ServerCommon.WorldGuildWar.WGW_EnterGuildWarLobbyResultParameter>(obj); bEnterGuildWarLobbyResult = true; }

	private void EnterGuildWarLobbyReceive()
	{
		if (bEnterGuildWarLobbyResult)
		{			
			bEnterGuildWarLobbyResult = false;
			if(NetworkCS.CheckNetworkError())
			{
				ChangeUI(UIState.GuildWarLobby);
			}
		}
	}
	
	private void ReadyGuildRaidCombatDlg(ref string obj)
	{ ReadyGuildRaidCombatResult = JsonConvert.DeserializeObject<ServerCommon.GuildConquest.ReadyGuildRaidCombatResultParameter>(obj); bReadyGuildRaidCombatResult = true; }
	
	private void ReadyGuildRaidCombatReceive()
	{
		if (bReadyGuildRaidCombatResult)
		{			
			bReadyGuildRaidCombatResult = false;
			// Result 1001 is checked before the generic error check. It shows a popup only when
			// bGuildTowerReadyPause is set; that flag is then cleared, and pressing OK returns to
			// the main lobby through ChangeUI2.
			if(NetworkCS.ResultValue == 1001)
			{
				if( ManagerCS.instance.bGuildTowerReadyPause == true )
				{
					ManagerCS.instance.bGuildTowerReadyPause = false;
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 104), delegate(){
						ChangeUI2(UIState.MainLobby); 
					});
				}
			}
			else if(NetworkCS.CheckNetworkError())
			{
				// The pause flag is cleared on success as well, so a later 1001 reply will not
				// show the popup from a pause that has already ended.
				ManagerCS.instance.bGuildTowerReadyPause = false;

				ChangeUI(UIState.GuildTowerBattle);
			}
		}
	}
	
	
	private void EnterGuildRaidWorldDlg(ref string obj) 
	{ EnterGuildRaidWorldResult = JsonConvert.DeserializeObject<ServerCommon.GuildConquest.EnterGuildRaidWorldResultParameter>(obj); bEnterGuildRaidWorldResult = true; }
	
	private void EnterGuildRaidWorldReceive()
	{
		if (bEnterGuildRaidWorldResult)
		{			
			bEnterGuildRaidWorldResult = false;
			// Here, 1001 shows only the popup and does not change the screen.
			if(NetworkCS.ResultValue == 1001)
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI",104));
			}
			else if(NetworkCS.CheckNetworkError())
			{		
				ChangeUI(UIState.GuildTower);
			}
		}
	}
	
	private void GetMyGuildInfoDlg(ref string obj)
	{ GetMyGuildInfoResult = JsonConvert.DeserializeObject<ServerCommon.Guild.GetMyGuildInfoResultParameter>(obj); bGetMyGuildInfoResult = true; }

	private void GetMyGuildInfoReceive()
	{		
		if (bGetMyGuildInfoResult)
		{			
			bGetMyGuildInfoResult = false;
			if(NetworkCS.CheckNetworkError())
			{	
				// Set on every reply that passes the error check, whether or not the player
				// belongs to a guild.
				bCallMyGuildInfoProtocol = true;
				
				// A subcode of 0 is treated as guild membership. The guild index is stored in
				// NetworkCS and GetEnterLobby, and the guild chat channel is joined.
				if(GetMyGuildInfoResult.subcode == 0)
				{
					NetworkCS.bGuildJoin = true;
					NetworkCS.iGuildIdx = GetMyGuildInfoResult.guildPrimeInfo.guildIdx;
					NetworkCS.ChatServer.EnterGuildChatChannel(NetworkCS.iGuildIdx);
					GetEnterLobby.bJoinGuild = true;
					GetEnterLobby.guildInfo = GetMyGuildInfoResult.guildPrimeInfo;
					if(GetMyGuildInfoResult.bRecentGuildEvent == true)
					{
						// changedlg is pointed at a popup method only for the PermissionMaster and
						// JoinAccepted event codes. Any other code leaves changedlg unchanged.
						// Both branches open the guild lobby.
						if(GetMyGuildInfoResult.guildeventInfo.evtcode == ServerCommon.Guild.GuildEventCode.PermissionMaster)
							changedlg = PermissionMasterDlg;
						else if(GetMyGuildInfoResult.guildeventInfo.evtcode == ServerCommon.Guild.GuildEventCode.JoinAccepted)
							changedlg = JoinAcceptedDlg;
						ChangeUI(UIState.GuildLobby);
					}
					else
					{
						ChangeUI(UIState.GuildLobby);
					}
				}
				else
				{	
					// Not in a guild: the guild state in GetEnterLobby and NetworkCS is reset, the
					// index is set to 0, and guild chat is left. Recommended guilds are then
					// requested, and their reply opens the guild lobby.
					GetEnterLobby.bJoinGuild = false;
					GetEnterLobby.guildInfo = new ServerCommon.Guild.GuildDesc ();
					GetEnterLobby.guildInfo.guildIdx = 0;
					NetworkCS.bGuildJoin = false;
					NetworkCS.iGuildIdx = 0;
					NetworkCS.ChatServer.LeaveGuildChatChannel();
					if(GetMyGuildInfoResult.bRecentGuildEvent == true)
					{
						// Only the Banish and Delete event codes choose a popup. The recommender
						// request below is sent whatever the event code is.
						if(GetMyGuildInfoResult.guildeventInfo.evtcode == ServerCommon.Guild.GuildEventCode.Banish)
							changedlg = BanishDlg;
						else if(GetMyGuildInfoResult.guildeventInfo.evtcode == ServerCommon.Guild.GuildEventCode.Delete)
							changedlg = DeleteDlg;
						NetworkCS.instance.Connect(PacketType.GetRecommenderGuildRequestParameter, null, GetRecommenderGuildDlg, false);
					}
					else
					{
						NetworkCS.instance.Connect(PacketType.GetRecommenderGuildRequestParameter, null, GetRecommenderGuildDlg, false);
					}
				}
			}
			else
			{
				// On a network error, the same non-member reset runs but no screen change follows.
				GetEnterLobby.bJoinGuild = false;
				GetEnterLobby.guildInfo = new ServerCommon.Guild.GuildDesc ();
				GetEnterLobby.guildInfo.guildIdx = 0;
				NetworkCS.bGuildJoin = false;
				NetworkCS.iGuildIdx = 0;
				NetworkCS.ChatServer.LeaveGuildChatChannel();
			}
		}
	}
	
	private void EnterGuildTreasureHunterDlg(ref string obj)
	{
		 EnterGuildTreasureHunterResult= JsonConvert.DeserializeObject<ServerCommon.Guild.GuildTreasureHunter_EnterModeResultParameter>(obj);
		bEnterGuildTreasureHunterResult = true;
	}
	
	private void EnterGuildTreasureHunterReceive()
	{
		if (bEnterGuildTreasureHunterResult)
		{			
			bEnterGuildTreasureHunterResult = false;
			if(NetworkCS.CheckNetworkError())
			{
				ChangeUI(UIState.GuildTreasureHunter);
			}
		}
	}
	
	private void GrowthRoom_EnterRequestDlg(ref string obj) { GrowthRoom_EnterResult = JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_EnterResultParameter>(obj); bGrowthRoom_EnterResult = true; }
	
	private void GrowthRoom_EnterRequestReceive()
	{
		if (bGrowthRoom_EnterResult)
		{			
			bGrowthRoom_EnterResult = false;
			if(NetworkCS.CheckNetworkError())
			{
				GetEnterLobby.bGrowthRoomNew = false;
				ChangeUI(UIState.GrowthRoom);
			}
		}
	}
	
	private void PermissionMasterDlg()
	{
		PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI",86,GetEnterLobby.primeInfo.nickname));
	}
	
	private void JoinAcceptedDlg()
	{
		// When CheckTutorial returns false for the Guild_Lobby tutorial, no join popups are shown.
		if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.Guild_Lobby))
		{
			return;
		}

		PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 29, GetMyGuildInfoResult.guildeventInfo.guildname));
		// The check-in popup is added after the join message only when the reply reports bCheckIn.
		if (GetMyGuildInfoResult.bCheckIn == true)
		{
			PopupManager.instance.MakePopup(PopupType.GUILDCHECKIN, SSLocalization.Format("GuildUI", 196));
		}
	}
	
	private void BanishDlg(){ PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 16, GetMyGuildInfoResult.guildeventInfo.guildname)); }
	private void DeleteDlg(){ PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 13, GetMyGuildInfoResult.guildeventInfo.guildname)); }

	private void GetRecommenderGuildDlg(ref string obj)
	{ GetRecommenderGuildResult = JsonConvert.DeserializeObject<ServerCommon.Guild.GetRecommenderGuildResultParameter>(obj); bGetRecommenderGuild = true; }
	
	private void GetRecommenderGuildReceive()
	{		
		if (bGetRecommenderGuild)
		{			
			bGetRecommenderGuild = false;
			// Result 183 is checked before the generic error check. It marks the player as joined
			// in both NetworkCS and GetEnterLobby and opens the lobby through ChangeUI2.
			if(NetworkCS.ResultValue == 183)
			{
				NetworkCS.bGuildJoin = true;
				GetEnterLobby.bJoinGuild = true;
				ChangeUI2(UIState.GuildLobby);
			}
			else if(NetworkCS.CheckNetworkError())
			{
				ChangeUI(UIState.GuildLobby);
			}
		}
	}
	
	/// <summary>
	/// Only the first reply is stored. If NetworkStorageCS already holds an adventure result, the
	/// new JSON is not parsed, but the flag is still raised.
	/// </summary>
	private void EnterAdventrueDlg(ref string obj) { if(NetworkStorageCS.GetEnterAdventureModeResult() == null) NetworkStorageCS.SetEnterAdventrueMode(JsonConvert.DeserializeObject<ServerCommon.EnterAdventureModeResultParameter>(obj)); bEnterAdventureMode = true; }
	/// <summary>
	/// Shares storage with EnterAdventrueDlg and differs only in its flag. That flag leads to the
	/// Adventure screen through ChangeUI2 instead of the world map.
	/// </summary>
	private void EnterAdventrueDlg2(ref string obj)	{ if(NetworkStorageCS.GetEnterAdventureModeResult() == null) NetworkStorageCS.SetEnterAdventrueMode(JsonConvert.DeserializeObject<ServerCommon.EnterAdventureModeResultParameter>(obj)); bEnterAdventureMode2 = true; }

	private void EnterAdventureModeUpdate()
	{
		if (bEnterAdventureMode)
 		{			
			bEnterAdventureMode = false;
			if(NetworkCS.CheckNetworkError())
			{	
				// The world map BGM starts before the screen change, and only on the first-variant
				// path.
				SoundBGM.instance.Play("UIBGM_Worldmap");
				ChangeUI(UIState.WorldMap);
			}
		}
		
		if (bEnterAdventureMode2)
 		{			
			bEnterAdventureMode2 = false;
			if(NetworkCS.CheckNetworkError())
			{	
				ChangeUI2(UIState.Adventure);
			}
		}
	}
	
	/// <summary>
	/// No payload is parsed; the reply only raises the flag.
	/// </summary>
	private void TeamManagementDlg(ref string obj) { bTeamManagementReceive = true; }
	private void TeamManagementReceive()
	{
		if (bTeamManagementReceive)
		{			
			bTeamManagementReceive = false;
			
			// The button holds are released even if the request failed, so the back and top
			// buttons never stay locked after this reply.
			BackBtnHold = false;
			TopUIBtnHold = false;
			
			if(NetworkCS.CheckNetworkError())
			{				
				ChangeUI(UIState.TeamManagement);
			}
		}
	}
	
	private void VortexDungeon_GetRemainEnterCountRequestDlg(ref string obj) { VortexDungeon_GetRemainEnterCountResult = JsonConvert.DeserializeObject<ServerCommon.VortexDungeon.VortexDungeon_GetRemainEnterCountResultParameter>(obj); bVortexDungeon_GetRemainEnterCountResult = true; }
	private void VortexDungeon_GetRemainEnterCountRequestReceive()
	{
		if (bVortexDungeon_GetRemainEnterCountResult)
		{			
			bVortexDungeon_GetRemainEnterCountResult = false;
			if(NetworkCS.CheckNetworkError())
			{	
				// The remaining entry count is copied into ManagerCS before the lobby opens.
				ManagerCS.instance.VortexRemainEnterCount = VortexDungeon_GetRemainEnterCountResult.ramainEnterCount;
				ChangeUI(UIState.VortexDungeonLobby);
			}
		}
	}
	
	private void RealTimeArenaEnterDlg(ref string obj) { RealTimeArena_EnterModeResult = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_EnterModeResultParameter>(obj); bRealTimeArenaEnter = true; }
	private void Receive_RealTimeArenaEnter()
	{
		if (bRealTimeArenaEnter)
		{			
			bRealTimeArenaEnter = false;
			if(NetworkCS.CheckNetworkError())
			{
				ChangeUI(UIState.RealTimeArena);
			}
		}
	}
	
	private void RealTimeArenaEnterStoreDlg(ref string obj) { RealTimeArena_EnterShopResult = JsonConvert.DeserializeObject<ServerCommon.RealTimeArena.RealTimeArena_EnterShopResultParameter>(obj); bRealTimeArenaEnterShop = true; }
	private void Receive_RealTimeArenaEnterStore()
	{
		if (bRealTimeArenaEnterShop)
		{			
			bRealTimeArenaEnterShop = false;
			if(NetworkCS.CheckNetworkError())
			{
				ChangeUI(UIState.RealTimeArenaStore);
			}
		}
	}
	
	/// <summary>
	/// First of a request chain: items, then runes, then materials, then hero materials. Each step
	/// sends the next request only when the error check passes, so a failure ends the chain there.
	/// None of these replies are parsed here.
	/// </summary>
	private void GetItemListDlg(ref string p){ bGetItemList = true; }
	private void GetItemListReceive()
	{
		if (bGetItemList)
		{
			bGetItemList = false;
			if(NetworkCS.CheckNetworkError())
			{
				NetworkCS.instance.Connect(PacketType.GetRuneListRequestParameter, null, GetRuneListDlg);			
			}
		}
	}
	
	private void GetRuneListDlg(ref string p){ bRuneList = true; }
	private void GetRuneListReceive()
	{
		if (bRuneList)
		{
			bRuneList = false;
			if(NetworkCS.CheckNetworkError())
			{
				NetworkCS.instance.Connect(PacketType.GetMaterialListRequestParameter, null, GetMaterialListDlg);			
			}
		}
	}
	
	private void GetMaterialListDlg(ref string p){ bGetMaterialList = true; }
	private void GetMaterialListReceive()
	{
		if (bGetMaterialList)
		{			
			bGetMaterialList = false;
			if(NetworkCS.CheckNetworkError())
			{
				NetworkCS.instance.Connect(PacketType.GetHeroMaterialListRequestParameter, null, GetHeroMaterialListDlg);		
			}
		}
	}
	
	/// <summary>
	/// Last request in the list chain that GetItemListReceive starts.
	/// </summary>
	private void GetHeroMaterialListDlg(ref string p) { bGetHeroMaterialList = true; }
	private void GetHeroMaterialListReceive()
	{
		if (bGetHeroMaterialList)
		{			
		}
	}
	
	private void EnterFriendManagerDlg(ref string p) { EnterFriendManagerResult = JsonConvert.DeserializeObject<ServerCommon.EnterFriendManagerResultParameter>(p); bEnterFriendManagerReceive = true; }
	private void GetGameFriendDominionDlg(ref string p) { GetGameFriendDominionResult = JsonConvert.DeserializeObject<ServerCommon.GetGameFriendDominionResultParameter>(p); bGetGameFriendDominionReceive = true; }
	/// <summary>
	/// Two stages, both checked in one call. A successful friend manager reply requests the friend
	/// dominion data. A successful dominion reply resets the newFriends count to 0 and then opens
	/// friend management.
	/// </summary>
	private void EnterFriendManagerReceive()
	{		
		if(bEnterFriendManagerReceive)
		{
			bEnterFriendManagerReceive = false;
			if(NetworkCS.CheckNetworkError())
			{			
				NetworkCS.instance.Connect(PacketType.GetGameFriendDominionRequestParameter, null, GetGameFriendDominionDlg);
			}
		}
		
		if(bGetGameFriendDominionReceive)
		{		
			bGetGameFriendDominionReceive = false;
			if(NetworkCS.CheckNetworkError())
			{	
				GetEnterLobby.newFriends = 0;
				ChangeUI( UIState.FriendManagement );
			}
		}
	}
	
	
	private void GetMissionDailyListDlg(ref string p) { GetMissionDailyList = JsonConvert.DeserializeObject<GetMissionListResultParameter>(p); bGetMissionDailyList = true;  }
	private void GetMissionDailyListUpdate()
	{
		if (bGetMissionDailyList)
		{			
			bGetMissionDailyList = false;
			if(NetworkCS.CheckNetworkError())
			{			
				ChangeUI(UIState.MissionDaily);
			}
		}
	}
	
	private void GetMissionAchieveListDlg(ref string p) { GetMissionAchieveList = JsonConvert.DeserializeObject<GetMissionListByCategoryResultParameter>(p); bGetMissionAchieveList = true; }
	private void GetMissionAchieveListUpdate()
	{
		if (bGetMissionAchieveList)
		{			
			bGetMissionAchieveList = false;
			if(NetworkCS.CheckNetworkError())
			{	
				ChangeUI(UIState.MissionAchieve);
			}
		}
	}
	
	private void GetGuildCoinShopDlg(ref string p) { GetGuildCoinShopResult = JsonConvert.DeserializeObject<ServerCommon.Guild.GetGuildCoinShopResultParameter>(p); bGetGuildCoinShopResult = true; }
	private void GetGuildCoinShopUpdate()
	{
		if (bGetGuildCoinShopResult)
		{			
			bGetGuildCoinShopResult = false;
			if(NetworkCS.CheckNetworkError())
			{			
				ChangeUI(UIState.GuildShop);
			}
		}
	}
		
	/// <summary>
	/// Back navigation. Returns without effect while either button hold is set or when there is no
	/// previous state. An open character or pet detail view is closed first and the screen stays as
	/// it is.
	/// </summary>
	public void PopUI()
	{
		if(BackBtnHold == true) return;
		if(TopUIBtnHold == true) return;
		if(PreState == null) return;
		if(PreState.Count <= 0) return;
		
		if(UIStorageObject.CharactorDetail.activeInHierarchy == true)
        {
			UIStorageObject.CharactorDetail.GetComponent< NewCharactorDetail >().CloseBtnClick();
        }
		else if(UIStorageObject.PetDetail.activeInHierarchy == true)
		{
			UIStorageObject.PetDetail.GetComponent< PetDetail >().CloseBtnClick();
		}
		else
		{
			// Removes the back button's click handlers, records the current state as LastState,
			// and passes the popped previous state to ChangeUI2 with true.
			_FinaceObject.BackBtnObj.GetComponent< UIButton >().onClick.Clear();
			LastState = State;
			ChangeUI2(PreState.Pop(),true);
		}
	}
	
	/// <summary>
	/// Returns true if any of the first five PostBoxUI tabs on the current screen object shows an
	/// active "new" child. It expects CurStateObject to carry a PostBoxUI with at least five tabs.
	/// </summary>
	private bool CheckPostBoxNew()
	{
		bool refresh = false;
		for(int i = 0; i < 5; i++)
		{
			if(CurStateObject.GetComponent<PostBoxUI>().Tabs[i].transform.FindChild("new").gameObject.activeInHierarchy == true)
			{
				refresh = true;
			}
		}
		
		return refresh;
	}
	
	/// <summary>
	/// Coroutine that sets both button holds so PopUI and the top buttons ignore input during
	/// teardown. The TeamManagement screen is deactivated on its UIStorageObject entry instead of
	/// destroyed, while any other screen object is destroyed. The main lobby object is hidden, and
	/// announcements and popups are cleared.
	/// </summary>
	IEnumerator DestroyObj()
	{
		BackBtnHold = true;
		TopUIBtnHold = true;
		if(CurStateObject != null)
		{
			if(State == UIState.TeamManagement)
			{
				UIStorageObject.TeamManagement.SetActive(false);
				CurStateObject = null;
			}
			else
			{
				Destroy( CurStateObject.gameObject );
				CurStateObject = null;
			}
		}
		if(State == UIState.MainLobby)
		{
			if(MainLobbyObj != null) MainLobbyObj.SetActive(false);
		}
		SoundAnnounce.instance.Stop();
		PopupManager.instance.RemoveAllPops();
		// Unity carries out Destroy at the end of the frame, so waiting two frames lets the old
		// screen go away before the holds are released.
		yield return null;
		yield return null;
		
		BackBtnHold = false;
		TopUIBtnHold = false;
	}
}
