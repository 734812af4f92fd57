/*
 * Drives the guild war lobby's button handlers, the one-time war result popup, the star-gain gauge
 * animation, per-account saved lobby state and the automatic filling of attack and defence teams
 * from the team-buff popup. Most handlers clear the shared packet list, append arguments in a
 * fixed order and hand it to GuildWarUINetwork with a packet type. Confirmation handlers build
 * that packet only inside the OpenSimplePopup callback, so the data is read when the player
 * confirms. saveData is stored in PlayerPrefs as JSON under a key built from the login index and
 * account index, and the result popup writes recentWarIdx into it so each war's result is shown
 * once. Auto team setup is a chain: the buff popup opener sets bIsDefTeamBuff, the popup returns
 * hero ids to TeamBuffHeroList_AutoSettingDlg, and that callback picks companions and then replays
 * slot and grid button clicks in SetAutoEquipDefenceTeam or SetAutoEquipAttackTeam.
 */
using System;
using System.Linq;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;

public partial class GuildWarLobby : MonoBehaviour
{
    #region Popup
    /// <summary>
    /// Shows the win or lose popup for the latest war at most once per war index: it returns early
    /// when there is no recent result or the stored recentWarIdx already equals this result's
    /// warmanidx.
    /// </summary>
    void OpenGuildWarResultPopup()
    {
        if (guildWarLobby.bRecentWarResult == false)
            return;

        if(saveData.recentWarIdx == guildWarLobby.recentWarResult.warmanidx)
            return;

        // The index is recorded and saved before the popup is built, so even if MakePopup returns
        // null this result is treated as already shown.
        saveData.recentWarIdx = guildWarLobby.recentWarResult.warmanidx;
        SaveGuildWarData();

        // Every result type other than Win takes the lose branch.
        if(guildWarLobby.recentWarResult.rt == ServerCommon.GuildConquest.GuildWar.WarResultType.Win)
        {
            Transform popup = MakePopup(ePopup.WIN);

            if (popup == null)
                return;

            popup.FindChild("flag/emblem").GetComponent<UISprite>().spriteName = "guild_emblem" + guildInfo.emblem;
            // Shows the new point total followed by the gain, e.g. resultPoint 1250 and
            // changePoint 30 give "1250 (+30)".
            popup.FindChild("back/point").GetComponent<UILabel>().text = string.Format("{0} (+{1})", guildWarLobby.recentWarResult.resultPoint, guildWarLobby.recentWarResult.changePoint);

            // List.Find returns the first entry of the given type or null; a missing reward type
            // shows "0", and only the first matching entry's v1 is displayed.
            RewardValueDesc reward = guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Ruby; });
            if (reward != null)
                popup.FindChild("reward/ruby/Label").GetComponent<UILabel>().text = "+" + guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Ruby; }).v1;
            else
                popup.FindChild("reward/ruby/Label").GetComponent<UILabel>().text = "0";

            reward = guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gems; });
            if (reward != null)
                popup.FindChild("reward/dia/Label").GetComponent<UILabel>().text = "+" + guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gems; }).v1;
            else
                popup.FindChild("reward/dia/Label").GetComponent<UILabel>().text = "0";

            reward = guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gold; });
            if (reward != null)
                popup.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "+" + guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gold; }).v1;
            else
                popup.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "0";

            UIButton btn_Close = popup.FindChild("close").GetComponent<UIButton>();
            // EventDelegate.Set replaces any handlers already on onClick rather than adding one,
            // so reopening the popup does not stack close callbacks.
            EventDelegate.Set(btn_Close.onClick, SelectCloseBtn);
        }
        else
        {
            Transform popup = MakePopup(ePopup.LOSE);

            if (popup == null)
                return;

            popup.FindChild("flag/emblem").GetComponent<UISprite>().spriteName = "guild_emblem" + guildInfo.emblem;
            // Mathf.Abs strips the sign so a changePoint of -20 with resultPoint 980 displays as
            // "980 (-20)" instead of "(--20)".
            popup.FindChild("back/point").GetComponent<UILabel>().text = string.Format("{0} (-{1})", guildWarLobby.recentWarResult.resultPoint, Mathf.Abs(guildWarLobby.recentWarResult.changePoint));

            // Rewards are shown on a loss as well, using the same first-match lookup and "0"
            // fallback as the win branch.
            RewardValueDesc reward = guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Ruby; });
            if (reward != null)
                popup.FindChild("reward/ruby/Label").GetComponent<UILabel>().text = "+" + guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Ruby; }).v1;
            else
                popup.FindChild("reward/ruby/Label").GetComponent<UILabel>().text = "0";

            reward = guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gems; });
            if (reward != null)
                popup.FindChild("reward/dia/Label").GetComponent<UILabel>().text = "+" + guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gems; }).v1;
            else
                popup.FindChild("reward/dia/Label").GetComponent<UILabel>().text = "0";

            reward = guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gold; });
            if (reward != null)
                popup.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "+" + guildWarLobby.recentWarResult.rwdlist.Find((RewardValueDesc row) => { return row.type == ServerCommon.RewardType.Gold; }).v1;
            else
                popup.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "0";

            UIButton btn_Close = popup.FindChild("close").GetComponent<UIButton>();
            EventDelegate.Set(btn_Close.onClick, SelectCloseBtn);
        }
    }
    #endregion

    /// <summary>
    /// Coroutine that animates pending star points: after a 1 s delay it plays one effect per star,
    /// each taking 1.2 s before the gauge update and 0.8 s after, so n stars take 1 + 2n seconds.
    /// </summary>
    IEnumerator StarPointEffect()
    {
        yield return new WaitForSeconds(1.0f);

        // The pending count is read and immediately reset to zero, so a later run of this
        // coroutine does not replay the same stars.
        int count = ManagerCS.instance.GetGuildWarStarPoint;
        ManagerCS.instance.GetGuildWarStarPoint = 0;

        for (int i = 0; i < count; ++i)
        {
            // Each effect is a fresh copy of the GetStarEffect template placed under
            // MainPanel/top; the copy is activated and destroyed at the end of its iteration.
            GameObject effect = NGUITools.AddChild(transform.FindChild("MainPanel/top").gameObject, _transform.FindChild("MainPanel/top/GetStarEffect").gameObject);
            effect.SetActive(true);

            yield return new WaitForSeconds(1.2f);

            // The gauge scale is three stars per entry in enermyList, and curStar sums the point
            // values currently held in that list.
            int totalStar = guildWarLobby.warInfo.enermyList.Count * 3;
            int curStar = 0;
            for (int j = 0; j < guildWarLobby.warInfo.enermyList.Count; ++j)
            {
                ServerCommon.GuildConquest.GuildWar.CastleInfo info = guildWarLobby.warInfo.enermyList[j];
                curStar += info.point;
            }

            Transform gauge = _transform.FindChild("MainPanel/top/gauge");
            // The stars still waiting to animate, count - (i + 1), are added back to curStar so
            // the gauge rises one star per effect. Example: 4 entries give totalStar 12; with
            // curStar 5 and count 2, step 0 gives (12 - 6) / 12 = 0.5 and step 1 gives 7 / 12 ≈
            // 0.583.
            float rate = (float)(totalStar - (curStar + (count - (i + 1)))) / (float)totalStar;
            // The label is the rate as a rounded whole percent, so 0.583 shows as "58%".
            int per = (int)Mathf.Round(rate * 100);
            gauge.GetComponent<UIProgressBar>().value = rate;
            gauge.FindChild("per").GetComponent<UILabel>().text = per + "%";

            yield return new WaitForSeconds(0.8f);
            Destroy(effect);
        }
    }

    #region SaveGuildWarData
    /// <summary>
    /// The key must match the one built in LoadGuildWarData; it separates saved state per login
    /// index and account index.
    /// </summary>
    void SaveGuildWarData()
    {
        string key = "_GuildWarLobby_" + ApplicationData.loginIndex + "_" + ManagerCS.instance.UserData.accidx;
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(saveData);
        PlayerPrefs.SetString(key, json);
    }

    /// <summary>
    /// Reads the JSON saved by SaveGuildWarData under the same key.
    /// </summary>
    void LoadGuildWarData()
    {
        string key = "_GuildWarLobby_" + ApplicationData.loginIndex + "_" + ManagerCS.instance.UserData.accidx;
        string json = PlayerPrefs.GetString(key);

        saveData = Newtonsoft.Json.JsonConvert.DeserializeObject<GuildWarSaveData>(json);

        // When deserialization yields null, nothing usable was stored, so a new default
        // GuildWarSaveData is used and saveData is never left null for the callers.
        if (saveData == null)
        {
            saveData = new GuildWarSaveData();
        }
    }

    #endregion

    #region 길드전참가멤버변경
    /// <summary>
    /// Requests the membership list with no arguments; the packet is cleared so arguments from an
    /// earlier request are not resent.
    /// </summary>
    public void SelectGetGuildMemberListBtn()
    {
        packet.Clear();

        GuildWarUINetwork(ServerCommon.PacketType.WGW_GetFlipGuildWarMembershipListRequestParameter, packet);
    }
    #endregion

    void RestartGuildWarUI()
    {
        _uiController.ChangeUI2(UIState.GuildWarLobby, true);
    }

    #region 참전표명
    /// <summary>
    /// Refuses when guildWarMemberList has fewer entries than the league's joinMaxCount; otherwise
    /// asks for confirmation before sending the join request.
    /// </summary>
    public void SelectGuildWarJoinBtn()
    {
        int maxCount = leagueInfo.joinMaxCount;
        if (guildWarMemberList.Count < maxCount)
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 55));//길드원수가 길드전참가 가능한 길드원 수보다 적습니다.
            return;
        }

        // The member list is built inside the confirm callback, so it reflects guildWarMemberList
        // at the moment the player confirms.
        OpenSimplePopup(PopupType.OKCLR, SSLocalization.Format("GuildPvp", 118), () =>
        {
            List<ServerCommon.WorldGuildWar.WGW_JoinGuildWarLeagueRequestParameter.MemberNode> list = new List<ServerCommon.WorldGuildWar.WGW_JoinGuildWarLeagueRequestParameter.MemberNode>();
            int order = 0;
            // Every entry in guildWarMemberList is sent, not just maxCount of them; oderid follows
            // list order from 0, e.g. 12 members get ids 0 to 11 while maxCount stays 10.
            for (int i = 0; i < guildWarMemberList.Count; ++i)
            {
                ServerCommon.WorldGuildWar.WGW_JoinGuildWarLeagueRequestParameter.MemberNode node = new ServerCommon.WorldGuildWar.WGW_JoinGuildWarLeagueRequestParameter.MemberNode();
                node.accidx = guildWarMemberList[i].accidx;
                node.oderid = order++;

                list.Add(node);
            }

            // Arguments go in as guild index, max count, member list; the declare request below
            // sends the same shape without the count.
            packet.Clear();
            packet.Add(guildInfo.guildIdx);     //받을 길드 순번
            packet.Add(maxCount);
            packet.Add(list);                   //선발 길드원 리턴

            GuildWarUINetwork(PacketType.WGW_JoinGuildWarLeagueRequestParameter, packet);
        }
        );
    }
    #endregion

    public void SelectLeagueBtn()
    {

    }

    #region 선전포고
    /// <summary>
    /// Declaring war uses the same member-count check and member list as joining a league, with a
    /// different confirmation text and no maxCount in the packet.
    /// </summary>
    public void SelectDeclareBtn()
    {
        int maxCount = leagueInfo.joinMaxCount;
        if (guildWarMemberList.Count < maxCount)
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 55));//길드원수가 길드전참가 가능한 길드원 수보다 적습니다.
            return;
        }

        OpenSimplePopup(PopupType.OKCLR, SSLocalization.Format("GuildPvp", 107), () =>
        {
            List<ServerCommon.WorldGuildWar.WGW_DeclareGuildWarRequestParameter.MemberNode> list = new List<ServerCommon.WorldGuildWar.WGW_DeclareGuildWarRequestParameter.MemberNode>();
            int order = 0;
            for (int i = 0; i < guildWarMemberList.Count; ++i)
            {
                ServerCommon.WorldGuildWar.WGW_DeclareGuildWarRequestParameter.MemberNode node = new ServerCommon.WorldGuildWar.WGW_DeclareGuildWarRequestParameter.MemberNode();
                node.accidx = guildWarMemberList[i].accidx;
                node.oderid = order++;

                list.Add(node);
            }

            packet.Clear();
            packet.Add(guildInfo.guildIdx);     //받을 길드 순번
            packet.Add(list);                   //선발 길드원 리턴

            GuildWarUINetwork(PacketType.WGW_DeclareGuildWarRequestParameter, packet);
        }
        );
    }
    #endregion

    #region 시즌 랭킹
    /// <summary>
    /// Requests the season rankings for this guild's index.
    /// </summary>
    public void SelectRankingbtn()
    {
        packet.Clear();

        packet.Add(guildInfo.guildIdx);
        GuildWarUINetwork(ServerCommon.PacketType.WGW_GetGuildWarSeasonRankingsRequestParameter, packet);
    }
    #endregion

    public void SelectRecordBtn()
    {
        OpenRecordPopup();
    }

    /// <summary>
    /// When the defence is set up, asks the server to flip this member's participation by sending
    /// the opposite of bMyWarJoin; otherwise shows a hint on the join button.
    /// </summary>
    public void SelectJoinBtn()
    {
        if (guildWarLobby.bDefenceSetup)
        {
            packet.Clear();

            packet.Add(guildInfo.guildIdx);
            packet.Add(!guildWarLobby.bMyWarJoin);
            GuildWarUINetwork(ServerCommon.PacketType.WGW_FlipGuildWarMembershipRequestParameter, packet);
        }
        else
        {
            transform.FindChild("MainPanel/left/joinbtn/Label").gameObject.SetActive(true);
            // The alpha tween is reset before playing forward so every tap replays the fade from
            // the start.
            transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<TweenAlpha>().ResetToBeginning();
            transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<TweenAlpha>().PlayForward();
            transform.FindChild("MainPanel/left/joinbtn/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 11);//방어시설을 완료해주세요.
        }
    }

    #region 안내
    public void SelectGuideBtn()
    {
        OpenGuidePopup();
    }
    #endregion

    #region 길드 승리 선언
    /// <summary>
    /// Only Master or Elder grades get the confirmation; any other grade gets no response. This
    /// packet carries myGuildInfo.gidx, not guildInfo.guildIdx as most other requests do.
    /// </summary>
    public void SelectVictoryBtn()
    {
        if (guildWarLobby.memberGrade == ServerCommon.Guild.GuildMemberGrade.Master || guildWarLobby.memberGrade == ServerCommon.Guild.GuildMemberGrade.Elder)
        {
            OpenSimplePopup(PopupType.OKCLR, SSLocalization.Format("GuildPvp", 69), () =>
            {
                packet.Clear();

                packet.Add(guildWarLobby.myGuildInfo.gidx);
                GuildWarUINetwork(ServerCommon.PacketType.WGW_DeclareWinGuildWarRequestParameter, packet);
            }
            );
        }
    }
    #endregion

    #region 길드 항복 선언
    /// <summary>
    /// Same grade check and packet shape as the victory declaration, with the surrender packet type
    /// and confirmation text.
    /// </summary>
    public void SelectSurrenderBtn()
    {
        if (guildWarLobby.memberGrade == ServerCommon.Guild.GuildMemberGrade.Master || guildWarLobby.memberGrade == ServerCommon.Guild.GuildMemberGrade.Elder)
        {
            OpenSimplePopup(PopupType.OKCLR, SSLocalization.Format("GuildPvp", 70), () =>
            {
                packet.Clear();

                packet.Add(guildWarLobby.myGuildInfo.gidx);
                GuildWarUINetwork(ServerCommon.PacketType.WGW_SurrenderGuildWarRequestParameter, packet);
            }
            );
        }
    }
    #endregion

    #region 방어팀 테스트
    /// <summary>
    /// Requests this guild's defence setup with an empty packet.
    /// </summary>
    public void SelectGetDefenderBtn()
    {
        packet.Clear();

        GuildWarUINetwork(ServerCommon.PacketType.WGW_GetMyGuildWarDefenceRequestParameter, packet);
    }
    #endregion

    #region 내 길드 방어덱 정보 보기
    public void SelectOpenMyDefenderInfoBtn()
    {
        // The tutorial freeplay check runs first, so during it the defence info popup never opens.
        if (TutorialManager.instance.CurrentTutorial == TutorialID.StartGuildWarTutorial && StoryBoard.instance.CurrentPosition() == "freeplay")
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 95));
            return;
        }
        else if (myDefenceTeamInfo.teams[0].heroes.Count == 0 && myDefenceTeamInfo.teams[1].heroes.Count == 0)
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 57));//방어덱 정보가 없습니다.
        }
        else
        {
            OpenSimpleDefenderInfoPopup(myDefenceTeamInfo);
        }
    }
    #endregion

    #region 방어덱 설정
    /// <summary>
    /// Validates both defence teams before sending: each needs at least one hero, the local
    /// cooldown must have passed, and any empty hero slot triggers a warning outside tutorials.
    /// </summary>
    public void SelectSetDefenceBtn()
    {
        bool isEmpty = false;
        // isEmpty is set true when a filled slot is found, so isEmpty == false below means every
        // slot of the first team is null.
        for (int i = 0; i < firstDefTeam.Length; ++i)
        {
            if (firstDefTeam[i] != null)
            {
                isEmpty = true;
                break;
            }
        }
        if (isEmpty == false)
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 94));
            return;
        }

        isEmpty = false;
        // Same check for the second team; the missing break only means the loop runs to the end.
        for (int i = 0; i < secondDefTeam.Length; ++i)
        {
            if(secondDefTeam[i] != null)
            {
                isEmpty = true;
            }
        }
        if(isEmpty == false)
        {
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 94));
            return;
        }

        // The cooldown is measured from saveData.setDefenceTime using local DateTime.Now, with the
        // cooldown seconds converted to minutes for the comparison.
        TimeSpan span = DateTime.Now - saveData.setDefenceTime;
        TimeSpan myTs = new TimeSpan(0, 0, GameConstraints.GuildWarDefenceSetupCoolSecs);

        if (span.TotalMinutes < myTs.TotalMinutes)
        {
            // The message shows remaining minutes truncated plus one, e.g. a 600 s cooldown with
            // 3.5 minutes elapsed gives (int)(10 - 3.5 + 1) = 7.
            OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 72, (int)(myTs.TotalMinutes - span.TotalMinutes + 1)));
            return;
        }

        // checkTeam becomes true if any hero slot in either team is null; pet slots are not
        // checked here.
        bool checkTeam = false;

        for (int i = 0; i < firstDefTeam.Length; ++i)
        {
            if(firstDefTeam[i] == null)
            {
                checkTeam = true;
                break;
            }
        }
        for (int j = 0; j < secondDefTeam.Length; ++j)
        {
            if (secondDefTeam[j] == null)
            {
                checkTeam = true;
                break;
            }
        }

        // During any tutorial the empty-slot warning is skipped and the setup is sent directly.
        if(TutorialManager.instance.CurrentTutorial != TutorialID.None)
        {
            SetupDefencePosition();
        }
        else if(checkTeam)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildPvp", 103), SetupDefencePosition);   //가디언 혹은 Pet이 비어 있습니다.전투 상황이 불리해 질수 있습니다. 계속할까요?
        }
        else
        {
            SetupDefencePosition();
        }
    }

    /// <summary>
    /// Builds two TeamSquadParameter entries with teamidx 1 and 2, each with one TeamNode per hero
    /// slot and per pet slot, then sends them after the guild index.
    /// </summary>
    void SetupDefencePosition()
    {
        packet.Clear();

        packet.Add(guildInfo.guildIdx);     //방어 길드 순번


        List<TeamSquadParameter> parameterList = new List<TeamSquadParameter>();
        
        TeamSquadParameter parameter1 = new TeamSquadParameter();
        parameter1.teamidx = 1;

        List<TeamSquadParameter.TeamNode> squadList1 = new List<TeamSquadParameter.TeamNode>();
        for (int i = 0; i < firstDefTeam.Length; ++i)
        {
            TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
            // slotidx is 1-based, so array index 0 becomes slot 1; empty slots still add a node
            // with hsidx left unset, so each list keeps one entry per slot position.
            node.slotidx = i + 1;

            if(firstDefTeam[i] != null)
            {
                node.hsidx = firstDefTeam[i].manidx;
            }

            squadList1.Add(node);
        }
        parameter1.herolist = squadList1;

        List<TeamSquadParameter.TeamNode> petList1 = new List<TeamSquadParameter.TeamNode>();
        for (int i = 0; i < firstPetDefTeam.Length; ++i)
        {
            TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
            node.slotidx = i + 1;

            if(firstPetDefTeam[i] != null)
            {
                node.hsidx = firstPetDefTeam[i].manidx;
            }

            petList1.Add(node);
        }
        parameter1.petList = petList1;

        parameterList.Add(parameter1);



        TeamSquadParameter parameter2 = new TeamSquadParameter();
        parameter2.teamidx = 2;

        List<TeamSquadParameter.TeamNode> squadList2 = new List<TeamSquadParameter.TeamNode>();
        for (int i = 0; i < secondDefTeam.Length; ++i)
        {
            TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
            node.slotidx = i + 1;

            if(secondDefTeam[i] != null)
            {
                node.hsidx = secondDefTeam[i].manidx;
            }

            squadList2.Add(node);
        }
        parameter2.herolist = squadList2;

        List<TeamSquadParameter.TeamNode> petList2 = new List<TeamSquadParameter.TeamNode>();
        for (int i = 0; i < secondPetDefTeam.Length; ++i)
        {
            TeamSquadParameter.TeamNode node = new TeamSquadParameter.TeamNode();
            node.slotidx = i + 1;

            if(secondPetDefTeam[i] != null)
            {
                node.hsidx = secondPetDefTeam[i].manidx;
            }

            petList2.Add(node);
        }
        parameter2.petList = petList2;

        parameterList.Add(parameter2);

        packet.Add(parameterList);

        GuildWarUINetwork(ServerCommon.PacketType.WGW_SetupGuildWarDefenceTeamRequestParameter, packet);
    }

    /// <summary>
    /// 방덱의 팀버프 설정시 버프가 가장높은 오토세팅
    /// </summary>
    void OpenDefenceTeamBuffPopup()
    {
        // bIsDefTeamBuff is shared with TeamBuffHeroList_AutoSettingDlg, which runs later as the
        // popup callback and uses it to choose the defence or attack path, so it must be set
        // before the popup opens.
        bIsDefTeamBuff = true;
        OpenTeamBuffPopup();
    }
    /// <summary>
    /// 공덱의 팀버프 설정시 버프가 가장높은 오토세팅
    /// </summary>
    void OpenAttackTeamBuffPopup()
    {
        // Selects the attack path for the later auto-setting callback.
        bIsDefTeamBuff = false;
        OpenTeamBuffPopup();
    }

    /// <summary>
    /// Outside tutorials only: reads the top/first toggle of the relevant popup to pick the first
    /// or second team array, collects the manidx of its filled slots and opens the team-buff popup
    /// with those ids.
    /// </summary>
    void OpenTeamBuffPopup()
    {
        if (TutorialManager.instance.CurrentTutorial == TutorialID.None)
        {
            var teamList = new List<long>();
            ServerCommon.HeroCompanion[] heroTeamList = null;

            bool isFirstTeam = false;
            if (bIsDefTeamBuff)
            {
                isFirstTeam = SetDefenderPopup.FindChild("top/first").GetComponent<UIToggle>().value;
                heroTeamList = (isFirstTeam == true ? firstDefTeam : secondDefTeam);
            }
            else
            {
                isFirstTeam = SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value;
                heroTeamList = (isFirstTeam == true ? firstAtkTeam : secondAtkTeam);
            }
            for (int i = 0; i < heroTeamList.Length; ++i)
            {
                if(heroTeamList[i] != null)
                {
                    teamList.Add(heroTeamList[i].manidx);
                }
            }
            PopupManager.instance.MakeTeamBuffRenewalPopup(teamList, TeamBuffHeroList_AutoSettingDlg);
        }
    }

    /// <summary>
    /// Popup callback that picks one companion per requested hero id. Every
    /// TeamBuffSetHeroCompanions slot is first reset to a blank HeroCompanion, so slots without a
    /// pick later count as empty through idx 0.
    /// </summary>
    private void TeamBuffHeroList_AutoSettingDlg(List<int> _heroList)
    {
        for(int i = 0 ; i < _uiController.TeamBuffSetHeroCompanions.Length; ++i)
        {
           _uiController.TeamBuffSetHeroCompanions[i] = new HeroCompanion();
        }
        // tempHeroList is the same list object as _heroList, so padding it changes the caller's
        // list too.
        var tempHeroList = _heroList;
        int refHeroList = 0;

        // Pads the list to five entries with -1 and counts positive ids among the original
        // entries, e.g. [12, 7, 30] becomes [12, 7, 30, -1, -1] with refHeroList 3.
        for (int i = 0; i < 5; ++i)
        {
            if (i >= tempHeroList.Count)
            {
                tempHeroList.Add(-1);
            }
            else
            {
                if (tempHeroList[i] > 0)
                {
                    ++refHeroList;
                }
            }
        }

        var maxSumTemp = 0;
        var SumTemp = 0;

        CombatUnitAbilities heroAbility = new CombatUnitAbilities();
        CombatUnitAbilities heroEquipAbility = new CombatUnitAbilities();
        CombatUnitAbilities heroJewelAbility = new CombatUnitAbilities();
        CombatUnitAbilities heroRuneAbility = new CombatUnitAbilities();
        ServerCommon.DataTables.SupportPassiveBuff supportPassive = new ServerCommon.DataTables.SupportPassiveBuff();

        CombatUnitAbilities temp = new CombatUnitAbilities();

        // For each counted id, scans the owned heroes with that idx and keeps the one with the
        // highest score in slot i; maxSumTemp is reset per slot, so a slot stays blank when
        // nothing matches or no score is above zero.
        for (int i = 0; i < refHeroList; ++i)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; ++j)
            {
                if (_uiController.GetHeroList.heroes[j].idx == tempHeroList[i])
                {
                    // The accumulators are reset from the blank temp instance before each
                    // GetAbility call so one hero's values do not carry into the next.
                    heroAbility.CopyFrom(temp);
                    heroEquipAbility.CopyFrom(temp);
                    heroRuneAbility.CopyFrom(temp);

                    TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, heroAbility, heroEquipAbility, heroJewelAbility, _uiController.GetEnterLobby.runes, heroRuneAbility, supportPassive, 0);

                    // The score is base plus equipment attack, defence and max HP; the jewel and
                    // rune results are computed but not counted. Two copies scoring 5200 and 6100
                    // leave the 6100 one selected.
                    SumTemp = heroAbility.atkPW + heroAbility.defPW + heroAbility.maxHp + heroEquipAbility.atkPW + heroEquipAbility.defPW + heroEquipAbility.maxHp;

                    if (maxSumTemp < SumTemp)
                    {
                        maxSumTemp = SumTemp;
                        _uiController.TeamBuffSetHeroCompanions[i] = _uiController.GetHeroList.heroes[j];
                    }
                }
            }
            maxSumTemp = 0;
            SumTemp = 0;
        }

        // The bIsDefTeamBuff flag set by the popup opener decides which popup receives the picks.
        if (bIsDefTeamBuff)
            SetAutoEquipDefenceTeam();
        else
            SetAutoEquipAttackTeam();
    }

    /// <summary>
    /// Applies the picked companions to the team selected by the toggle by running the popup's own
    /// onClick handlers through EventDelegate.Execute, in order: placeholder slots are cleared,
    /// picked heroes are clicked in the other team's slots, every target slot is clicked, then each
    /// pick is placed from the hero grid.
    /// </summary>
    private void SetAutoEquipDefenceTeam()
    {
        bool isFirstTeam = SetDefenderPopup.FindChild("top/first").GetComponent<UIToggle>().value;
        Transform teamTrans = null;
        GameObject heroSelectBtn = null;
        ServerCommon.HeroCompanion[] heroTeam = null;
        Transform grid_herolist = SetDefenderPopup.FindChild("bottom/heroScrollView/Grid");

        if (isFirstTeam == true)
        {
            heroTeam = _uiController.TeamBuffSetHeroCompanions;
            teamTrans = SetDefenderPopup.FindChild("Left");

            for (int i = 0; i < firstDefTeam.Length; ++i)
            {
                // Array.Clear on one element sets it to null, turning placeholder companions with
                // idx 0 into plain empty slots.
                if (firstDefTeam[i] != null && firstDefTeam[i].idx == 0)
                {
                    Array.Clear(firstDefTeam, i, 1);
                }
            }

            for (int i = 0; i < heroTeam.Length; ++i)
            {
                if (heroTeam[i] == null)
                    continue;
                if (heroTeam[i].idx == 0)
                    continue;


                for (int k = 0; k < secondDefTeam.Length; ++k)
                {
                    if (secondDefTeam[k] == null)
                        continue;
                    if (secondDefTeam[k].idx == 0)
                        continue;

                    // Slot objects are named by 1-based position and their first child is matched
                    // by name against manidx, so slot icons must be named with the hero's manidx.
                    heroSelectBtn = SetDefenderPopup.FindChild(string.Format("Right/{0}", k + 1)).GetChild(0).gameObject;
                    if (heroSelectBtn.name == heroTeam[i].manidx.ToString())
                    {
                        EventDelegate.Execute(heroSelectBtn.GetComponent<UIButton>().onClick);
                    }
                }
            }
        }
        else
        {
            heroTeam = _uiController.TeamBuffSetHeroCompanions;
            teamTrans = SetDefenderPopup.FindChild("Right");

            for (int i = 0; i < secondDefTeam.Length; ++i)
            {
                if (secondDefTeam[i] != null && secondDefTeam[i].idx == 0)
                {
                    Array.Clear(secondDefTeam, i, 1);
                }
            }

            for (int i = 0; i < heroTeam.Length; ++i)
            {
                if (heroTeam[i] == null)
                    continue;
                if (heroTeam[i].idx == 0)
                    continue;


                for (int k = 0; k < firstDefTeam.Length; ++k)
                {
                    if (firstDefTeam[k] == null)
                        continue;
                    if (firstDefTeam[k].idx == 0)
                        continue;

                    // Mirror of the first-team case: picked heroes found in the left team's slots
                    // have those slot buttons clicked.
                    heroSelectBtn = SetDefenderPopup.FindChild(string.Format("Left/{0}", k + 1)).GetChild(0).gameObject;
                    if (heroSelectBtn.name == heroTeam[i].manidx.ToString())
                    {
                        EventDelegate.Execute(heroSelectBtn.GetComponent<UIButton>().onClick);
                    }
                }
            }
        }

        // Clicks every slot of the target team in turn before any new hero is placed from the
        // grid.
        for (int i = 0; i < heroTeam.Length; ++i)
        {
            heroSelectBtn = teamTrans.FindChild((i + 1).ToString()).GetChild(0).gameObject;
            EventDelegate.Execute(heroSelectBtn.GetComponent<UIButton>().onClick);
        }

        for (int i = 0; i < heroTeam.Length; ++i)
        {
            heroSelectBtn = teamTrans.FindChild((i + 1).ToString()).GetChild(0).gameObject;
            // Picks with a real idx get their icon set and the grid entry whose name equals manidx
            // clicked; other slots get their "off" object shown.
            if (heroTeam[i] != null && heroTeam[i].idx != 0)
            {
                SetHeroIcon(heroSelectBtn, heroTeam[i]);

                for (int j = 0; j < grid_herolist.childCount; ++j)
                {
                    if (grid_herolist.GetChild(j).name == heroTeam[i].manidx.ToString())
                    {
                        EventDelegate.Execute(grid_herolist.GetChild(j).GetComponent<UIButton>().onClick);
                    }
                }
            }
            else
            {
                heroSelectBtn.transform.FindChild("off").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same sequence as SetAutoEquipDefenceTeam for the attack popup, where both teams sit under
    /// Left/first and Left/second.
    /// </summary>
    private void SetAutoEquipAttackTeam()
    {
        bool isFirstTeam = SetAttackerPopup.FindChild("top/first").GetComponent<UIToggle>().value;
        Transform teamTrans = null;
        GameObject heroSelectBtn = null;
        ServerCommon.HeroCompanion[] heroTeam = null;
        Transform grid_herolist = SetAttackerPopup.FindChild("bottom/heroScrollView/Grid");

        if (isFirstTeam == true)
        {
            heroTeam = _uiController.TeamBuffSetHeroCompanions;
            teamTrans = SetAttackerPopup.FindChild("Left/first");

            for (int i = 0; i < firstAtkTeam.Length; ++i)
            {
                if (firstAtkTeam[i] != null && firstAtkTeam[i].idx == 0)
                {
                    Array.Clear(firstAtkTeam, i, 1);
                }
            }

            for (int i = 0; i < heroTeam.Length; ++i)
            {
                if (heroTeam[i] == null)
                    continue;
                if (heroTeam[i].idx == 0)
                    continue;


                for (int k = 0; k < secondAtkTeam.Length; ++k)
                {
                    if (secondAtkTeam[k] == null)
                        continue;
                    if (secondAtkTeam[k].idx == 0)
                        continue;

                    heroSelectBtn = SetAttackerPopup.FindChild(string.Format("Left/second/{0}", k + 1)).GetChild(0).gameObject;
                    if (heroSelectBtn.name == heroTeam[i].manidx.ToString())
                    {
                        EventDelegate.Execute(heroSelectBtn.GetComponent<UIButton>().onClick);
                    }
                }
            }
        }
        else
        {
            heroTeam = _uiController.TeamBuffSetHeroCompanions;
            teamTrans = SetAttackerPopup.FindChild("Left/second");

            for (int i = 0; i < secondAtkTeam.Length; ++i)
            {
                if (secondAtkTeam[i] != null && secondAtkTeam[i].idx == 0)
                {
                    Array.Clear(secondAtkTeam, i, 1);
                }
            }

            for (int i = 0; i < heroTeam.Length; ++i)
            {
                if (heroTeam[i] == null)
                    continue;
                if (heroTeam[i].idx == 0)
                    continue;


                for (int k = 0; k < firstAtkTeam.Length; ++k)
                {
                    if (firstAtkTeam[k] == null)
                        continue;
                    if (firstAtkTeam[k].idx == 0)
                        continue;

                    // Slots of the first attack team are searched for picked heroes and clicked,
                    // mirroring the first-team branch above.
                    heroSelectBtn = SetAttackerPopup.FindChild(string.Format("Left/first/{0}", k + 1)).GetChild(0).gameObject;
                    if (heroSelectBtn.name == heroTeam[i].manidx.ToString())
                    {
                        EventDelegate.Execute(heroSelectBtn.GetComponent<UIButton>().onClick);
                    }
                }
            }
        }

        // Clicks every slot of the chosen attack team before placing picks from the grid.
        for (int i = 0; i < heroTeam.Length; ++i)
        {
            heroSelectBtn = teamTrans.FindChild((i + 1).ToString()).GetChild(0).gameObject;
            EventDelegate.Execute(heroSelectBtn.GetComponent<UIButton>().onClick);
        }

        for (int i = 0; i < heroTeam.Length; ++i)
        {
            heroSelectBtn = teamTrans.FindChild((i + 1).ToString()).GetChild(0).gameObject;
            if (heroTeam[i] != null && heroTeam[i].idx != 0)
            {
                heroSelectBtn = teamTrans.FindChild((i + 1).ToString()).GetChild(0).gameObject;
                SetHeroIcon(heroSelectBtn, heroTeam[i]);
                for (int j = 0; j < grid_herolist.childCount; ++j)
                {
                    if (grid_herolist.GetChild(j).name == heroTeam[i].manidx.ToString())
                    {
                        EventDelegate.Execute(grid_herolist.GetChild(j).GetComponent<UIButton>().onClick);
                    }
                }
            }
            else
            {
                heroSelectBtn.transform.FindChild("off").gameObject.SetActive(true);
            }
        }
    }

    #region 길드 리스트 보기
    /// <summary>
    /// Requests the attacker list for this guild's index.
    /// </summary>
    public void SelectGuildInfoBtn()
    {
        packet.Clear();

        packet.Add(guildInfo.guildIdx); //받을 길드 순번
        GuildWarUINetwork(ServerCommon.PacketType.WGW_GetGuildWarAttackerListRequestParameter, packet);
    }
    #endregion

    /// <summary>
    /// Hands off to the controller's chat screen.
    /// </summary>
    public void SelectChatBtn()
    {
       _uiController.GoChat();
    }

    #endregion
}
