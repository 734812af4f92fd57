/*
 * Drives lobby start-up and the popups and tutorials shown on entering the lobby. Start registers
 * a cached callback and runs StartUIController, which makes sure a persistent chat object exists,
 * turns the server's variation-process value into a login state (possibly diverting to the
 * basic-play tutorial), and then sends either a nickname request or an enter-lobby request.
 * CheckTutorial starts at most one pending tutorial per run. RefreshMainLobby rebuilds the lobby
 * models and icons, and MakePop shows queued reward and level-up popups while updating local hero
 * and pet collection data. The shared state lives on ManagerCS.instance, GetEnterLobby and
 * NetworkStorageCS, and each queued flag or list is reset once it is handled so its popup shows
 * only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Tutorials;

public partial class UIController : MonoBehaviour
{
    /// <summary>
    /// Contains no yield return, so the whole check runs on the first MoveNext; each yield break
    /// simply ends it after one tutorial has been started.
    /// </summary>
    IEnumerator CheckTutorial()
    {
		// Nothing is started while another tutorial is running.
		if(TutorialManager.instance.CurrentTutorial == TutorialID.None)
		{
	        //Setup Tutorial Check
	        if (TutorialManager.instance.CheckTutorial(TutorialID.SetupTeam) == false)
	        {
	            // SetupTeam takes priority over every level guide; until it is completed no guide
	            // tutorial can start.
	            TutorialManager.instance.StartTutorial(TutorialID.SetupTeam, null);
	            yield break;
	        }

            // Each guide below is offered only in a half-open level window [min, min +
            // CancelLevelGap). For example, with a minimum of 10 and a gap of 5, levels 10 to 14
            // qualify and level 15 no longer does, so a player who levels past the window never
            // gets that guide.
            int userLv = GetEnterLobby.curPlayerLevelInfo.curLv;
            if (userLv >= GameConstraints.TowerBlock && userLv < GameConstraints.TowerBlock + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                // The checks run in a fixed order, so if two windows overlap, the earlier guide in
                // this list wins and the later one waits for a later run.
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_TowerRush))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_TowerRush, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.FortressOfDevilsLimit && userLv < GameConstraints.FortressOfDevilsLimit + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_TowerFortress))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_TowerFortress, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.Exploration_MinULv && userLv < GameConstraints.Exploration_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_Exploration))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_Exploration, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.VortexDungeon_MinULv && userLv < GameConstraints.VortexDungeon_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_VortexDungeon))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_VortexDungeon, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.PersonalVendor_MinULv && userLv < GameConstraints.PersonalVendor_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_PersonalVendor))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_PersonalVendor, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.Arena_MinULv && userLv < GameConstraints.Arena_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_Arena))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_Arena, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.AwakenDungeon_MinULv && userLv < GameConstraints.AwakenDungeon_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_AwakeningDungeon))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_AwakeningDungeon, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.BossRaid_EnterEnoughUserLv && userLv < GameConstraints.BossRaid_EnterEnoughUserLv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_BossRaid))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_BossRaid, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.TwistDungeon_MinULv && userLv < GameConstraints.TwistDungeon_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_TwistDungeon))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_TwistDungeon, null);
                    yield break;
                }
            }

            if (userLv >= GameConstraints.SuperAwakenDungeon_MinULv && userLv < GameConstraints.SuperAwakenDungeon_MinULv + GameConstraints.GuideLineTutorial_CancelLevelGap)
            {
                if (false == TutorialManager.instance.CheckTutorial(TutorialID.Guide_SuperAwakeningDungeon))
                {
                    TutorialManager.instance.StartTutorial(TutorialID.Guide_SuperAwakeningDungeon, null);
                    yield break;
                }
            }

        }
    }

    /// <summary>
    /// Activates the main lobby and rebuilds its view. It needs a child named "3dScreen" with a
    /// MakeModelTeam component and a LobbyUI on the lobby object itself.
    /// </summary>
    private void RefreshMainLobby()
    {   
        MainLobbyObj.SetActive(true);
        MakeModelTeam _MakeModelTeam = MainLobbyObj.transform.FindChild("3dScreen").GetComponent<MakeModelTeam>();
        _MakeModelTeam.MakeModel();
        _MakeModelTeam.MakePetModel();

        LobbyUI _LobbyUI = MainLobbyObj.GetComponent<LobbyUI>();
        // Setting this flag asks LobbyUI to refresh the player buff display.
        _LobbyUI.bPlayerBuffUpdate = true;
        // With no buffs there are no buff icons, so the grid is repositioned to close the gap.
        if (GetEnterLobby.playerbufflist.Count <= 0)
        {
            _LobbyUI.FuncBtnIconGrid.Reposition();
        }        
        // The premium icon is shown only when the cabinet has entries, and the grid is
        // repositioned again so the newly active icon is laid out.
        if (GetEnterLobby.premiumcabinet.Count > 0)
        {
            _LobbyUI.PremiumIcon.gameObject.SetActive(true);
            _LobbyUI.FuncBtnIconGrid.Reposition();
        }        

        _LobbyUI.SetExploration();
        _LobbyUI.SetGoblinStore();

        ManagerCS.instance.bShowPlayerMaxKey = true;
        // Refreshes the currency display from the cached NetworkCS finance data.
        _FinaceObject.GetComponent<UIFinaceController>().SetFinace(NetworkCS.FinaceData, false);
    }

    
    /// <summary>
    /// Waits seven frames before doing anything. Then, only when no tutorial is running, it shows
    /// each queued popup group in turn, with extra frame waits between popups.
    /// </summary>
    IEnumerator MakePop()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        if (TutorialManager.instance.CurrentTutorial == TutorialID.None)
        {
            if (ManagerCS.instance.firstFullLvHeroManidxList != null)
            {
                for (int i = 0; i < ManagerCS.instance.firstFullLvHeroManidxList.Count; ++i)
                {
                    // The queued value is a manidx, meaning one owned hero. It is mapped to that
                    // hero's idx because the popup and the collection list are keyed by idx.
                    int targetidx = GetEnterLobby.heroes.Find(row => row.manidx == ManagerCS.instance.firstFullLvHeroManidxList[i].value).idx;
                    PopupManager.instance.MakeMonsterRewardPopup(targetidx);

                    // Marks the collection entry for this idx with maxlv 1, creating the entry if
                    // none exists yet.
                    if (NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == targetidx) == null)
                    {
                        CollectedHeroDesc collectdata = new CollectedHeroDesc();
                        collectdata.idx = targetidx;
                        collectdata.maxlv = 1;
                        NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Add(collectdata);
                    }
                    else
                    {
                        NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == targetidx).maxlv = 1;
                    }
                    // Every owned hero sharing this idx gets c_max = 1, not just the one that
                    // reached the level, so all copies show the same state.
                    List<HeroCompanion> temp = GetEnterLobby.heroes.FindAll(row => row.idx == targetidx);
                    for (int j = 0; j < temp.Count; ++j)
                    {
                        temp[j].c_max = 1;
                    }
                }

                // Clearing the list stops these popups and updates from repeating the next time
                // this runs.
                ManagerCS.instance.firstFullLvHeroManidxList.Clear();

                // If the team screen is open, it is refreshed so the changed hero data shows at
                // once.
                if (State == UIState.TeamManagement)
                    CurStateObject.GetComponent<NewTeamManagement>().RefreshHeroTeam();
            }

            if (ManagerCS.instance.firstFullLvPetManidxList != null)
            {
                for (int i = 0; i < ManagerCS.instance.firstFullLvPetManidxList.Count; ++i)
                {
                    // Unlike the hero loop, each pet popup waits one frame first.
                    yield return null;
                    int targetidx = GetEnterLobby.petList.Find(row => row.manidx == ManagerCS.instance.firstFullLvPetManidxList[i].value).idx;
                    PopupManager.instance.MakePetFirstMaxLvRewardPopup(targetidx);

                    if (NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == targetidx) == null)
                    {
                        CollectedHeroDesc collectdata = new CollectedHeroDesc();
                        collectdata.idx = targetidx;
                        collectdata.maxlv = 1;
                        NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Add(collectdata);
                    }
                    else
                    {
                        NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == targetidx).maxlv = 1;
                    }
                    List<ServerCommon.Pets.PetCompanion> temp = GetEnterLobby.petList.FindAll(row => row.idx == targetidx);
                    for (int j = 0; j < temp.Count; ++j)
                    {
                        temp[j].c_max = 1;
                    }
                }

                ManagerCS.instance.firstFullLvPetManidxList.Clear();
            }

            if (ManagerCS.instance.bPlayerLvUp)
            {
                // The flag is reset before yielding, so the level-up popup is queued only once.
                ManagerCS.instance.bPlayerLvUp = false;
                yield return null;
                // When CheckGuideLineTutorial is true for the new level, closing the popup calls
                // GoMainLobby. Otherwise no callback is attached.
                if (ManagerCS.instance.CheckGuideLineTutorial(ManagerCS.instance.curPlayerLevelStatus.curLv))
                {
                    PopupManager.instance.MakeUserLevelUPPopup(ManagerCS.instance.curPlayerLevelStatus.curLv, ManagerCS.instance.playerLvUpReward_Dia, ManagerCS.instance.playerLvUpReward_Key, GoMainLobby);
                }
                else
                {
                    PopupManager.instance.MakeUserLevelUPPopup(ManagerCS.instance.curPlayerLevelStatus.curLv, ManagerCS.instance.playerLvUpReward_Dia, ManagerCS.instance.playerLvUpReward_Key, null);
                }

                // An analytics event is sent only on reaching exactly level 3. A failed send is
                // ignored.
                if (ManagerCS.instance.curPlayerLevelStatus.curLv == 3)
                {
                    C2SModule.Parameter parameter = new C2SModule.Parameter();
                    parameter["event"] = "UserLv3";
                    C2SModule.Error error;
                    if (!C2SModule.Tracker.SendEvent(parameter, out error))
                    {

                    }
                }
            }

            // A normal clear first queues the hard-open popup and then, a frame later, the
            // normal-clear popup. The hard clear below follows the same pattern with the hell-open
            // popup.
            if (ManagerCS.instance.bNormalClear)
            {
                yield return null;
                ManagerCS.instance.bNormalClear = false;
                PopupManager.instance.MakePopupHardOpen();
                yield return null;
                PopupManager.instance.MakePopupNormalClear();
            }
            if (ManagerCS.instance.bHardClear)
            {
                yield return null;
                ManagerCS.instance.bHardClear = false;
                PopupManager.instance.MakePopupHellOpen();
                yield return null;
                PopupManager.instance.MakePopupHardClear();
            }

            if (ManagerCS.instance.bHellClear)
            {
                yield return null;
                ManagerCS.instance.bHellClear = false;
                PopupManager.instance.MakePopupHellClear();
            }

            // Only the six listed reward types get a popup. Entries of any other type are skipped,
            // but the whole list is still cleared afterwards.
            if(ManagerCS.instance.firstClearRewarad != null)
            {
                for (int i = 0; i < ManagerCS.instance.firstClearRewarad.Count; ++i)
                {
                    yield return null;
                    if (ManagerCS.instance.firstClearRewarad[i].type == RewardType.Hero || ManagerCS.instance.firstClearRewarad[i].type == RewardType.DPlayPoint
                        || ManagerCS.instance.firstClearRewarad[i].type == RewardType.Equip || ManagerCS.instance.firstClearRewarad[i].type == RewardType.Gold
                        || ManagerCS.instance.firstClearRewarad[i].type == RewardType.Gems || ManagerCS.instance.firstClearRewarad[i].type == RewardType.RandomCoupon)
                    {
                        PopupManager.instance.MakeGetRewardPopup(ManagerCS.instance.firstClearRewarad[i]);
                    }
                }
                ManagerCS.instance.firstClearRewarad.Clear();
            }
        }
    }


    /// <summary>
    /// Shows the same first-max-level popups for heroes and pets as MakePop, but immediately,
    /// without waiting frames and without updating collection data or c_max, then clears both
    /// lists.
    /// </summary>
    void LevelUPDlg()
    {
        if (ManagerCS.instance.firstFullLvHeroManidxList != null)
        {
            for (int i = 0; i < ManagerCS.instance.firstFullLvHeroManidxList.Count; ++i)
            {
                PopupManager.instance.MakeMonsterRewardPopup(GetEnterLobby.heroes.Find(row => row.manidx == ManagerCS.instance.firstFullLvHeroManidxList[i].value).idx);
            }
            ManagerCS.instance.firstFullLvHeroManidxList.Clear();
        }
        if (ManagerCS.instance.firstFullLvPetManidxList != null)
        {
            for (int i = 0; i < ManagerCS.instance.firstFullLvPetManidxList.Count; ++i)
            {
                PopupManager.instance.MakePetFirstMaxLvRewardPopup(GetEnterLobby.petList.Find(row => row.manidx == ManagerCS.instance.firstFullLvPetManidxList[i].value).idx);
            }
            ManagerCS.instance.firstFullLvPetManidxList.Clear();
        }
    }
    /// <summary>
    /// Returns the first hero in GetHeroList whose manidx equals hsidx, or null when none matches.
    /// </summary>
    public ServerCommon.HeroCompanion SearchHSIdx(long hsidx)
    {
        return GetHeroList.heroes.Find(row => row.manidx == hsidx);
    }

  
    void Start()
    {
        // The cached callback is registered before the controller starts and any network request
        // is sent.
        CommonModuleDelegate.SetCachedCallback(HiveCallBack);      
        StartUIController();
    }

    /// <summary>
    /// Prepares the chat object, settles the login state, and sends the first server request for
    /// that state.
    /// </summary>
    void StartUIController()
    {
        //추후 사용할 지 모를 채팅
        if (ChatModule == null)
        {
            // Reuses a chat object that survived an earlier scene load, so only one exists.
            if (GameObject.Find("Chat") == null)
            {
                ChatModule = Instantiate(Resmanager.Load("UI/Lobby/New_Chat", "prefab")) as GameObject;
                // "New_Chat(Clone)" becomes "Chat", matching the GameObject.Find("Chat") lookup
                // above so the next run reuses this object instead of making another.
                ChatModule.name = ChatModule.name.Replace("(Clone)", string.Empty).Replace("New_", string.Empty);
                DontDestroyOnLoad(ChatModule); // 이 함수를 호출하면 씬을 넘어가도 오브젝트가 계속유지된다
            }
            else
            {
                ChatModule = GameObject.Find("Chat");
            }

            // Resets the chat UI to its closed, normal-chat state with notices hidden.
            ChatUI ChatModuleUI = ChatModule.GetComponent<ChatUI>();
            ChatModuleUI.CloseBtn();
            ChatModuleUI.NoticeModule.SetActive(false);
            ChatModuleUI.NormalChatObj.SetActive(true);
            ChatModuleUI.InitServerSelectBtn();
        }

        
        // The server's variation-process value is mapped only when no login state has been set
        // yet. A state that is already set is used as it is.
        if (ManagerCS.instance.eLoginState == Login_State.None)
        {
            switch ((VariationProcessState)NetworkCS.VariationProcessData)
            {
                case VariationProcessState.NEED_NICKNAME:
                    if (!TutorialManager.instance.bSkip)
                    {
                        //탈퇴->데이터불러오기->기존 로비 재진입->닉네임생성으로 이동할때, 
                        //튜토리얼로 되돌아가지는 않으나 강제로 닉네임을 지정해줘아 하기때문. 그외 캐릭터 다운로드를 실패했을때
                        //닉네임 생성으로 이동시키는걸 튜토리얼로 이동시킴
                        string temp = PlayerPrefs.GetString("MakeNick");
                        // flag decides whether the basic-play tutorial is skipped (1) or started
                        // (0). A stored "MakeNick" string wins: "true" gives 1, and any other
                        // non-empty value gives 0. The key is then deleted, so it applies once
                        // only. Without it, the "isPlayTutorial" int is used, defaulting to 0.
                        int flag = 0;

                        if (!string.IsNullOrEmpty(temp))
                        {
                            flag = temp.Equals("true") ? 1 : 0;            
                            PlayerPrefs.DeleteKey("MakeNick");
                        }
                        else
                        {
                            flag = PlayerPrefs.GetInt("isPlayTutorial", 0);
                        }

                        if (flag == 0)
                        {
                            // Returning here skips destroying the title and sending any request,
                            // leaving the flow to the tutorial.
                            TutorialManager.instance.StartTutorial(TutorialID.InGameBasicPlay, null);
                            return;
                        }                     
                    }

                    // Reached when the tutorial is skipped or flag is 1.
                    ManagerCS.instance.eLoginState = Login_State.MakeNickName;
                    break;
                case VariationProcessState.NO_PROBLEM:
                    ManagerCS.instance.eLoginState = Login_State.Login;
                    break;
                default:
                    // Any server state other than the two handled above is treated as an error.
                    ManagerCS.instance.eLoginState = Login_State.Error;
                    break;
            }
            
        }

        if (TitleObject != null)
            Destroy(TitleObject);
        
        // The nickname request is sent with an empty body, while the enter-lobby request carries a
        // single true.
        List< object > bodys = new List< object >();
        switch (ManagerCS.instance.eLoginState)
        {
            case Login_State.MakeNickName:
                NetworkCS.instance.Connect(PacketType.MakeNickNameRequestParameter, bodys, MakeNickDlg, false);
                break;
            case Login_State.Login:
                bodys.Add(true);
                NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, bodys, GetPlayerFinaceDlg, false);
                break;
            case Login_State.Error:
                // With an error state no request is sent and only this OK popup is shown.
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("managerCS", 7), null, null, default(Vector3), 3f, -1); //서버에 문제가 있습니다 관리자에게 문의하시길 바랍니다.
                break;
        }

    }
    public void RestartGame()
    {
        // Delegates to ManagerCS with fixed arguments false and true.
        ManagerCS.instance.RestartGame(false, true);
    }
    /// <summary>
    /// Destroys the title object after _time seconds. The null check covers the case where
    /// StartUIController has already destroyed it.
    /// </summary>
    IEnumerator CoroutineDestroyTitle(float _time)
    {
        yield return new WaitForSeconds(_time);
        if (TitleObject != null)
            Destroy(TitleObject);
    }
}
