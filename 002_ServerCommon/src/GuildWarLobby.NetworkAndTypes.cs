/*
 * Runs the guild war lobby's button handlers, its server requests, loading of popup prefabs and
 * the push alarm toggle, and declares the small types they share. Every lobby request goes through
 * GuildWarUINetwork, which first sends a status refresh. NetworkRevR polls revParamR each frame,
 * replaces the lobby state if the reply carries new info, and sends the real request only if the
 * season and the war still match. NetworkRev then polls revParam and handles that reply by its
 * packet type. Both coroutines set their field back to null at the end so the next request waits
 * for a fresh reply. The alarm toggle also splits into a network callback that sets bGuildWarAlarm
 * and GuildWarAlarmUpdate, which consumes that flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon.Tutorials;
using System;
using ServerCommon.WorldGuildWar;
using Guild = ServerCommon.Guild;
using Pets = ServerCommon.Pets;

public partial class GuildWarLobby : MonoBehaviour {
    /// <summary>
    /// LoadPopupPrefabs uses these values, cast to int, as indexes into PopupPrefabs; MAX has no
    /// prefab name, so nothing is loaded for it.
    /// </summary>
    public enum ePopup
    {
        MATCHING = 0,
        MEMBERSELECT,
        FORMATION,
        SETDEFENDER,
        SETATTACKER,
        RANKING,
        RECORD,
        WIN,
        LOSE,
        GUIDE,
        GUILDINFO,
        REWARD,
        MAX,
    }

    private delegate void VoidDelegate();

    #region Button Functions
    /// <summary>
    /// Sets the tween back to its start before playing, so the hint fades in again on every press
    /// and not only on the first.
    /// </summary>
    public void SelectWarpointInfoBtn()
    {
        _transform.FindChild("MainPanel/bottom/bottomleft/warpoint/Label").gameObject.SetActive(true);
        _transform.FindChild("MainPanel/bottom/bottomleft/warpoint/Label").GetComponent<TweenAlpha>().ResetToBeginning();
        _transform.FindChild("MainPanel/bottom/bottomleft/warpoint/Label").GetComponent<TweenAlpha>().PlayForward();
        _transform.FindChild("MainPanel/bottom/bottomleft/warpoint/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 71);
    }

    /// <summary>
    /// Does nothing during any tutorial or while a lobby popup is open. When the screen below is
    /// Dungeon_Battle, a direct entry simply pops back, and any other entry switches to Battle_Pvp;
    /// in every other case it pops.
    /// </summary>
    public void SelectBackBtn()
    {
        if(TutorialManager.instance.CurrentTutorial != TutorialID.None)
            return;

        if(bOpenPopup == false)
        {
            if (_uiController.PreState.Peek() == UIState.Dungeon_Battle)
            {
                if (ManagerCS.instance.bDirectEnterGuildLobby == true)
                {
                    // The direct-entry flag is cleared before popping, so a later entry from
                    // elsewhere is not taken as direct.
                    ManagerCS.instance.bDirectEnterGuildLobby = false;
                    _uiController.PopUI();
                }
                else
                {
                    _uiController.ChangeUI2(UIState.Battle_Pvp, true);
                }                    
            }
            else
            {
                _uiController.PopUI();
            }
        }
    }

    public void SelectCloseBtn()
    {
        // While the guild war start tutorial is at the "freeplay" storyboard position, closing is
        // blocked and only a message is shown.
        if (TutorialManager.instance.CurrentTutorial == TutorialID.StartGuildWarTutorial && StoryBoard.instance.CurrentPosition() == "freeplay")
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 95));
            return;
        }
        PopupManager.instance.RemoveSmallPops();
        ClosePopup();
    }
    #endregion

    #region Network
    /// <summary>
    /// All lobby requests go through here: a status refresh for the guild is sent first, and param
    /// is handed on unchanged to the real request in NetworkRevR.
    /// </summary>
    private void GuildWarUINetwork(PacketType pType, List<object> param)
    {
        packetR.Clear();
        packetR.Add(guildInfo.guildIdx);
        // RevDelegateR only stores the raw reply in revParamR, which NetworkRevR polls.
        NetworkCS.instance.Connect(PacketType.WGW_RefreshGuildWarStatusRequestParameter, packetR, new delegateReceiveMessage(RevDelegateR), false);

        StartCoroutine(NetworkRevR(pType, param));
    }

    /// <summary>
    /// Only stores the raw JSON; NetworkRev does the parsing, one frame later at the earliest.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        revParam = param;
    }

    /// <summary>
    /// Yields one frame at a time until the reply arrives, then handles it by packet type. If
    /// CheckNetworkError returns false, all popups are closed instead, and RestartGuildWarUI is
    /// passed to the error popup.
    /// </summary>
    IEnumerator NetworkRev(PacketType pType)
    {
        do {
            yield return null;
        } while(revParam == null);

        if(NetworkCS.CheckNetworkError(new delegatePopupMessage(RestartGuildWarUI)))
        {
            switch(pType)
            {
                case PacketType.WGW_JoinGuildWarLeagueRequestParameter:
                {
                    WGW_JoinGuildWarLeagueResultParameter res = JsonConvert.DeserializeObject<WGW_JoinGuildWarLeagueResultParameter>(revParam);
                    // All popups are closed first, so the result message is the only popup left on
                    // screen.
                    CloseAllPopups();
                    if(res.bAlreadyJoin)
                        OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 58, res.doNickName));
                    else
                        OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 19));
                    break;
                }
                case PacketType.WGW_DeclareGuildWarRequestParameter:
                {
                    WGW_DeclareGuildWarResultParameter res = JsonConvert.DeserializeObject<WGW_DeclareGuildWarResultParameter>(revParam);
                    // If another member has already declared war, their nickname is shown and the
                    // UI restarts after OK; otherwise it restarts at once.
                    if(res.bAlreadyDeclare)
                        OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 60, res.Declare_Nickname), () => { RestartGuildWarUI(); });
                    else
                        RestartGuildWarUI();
                    break;
                }
                case PacketType.WGW_GetFlipGuildWarMembershipListRequestParameter:
                {
                    WGW_GetFlipGuildWarMembershipListResultParameter res = JsonConvert.DeserializeObject<WGW_GetFlipGuildWarMembershipListResultParameter>(revParam);
                    guildMemberList = res.GuildMembershipInfoList;
                    // During any tutorial the member list is used as it is, and the defense
                    // selection opens without the join or activity checks.
                    if(TutorialManager.instance.CurrentTutorial != TutorialID.None)
                    {
                        OpenDefenseMemberPopup();
                    }
                    else if(guildWarLobby.bPreparationsDay == true)
                    {
                        if (res.bAlreadyJoin == true)
                        {
                            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 58, res.doNickName));
                        }
                        else
                        {
                            // The list is rebuilt on every reply, with one entry per id and every
                            // entry given the same remainSecsNextDay; for example, three ids with
                            // 3600 give three entries with 3600 each.
                            underActiveUser.Clear();
                            for(int i = 0; i < res.underActiveDateUserList.Count; i++)
                            {
                                UnderActiveUser user = new UnderActiveUser();
                                user.underActiveUserList = res.underActiveDateUserList[i];
                                user.underActiveUserRemainTime = res.remainSecsNextDay;
                                underActiveUser.Add(user);
                            }
                            OpenDefenseMemberPopup();
                        }
                    }
                    else if(guildWarLobby.bParticipation == true)
                    {
                        if(guildWarLobby.bDuringTheWar == false)
                        {
                            underActiveUser.Clear();
                            for(int i = 0; i < res.underActiveDateUserList.Count; i++)
                            {
                                UnderActiveUser user = new UnderActiveUser();
                                user.underActiveUserList = res.underActiveDateUserList[i];
                                user.underActiveUserRemainTime = res.remainSecsNextDay;
                                underActiveUser.Add(user);
                            }
                            OpenOffenceMemberPopup();
                        }
                    }
                    break;
                }
                case PacketType.WGW_FlipGuildWarMembershipRequestParameter:
                {
                    WGW_FlipGuildWarMembershipResultParameter res = JsonConvert.DeserializeObject<WGW_FlipGuildWarMembershipResultParameter>(revParam);
                    // The server's bCheck becomes the join flag; the sprite follows it and the
                    // label fades in again with message 9 when joined and 10 when not.
                    guildWarLobby.bMyWarJoin = res.bCheck;
                    transform.FindChild("MainPanel/left/joinbtn/Sprite").gameObject.SetActive(guildWarLobby.bMyWarJoin);
                    transform.FindChild("MainPanel/left/joinbtn/Label").gameObject.SetActive(true);
                    transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<TweenAlpha>().ResetToBeginning();
                    transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<TweenAlpha>().PlayForward();
                    if(res.bCheck == true)
                    {
                        transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 9);
                    }
                    else
                    {
                        transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 10);
                    }
                    break;
                }
                case PacketType.WGW_GetMyGuildWarDefenceRequestParameter:
                {
                    WGW_GetMyGuildWarDefenceResultParameter res = JsonConvert.DeserializeObject<WGW_GetMyGuildWarDefenceResultParameter>(revParam);
                    myDefenceTeamInfo = res.overviewinfo;
                    OpenSetDefenderPopup();
                    break;
                }
                case PacketType.WGW_SetupGuildWarDefenceTeamRequestParameter:
                {
                    WGW_SetupGuildWarDefenceTeamResultParameter res = JsonConvert.DeserializeObject<WGW_SetupGuildWarDefenceTeamResultParameter>(revParam);
                    myDefenceTeamInfo = res.overviewinfo;
                    // Marks the defence as set and stamps the local time, and SaveGuildWarData
                    // stores it with the rest of saveData; CloseAllPopups runs when OK is pressed.
                    guildWarLobby.bDefenceSetup = true;
                    saveData.setDefenceTime = DateTime.Now;
                    SaveGuildWarData();
                    OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 67), CloseAllPopups);
                    break;
                }
                case PacketType.WGW_GetGuildWarDefenceTeamRequestParameter:
                {
                    WGW_GetGuildWarDefenceTeamResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarDefenceTeamResultParameter>(revParam);
                    // Any open formation popup is closed first. The popup now on top of PopupList
                    // then decides which view opens: the simple one under the guild info popup,
                    // and the own-member view otherwise. PopupList must still hold an entry here,
                    // or the index becomes -1.
                    if (PopupList.Find(row => row.type == ePopup.FORMATION) != null)
                    {
                        ClosePopup();
                    }
                    if (PopupList[PopupList.Count - 1].type == ePopup.GUILDINFO)
                    {
                        OpenSimpleDefenderInfoPopup(res.info);
                        PopupManager.instance.RemoveSmallPops();
                    }
                    else
                    {
                        OpenMyGuildMemberDefenderInfoPopup(res.info);
                        PopupManager.instance.RemoveSmallPops();
                    }
                    break;
                }
                case PacketType.WGW_ChooseEnemyInGuildWarRequestParameter:
                {
                    WGW_ChooseEnemyInGuildWarResultParameter res = JsonConvert.DeserializeObject<WGW_ChooseEnemyInGuildWarResultParameter>(revParam);
                    OpenEnemyGuildMemberDefenderInfoPopup(res.overviewinfo, res.remainPoint);
                    break;
                }
                // Declaring a win and surrendering both only rebuild the lobby from scratch.
                case PacketType.WGW_DeclareWinGuildWarRequestParameter:
                case PacketType.WGW_SurrenderGuildWarRequestParameter:
                {
                    RestartGuildWarUI();
                    break;
                }
                case PacketType.WGW_GetGuildWarSeasonRankingsRequestParameter:
                {
                    WGW_GetGuildWarSeasonRankingsResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarSeasonRankingsResultParameter>(revParam);
                    OpenRankingPopup(res);
                    break;
                }
                case PacketType.WGW_GetGuildWarfareHistoryAsInvaderRequestParameter:
                {
                    WGW_GetGuildWarfareHistoryAsInvaderResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarfareHistoryAsInvaderResultParameter>(revParam);
                    // recordResultList slots 0 to 3 follow the eWarRecord order; each reply fills
                    // its slot and redraws only that tab.
                    recordResultList[0] = res;
                    UpdateRecordPopupGrid(eWarRecord.GUILD_ATTACK);
                    break;
                }
                case PacketType.WGW_GetGuildWarfareHistoryAsDefenderRequestParameter:
                {
                    WGW_GetGuildWarfareHistoryAsDefenderResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarfareHistoryAsDefenderResultParameter>(revParam);
                    recordResultList[1] = res;
                    UpdateRecordPopupGrid(eWarRecord.GUILD_DEFENCE);
                    break;
                }
                case PacketType.WGW_GetGuildWarMemberAttackHistoryRequestParameter:
                {
                    WGW_GetGuildWarMemberAttackHistoryResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarMemberAttackHistoryResultParameter>(revParam);
                    recordResultList[2] = res;
                    UpdateRecordPopupGrid(eWarRecord.MEMBER_ATTACK);
                    break;
                }
                case PacketType.WGW_GetGuildWarMemberDefenceHistoryRequestParameter:
                {
                    WGW_GetGuildWarMemberDefenceHistoryResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarMemberDefenceHistoryResultParameter>(revParam);
                    recordResultList[3] = res;
                    UpdateRecordPopupGrid(eWarRecord.MEMBER_DEFENCE);
                    break;
                }
                case PacketType.WGW_StartCombatInGuildWarRequestParameter:
                {
                    WGW_StartCombatInGuildWarResultParameter res = JsonConvert.DeserializeObject<WGW_StartCombatInGuildWarResultParameter>(revParam);

                    // The map's current local position is saved with the other guild war data
                    // before the battle scene is loaded.
                    saveData.ScreenPos = _transform.FindChild("Map").localPosition;
                    SaveGuildWarData();

                    ManagerCS.instance.StartCombatInGuildWarResult = res;

                    // The player's hero is the first hero of the team whose teamidx equals
                    // usingTeamIdx, found in the hero list by manidx; Find yields null if no team
                    // or hero matches.
                    HeroCompanion myHero = SearchHSIdx(_uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx);
                    long CosManIdx = myHero.cosmanidx;
                    // The costume index stays 0 when there is no costume list or no entry matches
                    // the hero's cosmanidx; the first match is used.
                    int cosIdx = 0;
                    if(_uiController.GetEnterLobby.costumeList != null)
                    {
                        for(int i = 0; i < _uiController.GetEnterLobby.costumeList.Count; ++i)
                        {
                            if(_uiController.GetEnterLobby.costumeList[i].manidx == CosManIdx)
                            {
                                cosIdx = _uiController.GetEnterLobby.costumeList[i].cosidx;
                                break;
                            }
                        }
                    }

                    // Fills both sides' in-game info. The enemy's hero index and costume come from
                    // enemyDefenceTeamInfo, stored before this reply, and the other fields come
                    // from the reply.
                    ManagerCS.instance.GuildWarInGameMyInfo.nickName = _uiController.GetEnterLobby.primeInfo.nickname;
                    ManagerCS.instance.GuildWarInGameMyInfo.level = _uiController.GetEnterLobby.curPlayerLevelInfo.curLv;
                    ManagerCS.instance.GuildWarInGameMyInfo.accidx = _uiController.GetEnterLobby.primeInfo.accidx;
                    ManagerCS.instance.GuildWarInGameMyInfo.idx = myHero.idx;
                    ManagerCS.instance.GuildWarInGameMyInfo.cosIdx = cosIdx;
                    ManagerCS.instance.GuildWarInGameMyInfo.guildIdx = guildWarLobby.myGuildInfo.gidx;
                    ManagerCS.instance.GuildWarInGameMyInfo.country = ApplicationData.HiveCountryFlag;

                    ManagerCS.instance.GuildWarInGameEnemyInfo.nickName = res.enemyDesc.nick;
                    ManagerCS.instance.GuildWarInGameEnemyInfo.level = res.enemyDesc.uLv;
                    ManagerCS.instance.GuildWarInGameEnemyInfo.accidx = res.enemyDesc.accidx;
                    ManagerCS.instance.GuildWarInGameEnemyInfo.idx = enemyDefenceTeamInfo.lHIdx;
                    ManagerCS.instance.GuildWarInGameEnemyInfo.cosIdx = enemyDefenceTeamInfo.leaderHero_cosidx;
                    ManagerCS.instance.GuildWarInGameEnemyInfo.guildIdx = guildWarLobby.enemyGuildInfo.gidx;
                    ManagerCS.instance.GuildWarInGameEnemyInfo.country = res.enemyCountryCode;
                    
                    // The game type is set up before the map name is read and the level is loaded
                    // in a coroutine.
                    ManagerCS.instance.InitInGameSetting(GAME_TYPE.GUILDPVP_GAME_TYPE);

                    string _MapName = ManagerCS.instance.GetGuildPVPMapName();
                    NetworkCS._TopPresubtype = TopUI.TopSubType.ETC;
                    StartCoroutine(ManagerCS.instance.CorutineLoadLevel(_MapName));
                    break;
                }

                case PacketType.WGW_GetGuildWarAttackerListRequestParameter:
                {
                    WGW_GetGuildWarAttackerListResultParameter res = JsonConvert.DeserializeObject<WGW_GetGuildWarAttackerListResultParameter>(revParam);
                    OpenGuildInfoPopup(res);
                    break;
                }
                case PacketType.WGW_CheckTakableRewardsRequestParameter:
                {
                    WGW_CheckTakableRewardsResultParameter res = JsonConvert.DeserializeObject<WGW_CheckTakableRewardsResultParameter>(revParam);
                    OpenGuildWarRewardPopup(res);
                    break;
                }
                case PacketType.TakeGuildWarSeasonRewardRequestParameter:
                {
                    TakeGuildWarSeasonRewardResultParameter res = JsonConvert.DeserializeObject<TakeGuildWarSeasonRewardResultParameter>(revParam);
                    // After the reward popup is built, the matching pending count is set to zero:
                    // sRCnt for season rewards and wRCnt for warfare rewards.
                    PopupManager.instance.MakeGuildWarRewardPopup(pType, res.bReward, res.bJoinGuild, RewardImgSetting);
                    checkRewardData.sRCnt = 0;
                    break;
                }
                case PacketType.WGW_TakeGuildWarfareRewardRequestParameter:
                {
                    WGW_TakeGuildWarfareRewardResultParameter res = JsonConvert.DeserializeObject<WGW_TakeGuildWarfareRewardResultParameter>(revParam);
                    PopupManager.instance.MakeGuildWarRewardPopup(pType, res.bReward, res.bJoinGuild, RewardImgSetting);
                    checkRewardData.wRCnt = 0;
                    break;
                }
            }
        }
        else
            CloseAllPopups();

        revParam = null;
    }

    private void RevDelegateR(ref string param)
    {
        revParamR = param;
    }

    /// <summary>
    /// bConnect is set only when the refreshed season equals the local one and either no war was
    /// running locally, or the reply is in war with the same waridx. For example, a local season 5
    /// during war 12 with a reply of season 5 and war 13 gives false, and the queued request is
    /// dropped.
    /// </summary>
    IEnumerator NetworkRevR(PacketType pType, List<object> param)
    {
        do
        {
            yield return null;
        } while (revParamR == null);

        if (NetworkCS.CheckNetworkError(new delegatePopupMessage(RestartGuildWarUI)))
        {
            WGW_RefreshGuildWarStatusResultParameter res = JsonConvert.DeserializeObject<WGW_RefreshGuildWarStatusResultParameter>(revParamR);
            bool bConnect = false;
            // This check uses the old lobby state, because guildWarLobby is replaced only below.
            if (guildWarLobby.seasonno == res.info.seasonno)
            {
                if (guildWarLobby.bDuringTheWar == true)
                {
                    if (res.info.bDuringTheWar == true && guildWarLobby.warInfo.waridx == res.info.warInfo.waridx)
                    {
                        bConnect = true;
                    }
                }
                else
                {
                    bConnect = true;
                }
            }

            // New info replaces the lobby state whether or not the request goes on. The league
            // state is 10 on preparation day and WarType otherwise, and the map uses WarType only
            // during a war and 0 otherwise.
            if (res.bInfo == true)
            {
                guildWarLobby = res.info;
                
                SetLeagueState(guildWarLobby.bPreparationsDay ? 10 : guildWarLobby.WarType);
                SetGuildWarMap(guildWarLobby.bDuringTheWar ? guildWarLobby.WarType : 0);
                InitGuildWarUI();
            }
                
            if (bConnect == true)
            {
                // The real request's reply goes to RevDelegate and revParam, and NetworkRev
                // handles it with the same packet type.
                NetworkCS.instance.Connect(pType, param, new delegateReceiveMessage(RevDelegate), false);
                
                StartCoroutine(NetworkRev(pType));
            }
        }
        else
            CloseAllPopups();

        // Cleared so that the next refresh waits for its own reply.
        revParamR = null;
    }

    /// <summary>
    /// Matches hsidx against manidx in the hero list; returns null when no hero matches.
    /// </summary>
    private HeroCompanion SearchHSIdx(long hsidx)
    {
        return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
    }

    /// <summary>
    /// Matches hsidx against manidx in the pet list; returns null when no pet matches.
    /// </summary>
    private Pets.PetCompanion SearchPetSIdx(long hsidx)
    {
        return _uiController.GetEnterLobby.petList.Find(row => row.manidx == hsidx);
    }
    #endregion

    #region Popups

    /// <summary>
    /// Maps a popup type to its prefab name under UI/GuildWar/ and stores the loaded object at
    /// index (int)type. MAX or any unmapped value leaves the name empty, returns early and leaves
    /// the slot unchanged.
    /// </summary>
    private void LoadPopupPrefabs(ePopup type)
    {
        string notLoad = string.Empty;
        switch (type)
        {
            case ePopup.MATCHING:           notLoad = "New_Matching";           break;
            case ePopup.MEMBERSELECT:       notLoad = "New_MemberSelect";       break;
            case ePopup.FORMATION:          notLoad = "New_Formation";          break;
            case ePopup.SETDEFENDER:        notLoad = "New_SetDefender";        break;
            case ePopup.SETATTACKER:        notLoad = "New_SetAttacker";        break;
            case ePopup.RANKING:            notLoad = "New_Ranking";            break;
            case ePopup.RECORD:             notLoad = "New_Record";             break;
            case ePopup.WIN:                notLoad = "New_GuildWin";           break;
            case ePopup.LOSE:               notLoad = "New_GuildLose";          break;
            case ePopup.GUIDE:              notLoad = "New_Guide";              break;
            case ePopup.GUILDINFO:          notLoad = "New_Guildinfo";          break;
            case ePopup.REWARD:             notLoad = "New_GuildReward";        break;
        }
        if (notLoad == string.Empty)
            return;

        PopupPrefabs[(int)type] = (GameObject)Resmanager.Load("UI/GuildWar/" + notLoad, "prefab");
    }

    #endregion

    #region AlarmFunc
    private void InitGuildWarAlarm()
    {
        // The black overlay is hidden when pushes are on and shown when they are off.
        GameObject AlarmBlack = transform.FindChild("MainPanel/left/alarmbtn/black").gameObject;
        if(guildWarLobby.benable_push == true)
        {
            AlarmBlack.SetActive(false);
        }
        else
            AlarmBlack.SetActive(true);
    }

    public void GuildWarAlarmBtn()
    {
        // Only the guild master may change this; other members only see a fading message and
        // nothing is sent.
        if(guildWarLobby.memberGrade != Guild.GuildMemberGrade.Master)
        {
            AlarmPop.GetComponent<UILabel>().text = SSLocalization.Get("GuildPvp", 126);
            AlarmPop.GetComponent<TweenAlpha>().ResetToBeginning();
            AlarmPop.GetComponent<TweenAlpha>().PlayForward();
            return;
        }
            
        List<object> param = new List<object>();
        param.Add(guildInfo.guildIdx);
        // The opposite of the current setting is sent: 0 to turn pushes off when they are on, 1 to
        // turn them on.
        if(guildWarLobby.benable_push == true)  param.Add(0);
        else param.Add(1);

        NetworkCS.instance.Connect(PacketType.GuildWarPushConfig_SetRequestParameter, param, new delegateReceiveMessage(GuildWarAlarmDlg), false);
    }

    /// <summary>
    /// Only raises a flag; GuildWarAlarmUpdate does the rest outside the callback.
    /// </summary>
    private void GuildWarAlarmDlg(ref string p)
    {
        bGuildWarAlarm = true;
    }

    private void GuildWarAlarmUpdate()
    {
        if(bGuildWarAlarm == true)
        {
            // The flag is cleared before the error check, so a failed reply is consumed too and
            // leaves the setting unchanged.
            bGuildWarAlarm = false;

            if(NetworkCS.CheckNetworkError(null))
            {
                // The local setting is flipped, not read from the reply; the overlay is refreshed
                // and message 124 (on) or 125 (off) fades in.
                guildWarLobby.benable_push = !guildWarLobby.benable_push;
                InitGuildWarAlarm();

                GameObject AlarmBlack = transform.FindChild("MainPanel/left/alarmbtn/black").gameObject;
                if(guildWarLobby.benable_push == true)
                {
                    AlarmPop.GetComponent<UILabel>().text = SSLocalization.Get("GuildPvp", 124);
                    AlarmPop.GetComponent<TweenAlpha>().ResetToBeginning();
                    AlarmPop.GetComponent<TweenAlpha>().PlayForward();
                }
                else
                {
                    AlarmPop.GetComponent<UILabel>().text = SSLocalization.Get("GuildPvp", 125);
                    AlarmPop.GetComponent<TweenAlpha>().ResetToBeginning();
                    AlarmPop.GetComponent<TweenAlpha>().PlayForward();
                }
            }
        }
    }

    #endregion
    private class MemberNode
    {
        public long accidx = 0;
        public int oderid = 0;
    }

    /// <summary>
    /// Max is an alias for Pet, so it equals 2, the last real tab.
    /// </summary>
    private enum eTabState
    {
        None = 0,
        Hero,
        Pet,
        Max = Pet,
    }
    /// <summary>
    /// The order matches the recordResultList slots 0 to 3 that NetworkRev fills.
    /// </summary>
    private enum eWarRecord
    {
        GUILD_ATTACK,
        GUILD_DEFENCE,
        MEMBER_ATTACK,
        MEMBER_DEFENCE
    }
    private enum eWarType
    {
        TYPE1 = 10,
        TYPE2 = 20,
        TYPE3 = 30,
    }
    /// <summary>
    /// Data written by SaveGuildWarData; this file sets setDefenceTime and ScreenPos. Each of the
    /// two attack teams has five hero slots and one pet slot.
    /// </summary>
    private class GuildWarSaveData
    {
        public int seasonno = 0;
        public long guildWarIdx = 0;
        public int myGuildIdx = 0;
        public int enemyGuildIdx = 0;
        public long recentWarIdx = 0; 
        public DateTime setDefenceTime = new DateTime();
        public Vector3 ScreenPos = new Vector3();
        public HeroCompanion[] firstAtkTeam = new HeroCompanion[5];
        public Pets.PetCompanion[] firstPetAtkTeam = new Pets.PetCompanion[1];
        public HeroCompanion[] secondAtkTeam = new HeroCompanion[5];
        public Pets.PetCompanion[] secondPetAtkTeam = new Pets.PetCompanion[1];
    }
    public class GuildWarPopupDesc
    {
        public ePopup type;
        public Transform popup;
    }
    /// <summary>
    /// One entry per id in the member list reply, with the seconds left taken from
    /// remainSecsNextDay.
    /// </summary>
    private class UnderActiveUser
    {
        public Numeric64 underActiveUserList;
        public int underActiveUserRemainTime;
    }

    /// <summary>
    /// Server ids 1 to 6 map to fixed Arena texts; any other id, including 0 or a negative one,
    /// returns an empty string.
    /// </summary>
    private string GetServerInitial(int serverid)
    {
        switch (serverid)
        {
            case 1:  return SSLocalization.Format("Arena", 163);
            case 2:  return SSLocalization.Format("Arena", 164);
            case 3:  return SSLocalization.Format("Arena", 165);
            case 4:  return SSLocalization.Format("Arena", 166);
            case 5:  return SSLocalization.Format("Arena", 324);
            case 6:  return SSLocalization.Format("Arena", 458);
            default: return string.Empty;
        }
    }
}
