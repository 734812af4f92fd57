/*
 * Ends a PvP match and handles what comes next: it sends the arena end request, waits for the
 * reply, shows the result screens, fills the sortable per-hero statistics and takes the player
 * back to the Lobby scene. SendEndArena and SetErrorOKBtn send requests through NetworkCS with
 * RevDelegate as the callback. RevDelegate stores the raw reply in RevParam, which the EndArenaRev
 * coroutine checks every frame before it deserializes the reply and opens the matching result
 * panel or an error popup. The packet list is shared between the first send and any resend, and
 * RevParam must be null when a request goes out so that the wait covers the new reply. The ready,
 * cleanup, lookup and camera methods walk the team and pet arrays and skip null slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.WorldArena;
using ServerCommon.WorldGuildWar;
using Newtonsoft.Json;

public partial class PvpManager : MonoBehaviour
{
    // 전투 결과 통계 채우기
    private void SetStatistics(BattleInfoStatisticsState _Kind)
    {
        // Fills the statistics grid for the team that StatisticsStateTeamInfo names, highlights
        // the tab for _Kind and orders the rows by that value. GridUIObject holds one row per team
        // slot. The children of GridUIObject2 are the per-criterion tabs, and each tab's black
        // overlay marks the chosen one.
        Transform GridUIObject = null;
        Transform GridUIObject2 = null;

        PvpAction Action = null;

        // 정렬을 위한 임시 변수
        List<StatisticsHeroInfo> SortList = new List<StatisticsHeroInfo>();

        // 데미지 비율 가지고 있을 변수
        List<float> GaugeRateValue = new List<float>();

        // 내 팀 정보를 채워 준다.
        if (StatisticsStateTeamInfo == BattleInfoStatisticsStateTeamInfo.MyTeam)
        {
            GridUIObject = ArenaResultMyInfoObj.transform.FindChild("Sprite/Grid");
            GridUIObject2 = ArenaResultMyInfoObj.transform.FindChild("Sprite/1/Grid");

            // Rows are built only on the first call for this team. Later calls reuse the cached
            // MyHeroInfo and only redo the gauges, sort and ranks, so the six totals are gathered
            // once per list.
            if (MyHeroInfo == null)
            {
                MyHeroInfo = new List<StatisticsHeroInfo>();

                // Grid child i is paired with team slot i, so the grid needs at least
                // MyTeam.Length children. A slot without a PvpAction adds no row, and its grid
                // child is not hidden here.
                for (int i = 0; i < MyTeam.Length; ++i)
                {
                    Action = null;
                    Action = MyTeam[i].GetComponent<PvpAction>();

                    if (Action != null)
                    {
                        // The same list is cleared and refilled for every hero. Its six entries
                        // are, in order, the team total and then this hero's value for damage
                        // dealt, damage received and healing.
                        GaugeRateValue.Clear();
                        int CharID = Action.pLeaderData.Index;

                        GaugeRateValue.Add(GetAllDeliverDamage(BattleInfoStatisticsStateTeamInfo.MyTeam));
                        GaugeRateValue.Add(GetDeliverDamage(BattleInfoStatisticsStateTeamInfo.MyTeam, CharID));
                        GaugeRateValue.Add(GetAllReceiveDamage(BattleInfoStatisticsStateTeamInfo.MyTeam));
                        GaugeRateValue.Add(GetReceiveDamage(BattleInfoStatisticsStateTeamInfo.MyTeam, CharID));
                        GaugeRateValue.Add(GetAllHealData(BattleInfoStatisticsStateTeamInfo.MyTeam));
                        GaugeRateValue.Add(GetHealData(BattleInfoStatisticsStateTeamInfo.MyTeam, CharID));

                        StatisticsHeroInfo Temp = new StatisticsHeroInfo();
                        Temp.SetInfo(GridUIObject.GetChild(i).gameObject, GaugeRateValue, Action, i);
                        MyHeroInfo.Add(Temp);
                    }
                }
            }

            // SortList now refers to the cached list itself, so the sort below reorders MyHeroInfo
            // in place. The empty list created at the declaration is dropped.
            SortList = MyHeroInfo;
            // Grid children past the team size have no hero and are hidden.
            for (int i = MyTeam.Length; i < GridUIObject.childCount; ++i)
            {
                GridUIObject.GetChild(i).gameObject.SetActive(false);
            }
        }
        else if (StatisticsStateTeamInfo == BattleInfoStatisticsStateTeamInfo.EnemyTeam)
        {
            GridUIObject = ArenaResultEnemyInfoObj.transform.FindChild("Sprite/Grid");
            GridUIObject2 = ArenaResultEnemyInfoObj.transform.FindChild("Sprite/2/Grid");

            // The enemy side mirrors the own-team branch, using EnemyTeam, EnemyHeroInfo and the
            // grid under ArenaResultEnemyInfoObj.
            if (EnemyHeroInfo == null)
            {
                EnemyHeroInfo = new List<StatisticsHeroInfo>();

                for (int i = 0; i < EnemyTeam.Length; ++i)
                {
                    Action = null;
                    Action = EnemyTeam[i].GetComponent<PvpAction>();

                    if (Action != null)
                    {
                        GaugeRateValue.Clear();
                        int CharID = Action.pLeaderData.Index;
                        
                        GaugeRateValue.Add(GetAllDeliverDamage(BattleInfoStatisticsStateTeamInfo.EnemyTeam));
                        GaugeRateValue.Add(GetDeliverDamage(BattleInfoStatisticsStateTeamInfo.EnemyTeam, CharID));
                        GaugeRateValue.Add(GetAllReceiveDamage(BattleInfoStatisticsStateTeamInfo.EnemyTeam));
                        GaugeRateValue.Add(GetReceiveDamage(BattleInfoStatisticsStateTeamInfo.EnemyTeam, CharID));
                        GaugeRateValue.Add(GetAllHealData(BattleInfoStatisticsStateTeamInfo.EnemyTeam));
                        GaugeRateValue.Add(GetHealData(BattleInfoStatisticsStateTeamInfo.EnemyTeam, CharID));

                        StatisticsHeroInfo Temp = new StatisticsHeroInfo();
                        Temp.SetInfo(GridUIObject.GetChild(i).gameObject, GaugeRateValue, Action, i);
                        EnemyHeroInfo.Add(Temp);
                    }
                }
            }

            SortList = EnemyHeroInfo;

            for (int i = EnemyTeam.Length; i < GridUIObject.childCount; ++i)
            {
                GridUIObject.GetChild(i).gameObject.SetActive(false);
            }
        }

        // 어떤 항목을 기준으로 정렬할 건지 선택
        for (int i = 0; i < GridUIObject2.childCount; ++i)
        {
            // The tab index is one less than the enum value. For example, a _Kind of 2 turns on
            // the black overlay of child 1 and turns it off on every other child.
            if (i == (int)_Kind - 1)
                GridUIObject2.GetChild(i).FindChild("black").gameObject.SetActive(true);
            else
                GridUIObject2.GetChild(i).FindChild("black").gameObject.SetActive(false);
        }

        // 현재 기준으로 각 항목의 바를 설정해 준다.
        for (int i = 0; i < SortList.Count; ++i)
        {
            // Gauges are set for the chosen kind before the sort and the ranking, and both of
            // those read each row's CurTypeValue.
            SortList[i].SetGauge(_Kind);
        }

        // 정렬
        SortList.Sort(delegate(StatisticsHeroInfo a, StatisticsHeroInfo b)
        {
            return CurTypeValueSort(a, b);
        }
        );

        // 랭크 인덱스 설정
        UpdateRankIdx(SortList);

        // 정렬된 순서대로 시각적으로 배치될수 있게 이름을 설정해 준다.
        for (int i = 0; i < SortList.Count; ++i)
            SortList[i].Obj.name = i.ToString();

        GridUIObject.gameObject.GetComponent<UIGrid>().Reposition();
        GridUIObject2.gameObject.GetComponent<UIGrid>().Reposition();

        // The criterion tabs are hidden once the new order is laid out.
        GridUIObject2.gameObject.SetActive(false);

        // Resetting to None means the next call must set StatisticsStateTeamInfo first, because
        // only the two team branches assign the grids.
        StatisticsStateTeamInfo = BattleInfoStatisticsStateTeamInfo.None;
    }

    /// <summary>
    /// Labels the rows of a list already sorted from high to low with dense ranks taken from the
    /// InArena localization table, at key index 22 plus a counter. Equal values copy the previous
    /// row's text, and a value of zero or less hides the label without using up a rank. Example:
    /// values 500, 500, 300, 0 give indexes 22, 22, 23 and a hidden label.
    /// </summary>
    private void UpdateRankIdx(List<StatisticsHeroInfo> HeroInfo)
    {
        int RankIdx = 0;

        for (int i = 0; i < HeroInfo.Count; ++i)
        {
            if (HeroInfo[i].CurTypeValue <= 0)
                HeroInfo[i].RankLabel.gameObject.SetActive(false);
            else
            {
                HeroInfo[i].RankLabel.gameObject.SetActive(true);

                if (i > 0)
                {
                    if (HeroInfo[i].CurTypeValue == HeroInfo[i - 1].CurTypeValue)
                        HeroInfo[i].RankLabel.text = HeroInfo[i - 1].RankLabel.text;
                    else
                    {
                        HeroInfo[i].RankLabel.text = SSLocalization.Get("InArena", 22 + RankIdx);
                        RankIdx++;
                    }
                }
                else
                {
                    HeroInfo[i].RankLabel.text = SSLocalization.Get("InArena", 22 + RankIdx);
                    RankIdx++;
               }
            }
        }
    }

    // 통합 비교 함수지만 이 클레스에서만 사용하기 때문에 pvcmanager에 포함시킴.
    private int CurTypeValueSort(StatisticsHeroInfo a, StatisticsHeroInfo b)
    {
        // Orders by CurTypeValue descending, then by TeamSlotIdx ascending. Ties therefore keep
        // team slot order and do not depend on List.Sort, which is not stable. Example: (500, slot
        // 2), (500, slot 0), (300, slot 1) sort to slot 0, slot 2, slot 1.
        if (a.CurTypeValue > b.CurTypeValue)
            return -1;
        else if (a.CurTypeValue < b.CurTypeValue)
            return 1;
        else
        {
            if (a.TeamSlotIdx < b.TeamSlotIdx)
                return -1;
            else if (a.TeamSlotIdx > b.TeamSlotIdx)
                return 1;
            else
                return 0;
        }
    }

    /// <summary>
    /// Shows the guild war result. It picks the Win, Lose or Draw child of ResultPanel by
    /// combatresult and marks the losing frame. It then fills the stars, the round markers, both
    /// players' portraits, levels and names, and the reward, and finally activates the child and
    /// the panel.
    /// </summary>
    private void OpenGuildPvpResultPanel(WGW_EndCombatInGuildWarResultParameter res)
    {
        GameObject ResultObject = null;

        // A Win marks the right frame as the loser, a Lose marks the left frame, and a Draw marks
        // neither.
        if (res.combatresult == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Win)
        {
            ResultObject = ResultPanel.transform.FindChild("Win").gameObject;

            ResultObject.transform.FindChild("Left/frame/lose").gameObject.SetActive(false);
            ResultObject.transform.FindChild("Right/frame/lose").gameObject.SetActive(true);
        }
        else if (res.combatresult == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Lose)
        {
            ResultObject = ResultPanel.transform.FindChild("Lose").gameObject;

            ResultObject.transform.FindChild("Left/frame/lose").gameObject.SetActive(true);
            ResultObject.transform.FindChild("Right/frame/lose").gameObject.SetActive(false);
        }
        else if (res.combatresult == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Draw)
        {
            ResultObject = ResultPanel.transform.FindChild("Draw").gameObject;

            ResultObject.transform.FindChild("Left/frame/lose").gameObject.SetActive(false);
            ResultObject.transform.FindChild("Right/frame/lose").gameObject.SetActive(false);
        }

        // The earned star count is also stored on ManagerCS. Stars named star1 up to star{getp}
        // are turned on, so a getp of 2 lights star1 and star2; stars with higher numbers are left
        // as they are.
        ManagerCS.instance.GetGuildWarStarPoint = res.getp;
        for (int i=0; i<res.getp; ++i)
        {
            ResultObject.transform.FindChild("star" + (i+1) ).gameObject.SetActive(true);
        }

        // Entry i of the round list maps to the child "judge/(i+1)round". Both of a round's
        // markers are switched off before one is turned on, so a drawn round, or any other result,
        // shows neither.
        for (int i = 0; i < res.rouds.Count; ++i)
        {
            ResultObject.transform.FindChild("judge/" + (i + 1) + "round/win").gameObject.SetActive(false);
            ResultObject.transform.FindChild("judge/" + (i + 1) + "round/lose").gameObject.SetActive(false);
            if(res.rouds[i].rt == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Win)
                ResultObject.transform.FindChild("judge/" + (i + 1) + "round/win").gameObject.SetActive(true);
            else if (res.rouds[i].rt == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Lose)
                ResultObject.transform.FindChild("judge/" + (i + 1) + "round/lose").gameObject.SetActive(true);
        }


        // 내 대표 유저의 프로필 사진 지정
        string Fileurl = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.GuildWarInGameMyInfo.idx, ManagerCS.instance.GuildWarInGameMyInfo.cosIdx, 0);
        // The left portrait is the costume icon built from the locally stored GuildWarInGameMyInfo
        // and loaded as a 128-size icon asset.
        ResultObject.transform.FindChild("Left/frame/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, Fileurl);

        // 내 영웅 배경 색상 설정
        ResultObject.transform.FindChild("Left/frame/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(ManagerCS.instance.GuildWarInGameMyInfo.idx));

        // 내 레벨
        ResultObject.transform.FindChild("Left/level").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 18, ManagerCS.instance.GuildWarInGameMyInfo.level);

        // 내 이름
        ResultObject.transform.FindChild("Left/name").GetComponent<UILabel>().text = ManagerCS.instance.GuildWarInGameMyInfo.nickName;



        // 상대 대표 유저의 프로필 사진 지정
        Fileurl = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.GuildWarInGameEnemyInfo.idx, ManagerCS.instance.GuildWarInGameEnemyInfo.cosIdx, 0);
        // The right portrait uses the locally stored enemy info, while its background grade, level
        // and name come from res.enemyinfo in the reply.
        ResultObject.transform.FindChild("Right/frame/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, Fileurl);

        // 상대 영웅 배경 색상 설정
        ResultObject.transform.FindChild("Right/frame/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(res.enemyinfo.photoIdx));

        // 상대 레벨
        ResultObject.transform.FindChild("Right/level").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 18, res.enemyinfo.level);

        // 상대 이름
        ResultObject.transform.FindChild("Right/name").GetComponent<UILabel>().text = res.enemyinfo.name;



        // 승점 획득
        ResultObject.transform.FindChild("reward/guildpoint/Label").GetComponent<UILabel>().text = res.gw_winp.ToString();


        // 캐쉬 획득
        // 옹호석에 있는 유저들이 캐쉬 획득량을 볼 수 있도록 정보를 받아서 출력한다.
        if (res.addFin.gold > 0)
        {
            // The single reward slot shows one currency: the first positive amount in the order
            // gold, ruby, cash. For example, gold 0 and ruby 50 shows the ruby icon with "+ 50".
            // When all three are zero, the slot keeps the sprite and text it already had.
            ResultObject.transform.FindChild("reward/gold").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(RewardType.Gold, (int)res.addFin.gold);
            ResultObject.transform.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "+ " + res.addFin.gold;
        }
        else if(res.addFin.ruby > 0)
        {
            ResultObject.transform.FindChild("reward/gold").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(RewardType.Ruby, (int)res.addFin.ruby);
            ResultObject.transform.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "+ " + res.addFin.ruby;
        }
        else if (res.addFin.cash > 0)
        {
            ResultObject.transform.FindChild("reward/gold").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(RewardType.Gems, res.addFin.cash);
            ResultObject.transform.FindChild("reward/gold/Label").GetComponent<UILabel>().text = "+ " + res.addFin.cash;
        }

        ResultObject.SetActive(true);
        ResultPanel.SetActive(true);

        // 게임씬에서 갱신된 전투 정보를 바로 보기위한 화면에 인원속성표를 만들때 정보 갱신
        StartCoroutine(CoroutineResetHeroAssetData());
    }

    /// <summary>
    /// Delays ResetHeroAssetData by one frame, so it runs after the result panel has been activated
    /// in the current frame.
    /// </summary>
    IEnumerator CoroutineResetHeroAssetData()
    {
        yield return null;

        ManagerCS.instance.ResetHeroAssetData();
    }

    /// <summary>
    /// bGoLobby is set on the first call and never cleared here, so later taps return at once and
    /// the Lobby scene load starts only once.
    /// </summary>
    public void SelectLobbyBtn()
    {
        if ( bGoLobby )
        {
            return;
        }
        bGoLobby = true;

        // This sets bChangePvpUI to false, while SelectPvpBtn sets it to true before loading the
        // same Lobby scene.
        ManagerCS.instance.bChangePvpUI = false;


        // 팀 객체 제거
        DestroyAllTeams();

        // 매니저
        IsManagerStart = false;

        // Restores the screen sleep setting from the GameScreenSaver preference. The string "True"
        // keeps the screen awake; any other value, or a missing key, gives the system setting.
        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

        StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));
    }

    /// <summary>
    /// Performs the same teardown and Lobby load as SelectLobbyBtn, with bChangePvpUI set to true
    /// and no repeat guard.
    /// </summary>
    public void SelectPvpBtn()
    {
        ManagerCS.instance.bChangePvpUI = true;

        // 팀 객체 제거
        DestroyAllTeams();

        // 매니저
        IsManagerStart = false;

        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

        StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));
    }

    /// <summary>
    /// Guarded by bGoGuildPvp the same way the lobby button is guarded by bGoLobby. Sets
    /// bChangeGuildWarUI before the same teardown and Lobby load, and serves as the OK action of
    /// some guild war error popups in EndArenaRev.
    /// </summary>
    public void SelectGuildWarBtn()
    {
        if (bGoGuildPvp)
        {
            return;
        }
        bGoGuildPvp = true;

        ManagerCS.instance.bChangeGuildWarUI = true;


        // 팀 객체 제거
        DestroyAllTeams();

        // 매니저
        IsManagerStart = false;

        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

        StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));        
    }

    public void SelectArenaRevengeBtn()
    {
    }

    // 아레나 전투 종료
    private void SendEndArena(bool _bWin)
    {
        // Elapsed time is play time minus start time, capped at PvpPlayTime. The cap takes effect
        // only when PvpStartTime is negative: for example, 90 and -5 give 95, which is capped to
        // 90.
        float PvpTimeData = PvpPlayTime - PvpStartTime;

        if (PvpTimeData > PvpPlayTime)
        {
            PvpTimeData = PvpPlayTime;
        }

        // Stored in a field because EndArenaRev later reads it to choose the victory effect and
        // the wait length.
        isWin = _bWin;

        // The packet fields, in order, are the arena wincode, the opponent's matchManidx, the win
        // flag and the elapsed seconds truncated to int (42.9 becomes 42). The packet stays filled
        // until a success reply, so SetErrorOKBtn can resend it unchanged.
        packet.Clear();
        packet.Add(ManagerCS.instance.ArenaData.wincode);
        packet.Add(ManagerCS.instance.ArenaEnemyData.matchManidx);
        packet.Add(isWin);
        packet.Add((int)PvpTimeData);

        // The challenge and revenge flags are checked separately. Each flag that is set sends its
        // own end request and starts a coroutine that waits for that reply type.
        if (ManagerCS.instance.bArenaChallengeBattle)
        {
            NetworkCS.instance.Connect(PacketType.WorldArena_EndChallengeRequestParameter, packet, RevDelegate, false);
            StartCoroutine(EndArenaRev(PacketType.WorldArena_EndChallengeRequestParameter));
        }
        if (ManagerCS.instance.bArenaRevengeBattle)
        {
            NetworkCS.instance.Connect(PacketType.WorldArena_EndRevengeRequestParameter, packet, RevDelegate, false);
            StartCoroutine(EndArenaRev(PacketType.WorldArena_EndRevengeRequestParameter));
        }
    }
    /// <summary>
    /// Network callback that only stores the raw JSON reply; EndArenaRev picks it up on its next
    /// frame.
    /// </summary>
    void RevDelegate(ref string param)
    {
        RevParam = param;
    }
    /// <summary>
    /// Waits for a reply and then handles it by request type. Because the wait begins with a yield,
    /// at least one frame passes even if RevParam is already set.
    /// </summary>
    IEnumerator EndArenaRev(PacketType pType)
    {
        do
        {
            yield return null;

        }while (RevParam == null);

        // A ResultValue of 0 is the only success case. Any other value also clears RevParam,
        // so a resent request waits for its own response.
        if(NetworkCS.ResultValue == 0) // Success
        {
            // Only the guild war, challenge and revenge replies are deserialized. The other listed
            // request types pass through with no handling here.
            switch(pType)
            {
                case PacketType.EndArenaMatchRequestParameter:
                case PacketType.RecoverWinComboRequestParameter:
                case PacketType.GetPlayerLobbyInfoRequestParameter:
                    break;
                case PacketType.WGW_EndCombatInGuildWarRequestParameter:
                    // The guild war reply goes straight to OpenGuildPvpResultPanel with no delay.
                    WGW_EndCombatInGuildWarResultParameter InfoRes = JsonConvert.DeserializeObject<WGW_EndCombatInGuildWarResultParameter>(RevParam);
                    OpenGuildPvpResultPanel(InfoRes);
                    break;
                case PacketType.WorldArena_EndChallengeRequestParameter:
                    WorldArena_EndChallengeResultParameter ChallengeInfoRes = JsonConvert.DeserializeObject<WorldArena_EndChallengeResultParameter>(RevParam);
                    // Marks the match as no longer started and stores the reply's info in
                    // EndArenaMatchRes before the delay.
                    ManagerCS.instance.bStartPvp = false;
                    EndArenaMatchRes = ChallengeInfoRes.info;

                    // On a win, the end sound plays after 2.6 s, the victory effect coroutine gets
                    // 2.6 as its argument, and the panel opens after 4.8 s. On a loss, the panel
                    // opens after 2.6 s with no effect or sound.
                    if (isWin)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_arena_victory", 2.6f));

                        StartCoroutine(CorutineEndSound(2.6f));

                        yield return new WaitForSeconds( 4.8f);
                    }
                    else
                    {
                        yield return new WaitForSeconds( 2.6f);
                    }
                    OpenPvpResultPanel();

                    /////////////////// GPGS 업데이트 //////////////////////////
					if ( GameConstraints.bUseGPGS > 0 && Social.localUser.authenticated )
                    {
					    // myPoint is reported to the Social leaderboard only when GPGS use is
					    // enabled and the local user is authenticated. The callback only logs
					    // whether the report succeeded.
					    Social.ReportScore( ChallengeInfoRes.info.myPoint, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
						    if (success) {
							    Debug.Log("success Google Play Game Leaderboard");
						    } else {
							    Debug.Log("failure Google Play Game Leaderboard");
						    }
					    } );
			        }
                    break;
                case PacketType.WorldArena_EndRevengeRequestParameter:
                    WorldArena_EndRevengeResultParameter RevengeInfoRes = JsonConvert.DeserializeObject<WorldArena_EndRevengeResultParameter>(RevParam);
                    ManagerCS.instance.bStartPvp = false;
                    // The revenge reply is handled the same way as the challenge reply, with the
                    // same timings and the same leaderboard report.
                    EndArenaMatchRes = RevengeInfoRes.info;

                    if (isWin)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_arena_victory", 2.6f));

                        StartCoroutine(CorutineEndSound(2.6f));

                        yield return new WaitForSeconds(4.8f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(2.6f);
                    }

                    OpenPvpResultPanel();

                    /////////////////// GPGS 업데이트 //////////////////////////
					if ( GameConstraints.bUseGPGS > 0 && Social.localUser.authenticated )
                    {
					    Social.ReportScore( RevengeInfoRes.info.myPoint, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
						    if (success) {
							    Debug.Log("success Google Play Game Leaderboard");
						    } else {
							    Debug.Log("failure Google Play Game Leaderboard");
						    }
					    } );
			        }
                    break;
                default:
                    break;
            }
            // packet is cleared only here on success, which is what lets the error path resend the
            // same packet.
            RevParam = null;
            packet.Clear();
        }
        else
        {
            Debug.Log("error == " + NetworkCS.ResultValue);
            RevParam = null;

			// For a failed guild war end request, a fixed set of result codes makes the popup's OK
			// call SelectGuildWarBtn; any other code makes it call SelectLobbyBtn.
			if(pType == PacketType.WGW_EndCombatInGuildWarRequestParameter)
			{
				if (NetworkCS.ResultValue == 12 || 
					NetworkCS.ResultValue == 1708 || 
					NetworkCS.ResultValue == 1702 ||
                    NetworkCS.ResultValue == 1711)
				{
					PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), SelectGuildWarBtn, null);
				}
				else
				{
					PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), SelectLobbyBtn, null);
				}
			}
            else if (NetworkCS.ResultValue == 20307)
            {
                // This result code goes to NetworkCS.CheckNetworkError instead of a popup here.
                NetworkCS.CheckNetworkError(null);
            }
			else
			{
                // Any other error shows the server error text and returns to the lobby on OK.
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), SelectLobbyBtn, null);
			}
        }


    }
    /// <summary>
    /// Resends the kept packet for the current game type and restarts the reply wait. PVP type
    /// resends the challenge or revenge request, or both, using the same flags as SendEndArena;
    /// guild PvP type resends the guild war end request.
    /// </summary>
    void SetErrorOKBtn()
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
        {
            if (ManagerCS.instance.bArenaChallengeBattle)
            {
                NetworkCS.instance.Connect(PacketType.WorldArena_EndChallengeRequestParameter, packet, RevDelegate, false);
                StartCoroutine(EndArenaRev(PacketType.WorldArena_EndChallengeRequestParameter));
            }
            if (ManagerCS.instance.bArenaRevengeBattle)
            {
                NetworkCS.instance.Connect(PacketType.WorldArena_EndRevengeRequestParameter, packet, RevDelegate, false);
                StartCoroutine(EndArenaRev(PacketType.WorldArena_EndRevengeRequestParameter));
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
        {
            NetworkCS.instance.Connect(PacketType.WGW_EndCombatInGuildWarRequestParameter, packet, RevDelegate, false);
            StartCoroutine(EndArenaRev(PacketType.WGW_EndCombatInGuildWarRequestParameter));
        }
        
    }

    /// <summary>
    /// Sets IsGameReady on every non-null hero and pet of both sides. Each object must carry a
    /// PvpAction, since GetComponent's result is used without a check.
    /// </summary>
    private void SetGameReady()
    {
        PvpAction Target = null;
        for (int i = 0; i < MyTeam.Length; ++i)
        {
            if (MyTeam[i] == null)
                continue;

            Target = MyTeam[i].GetComponent<PvpAction>();
            Target.IsGameReady = true;
        }

        for (int i = 0; i < EnemyTeam.Length; ++i)
        {
            if (EnemyTeam[i] == null)
                continue;

            Target = EnemyTeam[i].GetComponent<PvpAction>();
            Target.IsGameReady = true;
        }

        for (int i = 0; i < EnemyPet.Length; ++i)
        {
            if (EnemyPet[i] == null)
                continue;

            Target = EnemyPet[i].GetComponent<PvpAction>();
            Target.IsGameReady = true;
        }

        for (int i = 0; i < MyPet.Length; ++i)
        {
            if (MyPet[i] == null)
                continue;

            Target = MyPet[i].GetComponent<PvpAction>();
            Target.IsGameReady = true;
        }
    }

    /// <summary>
    /// The reverse of SetGameReady: clears IsGameReady on every non-null hero and pet of both
    /// sides.
    /// </summary>
    private void ResetGameReady()
    {
        PvpAction Target = null;
        for (int i = 0; i < MyTeam.Length; ++i)
        {
            if (MyTeam[i] == null)
                continue;

            Target = MyTeam[i].GetComponent<PvpAction>();
            Target.IsGameReady = false;
        }

        for (int i = 0; i < EnemyTeam.Length; ++i)
        {
            if (EnemyTeam[i] == null)
                continue;

            Target = EnemyTeam[i].GetComponent<PvpAction>();
            Target.IsGameReady = false;
        }

        for (int i = 0; i < EnemyPet.Length; ++i)
        {
            if (EnemyPet[i] == null)
                continue;

            Target = EnemyPet[i].GetComponent<PvpAction>();
            Target.IsGameReady = false;
        }

        for (int i = 0; i < MyPet.Length; ++i)
        {
            if (MyPet[i] == null)
                continue;

            Target = MyPet[i].GetComponent<PvpAction>();
            Target.IsGameReady = false;
        }
    }

    /// <summary>
    /// For each object with a PvpAction, calls EndNavMesh before Destroy. The array slots still
    /// reference the objects afterwards, and Unity destroys them after the current update.
    /// </summary>
    private void DestroyAllTeams()
    {
        for (int i = 0; i < MyTeam.Length; ++i)
        {
            if (MyTeam[i] == null)
                continue;

            if (MyTeam[i].GetComponent<PvpAction>() != null)
            {
                MyTeam[i].GetComponent<PvpAction>().EndNavMesh();
            }
            Destroy(MyTeam[i]);
        }

        for (int i = 0; i < EnemyTeam.Length; ++i)
        {
            if (EnemyTeam[i] == null)
                continue;

            if (EnemyTeam[i].GetComponent<PvpAction>() != null)
            {
                EnemyTeam[i].GetComponent<PvpAction>().EndNavMesh();
            }
            Destroy(EnemyTeam[i]);
        }


        for (int i = 0; i < EnemyPet.Length; ++i)
        {
            if (EnemyPet[i] == null)
                continue;

            if (EnemyPet[i].GetComponent<PvpAction>() != null)
            {
                EnemyPet[i].GetComponent<PvpAction>().EndNavMesh();
            }
            Destroy(EnemyPet[i]);
        }

        for (int i = 0; i < MyPet.Length; ++i)
        {
            if (MyPet[i] == null)
                continue;

            if (MyPet[i].GetComponent<PvpAction>() != null)
            {
                MyPet[i].GetComponent<PvpAction>().EndNavMesh();
            }
            Destroy(MyPet[i]);
        }
    }


    /// <summary>
    /// Waits 0.1 s before starting the fade-in.
    /// </summary>
    IEnumerator CorutineFadeIn()
    {
        yield return new WaitForSeconds(0.1f);
        SetFadeInOut(true);
    }

    /// <summary>
    /// On FadeInOutObject's TweenAlpha, which is fetched once and cached, fading in runs alpha from
    /// 1 to 0 and fading out runs it from 0 to 1.
    /// </summary>
    public void SetFadeInOut(bool _IsFadeIn)
    {
        if (TweenAlphaComponent == null)
            TweenAlphaComponent = FadeInOutObject.GetComponent<TweenAlpha>();

        if (_IsFadeIn)
        {
            TweenAlphaComponent.from = 1.0f;
            TweenAlphaComponent.to = 0.0f;
        }
        else
        {
            TweenAlphaComponent.from = 0.0f;
            TweenAlphaComponent.to = 1.0f;
        }

        // Resetting first makes each call start from its own from value, even if an earlier tween
        // is still running or has finished.
        TweenAlphaComponent.ResetToBeginning();
        TweenAlphaComponent.PlayForward();
    }
    /// <summary>
    /// Returns a new list of the non-null objects on one side. Positions shift past empty slots, so
    /// list index k need not be team slot k.
    /// </summary>
    public List<GameObject> GetPvpObject(bool _IsMyTeam)
    {
        List<GameObject> TempListPvpObject = new List<GameObject>();

        if (_IsMyTeam)
        {
            for (int i = 0; i < MyTeam.Length; ++i)
            {
                if (MyTeam[i] == null)
                    continue;

                TempListPvpObject.Add(MyTeam[i]);
            }
        }
        else
        {
            for (int i = 0; i < EnemyTeam.Length; ++i)
            {
                if (EnemyTeam[i] == null)
                    continue;

                TempListPvpObject.Add(EnemyTeam[i]);
            }
        }

        return TempListPvpObject;
    }

    /// <summary>
    /// Works like SetGameReady but skips units whose IsHeroDeath is set; their ready flag is left
    /// unchanged.
    /// </summary>
    private void SetPvpTeamReady()
    {
        for (int i = 0; i < EnemyTeam.Length; ++i)
        {
            if (EnemyTeam[i] == null)
                continue;

            if (!EnemyTeam[i].GetComponent<PvpAction>().IsHeroDeath)
                EnemyTeam[i].GetComponent<PvpAction>().IsGameReady = true;
        }

        for (int i = 0; i < MyTeam.Length; ++i)
        {
            if (MyTeam[i] == null)
                continue;

            if (!MyTeam[i].GetComponent<PvpAction>().IsHeroDeath)
                MyTeam[i].GetComponent<PvpAction>().IsGameReady = true;
        }

        for (int i = 0; i < EnemyPet.Length; ++i)
        {
            if (EnemyPet[i] == null)
                continue;

            if (!EnemyPet[i].GetComponent<PvpAction>().IsHeroDeath)
                EnemyPet[i].GetComponent<PvpAction>().IsGameReady = true;
        }

        for (int i = 0; i < MyPet.Length; ++i)
        {
            if (MyPet[i] == null)
                continue;

            if (!MyPet[i].GetComponent<PvpAction>().IsHeroDeath)
                MyPet[i].GetComponent<PvpAction>().IsGameReady = true;
        }
    }

    /// <summary>
    /// Plays a fixed effect sound after _WaitTime seconds.
    /// </summary>
    IEnumerator CorutineEndSound(float _WaitTime)
    {
        yield return new WaitForSeconds(_WaitTime);
        SoundPlay.instance.Play(2007, SOUND_TYPE.EFFECT_TYPE, 0f);
    }

    /// <summary>
    /// Does nothing while the main camera is disabled.
    /// </summary>
    private void UpdatePvpCamera()
    {
        if (!pMainCamera.enabled)
            return;

        Vector3 ScreenPos = Vector3.zero;
        PvpAction Target = null;
        bool IsOutOfScreen = false;

        for (int i = 0; i < MyTeam.Length; ++i)
        {
            if (MyTeam[i] == null)
                continue;

            Target = MyTeam[i].GetComponent<PvpAction>();
            // Heroes whose HP truncates to 0 or less are skipped. For example, a CurrentHP of 0.6
            // becomes 0, and that hero is not checked.
            if ((int)Target.pLeaderData.CurrentHP <= 0)
                continue;

            ScreenPos = pMainCamera.WorldToScreenPoint(MyTeam[i].transform.position);

            // A living hero whose screen position lies on or beyond any edge sets IsOutOfScreen.
            // An x of exactly 0 or exactly Screen.width already counts.
            if (ScreenPos.x <= 0f)
                IsOutOfScreen = true;
            else if (ScreenPos.x >= Screen.width)
                IsOutOfScreen = true;

            if (ScreenPos.y <= 0f)
                IsOutOfScreen = true;
            else if (ScreenPos.y >= Screen.height)
                IsOutOfScreen = true;
        }

        // If any of the player's own heroes is off screen, the method returns before checking the
        // enemies.
        if (IsOutOfScreen)
            return;

        for (int i = 0; i < EnemyTeam.Length; ++i)
        {
            if (EnemyTeam[i] == null)
                continue;

            Target = EnemyTeam[i].GetComponent<PvpAction>();
            if ((int)Target.pLeaderData.CurrentHP <= 0)
                continue;

            ScreenPos = pMainCamera.WorldToScreenPoint(EnemyTeam[i].transform.position);

            if (ScreenPos.x <= 0f)
                IsOutOfScreen = true;
            else if (ScreenPos.x >= Screen.width)
                IsOutOfScreen = true;

            if (ScreenPos.y <= 0f)
                IsOutOfScreen = true;
            else if (ScreenPos.y >= Screen.height)
                IsOutOfScreen = true;
        }
    }

    public bool IsGameEndState()
    {
        return bEndArena;
    }
}
