/*
 * Runs the battle's presentation and teardown steps: a coroutine for sliding item-reward notices,
 * freezing or destroying every unit, tutorial pauses, a gradual gold counter, and the boss
 * cutscene ("event mode"). GetIsEventMode decides from the game type, stage index and scene number
 * whether the current scene gets a boss camera. SetEventMode reads that flag, so it must run after
 * GetIsEventMode. When the flag is set, it hides the UI, joypad and allied units, picks a camera
 * prefab name and a duration from parallel per-mode arrays, plays a sound, and creates the camera
 * through SetEventCamera. UpdateGainGold is called repeatedly to move pending gold into
 * ManagerCS's total, while GetGainGold moves the remainder at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soccer;
using CodeStage.AntiCheat.ObscuredTypes;


public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Drives one notice slot, idx, from start to finish. It sets the item texture, picks a
    /// localization key from the cached reward type and value, writes the count label, and tweens
    /// the label in. It refreshes the label every frame while the slot's timer stays above 0.5,
    /// then tweens the label back and clears the slot's cache, count and timer.
    /// </summary>
    public IEnumerator ShowTakeInfoTwistItem(sItemReward item, Texture2D tex, string str, int idx)
    {
        TakeTwistInfo[idx].transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;
        yield return null;

        // If the reward type or value matches none of the cases below, localize stays 0, and entry
        // 0 of the "specialDungeon" table is formatted.
        int localize = 0;
        switch (TakeTwistInfoCache[idx].ItemRewardType)
        {
            case ServerCommon.RewardType.PieceItem:
                switch (TakeTwistInfoCache[idx].ItemRewardValue)
                {
                    case 1://Hero
                        localize = 154;
                        break;
                    case 2://Support
                        localize = 155;
                        break;
                }
                break;
            case ServerCommon.RewardType.ConsumableItem:
                switch (TakeTwistInfoCache[idx].ItemRewardValue)
                { 
                    case 5000301:
                        localize = 151;
                        break;
                    case 5000302:
                        localize = 152;
                        break;
                    case 5000303:
                        localize = 153;
                        break;
                }
                break;
        }

        // Counts below 10 get a leading "0" wrapped in an NGUI colour tag, so 7 is shown as a
        // black 0 followed by 7 and the field keeps two digits.
        if (TakeTwistInfoTmpCnt[idx] < 10)
        {
            TakeTwistInfo[idx].GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", localize, "[000000]0[-]" + TakeTwistInfoTmpCnt[idx]);
        }
        else
        {
            TakeTwistInfo[idx].GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", localize, TakeTwistInfoTmpCnt[idx]);
        }
        yield return null;



        // The slide target is the tween's start x minus the sprite's width minus a 57 margin. For
        // example, from.x 0 and a 200-wide sprite give to.x -257. The y and z of the existing
        // target are kept.
        float toX = TakeTwistInfo[idx].GetComponent<TweenPosition>().from.x - 
            TakeTwistInfo[idx].transform.FindChild("Sprite").GetComponent<UISprite>().localSize.x - 
            57.0f;

        TakeTwistInfo[idx].GetComponent<TweenPosition>().to = new Vector3(toX,
            TakeTwistInfo[idx].GetComponent<TweenPosition>().to.y,
            TakeTwistInfo[idx].GetComponent<TweenPosition>().to.z);
        TakeTwistInfo[idx].GetComponent<TweenPosition>().PlayForward();

        // The texture, count and timer are re-read every frame, so changes to TakeTwistInfoTmpCnt
        // or TakeTwistInfoTime made while the notice is up show on the next frame. If the timer is
        // already 0.5 or less on arrival, the loop is skipped and the label retracts at once.
        while (TakeTwistInfoTime[idx] > 0.5f)
        {
            TakeTwistInfo[idx].transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;
            if (TakeTwistInfoTmpCnt[idx] < 10)
            {
                TakeTwistInfo[idx].GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", localize, "[000000]0[-]" + TakeTwistInfoTmpCnt[idx]);
            }
            else
            {
                TakeTwistInfo[idx].GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", localize, TakeTwistInfoTmpCnt[idx]);
            }

            TakeTwistInfoTime[idx] -= Time.deltaTime;
            yield return null;
        }

        // The reverse tween starts before the slot is reset. Clearing the cache, count and timer
        // marks the slot as free.
        TakeTwistInfo[idx].GetComponent<TweenPosition>().PlayReverse();

        TakeTwistInfoCache[idx] = default(sItemReward);
        TakeTwistInfoTmpCnt[idx] = 0;
        TakeTwistInfoTime[idx] = 0;

        // Keeps the coroutine alive for half a second after the reverse tween begins.
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Starts the allied idle coroutine, then marks each living enemy as game-ready. Null entries
    /// and enemies with 0 or less HP are skipped.
    /// </summary>
    void SetIdleAllObject()
    {
        StartCoroutine(CorutineIdleAllyObjects());

        MonsterAction cMonsterAction = null;
        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; ++i)
        {
            if (ManagerCS.instance.EnemyList[i] == null)
            {
                continue;
            }

            cMonsterAction = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
            // An enemy without a MonsterAction falls back to a GoblinAction. An object carrying
            // neither component is left untouched.
            if (cMonsterAction == null)
            {
                GoblinAction cGoblin = ManagerCS.instance.EnemyList[i].GetComponent<GoblinAction>();
                if (cGoblin != null)
                {
                    if (cGoblin.GoblinHP > 0)
                    {
                        cGoblin.SetGameReady(true);
                    }
                }
            }
            else
            {
                if (cMonsterAction.MonsterHP > 0)
                {
                    cMonsterAction.IsGameReady = true;
                }
            }
        }
    }

    /// <summary>
    /// Raises bDestroyMonster first. Leaders, supporters, pets and the goblin have EndNavMesh
    /// called before Destroy, while enemies are destroyed directly. Null entries are skipped. The
    /// lists themselves keep their entries; Unity's Destroy takes effect at the end of the frame,
    /// after which those entries compare equal to null.
    /// </summary>
    void SetAllObjectDestroy()
    {
        bDestroyMonster = true;
        for (int i = 0; i < LeaderList.Count; ++i)
        {
            if (null == LeaderList[i])
            {
                continue;
            }

            if (LeaderList[i].GetComponent<LeaderAction>() != null)
            {
                LeaderList[i].GetComponent<LeaderAction>().EndNavMesh();
            }
            GameObject.Destroy(LeaderList[i]);
        }

        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (SupportList[i] == null)
            {
                continue;
            }

            if (SupportList[i].GetComponent<SupporterAction>() != null)
            {
                SupportList[i].GetComponent<SupporterAction>().EndNavMesh();
            }
            GameObject.Destroy(SupportList[i]);
        }

        for (int i = 0; i < PetList.Count; ++i)
        {
            if (PetList[i] == null)
            {
                continue;
            }

            if (PetList[i].GetComponent<SupporterAction>() != null)
            {
                PetList[i].GetComponent<SupporterAction>().EndNavMesh();
            }
            GameObject.Destroy(PetList[i]);
        }

        if (GoblinObject != null)
        {
            if (GoblinObject.GetComponent<GoblinAction>() != null)
            {
                GoblinObject.GetComponent<GoblinAction>().EndNavMesh();
            }
            GameObject.Destroy(GoblinObject);
        }

        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; ++i)
        {
            if (ManagerCS.instance.EnemyList[i] == null)
            {
                continue;
            }
            GameObject.Destroy(ManagerCS.instance.EnemyList[i]);
        }

        // Prefab, resource and costume references on every LFData and SupporterData element are
        // dropped before the monster and in-game resources are unloaded.
        if (ManagerCS.instance.LFData != null)
        {
            for (int i = 0; i < ManagerCS.instance.LFData.Length; ++i)
            {
                ManagerCS.instance.LFData[i].PrefabData = null;
                ManagerCS.instance.LFData[i].ResourceData = null;
                ManagerCS.instance.LFData[i].CostumeData = null;
            }
        }

        if (ManagerCS.instance.SupporterData != null)
        {
            for (int i = 0; i < ManagerCS.instance.SupporterData.Length; ++i)
            {
                ManagerCS.instance.SupporterData[i].PrefabData = null;
                ManagerCS.instance.SupporterData[i].ResourceData = null;
                ManagerCS.instance.SupporterData[i].CostumeData = null;
            }
        }


        UnLoadMonsterResource();

        ManagerCS.instance.UnloadInGameResource();

        Debug.LogError("---------------------- Delete All Object ----------------------------");
    }

    /// <summary>
    /// Waits one frame before ResetHeroAssetData, so the reset runs after objects destroyed in the
    /// frame the coroutine started have been removed.
    /// </summary>
    IEnumerator CorutineResetHeroAssetData()
    {
        yield return null;
        ManagerCS.instance.ResetHeroAssetData();
    }

    /// <summary>
    /// Sets the tutorial pause state on leaders, supporters, the goblin, the monster pattern
    /// manager and each enemy; pets are not touched. The component lookups are not null-checked, so
    /// each non-null entry is expected to carry the matching action component.
    /// </summary>
    public void PauseTutorialObjects(bool _IsTutorial)
    {
        LeaderAction cLeader = null;
        for (int i = 0; i < LeaderList.Count; ++i)
        {
            if (null == LeaderList[i])
            {
                continue;
            }
            cLeader = LeaderList[i].GetComponent<LeaderAction>();
            cLeader.IsTutorialPause = _IsTutorial;
        }

        SupporterAction cSupporter = null;
        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (null == SupportList[i])
            {
                continue;
            }
            cSupporter = SupportList[i].GetComponent<SupporterAction>();
            cSupporter.SetTutorial(_IsTutorial);
        }

        //Goblin
        if (GoblinObject != null)
        {
            GoblinAction GoAction = GoblinObject.GetComponent<GoblinAction>();
            GoAction.SetTutorial(_IsTutorial);
        }

        pMobPatternManager.PauseMonsterPattern(_IsTutorial);

        MonsterAction cMonster = null;
        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; ++i)
        {
            if (null != ManagerCS.instance.EnemyList[i])
            {
                cMonster = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
                cMonster.IsTutorialPause = _IsTutorial;
            }
        }
    }

    /// <summary>
    /// A narrower form of PauseTutorialObjects that touches only leaders and supporters. The
    /// goblin, monsters and monster patterns keep running.
    /// </summary>
    public void PauseTutorialLeader(bool _IsTutorial)
    {
        LeaderAction cLeader = null;
        for (int i = 0; i < LeaderList.Count; ++i)
        {
            if (null == LeaderList[i])
            {
                continue;
            }
            cLeader = LeaderList[i].GetComponent<LeaderAction>();
            cLeader.IsTutorialPause = _IsTutorial;
        }

        SupporterAction cSupporter = null;
        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (null == SupportList[i])
            {
                continue;
            }
            cSupporter = SupportList[i].GetComponent<SupporterAction>();
            cSupporter.SetTutorial(_IsTutorial);
        }
    }

    public void TutorialTrapPlay(bool _play)
    {
        // Without a TrapObjectManager the call does nothing.
        if (TrapObjectManager != null)
        {
            TrapObjectManager.TutorialSetTrapPlay(_play);
        }
    }

    /// <summary>
    /// Relies on UIButton.current, so it only works inside an NGUI button callback. Each press
    /// rewinds the child Sprite's alpha tween and replays it from the start.
    /// </summary>
    public void AutoBtnHelp()
    {
        UIButton.current.transform.FindChild("Sprite").GetComponent<TweenAlpha>().ResetToBeginning();
        UIButton.current.transform.FindChild("Sprite").GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Returns the live list itself, so a caller that changes it changes BattleManager's own list.
    /// </summary>
    public List<GameObject> GetLeaderObject()
    {
        return LeaderList;
    }

	public List<GameObject> GetSupportObject()
	{
		return SupportList;
	}

    /// <summary>
    /// Adds to the pending gold that UpdateGainGold drains. Once IsGainGoldEnd is set, new amounts
    /// are ignored.
    /// </summary>
    public void SetGainGold(int _MaxGold)
    {
        if (IsGainGoldEnd)
        {
            return;
        }

        GainGold += _MaxGold;
    }

    /// <summary>
    /// Moves pending GainGold into ManagerCS.instance.GainGold one step per call. Above 70 pending,
    /// the step is pending/70 truncated, recomputed each call: 700 gives 10, leaving 690, then the
    /// next step is 9. Once acceleration is on, it stays on with the last step even after pending
    /// falls to 70 or below, until pending reaches 0 or IsGainGoldEnd resets it. Without
    /// acceleration, 1 gold moves per call.
    /// </summary>
    void UpdateGainGold()
    {
        if (GainGold <= 0)
        {
            IsAccelGainGold = false;
            SeedGainGold = 0;
            return;
        }

        if (IsGainGoldEnd)
        {
            IsAccelGainGold = false;
            SeedGainGold = 0;
            return;
        }

        if (GainGold > 70)
        {
            IsAccelGainGold = true;

            SeedGainGold = (int)(GainGold / 70);
        }

        if (IsAccelGainGold)
        {
            GainGold -= (Inzaghi)SeedGainGold;
            if (GainGold < 0)
            {
                // Here GainGold is negative, so the step plus GainGold equals what was pending
                // before the subtraction. For example, pending 3 with step 5 leaves -2 and credits
                // exactly 3, so no gold is created.
                ManagerCS.instance.GainGold += (Inzaghi)SeedGainGold + GainGold;
                GainGold = 0;
            }
            else
            {
                ManagerCS.instance.GainGold += (Inzaghi)SeedGainGold;
            }
        }
        else
        {
            ManagerCS.instance.GainGold += 1;
            GainGold -= 1;
        }
    }

    /// <summary>
    /// Flushes all pending gold at once, even when IsGainGoldEnd is set. A pending amount of 0 or
    /// below is left as is.
    /// </summary>
    public void GetGainGold()
    {
        if (GainGold > 0)
        {
            ManagerCS.instance.GainGold += GainGold;
            GainGold = 0;
        }
    }

    /// <summary>
    /// Starts from false and sets IsEventMode only for a boss scene. For a single game outside
    /// TestMode, the InGameBasicPlay tutorial qualifies on its last scene (CurrentSceneNumber &gt;=
    /// MaxSceneNumber - 1). Otherwise the stage index picks a scenario band, and each band has its
    /// own boss-stage spacing, also checked only on the last scene. Any game type without a branch
    /// here leaves the flag false.
    /// </summary>
    void GetIsEventMode()
    {
        IsEventMode = false;

        if (ManagerCS.instance.GameType == GAME_TYPE.SINGLE_GAME_TYPE)
        {
            if (false == TestMode)
            {
                if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay)
                {
                    if (ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                    {
                        IsEventMode = true;
                    }
                }
                else
                {
                    ScenarioState ScenarioNumber = ScenarioState.NONE;
                    // These bands match SetEventMode's: stages up to 216 are ARMES, 217-296
                    // CONTINENT, 297-392 SEAL, and 393 upward FORGOTTEN_ISLAND. Stage 0 or below
                    // also falls into ARMES.
                    if (ManagerCS.instance.SelectStageIdx - 1 < 216)
                    {
                        ScenarioNumber = ScenarioState.ARMES;
                    }
                    else if (ManagerCS.instance.SelectStageIdx - 1 >= 216 && ManagerCS.instance.SelectStageIdx - 1 < 296)
                    {
                        ScenarioNumber = ScenarioState.CONTINENT;
                    }
                    else if (ManagerCS.instance.SelectStageIdx - 1 >= 296 && ManagerCS.instance.SelectStageIdx - 1 < 392)
                    {
                        ScenarioNumber = ScenarioState.SEAL;
                    }
                    else if (ManagerCS.instance.SelectStageIdx - 1 >= 392)
                    {
                        ScenarioNumber = ScenarioState.FORGOTTEN_ISLAND;
                    }

                    switch (ScenarioNumber)
                    {
                        case ScenarioState.ARMES: //아르메스 대륙 맵
                            // Every 12th stage is a boss stage. Stage 24 qualifies, stage 25 does
                            // not, and stage 0 is excluded by the > 0 test.
                            if (ManagerCS.instance.SelectStageIdx > 0 && ManagerCS.instance.SelectStageIdx % 12 == 0)
                            {
                                if (ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                                {
                                    IsEventMode = true;
                                }
                            }
                            break;

                        case ScenarioState.CONTINENT:
                            // Counted from 216, every 10th stage qualifies. Stage 226 gives 10 and
                            // qualifies; stage 296 gives 80 and qualifies.
                            int Continent = ManagerCS.instance.SelectStageIdx - 216;

                            if (Continent > 0 && Continent % 10 == 0)
                            {
                                if (ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                                {
                                    IsEventMode = true;
                                }
                            }
                            break;

                        case ScenarioState.SEAL:
                            // Counted from 296 in steps of 12, so stage 308 gives 12 and
                            // qualifies.
                            int Seal = ManagerCS.instance.SelectStageIdx - 296;

                            if (Seal > 0 && Seal % 12 == 0)
                            {
                                if (ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                                {
                                    IsEventMode = true;
                                }
                            }
                            break;

                        case ScenarioState.FORGOTTEN_ISLAND:
                            // Counted from 392 in steps of 12, so stage 404 gives 12 and
                            // qualifies.
                            int ForgottenIsland = ManagerCS.instance.SelectStageIdx - 392;

                            if (ForgottenIsland > 0 && ForgottenIsland % 12 == 0)
                            {
                                if (ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                                {
                                    IsEventMode = true;
                                }
                            }
                            break;
                    }
                }
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            // In tower rush any towertype above 1 turns the cutscene on, whatever the scene
            // number.
            if (ManagerCS.instance.TowerRushEndData.towertype > 1)
            {
                IsEventMode = true;
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            // The guild tower reads the bBoss flag of the current scene's entry, so
            // CurrentSceneNumber must index into SceneInfo_List.
            if (ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].TowerRushData.bBoss)
            {
                IsEventMode = true;
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
        {
            if (ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
            {
                // Unlike the single game, the dimension dungeon checks no scene number. In the
                // ARMES dimension every 12th stage qualifies.
                if (ManagerCS.instance.SelectDimensionStageIdx > 0 && ManagerCS.instance.SelectDimensionStageIdx % 12 == 0)
                {
                    IsEventMode = true;
                }
            }
            else if (ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
            {
                // Continent dimension stages are offset by 72 and every 10th qualifies, so stage
                // 82 gives 10 and qualifies. Any other dimension state leaves the flag false.
                int Continent = ManagerCS.instance.SelectDimensionStageIdx;
                Continent -= 72;

                if (Continent > 0 && Continent % 10 == 0)
                {
                    IsEventMode = true;
                }
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            // The twist dungeon uses the current scene's bBossMap flag, indexed by
            // CurrentSceneNumber.
            if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bBossMap == true)
            {
                IsEventMode = true;
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            // The MO dungeon leaves the decision entirely to CheckBossRaidRoomCinema.
            if (ManagerCS.instance.CheckBossRaidRoomCinema())
            {
                IsEventMode = true;
            }
            else
            {
                IsEventMode = false;
            }
        }
    }

    void EventSkip()
    {
        // Sets the cutscene duration picked in SetEventMode to zero.
        EventModeEndTime = 0;
    }

    /// <summary>
    /// Does nothing unless GetIsEventMode set the flag. Otherwise it stops the BGM, hides the
    /// InGame UI root found by path and disables the joypad (looked up once and cached in pJoyPad).
    /// It hides the active leader and allied units, then chooses a camera name, duration and sound
    /// for the game type.
    /// </summary>
    void SetEventMode()
    {
        LeaderAction cLeader = null;

        if (false == IsEventMode)
        {
            return;
        }

        SoundBGM.instance.Stop();
        MainUI = GameObject.Find("UI Root (2D)/InGame");
        MainUI.SetActive(false);

        if (pJoyPad == null)
        {
            pJoyPad = GameObject.Find("JoystickManager").GetComponent<Joypad>();
        }
        pJoyPad.SetJoyPad(false);

        // With a friend recall the active leader is LeaderList[1], so the list needs at least two
        // entries; otherwise LeaderList[0] is used. A leader at 0 HP or below is not hidden. A
        // live leader with the A13 passive also has that third skill stopped.
        if (ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
        {
            cLeader = LeaderList[1].GetComponent<LeaderAction>();

            if (cLeader.pLeaderData.CurrentHP > 0)
            {
                cLeader.SetLeaderView(false);
                int Index = 0;
                if (cLeader.IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out Index))
                {
                    cLeader.GetSkillThird(AWAKENING_SKILL_TYPE.A13_TYPE).Stop();
                }
            }
        }
        else
        {
            cLeader = LeaderList[0].GetComponent<LeaderAction>();

            if (cLeader.pLeaderData.CurrentHP > 0)
            {
                cLeader.SetLeaderView(false);

                int Index = 0;
                if (cLeader.IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out Index))
                {
                    cLeader.GetSkillThird(AWAKENING_SKILL_TYPE.A13_TYPE).Stop();
                }
            }
        }

        SupporterAction cSupporter = null;
        // The supporter and pet loops do not skip null entries, so every entry is expected to be a
        // live object with a SupporterAction.
        for (int i = 0; i < SupportList.Count; ++i)
        {
            cSupporter = SupportList[i].GetComponent<SupporterAction>();
            cSupporter.setSupporterView(false);
        }

        SupporterAction pPet = null;
        for (int i = 0; i < PetList.Count; ++i)
        {
            pPet = PetList[i].GetComponent<SupporterAction>();
            pPet.setSupporterView(false);
        }

        // EventModeTime restarts at 0 and EventTextObjet is cleared before the new camera is
        // created.
        EventModeTime = 0;
        EventTextObjet = null;
        string[] ObjectName;
        float[] CameraTime;
        if (ManagerCS.instance.GameType == GAME_TYPE.SINGLE_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
        {
            // ObjectName and CameraTime are parallel 18-entry arrays: Area selects both the camera
            // prefab name and how many seconds it plays.
            ObjectName = new string[]   { "Boss_Camera_Tiger","Boss_Camera_Winter","Boss_Camera_Ogre","Boss_Camera_Skelton","Boss_Camera_Rab"
		                                    ,"Boss_Camera_Grave","Boss_Camera_Kaal","Boss_Camera_Riz","Boss_Camera_Evil","Boss_Camera_Silvia"
                                            ,"Boss_Camera_Iolla","Boss_Camera_Drago","Boss_Camera_Asan","Boss_Camera_Mine","Boss_Camera_Rampart"
                                            ,"Boss_Camera_Helene","Boss_Camera_Block","Boss_Camera_Nix" };

            CameraTime = new float[]    { 6.53f, 5.9f, 5.93f, 8, 5.86f
                                            , 7.23f, 5.43f, 6f, 7.46f, 6.7f
                                            , 6.7f, 7.6f, 6.2f, 8, 7,  7.5f
                                            , 6, 9 }; 

            int Area = 0;
            if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
            {
                // GetDimensionArea(false) is treated as 1-based, hence the - 1.
                Area = ManagerCS.instance.GetDimensionArea(false) - 1;
            }
            else
            {

                ScenarioState ScenarioNumber = ScenarioState.NONE;
                if (ManagerCS.instance.SelectStageIdx - 1 < 216)
                {
                    ScenarioNumber = ScenarioState.ARMES;
                }
                else if (ManagerCS.instance.SelectStageIdx - 1 >= 216 && ManagerCS.instance.SelectStageIdx - 1 < 296)
                {
                    ScenarioNumber = ScenarioState.CONTINENT;
                }
                else if (ManagerCS.instance.SelectStageIdx - 1 >= 296 && ManagerCS.instance.SelectStageIdx - 1 < 392)
                {
                    ScenarioNumber = ScenarioState.SEAL;
                }
                else if (ManagerCS.instance.SelectStageIdx - 1 >= 392)
                {
                    ScenarioNumber = ScenarioState.FORGOTTEN_ISLAND;
                }

                switch (ScenarioNumber)
                {
                    case ScenarioState.ARMES: //아르메스 대륙 맵
                        // ARMES is three blocks of 72 stages, each giving areas 0-5. Stage 12
                        // gives 0, 72 gives 5, 84 gives (84-72)/12-1 = 0, and 216 gives 5.
                        if (ManagerCS.instance.SelectStageIdx <= 72)
                        {
                            Area = ManagerCS.instance.SelectStageIdx / 12 - 1;
                        }
                        else if (ManagerCS.instance.SelectStageIdx <= 144)
                        {
                            Area = (ManagerCS.instance.SelectStageIdx - 72) / 12 - 1;
                        }
                        else if (ManagerCS.instance.SelectStageIdx <= 216)
                        {
                            Area = (ManagerCS.instance.SelectStageIdx - 144) / 12 - 1;
                        }
                        break;

                    case ScenarioState.CONTINENT:
                        // This is the zero-based offset from stage 217. Stages 217-256 give
                        // offsets 0-39 and areas 6-9, and 257-296 reuse areas 6-9 after
                        // subtracting 40. Stage 226 gives offset 9, so area 6; stage 266 gives
                        // 49-40 = 9, so area 6 again.
                        int Continent = ManagerCS.instance.SelectStageIdx - 1 - 216;
                        int Continetn1 = 40;

                        if (ManagerCS.instance.SelectStageIdx <= 256)
                        {
                            //대륙 1~4
                            Area = Continent / 10;
                            Area += 6;
                        }
                        else if (ManagerCS.instance.SelectStageIdx <= 296)
                        {
                            //대륙 5~8
                            Area = (Continent - Continetn1) / 10;
                            Area += 6;
                        }

                        break;
                    case ScenarioState.SEAL:
                        // This is the offset from stage 297. Stages up to 344 give areas 10-13,
                        // and 345-392 reuse them after subtracting 48. Stage 308 gives 11/12 = 0,
                        // so area 10; stage 344 gives 47/12 = 3, so area 13.
                        int Seal = ManagerCS.instance.SelectStageIdx - 1 - 296;
                        int Seal1 = 48;

                        if (ManagerCS.instance.SelectStageIdx <= 344)
                        {
                            Area = Seal / 12;
                            Area += 10;
                        }
                        else if (ManagerCS.instance.SelectStageIdx <= 392)
                        {
                            Area = (Seal - Seal1) / 12;
                            Area += 10;
                        }

                        break;
                    case ScenarioState.FORGOTTEN_ISLAND:
                        // This is the offset from stage 393. Stages up to 440 give areas 14-17,
                        // and 441-488 reuse them after subtracting 48. Stage 404 gives area 14 and
                        // stage 440 gives 17, the last array slot. Stages above 488 leave Area at
                        // 0.
                        int ForgottenIsland = ManagerCS.instance.SelectStageIdx - 1 - 392;
                        int ForgottenIsland1 = 48;
                        if (ManagerCS.instance.SelectStageIdx <= 440)
                        {
                            Area = ForgottenIsland / 12;
                            Area += 14;
                        }
                        else if (ManagerCS.instance.SelectStageIdx <= 488)
                        {
                            Area = (ForgottenIsland - ForgottenIsland1) / 12;
                            Area += 14;
                        }


                        break;
                }
            }


            if (EventSkipBtn != null)
            {
                EventSkipBtn.SetActive(true);
            }

            // The basic-play tutorial overwrites slot 0 with its own camera and 5.76 s and hides
            // the skip button. Here EventSkipBtn is used without a null check, so it must exist
            // during this tutorial.
            if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay)
            {
                Area = 0;
                ObjectName[Area] = "Boss_Camera_Tyrant";
                CameraTime[Area] = 5.76f;

                EventSkipBtn.SetActive(false);
            }
            

            SetEventCamera(ObjectName[Area]);
            EventModeEndTime = CameraTime[Area];

            // The tutorial plays sound 2040 directly, since Area is 0. Every other case goes
            // through PlayBossSound, which maps the area to its own sound number.
            if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay)
            {
                SoundPlay.instance.Play(2040 + Area, SOUND_TYPE.EFFECT_TYPE);
            }
            else
            {
                StartCoroutine(PlayBossSound(Area));
            }
        }

        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            // The ten tower rush names are paired with CameraTime by index. Normal categories map
            // to 0-4 by their distance from Normal_Tyrant, and awakened ones to 5-9 by their
            // distance from Awaken_Tyrant plus 5. For example, towertype Normal_Tyrant + 2 gives
            // Boss 2 and the Chaos camera.
            ObjectName = new string[]   { "Boss_Camera_Tyrant","Boss_Camera_Despair","Boss_Camera_Chaos","Boss_Camera_Demolish","Boss_Camera_Andria_6star"
                                            ,"Boss_Camera_Tyrant_7star","Boss_Camera_Despair_7star","Boss_Camera_Chaos_7star","Boss_Camera_Demolish_7star","Boss_Camera_Andria_7star"};

            CameraTime = new float[]    { 5.76f, 7.26f, 5.66f, 7.7f, 8f
                                            ,8.15f, 6.1f, 7.15f, 7.21f, 8f }; 

            int Boss = 0;

            // A towertype matching none of these cases leaves Boss at 0 and plays no sound. The
            // Andria cases use fixed sound numbers instead of a base plus Boss.
            switch ((TowerCategory)ManagerCS.instance.TowerRushEndData.towertype)
            {
                case TowerCategory.Normal_Tyrant:
                case TowerCategory.Normal_Despair:
                case TowerCategory.Normal_Chaos:
                case TowerCategory.Normal_Demolish:
                    Boss = (int)(ManagerCS.instance.TowerRushEndData.towertype - (int)TowerCategory.Normal_Tyrant);
                    SoundPlay.instance.Play(2040 + Boss, SOUND_TYPE.EFFECT_TYPE);
                    break;
                case TowerCategory.Normal_Andria:
                    Boss = (int)(ManagerCS.instance.TowerRushEndData.towertype - (int)TowerCategory.Normal_Tyrant);
                    SoundPlay.instance.Play(2124, SOUND_TYPE.EFFECT_TYPE);
                    break;

                case TowerCategory.Awaken_Tyrant:
                case TowerCategory.Awaken_Despair:
                case TowerCategory.Awaken_Chaos:
                case TowerCategory.Awaken_Demolish:
                    Boss = (int)(ManagerCS.instance.TowerRushEndData.towertype - (int)TowerCategory.Awaken_Tyrant) + 5;
                    SoundPlay.instance.Play(2095 + Boss, SOUND_TYPE.EFFECT_TYPE);
                    break;

                case TowerCategory.Awaken_Andria:
                    Boss = (int)(ManagerCS.instance.TowerRushEndData.towertype - (int)TowerCategory.Awaken_Tyrant) + 5;
                    SoundPlay.instance.Play(2125, SOUND_TYPE.EFFECT_TYPE);
                    break;
            }


            SetEventCamera(ObjectName[Boss]);
            EventModeEndTime = CameraTime[Boss];

            if (EventSkipBtn != null)
            {
                EventSkipBtn.SetActive(true);
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            // The guild tower order differs from tower rush: the Andria cameras sit at 8 and 9,
            // after the four awakened ones.
            ObjectName = new string[]   { "Boss_Camera_Tyrant","Boss_Camera_Despair","Boss_Camera_Chaos","Boss_Camera_Demolish","Boss_Camera_Tyrant_7star"
                                        ,"Boss_Camera_Despair_7star","Boss_Camera_Chaos_7star","Boss_Camera_Demolish_7star","Boss_Camera_Andria_6star","Boss_Camera_Andria_7star"};

            CameraTime = new float[]    { 5.76f, 7.26f, 5.66f, 7.7f, 8.15f
                                        ,6.1f, 7.15f, 7.21f, 8f, 8f
                                        };

            // The category id is 1-based, so Boss is zero-based. The sound base is 2116 when the
            // id reaches DefineClass.DifferentRule_TowerIdx, else 2096 above id 4, else 2040. For
            // example, id 6 gives Boss 5 and sound 2101, or 2121 if 6 reaches that threshold.
            int Boss = getGuildTowerCateId() - 1;

            bool IsAwake = getGuildTowerCateId() > 4 ? true : false;
            bool IsHigh = getGuildTowerCateId() >= DefineClass.DifferentRule_TowerIdx ? true : false;

            int PLAY_SoundIdx = 0;
            if (IsHigh)
            {
                PLAY_SoundIdx = 2116;
            }
            else if (IsAwake)
            {
                PLAY_SoundIdx = 2096;
            }
            else
            {
                PLAY_SoundIdx = 2040;
            }

            SoundPlay.instance.Play(PLAY_SoundIdx + Boss, SOUND_TYPE.EFFECT_TYPE);

            SetEventCamera(ObjectName[Boss]);
            EventModeEndTime = CameraTime[Boss];

            if (EventSkipBtn != null)
            {
                EventSkipBtn.SetActive(true);
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            ObjectName = new string[]   { "Boss_Camera_Tyrant","Boss_Camera_Despair","Boss_Camera_Chaos","Boss_Camera_Demolish","Boss_Camera_Tyrant_7star"
                                        ,"Boss_Camera_Despair_7star","Boss_Camera_Chaos_7star","Boss_Camera_Demolish_7star","Boss_Camera_Andria_6star","Boss_Camera_Andria_7star"};

            CameraTime = new float[]    { 5.76f, 7.26f, 5.66f, 7.7f, 8.15f
                                        ,6.1f, 7.15f, 7.21f, 8f, 8f
                                        };

            // The twist dungeon uses the same tables and sound rule as the guild tower, taking the
            // id from the current scene's boss map towertype. No skip button is shown in this
            // mode.
            int TowerType = (int)ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.towertype;
            int Boss = TowerType - 1;

            bool IsAwake = TowerType > 4 ? true : false;
            bool IsHigh = TowerType >= DefineClass.DifferentRule_TowerIdx ? true : false;

            int PLAY_SoundIdx = 0;
            if (IsHigh)
            {
                PLAY_SoundIdx = 2116;
            }
            else if (IsAwake)
            {
                PLAY_SoundIdx = 2096;
            }
            else
            {
                PLAY_SoundIdx = 2040;
            }

            SoundPlay.instance.Play(PLAY_SoundIdx + Boss, SOUND_TYPE.EFFECT_TYPE);

            SetEventCamera(ObjectName[Boss]);
            EventModeEndTime = CameraTime[Boss];
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            // Hides only the first boss-type monster found (the loop breaks). Then it deactivates
            // every active player leader, support and pet object recorded in MoSaveDataList.
            MonsterAction cMonster = null;
            for (int i = 0; i < ManagerCS.instance.EnemyList.Count; ++i)
            {
                if (null != ManagerCS.instance.EnemyList[i])
                {
                    cMonster = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
                    if (cMonster.MonsterType == MONSTER_TYPE.MO_BOSS_MONSTER_TYPE)
                    {
                        cMonster.SetMonsterView(false);
                        break;
                    }
                }
            }

            for (int index = 0; index < MoSaveDataList.Count; index++)
            {
                if (MoSaveDataList[index].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader ||
                    MoSaveDataList[index].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Support ||
                    MoSaveDataList[index].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet)
                {
                    if (MoSaveDataList[index].MoPlayObject != null)
                    {
                        if (MoSaveDataList[index].MoPlayObject.activeInHierarchy == true)
                        {
                            MoSaveDataList[index].MoPlayObject.SetActive(false);
                        }
                    }
                }
            }

            // GetBossRaidBossType is 1-based and indexes two-entry arrays, so it must return 1 or
            // 2. Type 2 gives camera "Boss_Camera_Raid_02", 12.01 s and sound 2107. No skip button
            // is shown in this mode.
            int BossType = ManagerCS.instance.GetBossRaidBossType() - 1;

            ObjectName = new string[] { "Boss_Camera_Raid_01", "Boss_Camera_Raid_02" };
            CameraTime = new float[] { 10.36f, 12.01f };

            SoundPlay.instance.Play(2106 + BossType, SOUND_TYPE.EFFECT_TYPE);
            SetEventCamera(ObjectName[BossType]);
            EventModeEndTime = CameraTime[BossType];
        }
    }

    IEnumerator PlayBossSound(int _Number)
    {
        // Yielding a bool waits one frame whatever its value; the coroutine then continues.
        yield return !pMobPatternManager.bFirstCreateFinish;

        // Each area range has its own sound base. Areas 0-5 give 2034-2039, areas 6-9 give
        // 2077-2080, areas 10-12 give 2115-2117, and 13 upward give 2119 and on; area 7, for
        // example, gives 2078. The number is kept in BossCameraEffectSoundNum.
        if (_Number < 6)
        {
            BossCameraEffectSoundNum = 2034 + _Number;
            SoundPlay.instance.Play(BossCameraEffectSoundNum, SOUND_TYPE.EFFECT_TYPE);
        }
        else if (_Number >= 6 && _Number < 10)
        {
            BossCameraEffectSoundNum = 2071 + _Number;
            SoundPlay.instance.Play(BossCameraEffectSoundNum, SOUND_TYPE.EFFECT_TYPE);
        }
        else if (_Number >= 10 && _Number < 13)
        {
            BossCameraEffectSoundNum = 2105 + _Number;
            SoundPlay.instance.Play(BossCameraEffectSoundNum, SOUND_TYPE.EFFECT_TYPE);
        }
        else
        {
            BossCameraEffectSoundNum = 2106 + _Number;
            SoundPlay.instance.Play(BossCameraEffectSoundNum, SOUND_TYPE.EFFECT_TYPE);
        }
    }

    /// <summary>
    /// Only defense games build the array, as the "defense" children under AnchorCT and AnchorCD of
    /// InGameUI. Other modes leave DefenseInfo_UI with whatever it held before, and
    /// GetDefenseInfoUI returns that.
    /// </summary>
    void SetDefenseInfoUI()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            return;
        }

        DefenseInfo_UI = new GameObject[2];
        DefenseInfo_UI[0] = InGameUI.transform.FindChild("AnchorCT/defense").gameObject;
        DefenseInfo_UI[1] = InGameUI.transform.FindChild("AnchorCD/defense").gameObject;
    }

    public GameObject[] GetDefenseInfoUI()
    {
        return DefenseInfo_UI;
    }

    void SetEventCamera(string _EventName)
    {
        // The format uses only argument {1}; both arguments are the same name, so the path is
        // "Etc_UI/BossCamera/" plus the name. The loaded prefab is instantiated into
        // EventCameraObject, and `as GameObject` yields null if the result is not a GameObject.
        string tPath = string.Format("Etc_UI/BossCamera/{1}", _EventName, _EventName);
        UnityEngine.Object tObj = Resmanager.AssetLoad(ASSET_TYPE.ETC_UI, tPath, "prefab");
        EventCameraObject = Instantiate(tObj) as GameObject;

        // The prefab path is kept in EventTextPath.
        EventTextPath = tPath;
    }
}
