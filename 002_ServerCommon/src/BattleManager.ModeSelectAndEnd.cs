/*
 * Handles leaving a battle and turning server end responses into result screens. Most exit methods
 * raise one return flag on the ManagerCS singleton, reset Time.timeScale and call SetGoLobby,
 * while the pause-menu variants first go through an OKCLRINGAME confirmation popup. Stage
 * navigation recomputes the scenario or dimension stage index before leaving, wrapping between
 * areas. The ...Dlg network callbacks only store the response and raise a bool; the matching
 * Update method later clears that bool, checks the network result, deserializes the stored string
 * and puts ResultObject into a result state. SelectNextStage reads EndDungeonResult, so
 * UpdateEndDungeon must have consumed the end response before a scenario advance.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

using ServerCommon.Tutorials;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Steps the selection back one stage and leaves with bAgain set. Scenario mode decrements a
    /// global index; dimension mode reads the local stage and 1-based area from ManagerCS and
    /// converts them back to the global SelectDimensionStageIdx.
    /// </summary>
    private void _SelectPreStage()
    {
        BlockButton.SetActive(true);
        // Sets normal time speed before the transition, whatever value it had during the battle.
        Time.timeScale = 1;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bAgain = true;

        if (ManagerCS.instance.GameType == GAME_TYPE.SCENARIO_GAME_TYPE)
        {
            // From stage 1 the decrement gives 0, which the check below clamps back to 1, so the
            // first stage is replayed.
            ManagerCS.instance.SelectStageIdx--;

            if (ManagerCS.instance.SelectStageIdx <= 0)
            {
                ManagerCS.instance.SelectStageIdx = 1;
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
        {
            // ARMES dimension areas hold 12 stages each, and each local area is mapped to a real
            // area through DimensionRealArea.
            if (ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
            {
                int stage = ManagerCS.instance.GetDimensionLocalStageIdx();
                int area = ManagerCS.instance.GetDimensionArea(true);

                // Stepping back from stage 1 of area 3 moves to area 2 with stage 13, which the
                // shared decrement below turns into 12, the last stage of that area.
                if (stage <= 1 && area <= 6)
                {
                    // The first area has no previous area, so stage 1 is reloaded instead.
                    if (area > 1)
                    {
                        --area;
                        stage = 13;
                    }
                    else
                    {
                        // Set to 2 only so that the shared decrement yields 1.
                        stage = 2;
                    }
                }

                --stage;

                // Global index = local stage + 12 × (real area − 1); area is 1-based, hence area -
                // 1. Example: local stage 12 in an area whose DimensionRealArea entry is 3 gives
                // 12 + 24 = 36.
                ManagerCS.instance.SelectDimensionStageIdx = stage + 12 * (ManagerCS.instance.DimensionRealArea[area - 1] - 1);
            }
            else if (ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
            {
                int stage = ManagerCS.instance.GetDimensionLocalStageIdx();
                int area = ManagerCS.instance.GetDimensionArea(true);

                // Continent areas end at stage 10: stage 1 of area 3 becomes area 2 with 11, and
                // the decrement makes it 10.
                if (stage <= 1 && area <= 4)
                {
                    --area;
                    stage = 11;
                }

                --stage;

                // The continent mapping from area and stage to a global number is left to
                // CalcContinentWorldDimensionStageNumber instead of the inline formula used for
                // ARMES.
                ManagerCS.instance.SelectDimensionStageIdx = CalcContinentWorldDimensionStageNumber(area, stage);
            }
        }

        SetGoLobby();
    }

    /// <summary>
    /// bGoLobby is set on entry so repeated calls return early. It is set before the popup check,
    /// so if SetReviewPopup returns true the method returns with the flag already set and the stage
    /// not advanced.
    /// </summary>
    public void SelectNextStage()
    {
        if (bGoLobby)
        {
            return;
        }

		bGoLobby = true;

        // ReviewPopup
        bool bDisplayReviewPopup = SetReviewPopup();
        if (bDisplayReviewPopup)
        {
            return;
        }

        SetIdleAllObject();

        if (ManagerCS.instance.GameType == GAME_TYPE.SCENARIO_GAME_TYPE)
        {
            ScenarioState eScenarioState = ScenarioState.NONE;

            // The category comes from the index minus one, read before _SelectNextStage increments
            // it. Example: SelectStageIdx 217 gives 216, CONTINENT; 392 gives 391, SEAL; 393 gives
            // 392, FORGOTTEN_ISLAND. The four ranges cover every int, so NONE never reaches the
            // switch.
            if (ManagerCS.instance.SelectStageIdx - 1 < 216)
            {
                eScenarioState = ScenarioState.ARMES;
            }
            else if (ManagerCS.instance.SelectStageIdx - 1 >= 216 &&
                     ManagerCS.instance.SelectStageIdx - 1 < 296)
            {
                eScenarioState = ScenarioState.CONTINENT;
            }
            else if (ManagerCS.instance.SelectStageIdx - 1 >= 296 &&
                     ManagerCS.instance.SelectStageIdx - 1 < 392)
            {
                eScenarioState = ScenarioState.SEAL;
            }
            else if (ManagerCS.instance.SelectStageIdx - 1 >= 392)
            {
                eScenarioState = ScenarioState.FORGOTTEN_ISLAND;
            }

            switch(eScenarioState)
            {
                case ScenarioState.ARMES:
                    {
                        // A clear story plays only when CheckStory returns non-null and the stored
                        // result is a first clear. _SelectNextStage is handed to StartStory as its
                        // callback instead of being called here.
                        if (CheckStory() != null &&
                           ResultObject.EndDungeonResult.bFirstClear)
                        {
                            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", _SelectNextStage);
                        }
                        else
                        {
                            _SelectNextStage();
                        }
                    }
                    break;
                case ScenarioState.CONTINENT:
                    {
                        // CONTINENT checks the ScenarioExpention_1 tutorial first; when
                        // CheckTutorial returns false the tutorial starts with _SelectNextStage as
                        // its callback and the story check is skipped for this call.
                        if (TutorialManager.instance.CheckTutorial(TutorialID.ScenarioExpention_1) == false)
                        {
                            TutorialManager.instance.StartTutorial(TutorialID.ScenarioExpention_1, _SelectNextStage);
                        }
                        else if (CheckStory() != null &&
                                 ResultObject.EndDungeonResult.bFirstClear)
                        {
                            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", _SelectNextStage);
                        }
                        else
                        {
                            _SelectNextStage();
                        }
                    }
                    break;
                // SEAL and FORGOTTEN_ISLAND share the same story-or-advance logic as ARMES.
                case ScenarioState.SEAL:
                case ScenarioState.FORGOTTEN_ISLAND:
                    {
                        if (CheckStory() != null &&
                            ResultObject.EndDungeonResult.bFirstClear)
                        {
                            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", _SelectNextStage);
                        }
                        else
                        {
                            _SelectNextStage();
                        }
                    }
                    break;
            }
        }
        else
        {
            // Modes other than scenario skip stories and tutorials and advance at once.
            _SelectNextStage();
        }
    }

    /// <summary>
    /// Forward counterpart of _SelectPreStage; reached directly or as a story or tutorial callback
    /// from SelectNextStage.
    /// </summary>
    private void _SelectNextStage()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bAgain = true;

        if (ManagerCS.instance.GameType == GAME_TYPE.SCENARIO_GAME_TYPE)
        {
            ManagerCS.instance.SelectStageIdx++;
            // Keeps the index at least 1.
            if (ManagerCS.instance.SelectStageIdx <= 0)
            {
                ManagerCS.instance.SelectStageIdx = 1;
            }

        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
        {
            if (ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
            {
                int stage = ManagerCS.instance.GetDimensionLocalStageIdx();
                int area = ManagerCS.instance.GetDimensionArea(true);

                // From stage 12 or higher of an area numbered 6 or less, the selection moves to
                // the next area; stage is set to 0 so the increment lands on 1. Example: area 2,
                // stage 12 becomes area 3, stage 1, global 1 + 12 × (DimensionRealArea[2] − 1).
                if (stage >= 12 && area <= 6)
                {
                    ++area;
                    stage = 0;
                }

                ++stage;

                ManagerCS.instance.SelectDimensionStageIdx = stage + 12 * (ManagerCS.instance.DimensionRealArea[area - 1] - 1);
            }
            else if (ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
            {
                int stage = ManagerCS.instance.GetDimensionLocalStageIdx();
                int area = ManagerCS.instance.GetDimensionArea(true);

                // Continent areas end at stage 10: area 1, stage 10 becomes area 2, stage 1 before
                // the global number is computed.
                if (stage >= 10 && area <= 4)
                {
                    ++area;
                    stage = 0;
                }

                ++stage;

                ManagerCS.instance.SelectDimensionStageIdx = CalcContinentWorldDimensionStageNumber(area, stage);
            }
        }

		SetGoLobby();
    }
       
    /// <summary>
    /// Pause-menu variant: the popup's callback marks bGuildTowerReadyPause and then runs the
    /// normal guild-tower-ready exit, which also raises bGuildTowerReady.
    /// </summary>
    private void SelectPauseGuildTowerReady()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), () => 
        {
                                                                                                                        ManagerCS.instance.bGuildTowerReadyPause = true;
                                                                                                                        SelectGuildTowerReady();
        });
    }

    public void SelectGuildTowerReady()
    {
        SetIdleAllObject();
        _SelectGuildTowerReady();
    }

    private void _SelectGuildTowerReady()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bGuildTowerReady = true;

        SetGoLobby();
    }
    
    /// <summary>
    /// Retries the current guild tower floor: DevilGateObject is destroyed first, then the helper
    /// ends this battle and requests a new combat.
    /// </summary>
    public void SelectGuildTowerRestart()
    {
        SetIdleAllObject();
        Destroy(DevilGateObject);

        _SelectGuildTowerRestart();            
    }

    private void _SelectGuildTowerRestart()
    {
        // IsManagerEnd and SetAllObjectDestroy run before the request is sent, so the current
        // battle's objects are torn down first.
        IsManagerEnd = true;
        SetAllObjectDestroy();

        // Sleep mode comes from the GameScreenSaver preference: "True" keeps the screen on; any
        // other value, or a missing key (default "False"), uses the system setting.
        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

        // packet is a class field reused across requests, so it is cleared first. The layout is
        // positional: 0, guild index, tower level, team index.
        packet.Clear();
        packet.Add(0);
        packet.Add(ManagerCS.instance.GuildIdx);
        packet.Add(ManagerCS.instance.GuildTowerRushEndData.towerlv);
        packet.Add(ManagerCS.instance.UsingTeamIdx);
        NetworkCS.instance.Connect(ServerCommon.PacketType.StartGuildRaidCombatRequestParameter, packet, RevDelegate);
        // NetworkRev is started with the same packet type passed to Connect.
        StartCoroutine(NetworkRev(ServerCommon.PacketType.StartGuildRaidCombatRequestParameter));
    }

    public void SelectGuildTowerNextStart()
    {
        SetIdleAllObject();
        Destroy(DevilGateObject);

        _SelectGuildTowerNextStart();            
    }

    private void _SelectGuildTowerNextStart()
    {
        IsManagerEnd = true;
        SetAllObjectDestroy();

        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

        packet.Clear();
        packet.Add(0);
        packet.Add(ManagerCS.instance.GuildIdx);
        // Only difference from the restart path: the next floor is requested. Example: after floor
        // 5 the request carries 6.
        packet.Add(ManagerCS.instance.GuildTowerRushEndData.towerlv + 1);
        packet.Add(ManagerCS.instance.UsingTeamIdx);
        NetworkCS.instance.Connect(ServerCommon.PacketType.StartGuildRaidCombatRequestParameter, packet, RevDelegate);
        StartCoroutine(NetworkRev(ServerCommon.PacketType.StartGuildRaidCombatRequestParameter));
    }

    /// <summary>
    /// Both tower pause entries pass their exit method straight to the popup, with no extra flag
    /// set in a lambda.
    /// </summary>
    public void SelectPauseGoTowerRush()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), SelectTowerBtn );
    }

    public void SelectPauseGoTowerFortressRush()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), SelectTowerFortressBtn);
    }

	/// <summary>
	/// In EVENT_GAME_TYPE the tower exit is replaced by _SelectLobbyBtn, so bTower is not raised
	/// and none of the steps below run.
	/// </summary>
	public void SelectTowerBtn()
    {
        // 이벤트 타워는 바로 리턴
        if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
        {
            _SelectLobbyBtn();
            return;
        }

        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bTower = true;

        SetIdleAllObject();
        SetGoLobby();
    }

	/// <summary>
	/// Same shape as SelectTowerBtn, raising bTowerFortress instead of bTower.
	/// </summary>
	public void SelectTowerFortressBtn()
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
        {
            _SelectLobbyBtn();
            return;
        }

        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bTowerFortress = true;

        SetIdleAllObject();
        SetGoLobby();
    }

    private void SelectPauseGoDefenseMode()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), GoDefenseMode);
    }

    public void GoDefenseMode()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bDefenseMode = true;

        SetIdleAllObject();
        // The defense exit also pauses monster patterns after idling objects and before
        // SetGoLobby.
        pMobPatternManager.PauseMonsterPattern(true);

        SetGoLobby();
    }

    private void SelectPauseDimensionReady()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), SelectDimensionReady);
    }

    public void SelectDimensionReady()
    {
        SetIdleAllObject();
        _SelectDimensionReady();
    }

    /// <summary>
    /// Unlike the tower and guild exits, this helper does not call InitReturnUIValues before
    /// raising its flag.
    /// </summary>
    private void _SelectDimensionReady()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.bDimensionReady = true;

        SetGoLobby();
    }

    private void SelectPauseAwakenSpecialDungeonReady()
    {
        // The lambda raises bAwakenSpecialDungeonReady before calling the public exit, whose
        // helper raises it again, so popup and direct paths end with the same flag set.
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), () =>
        {
            ManagerCS.instance.bAwakenSpecialDungeonReady = true;
            SelectAwakenSpecialDungeonReady();

        }); ;
    }

    public void SelectAwakenSpecialDungeonReady()
    {
        SetIdleAllObject();
        _SelectAwakenSpecialDungeonReady();
    }

    private void _SelectAwakenSpecialDungeonReady()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.bAwakenSpecialDungeonReady = true;

        SetGoLobby();
    }

    /// <summary>
    /// Same popup pattern for the super awaken dungeon with its own flag.
    /// </summary>
    private void SelectPauseSuperAwakenSpecialDungeonReady()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), () =>
        {
            ManagerCS.instance.bSuperAwakenSpecialDungeonReady = true;
            SelectSuperAwakenSpecialDungeonReady();

        }); ;
    }

    public void SelectSuperAwakenSpecialDungeonReady()
    {
        SetIdleAllObject();
        _SelectSuperAwakenSpecialDungeonReady();
    }

    private void _SelectSuperAwakenSpecialDungeonReady()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.bSuperAwakenSpecialDungeonReady = true;

        SetGoLobby();
    }

    private void SelectPauseTwistDungeonReady()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", (int)SSLocalization.TranslateKey.Away_Dimension), () =>
        {
            ManagerCS.instance.bTwistDungeonReady = true;
            SelectTwistDungeonReady();

        }); ;
    }

    public void SelectTwistDungeonReady()
    {
        SetIdleAllObject();
        _SelectTwistDungeonReady();
    }

    private void _SelectTwistDungeonReady()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.bTwistDungeonReady = true;

        SetGoLobby();
    }

    /// <summary>
    /// Boss raid exits use the same bGoLobby guard as SelectNextStage, reset MO connection data and
    /// clear MO storage before leaving; this one clears bEnterLobbyForBossRaidNoKick and raises
    /// bBossRaidReady.
    /// </summary>
    public void SelectBossRaidReady()
    {
        if (bGoLobby)
        {
            return;
        }

		bGoLobby = true;

        SetIdleAllObject();

        MOConnection.InitMoConnectionData();   // for MO/Quick
        NetworkCS.bEnterLobbyForBossRaidNoKick = false;

        // Storage 초기화
        MOConnection.instance.ClearValuesMOStorage();

        _SelectBossRaidReady();
    }

    private void _SelectBossRaidReady()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.bBossRaidReady = true;

        SetGoLobby();
    }

    /// <summary>
    /// Identical to SelectBossRaidParty except that bEnterLobbyForBossRaidNoKick is set to true;
    /// both end in _SelectBossRaidParty.
    /// </summary>
    public void SelectBossRaidPartyForTryAgain()
    {
        if (bGoLobby)
        {
            return;
        }

		bGoLobby = true;

        SetIdleAllObject();

        MOConnection.InitMoConnectionData();   // for MO/Quick
        NetworkCS.bEnterLobbyForBossRaidNoKick = true;
      
        // Storage 초기화
        MOConnection.instance.ClearValuesMOStorage();

        _SelectBossRaidParty();
    }

    public void SelectBossRaidParty()
    {
        if (bGoLobby)
        {
            return;
        }

		bGoLobby = true;

        SetIdleAllObject();

        MOConnection.InitMoConnectionData();   // for MO/Quick
        NetworkCS.bEnterLobbyForBossRaidNoKick = false;
    
        // Storage 초기화
        MOConnection.instance.ClearValuesMOStorage();

        _SelectBossRaidParty();
    }

    private void _SelectBossRaidParty()
    {
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        ManagerCS.instance.bBossRaidParty = true;

        SetGoLobby();
    }

    /// <summary>
    /// Leaves without calling InitReturnUIValues and without raising any return flag.
    /// </summary>
    public void GoMakeNick()
    {
        SetIdleAllObject();
        BlockButton.SetActive(true);
        Time.timeScale = 1;

        SetGoLobby();
    }

    private void GetReward(object btnName)
    {
    }

    private void ContinueAdventureCombatDlg(ref string p)
    {
        // Unlike the end callbacks, the continue response is deserialized at once into
        // ContinueAdventureCombatResult; bRebornRes then hands it to UpdateRebornRes.
        ContinueAdventureCombatResult = JsonConvert.DeserializeObject<ServerCommon.ContinueAdventureCombatResultParameter>(p);
        bRebornRes = true;
    }

    private void EndDungeonDlg(ref string p)
    {
        // End callbacks only keep the raw JSON in ResultParameterString, shared by all modes, and
        // raise the mode's flag; deserialization waits for the matching Update method.
        ResultParameterString = p;
        bEndDungeon = true;
    }

    private void EndTowerDungeonDlg(ref string p)
    {
        ResultParameterString = p;
        bEndTowerDungeon = true;
    }

    private void EndDefenseDlg(ref string p)
    {
        ResultParameterString = p;
        bEndDefense = true;
    }

    private void EndGuildTowerDungeonDlg(ref string p)
    {
        ResultParameterString = p;
        bEndGuildTowerDungeon = true;
    }

    private void EndAwakenSpecialDungeonDlg(ref string p)
    {
        ResultParameterString = p;
        bEndAwakenSpecialDungeon = true;
    }

    private void EndSuperAwakenSpecialDungeonDlg(ref string p)
    {
        ResultParameterString = p;
        bEndSuperAwakenSpecialDungeon = true;
    }

    private void EndTwistDungeonDlg(ref string p)
    {
        ResultParameterString = p;
        bEndTwistDungeon = true;
    }

    private void EndDimensionDungeonDlg(ref string p)
    {
        ResultParameterString = p;
        // The dimension end callback raises bEndVortexDungeon, which UpdateEndVortexDungeon
        // consumes.
        bEndVortexDungeon = true;
    }

    private void DebugTestTargetData()
    {
        // Writes the leader's and each supporter's Index and TestAtkCount via Debug.LogError; the
        // separator is logged only after the last supporter, so an empty SupportList prints none.
        Debug.LogError("Index " + ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData.Index + "   " + ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData.TestAtkCount);
        for (int i = 0; i < SupportList.Count; i++)
        {
            Debug.LogError("Index " + SupportList[i].GetComponent<SupporterAction>().pSupporterData.Index + "   " + SupportList[i].GetComponent<SupporterAction>().pSupporterData.TestAtkCount);
            if (i == SupportList.Count - 1)
                Debug.LogError("--------------------------------End");
        }
    }

    private void UpdateRebornRes()
    {

        if (bRebornRes)
        {
            // The flag is cleared first so one response is processed only once.
            bRebornRes = false;

            // This code is checked before the generic error check: its popup callback refreshes
            // the daily limit with SetLimitCount, and the method returns without reviving anyone.
            if (NetworkCS.ResultValue == (int)ServerCommon.ErrorCode.NotEnoughLimitForDungeonContinuation)
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue), () => { ManagerCS.instance.RefreshDailyActiveLimit(SetLimitCount); });
                return;
            }

            // Revival runs only when CheckNetworkError returns true; the active limit info is
            // updated from the deserialized result before any unit is touched.
            if (NetworkCS.CheckNetworkError())
            {

                ManagerCS.instance.UpdateActiveLimitInfo(ServerCommon.PacketType.ContinueAdventureCombatRequestParameter, ContinueAdventureCombatResult.limit);

                // Clears the game-end and cooldown flags and hides the continue UI before units
                // are restored.
                IsGameEnd = false;
				IsTotalCoolTime = false;

				IsMoWaitCoolTime = false;

                SetGrayScreen(false);

                ContinueUI.SetActive(false);

                StartCoroutine(CorutineIdleAllyObjects(0f, false));

                // The leader is resurrected, then each supporter has its skill timer reset; pets
                // get the same reset and are respawned with SetPetScenarioSpawn.
                ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().SetLeaderResurrection();

                SupporterAction SupObj = null;
                for (int i = 0; i < SupportList.Count; i++)
                {
                    SupObj = SupportList[i].GetComponent<SupporterAction>();
                    SupObj.SetSkilTimelReset();
                }

                SupporterAction PetObj = null;
                for (int i = 0; i < PetList.Count; i++)
                {
                    PetObj = PetList[i].GetComponent<SupporterAction>();
                    PetObj.SetSkilTimelReset();
                    PetList[i].GetComponent<SupporterAction>().SetPetScenarioSpawn();
                }

                // If the boss is already dead, SetGameEnd(true) is called instead of restoring
                // enemies.
                if (IsBossDie == true)
                {
                    SetGameEnd(true);
                }
                else
                {
                    MonsterAction pMonsterAction = null;
                    for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
                    {

                        // Entries can be null after earlier Destroy calls, since Unity destroys
                        // objects at frame end and the list is not pruned here.
                        if (ManagerCS.instance.EnemyList[i] == null)
                        {
                            continue;
                        }



                        pMonsterAction = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
                        // Enemies with HP above 0 get SetLeaderReBorn; those at 0 or below are
                        // destroyed instead.
                        if (pMonsterAction.MonsterHP > 0)
                        {
                            pMonsterAction.SetLeaderReBorn();
                        }
                        else
                        {
                            Destroy(pMonsterAction.gameObject);
                        }
                    }
                    // Monster patterns resume only on this branch; the boss-dead branch does not
                    // call PauseMonsterPattern.
                    pMobPatternManager.PauseMonsterPattern(false);
                }
            }
        }
    }

    /// <summary>
    /// Consumes the scenario or event dungeon end response and fills ResultObject.EndDungeonResult,
    /// which SelectNextStage later reads for bFirstClear.
    /// </summary>
    private void UpdateEndDungeon()
    {

        if (bEndDungeon)
        {
            bEndDungeon = false;

            // Here CheckNetworkError receives _SelectLobbyBtn as a delegate, unlike the tower,
            // defense and awaken handlers, which pass none.
            if (NetworkCS.CheckNetworkError(delegate { _SelectLobbyBtn();}))
            {
                LoadResultUI();

                // Event dungeons wrap the common result, so only resultparam is kept and both
                // branches fill the same EndDungeonResult field.
                if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
                {
                    ResultObject.EndDungeonResult = JsonConvert.DeserializeObject<ServerCommon.EndAlwaysEventDungeonResultParameter>(ResultParameterString).resultparam;
                }
                else
                {
                    ResultObject.EndDungeonResult = JsonConvert.DeserializeObject<ServerCommon.EndDungeonResultParameter>(ResultParameterString);
                }
                
                // Level-up flag, level status and the two level-up reward values are copied from
                // the result onto ManagerCS.
                ManagerCS.instance.bPlayerLvUp = ResultObject.EndDungeonResult.bPlayerLvUp;
                ManagerCS.instance.curPlayerLevelStatus = ResultObject.EndDungeonResult.curPlayerLevelStatus;
                ManagerCS.instance.playerLvUpReward_Dia = ResultObject.EndDungeonResult.playerLvUpReward_Dia;
                ManagerCS.instance.playerLvUpReward_Key = ResultObject.EndDungeonResult.playerLvUpReward_Key;

                if (ResultObject.EndDungeonResult.bclear == true)
                {
                    // On a first clear of dungeon index 73 an event is sent through
                    // C2SModule.Tracker; a false return is ignored.
                    if( ResultObject.EndDungeonResult.bFirstClear == true && ResultObject.EndDungeonResult.clearinfo.didx == 73)
                    {
                        C2SModule.Parameter eventData = new C2SModule.Parameter();
                        eventData["event"] = "Hard1-1";
                        C2SModule.Error eventError;
                        if (!C2SModule.Tracker.SendEvent(eventData, out eventError))
                        {
                        }
                    }

                    // Success and failure both activate ResultObject and enter RESULT_ANI; only
                    // isSuccess differs, plus a vibration on success when GameVibration is "True"
                    // (the default when the key is missing).
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.isSuccess = true;
                    ResultObject.SetState(ResultState.RESULT_ANI);

                    if (PlayerPrefs.GetString("GameVibration", "True").Equals("True"))
                        Handheld.Vibrate();
                }
                else
                {
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.isSuccess = false;
                    ResultObject.SetState(ResultState.RESULT_ANI);
                }

                // The full-level hero and pet index lists are appended to ManagerCS, not replaced.
                for (int i = 0; i < ResultObject.EndDungeonResult.firstFullLvHeroManidxList.Count; ++i)
                {
                    ManagerCS.instance.firstFullLvHeroManidxList.Add(ResultObject.EndDungeonResult.firstFullLvHeroManidxList[i]);
                }
                for (int i = 0; i < ResultObject.EndDungeonResult.firstFullLvPetManidxList.Count; ++i)
                {
                    ManagerCS.instance.firstFullLvPetManidxList.Add(ResultObject.EndDungeonResult.firstFullLvPetManidxList[i]);
                }

                if (ResultObject.EndDungeonResult.bFirstClear == true)
                {
                    // The first-clear reward is kept only when its type, cast to int, is from 1 to
                    // 46. Example: type 5 is added; type 0 or 47 is dropped.
                    if ((int)ResultObject.EndDungeonResult.firstClearRewarad.type > 0 && (int)ResultObject.EndDungeonResult.firstClearRewarad.type < 47)
                    {
                        ManagerCS.instance.firstClearRewarad.Add(ResultObject.EndDungeonResult.firstClearRewarad);
                    }

                    // First clears of dungeon indices 72, 144 and 216 each raise their own flag on
                    // ManagerCS.
                    if(ResultObject.EndDungeonResult.clearinfo.didx == 72)
                    {
                        ManagerCS.instance.bNormalClear = true;
                    }

                    if (ResultObject.EndDungeonResult.clearinfo.didx == 144)
                    {
                        ManagerCS.instance.bHardClear = true;
                    }

                    if (ResultObject.EndDungeonResult.clearinfo.didx == 216)
                    {
                        ManagerCS.instance.bHellClear = true;
                    }
                }
            }
        }
    }

	// --------------- TutorialResult --------------
	public void TutorialResult()
	{
		TutorialResultObject.gameObject.SetActive (true);
	}

	public void CloseTutorialResult()
	{
		TutorialResultObject.gameObject.SetActive (false);
	}
	//------------ end TutorialResult ------------

    private void UpdateEndTowerDungeon()
    {

        // Tower results map to four states from bBoss and bWin; ResultObject is activated before
        // SetState in every branch.
        if (bEndTowerDungeon)
        {
            bEndTowerDungeon = false;

            if (NetworkCS.CheckNetworkError())
            {
                LoadResultUI();

                ResultObject.EndTowerRushCombatResult = JsonConvert.DeserializeObject<ServerCommon.TowerRush.EndTowerRushCombatV2ResultParameter>(ResultParameterString);

                ResultObject.gameObject.SetActive(true);

                if (ResultObject.EndTowerRushCombatResult.bBoss == true)
                {
                    if (ResultObject.EndTowerRushCombatResult.bWin == true)
                    {
                        ResultObject.SetState(ResultState.TOWERBOSS_WIN);
                    }
                    else
                    {
                        ResultObject.SetState(ResultState.TOWERBOSS_LOSE);
                    }
                }
                else
                {
                    if (ResultObject.EndTowerRushCombatResult.bWin == true)
                    {
                        ResultObject.SetState(ResultState.TOWER_WIN);
                    }
                    else
                    {
                        ResultObject.SetState(ResultState.TOWER_LOSE);
                    }
                }
            }
        }
    }

    private void UpdateEndDefense()
    {

        // Defense ends go to DEFENSE_END with no win or lose branch.
        if (bEndDefense)
        {
            bEndDefense = false;

            if (NetworkCS.CheckNetworkError())
            {
                LoadResultUI();

                ResultObject.EndDefenseResult = JsonConvert.DeserializeObject<ServerCommon.DefenseWorld.EndDefenseCombatResultParameter>(ResultParameterString);

                ResultObject.gameObject.SetActive(true);
                
                ResultObject.SetState(ResultState.DEFENSE_END);
            }
        }
    }

    private void UpdateEndGuildTowerDungeon()
    {

        if (bEndGuildTowerDungeon)
        {
            bEndGuildTowerDungeon = false;

            // Two result codes are tested before the generic network check; each shows a popup
            // that goes to SelectLobbyBtn, and neither deserializes the result.
            if (NetworkCS.ResultValue == (int)ServerCommon.ErrorCode.TowerRaidClose)    // 1001: GuildRaidID가 0일경우 (클리어 또는 대기시간 지나서 안들어감)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", (int)SSLocalization.TranslateKey.OTHER_PLAYER_PLAYING), SelectLobbyBtn);
            }

			else if (NetworkCS.ResultValue == (int)ServerCommon.ErrorCode.CurrentTowerIsInProgress)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", (int)SSLocalization.TranslateKey.REJECT_GUILD_RAID), SelectLobbyBtn);
            }

            else if (NetworkCS.CheckNetworkError())
            {
                // clrtimesecs is truncated to whole seconds only for the warning log.
                TimeSpan t = new TimeSpan(0, 0, (int)ManagerCS.instance.clrtimesecs);
                Debug.LogWarning("--GuildTower SpanTime Min : " + t.Minutes + " Sec : " + t.Seconds);

                LoadResultUI();

                ResultObject.EndGuildRaidCombatResult = JsonConvert.DeserializeObject<ServerCommon.GuildConquest.EndGuildRaidCombatResultParameter>(ResultParameterString);

                ResultObject.gameObject.SetActive(true);

                // On a game clear, bOkDoor picks the door outcome; otherwise the current scene's
                // TowerRushData.bBoss, looked up by CurrentSceneNumber in SceneInfo_List, picks
                // RAID_BOSS over RAID_LOSE.
                if (IsGameClear == true)
                {
                    if (ResultObject.EndGuildRaidCombatResult.bOkDoor == true)
                    {
                        ResultObject.SetState(ResultState.RAID_DOOR_SUCCESS);
                    }
                    else
                    {
                        ResultObject.SetState(ResultState.RAID_DOOR_FAIL);  
                    }
                }
                else
                {
                    if (ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].TowerRushData.bBoss == true)
                    {
                        ResultObject.SetState(ResultState.RAID_BOSS);
                    }
                    else
                    {
                        ResultObject.SetState(ResultState.RAID_LOSE);
                    }
                }

                // The door selection is reset, and any mode recorded in bGuildTowerAutoBattleMode
                // or bGuildTowerAutoSkillMode is turned back on in ManagerCS, each flag cleared as
                // it is read.
                bDevilGateSelectDoor = false;

                if (bGuildTowerAutoBattleMode)
                {
                    bGuildTowerAutoBattleMode = false;
                    ManagerCS.instance.IsAutoMoveMode = true;
                }

                if (bGuildTowerAutoSkillMode)
                {
                    bGuildTowerAutoSkillMode = false;
                    ManagerCS.instance.IsAutoSkillMode = true;
                }
            }
        }
    }

    private void UpdateEndAwakenSpecialDungeon()
    {
        if (bEndAwakenSpecialDungeon)
        {
            bEndAwakenSpecialDungeon = false;

            if (NetworkCS.CheckNetworkError())
            {
                LoadResultUI();
                ResultObject.EndAwakenSpecialDungeonResult = JsonConvert.DeserializeObject<ServerCommon.AwakeningDungeon_EndResultParameter>(ResultParameterString);

                // Awaken dungeon results carry no level change: level-up is forced off and the
                // current status is reset to prePlayerLevelStatus.
                ManagerCS.instance.bPlayerLvUp = false;
                ManagerCS.instance.curPlayerLevelStatus = ManagerCS.instance.prePlayerLevelStatus;

                if (ResultObject.EndAwakenSpecialDungeonResult.bclear == true)
                {
                    ResultObject.gameObject.SetActive(true);
                    // On clear the mode's result UI is set up before isSuccess and RESULT_ANI are
                    // applied.
                    ResultObject.SetResultAwakenSpecialDungeonUI();

                    ResultObject.isSuccess = true;
                    ResultObject.SetState(ResultState.RESULT_ANI);

                    if (PlayerPrefs.GetString("GameVibration", "True").Equals("True"))
                        Handheld.Vibrate();
                }
                else
                {
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.isSuccess = false;
                    ResultObject.SetState(ResultState.RESULT_ANI);
                }
            }
        }
    }

    private void UpdateEndSuperAwakenSpecialDungeon()
    {
        if (bEndSuperAwakenSpecialDungeon)
        {
            bEndSuperAwakenSpecialDungeon = false;
            
            if (NetworkCS.CheckNetworkError())
            {
                LoadResultUI();
                // Same flow as the awaken dungeon, with the super awaken result type and UI setup.
                ResultObject.EndSuperAwakenSpecialDungeonResult = JsonConvert.DeserializeObject<ServerCommon.SuperAwakeningDungeon_EndResultParameter>(ResultParameterString);

                ManagerCS.instance.bPlayerLvUp = false;
                ManagerCS.instance.curPlayerLevelStatus = ManagerCS.instance.prePlayerLevelStatus;

                if (ResultObject.EndSuperAwakenSpecialDungeonResult.bclear == true)
                {
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.SetResultSuperAwakenSpecialDungeonUI();

                    ResultObject.isSuccess = true;
                    ResultObject.SetState(ResultState.RESULT_ANI);

                    if (PlayerPrefs.GetString("GameVibration", "True").Equals("True"))
                        Handheld.Vibrate();
                }
                else
                {
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.isSuccess = false;
                    ResultObject.SetState(ResultState.RESULT_ANI);
                }
            }
        }
    }

    /// <summary>
    /// Public, unlike the other end handlers; otherwise it follows UpdateEndDungeon: lobby delegate
    /// on the network check, level-up data from the vortex result, and RESULT_ANI with isSuccess
    /// taken from bclear.
    /// </summary>
    public void UpdateEndVortexDungeon()
    {
        if (bEndVortexDungeon)
        {
            bEndVortexDungeon = false;

            if (NetworkCS.CheckNetworkError(delegate { _SelectLobbyBtn();}))
            {
                LoadResultUI();

                ResultObject.EndVortexDungeonResult = JsonConvert.DeserializeObject<ServerCommon.VortexDungeon.VortexDungeon_EndGameResultParameter>(ResultParameterString);

                ManagerCS.instance.bPlayerLvUp = ResultObject.EndVortexDungeonResult.bPlayerLvUp;
                ManagerCS.instance.curPlayerLevelStatus = ResultObject.EndVortexDungeonResult.curPlayerLevelStatus;
                ManagerCS.instance.playerLvUpReward_Dia = ResultObject.EndVortexDungeonResult.playerLvUpReward_Dia;
                ManagerCS.instance.playerLvUpReward_Key = ResultObject.EndVortexDungeonResult.playerLvUpReward_Key;

                if (ResultObject.EndVortexDungeonResult.bclear == true)
                {
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.isSuccess = true;
                    ResultObject.SetState(ResultState.RESULT_ANI);

                    if (PlayerPrefs.GetString("GameVibration", "True").Equals("True"))
                        Handheld.Vibrate();
                }
                else
                {
                    ResultObject.gameObject.SetActive(true);
                    ResultObject.isSuccess = false;
                    ResultObject.SetState(ResultState.RESULT_ANI);
                }           
            }
        }
    }
}
