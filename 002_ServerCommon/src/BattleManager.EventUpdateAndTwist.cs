using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class BattleManager : MonoBehaviour
{
    #region + Event Mode 연출 +

    ////////////////////////////////////////////////////////////
    /// <returns>
    /// 처리중    -  true
    /// 처리 완료 -  false
    /// </returns>
    private bool UpdateEventMode()
    {
        
        // The text overlay spawns once, after half the event time, and never in MODUNGEON; the
        // null check keeps it from being created again.
        if( EventModeTime > (EventModeEndTime * 0.5f) && 
           !EventTextObjet && 
           ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            string tmpString = string.Format("{0}{1}", EventTextPath, "_Text");
            UnityEngine.Object TempObject = Resmanager.AssetLoad(ASSET_TYPE.ETC_UI, tmpString, "prefab");

            EventTextObjet = Instantiate(TempObject) as GameObject;
            // Requires a scene object named WarningCamera, or this line throws.
            EventTextObjet.transform.parent = GameObject.Find("WarningCamera").transform;
            // Reparenting keeps the world scale, so the local scale is reset to match the camera.
            EventTextObjet.transform.localScale = Vector3.one;
        }

        // Finishing branch: it returns false without adding this frame's time.
        if (EventModeTime > EventModeEndTime)
        {

            IsEventMode = false;

            Destroy(EventCameraObject);
            Destroy(EventTextObjet);

            MainUI.SetActive(true);

            InitJoyPad();

            pJoyPad.SetJoyPad(true);

            InitBGM();

            if (EventSkipBtn != null)
            {
                EventSkipBtn.SetActive(false);
            }

            LeaderAction action = null;

            // A friend recall shows LeaderList[1], so that mode needs at least two leader entries.
            if (ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
            {
                action = LeaderList[1].GetComponent<LeaderAction>();
                // A dead leader stays hidden and its A13 passive is not restarted.
                if (action.pLeaderData.CurrentHP > 0)
                {
                    action.SetLeaderView(true);
                    action.SetBattleIdleAnimation();

                    int _nSkillIndex = 0;
                    if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out _nSkillIndex))
                    {
                        action.GetSkillThird(AWAKENING_SKILL_TYPE.A13_TYPE).ReStart();
                    }
                }
            }
            else
            {
                action = LeaderList[0].GetComponent<LeaderAction>();
                if (action.pLeaderData.CurrentHP > 0)
                {
                    action.SetLeaderView(true);
                    action.SetBattleIdleAnimation();

                    int _nSkillIndex = 0;
                    if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out _nSkillIndex))
                    {
                        action.GetSkillThird(AWAKENING_SKILL_TYPE.A13_TYPE).ReStart();
                    }
                }
            }

            SupporterAction supporter = null;

            // Entries are not null-checked, so every supporter and pet must carry a
            // SupporterAction.
            for (int i = 0; i < SupportList.Count; ++i)
            {
                supporter = SupportList[i].GetComponent<SupporterAction>();
                supporter.SetSupporterEventOff();        // 서포터 등장 이벤트 끝
            }

            SupporterAction pet = null;

            for (int i = 0; i < PetList.Count; ++i)
            {
                // Pets use the supporter component and also get their scenario spawn here.
                pet = PetList[i].GetComponent<SupporterAction>();
                pet.SetSupporterEventOff();
                pet.SetPetScenarioSpawn();        // 펫 등장 이벤트 끝
            }

            MonsterAction monster = null;
            for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
            {
                // Empty enemy slots are skipped.
                if (ManagerCS.instance.EnemyList[i] == null)
                {
                    continue;
                }

                monster = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();

                // Only living monsters get their ready flag and shader reset.
                if (monster.MonsterHP > 0)
                {
                    monster.IsGameReady = false;
                    monster.InitMonsterShader();
                }

                // A boss is made visible even if its HP is zero.
                if (monster.MonsterType == MONSTER_TYPE.MO_BOSS_MONSTER_TYPE)
                {
                    monster.SetMonsterView(true);
                }
            }

            // Only units still inactive are switched back on. Leaders and generals also leave AI
            // wait mode, while pets only go to idle.
            if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
            {
                for (int i = 0; i < MoSaveDataList.Count; ++i)
                {
                    if (MoSaveDataList[i].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Leader ||
                        MoSaveDataList[i].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_General)
                    {
                        if (MoSaveDataList[i].MoPlayObject != null)
                        {
                            if (MoSaveDataList[i].MoPlayObject.activeInHierarchy == false)
                            {
                                MoSaveDataList[i].MoPlayObject.SetActive(true);
                                MoSaveDataList[i].MoPlayObject.GetComponent<LeaderAction>().SetBattleIdleAnimation();

                                AI_Leader ai = MoSaveDataList[i].MoPlayObject.GetComponent<LeaderAction>().GetAiModule();
                                if (ai != null)
                                {
                                    ai.AutoWaitMode(false);
                                }
                            }
                        }
                    }
                    else if (MoSaveDataList[i].unitType == ServerCommon.RoomContents.BossRaid.UnitCategory.PC_Pet)
                    {
                        if (MoSaveDataList[i].MoPlayObject != null)
                        {
                            if (MoSaveDataList[i].MoPlayObject.activeInHierarchy == false)
                            {
                                MoSaveDataList[i].MoPlayObject.SetActive(true);
                                MoSaveDataList[i].MoPlayObject.GetComponent<SupporterAction>().SetBattleIdleAnimation();
                            }
                        }
                    }
                }
            }

            if (TrapObjectManager != null)
            {
                TrapObjectManager.SetTrapPlay(true);
            }
            


            StartCoroutine(CorutineFadeIn());

            // 길드타워 보스전투 일반 타워로 변환
            if (bGuildTowerBossExChange)
            {
                // The guild tower boss switch waits until the boss camera sequence has ended.
                setGuildTowerBossExModeAfterBossCamera();
            }

            return false;
        }
        
        // Time is added after the checks, so the first frame past the end time takes the finishing
        // branch.
        EventModeTime += Time.deltaTime;
        return true;
    }

    // 004: guildtower
    // 004: towerrush
    private float[] GetCurModeEventTime()
    {        
        // Durations in seconds, indexed by the category that SkipEventBtn works out. Tower modes
        // have 8 entries and the default has 14 (indices 0 to 13).
        if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            float[] tempArr = new float[] { 
                5.76f,
                7.26f, 
                5.66f,
                7.7f, 
                8.15f,
                6.1f, 
                7.15f, 
                7.21f
            };            
            
            return tempArr;
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            float[] tempArr = new float[] { 
                5.76f,
                7.26f, 
                5.66f,
                7.7f, 
                8.15f,
                6.1f, 
                7.15f, 
                7.21f
            };

            return tempArr;
        }
        else
        {
            float[] tempArr = new float[] { 6.53f, 
                                            5.9f, 
                                            5.93f, 
                                            8f, 
                                            5.86f,
                                            7.23f,
                                            5.43f, 
                                            6f,
                                            7.46f, 
                                            6.7f, 
                                            6.7f, 
                                            7.6f,
                                            6.2f, 
                                            8f };
            return tempArr;
        }

    }

    public void SkipEventBtn()
    {
        // Puts the timer 1 s past the end, so the next UpdateEventMode runs the finishing branch.
        EventModeTime = EventModeEndTime + 1f;

        float[] tempTime = GetCurModeEventTime();
        int tempIndex = 0;
        // 004: guildtower
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            // Guild tower category ids start at 1, so id 1 maps to index 0.
            tempIndex = getGuildTowerCateId() - 1;
        }
        // 004: towerrush
        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            // towerType 1부터 시작
            tempIndex = ManagerCS.instance.TowerRushEndData.towertype - 1;
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
        {
            // Dimension areas start at 1.
            tempIndex = ManagerCS.instance.GetDimensionArea(false) - 1;
        }
        else
        {
            ScenarioState tempState = ScenarioState.NONE;
            // The zero-based stage index picks the region: below 216 ARMES, 216 to 295 CONTINENT,
            // 296 to 391 SEAL, 392 and up FORGOTTEN_ISLAND.
            if (ManagerCS.instance.SelectStageIdx - 1 < 216)
            {
                tempState = ScenarioState.ARMES;
            }
            else if (ManagerCS.instance.SelectStageIdx - 1 >= 216 && ManagerCS.instance.SelectStageIdx - 1 < 296)
            {
                tempState = ScenarioState.CONTINENT;
            }
            else if (ManagerCS.instance.SelectStageIdx - 1 >= 296 && ManagerCS.instance.SelectStageIdx - 1 < 392)
            {
                tempState = ScenarioState.SEAL;
            }
            else if (ManagerCS.instance.SelectStageIdx - 1 >= 392)
            {
                tempState = ScenarioState.FORGOTTEN_ISLAND;
            }
            switch (tempState)
            {
                case ScenarioState.ARMES:

                    if (ManagerCS.instance.SelectStageIdx <= 72)
                    {
                        // Each 72-stage block reuses indices 0 to 5. Stage 24 gives 24/12-1 = 1
                        // and stage 72 gives 5.
                        tempIndex = (ManagerCS.instance.SelectStageIdx / 12) - 1;
                    }
                    else if (ManagerCS.instance.SelectStageIdx <= 144)
                    {
                        // Stage 84 gives (84-72)/12-1 = 0.
                        tempIndex = ((ManagerCS.instance.SelectStageIdx - 72) / 12) - 1;
                    }                        
                    else if (ManagerCS.instance.SelectStageIdx <= 216)
                    {
                        tempIndex = ((ManagerCS.instance.SelectStageIdx - 144) / 12) - 1;
                    }
                    break;
                case ScenarioState.CONTINENT:
                {
                    // Stages 217 to 256 form the first half and 257 to 296 the second half,
                    // shifted back by 40. Stage 217 gives 0/10+6 = 6 and stage 256 gives 39/10+6 =
                    // 9.
                    int stageNum = ManagerCS.instance.SelectStageIdx - 1 - 216;
                    int difficulty = 40;
                    if (ManagerCS.instance.SelectStageIdx <= 256)
                    {
                        tempIndex = stageNum / 10;
                        tempIndex = tempIndex + 6;
                    }
                    else if (ManagerCS.instance.SelectStageIdx <= 296)
                    {
                        // Stage 257 gives (40-40)/10+6 = 6, the same index as stage 217.
                        tempIndex = (stageNum - difficulty) / 10;
                        tempIndex = tempIndex + 6;
                    }
                    break;
                }
                case ScenarioState.SEAL:
                {
                    // Halves of 48 stages map to indices 10 to 13. Stage 297 gives 10 and stage
                    // 344 gives 47/12+10 = 13.
                    int stageNum = ManagerCS.instance.SelectStageIdx - 1 - 296;
                    int difficulty = 48;
                    if (ManagerCS.instance.SelectStageIdx <= 344)
                    {
                        tempIndex = stageNum / 12;
                        tempIndex = tempIndex + 10;
                    }
                    else if (ManagerCS.instance.SelectStageIdx <= 392)
                    {
                        tempIndex = (stageNum - difficulty) / 12;
                        tempIndex = tempIndex + 10;
                    }
                    break;
                }
                case ScenarioState.FORGOTTEN_ISLAND:
                {
                    // These stages give indices 14 to 17, which lie past the 14-entry default
                    // table. The length check below then skips CalcSpawnTime for them.
                    int stageNum = ManagerCS.instance.SelectStageIdx - 1 - 392;
                    int difficulty = 48;
                    if (ManagerCS.instance.SelectStageIdx <= 440)
                    {
                        tempIndex = stageNum / 12;
                        tempIndex = tempIndex + 14;
                    }
                    else if (ManagerCS.instance.SelectStageIdx <= 488)
                    {
                        tempIndex = (stageNum - difficulty) / 12;
                        tempIndex = tempIndex + 14;
                    }
                    break;
                }
                }
                // Only scenario stages stop the boss camera sound here.
                SoundPlay.instance.Stop(BossCameraEffectSoundNum);
        }

        int tempCount = ManagerCS.instance.EnemyList.Count;
        for (int i = ManagerCS.instance.EnemyList.Count - 1; i >= 0; i--)
        {
            if (ManagerCS.instance.EnemyList[i] != null)
            {
                // If the index is outside the table, the spawn time is not recalculated, but the
                // boss still goes to idle.
                if (tempTime != null && tempTime.Length > tempIndex)
                {
                    ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>().CalcSpawnTime(tempTime[tempIndex]);
                }
                
                ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>().SetBossIdle();
            }
        }
    }

    #endregion

    #region + Game Ready 전투중 다시 배치 될 좌표는? +

    public void SetWarpStartPosition()
    {
        for (int i = 0; i < LeaderList.Count; i++)
        {
            if (LeaderList[i] == null)
            {
                continue;
            }
        }

        for (int i = 0; i < SupportList.Count; i++)
        {
            if (SupportList[i] == null)
            {
                continue;
            }
        }

        for (int i = 0; i < PetList.Count; i++)
        {
            if (PetList[i] == null)
            {
                continue;
            }
        }
    }

    #endregion

    #region + 길드 서버 +

    // 악마의 문 여는 코루틴
    // 004: guildtower
    private IEnumerator CoroutineOpenGuildTowerDevilGate()
    {
        // 악마의 문 오브젝트 생성
        DevilGateObject = Instantiate(Resources.Load("Prefab/Devil_gate/devil_gate")) as GameObject;
        DevilGateComponent = DevilGateObject.transform.GetComponent<DevilGate>();

        // 리더 위치, 방향 초기화
        LeaderList[0].GetComponent<LeaderAction>().SetLeaderResetData();
        // The leader reset plays for 3 s before the gate opens.
        yield return new WaitForSeconds(3.0f);

        bDevilGateDoorOpen = true;

        if (ManagerCS.instance.IsAutoMoveMode)
        {
            // Inside this branch the toggle always gives false. The earlier auto state is recorded
            // in bGuildTowerAutoBattleMode.
            ManagerCS.instance.IsAutoMoveMode = ManagerCS.instance.IsAutoMoveMode ? false : true;

            LeaderAction _tem = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            _tem.SetAiMode();
            bGuildTowerAutoBattleMode = true;
        }

        if (ManagerCS.instance.IsAutoSkillMode)
        {
            // Always gives false here; the earlier state is recorded in bGuildTowerAutoSkillMode.
            ManagerCS.instance.IsAutoSkillMode = ManagerCS.instance.IsAutoSkillMode ? false : true;

            LeaderAction _tem = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            _tem.SetAiMode();
            bGuildTowerAutoSkillMode = true;
        }

        SupporterAction _pSupporter = null;

        for (int i = 0; i < SupportList.Count; i++)
        {
            _pSupporter = SupportList[i].GetComponent<SupporterAction>();
            _pSupporter.SetSupporterDisappear();
        }

        // The move effect plays first and the leader is repositioned 0.5 s later.
        MoveLeaderPositionEffect();
        yield return new WaitForSeconds(0.5f);
        InitLeaderPosition();

        SupporterAction _pPet = null;
        for (int i = 0; i < PetList.Count; i++)
        {
            _pPet = PetList[i].GetComponent<SupporterAction>();
            _pPet.SetSupporterDisappear();
            _pPet.SetPetScenarioSpawn();

            _pPet.SetGameReady(true);
        }

        yield return new WaitForSeconds(0.5f);

        // 카메라 Zoom 모드를 원상복구
        pMainCamera.GetComponent<ZoomCamera>().ZoomWaitTime = 0.0f;
        // Restores the camera distance and angle after zoom mode.
        curAreaInfo.Camera_Distance = 21;
        curAreaInfo.Camera_V = 10.0f;

        // 악마의 문 선택 문제 생성
        bDevilGateSelectDoor = true;

        // The door tint is 128/255, 113/255, 106/255, which is about 0.502, 0.443, 0.416.
        Color door = new Color(128.0f / 255.0f, 113.0f / 255.0f, 106.0f / 255.0f, 1.0f);

        DevilGateComponent.SetDoorColor(door);
        DevilGateComponent.CreateGate();

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CorutineSound(2007, 3f));

        pJoyPad.SetJoyPad(false);

        // The AnchorCD panel stays hidden for the rest of the gate sequence.
        InGameUI.transform.FindChild("AnchorCD").gameObject.SetActive(false);

        yield return new WaitForSeconds(3.0f);

        // A cleared door takes priority over the list of tried doors. tryDoor is read without a
        // null check.
        if (ManagerCS.instance.GuildTowerRushStartData.clearDoor > 0)
        {
            DevilGateObject.GetComponent<DevilGate>().SetDoorArrow(ManagerCS.instance.GuildTowerRushStartData.clearDoor);
        }
        else if (ManagerCS.instance.GuildTowerRushStartData.tryDoor.Count > 0)
        {
            DevilGateObject.GetComponent<DevilGate>().SetDoorLock(ManagerCS.instance.GuildTowerRushStartData.tryDoor);
        }

        LeaderList[0].GetComponent<LeaderAction>().SetLeaderInit();
        pJoyPad.SetJoyPad(true);

        for (int i = 0; i < PetList.Count; i++)
        {
            _pPet = PetList[i].GetComponent<SupporterAction>();
            _pPet.SetPetMoveResetData();
        }

        // Clearing this flag ends the gate-opening phase.
        bDevilGateDoorOpen = false;
    }

    // 004: guildtower
    private void UpdateDevilGate()
    {
        if (bDevilGateSelectDoor == false)
        {
            return;
        }

        // Assumes DoorState holds at least five doors. Door numbers stored below are 1-based.
        for (int i = 0; i < 5; i++)
        {                
            // 문 선택 시
            if (DevilGateComponent.DoorState[i] == GateState.ENTER)
            {
                switch (ManagerCS.instance.GameType)
                {
                    case GAME_TYPE.GUILDTOWER_GAME_TYPE:
                        nGuildTowerSelectDoorNumber = i + 1;
                        // Setting STAY stops the same door from triggering again on the next
                        // frame.
                        DevilGateComponent.DoorState[i] = GateState.STAY;
                        StartCoroutine(CorutineIdleAllyObjects(0.0f, true));
                        StartCoroutine(CorutineGameClear());
                        break;
                    case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
                        DevilGateComponent.DoorState[i] = GateState.STAY;
                        PortalObjectManager.GoNextMap();
                        break;
                }
            }
        }
    }

    #endregion

    #region + 자동전투에서 변경된 스킬UI의 락 아이콘 영역을 클릭시 정보창을 보여준다. +

    public void SelectAdventureLockAutoSkill()
    {
        // The tween is reset and its alpha set to full, so the info box shows again on every
        // click.
        InGameUI.transform.FindChild("AnchorCD/autoskillbtn/Panel/Lock_info").gameObject.SetActive(true);
        InGameUI.transform.FindChild("AnchorCD/autoskillbtn/Panel/Lock_info").GetComponent<TweenAlpha>().enabled = true;
        InGameUI.transform.FindChild("AnchorCD/autoskillbtn/Panel/Lock_info").GetComponent<TweenAlpha>().ResetToBeginning();
        InGameUI.transform.FindChild("AnchorCD/autoskillbtn/Panel/Lock_info").GetComponent<TweenAlpha>().value = 1.0f;
    }

    #endregion

    // 003: macro
    public void SelectMacroCloseBtn()
    {
        ManagerCS.instance.MacroStop();
    }

    // 003: macro
    public ResultUI GetResultObject()
    {
        return ResultObject;
    }

    public GameObject GetChatModule()
    {
        return ChatModule;
    }

    public void OnceCallMacroSystem()
    {
        SetUIButtonPosition(ManagerCS.instance.IsAutoMoveMode, ManagerCS.instance.IsJoypadMode);

        SetCameraPosition();
    }

    #region + 튜토리얼 유닛 제어 관련 +

    public void TutorialFirstSetSupporterPosition()
    {
        LeaderAction _leaderaction = LeaderList[0].GetComponent<LeaderAction>();
        _leaderaction.ActiveBillboard(false);

        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction supporter = SupportList[i].GetComponent<SupporterAction>();

            if (supporter != null)
            {
                // Needs scene objects SupporterPosition1 to N matching the SupportList count; a
                // missing one throws.
                string _position = "SupporterPosition" + (i + 1);
                Vector3 _position3 = GameObject.Find(_position).transform.position;
                // The facing target is one unit along +X from the slot.
                Vector3 _target = _position3 + new Vector3(1, 0, 0);

                supporter.TutorialSetSupporter(_position3, _target);
            }
        }
    }

    public void TutorialHideSupporter()
    {
        StartCoroutine(CoroutineTutorialHideSupporter());
    }

    private IEnumerator CoroutineTutorialHideSupporter()
    {
        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction supporter = SupportList[i].GetComponent<SupporterAction>();

            if (supporter != null)
            {
                supporter.TutorialHide();

                OneSupporterSkillBtnVisible(i, true);

                // Supporters vanish 0.5 s apart. Null entries are skipped without waiting.
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    public void TutorialSkillEffectOn()
    {
        LeaderAction _leaderaction = LeaderList[0].GetComponent<LeaderAction>();
        _leaderaction.ActiveBillboard(true);
        SupporterSkillOn();
    }

    public void TutorialCloseUpCamera()
    {
        bCameraCloseUp = true;
    }

    public void TutorialReturnCamera()
    {
        bCameraCloseUp = false;
        bCameraReturn = true;
    }

    public void TutorialActiveBossEffect()
    {
        LeaderAction _leaderaction = LeaderList[0].GetComponent<LeaderAction>();
        // Throws if no DEVIL_MONSTER_TYPE enemy exists, since the lookup returns null.
        FindTutorialBossMonster().ActiveBillboard(false);
        _leaderaction.ActiveBillboard(false);

        FindTutorialBossMonster().TutorialResetBuffData();
        _leaderaction.TutorialResetBuffData();

        FindTutorialBossMonster().TutorialActiveBossEffect();
    }

    public void TutorialEscapeBossMonster()
    {
        FindTutorialBossMonster().TutorialHide();
        StartCoroutine(CoroutineTutorialSetKnock(1.0f));
    }

    private IEnumerator CoroutineTutorialSetKnock(float _time)
    {
        yield return new WaitForSeconds(_time);

        LeaderAction _leaderaction = LeaderList[0].GetComponent<LeaderAction>();
        _leaderaction.TutorialSetKnock();

        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction supporter = SupportList[i].GetComponent<SupporterAction>();
            supporter.TutorialSetKnock();
        }
    }

    public void TutorialSetBossPosition()
    {
        Transform bossPosition = GameObject.Find("Boss/BossMonsterPosition").transform;
        Transform leaderPosition = GameObject.Find("Boss/LeaderPosition").transform;

        LeaderAction _leaderaction = LeaderList[0].GetComponent<LeaderAction>();
        FindTutorialBossMonster().TutorialSetMonster(bossPosition.position, leaderPosition.position);
        _leaderaction.TutorialSetLeader(leaderPosition.position, bossPosition.position);

        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction supporter = SupportList[i].GetComponent<SupporterAction>();

            if (supporter != null)
            {
                string _position = "Boss/SupporterPosition" + (i + 1);
                Vector3 _position3 = GameObject.Find(_position).transform.position;

                supporter.TutorialSetSupporter(_position3, bossPosition.position);
            }
        }
    }

    public void TutorialSetTalkPosition()
    {
        Transform leaderPosition = GameObject.Find("Talk/LeaderPosition").transform;

        LeaderAction _leaderaction = LeaderList[0].GetComponent<LeaderAction>();
        _leaderaction.TutorialSetTalkMove(leaderPosition.position);

        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction supporter = SupportList[i].GetComponent<SupporterAction>();

            if (supporter != null)
            {
                string _position = "Talk/SupporterPosition" + (i + 1);
                Vector3 _position3 = GameObject.Find(_position).transform.position;

                supporter.TutorialSetTalkMove(_position3);
            }
        }
    }

    /// <summary>
    /// Returns the first enemy of DEVIL_MONSTER_TYPE, or null if there is none.
    /// </summary>
    private MonsterAction FindTutorialBossMonster()
    {
        MonsterAction tempAction = null;
        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
        {
            if (ManagerCS.instance.EnemyList[i] == null)
            {
                continue;
            }

            tempAction = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();

            if (tempAction != null && tempAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                return tempAction;
            }
        }

        return null;
    }

    public bool GetCameraClossUp()
    {
        return bCameraCloseUp;
    }

    #endregion

    #region + 트위스트 던전 UI Start +

    public IEnumerator StartTwistRoundUI(float sec)
    {
        yield return new WaitForSeconds(sec);
        
        // The round number shown is 1-based.
        TwistDungeonRoundUI.transform.FindChild("RoundCount").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 75, ManagerCS.instance.CurrentSceneNumber + 1);
        TwistDungeonRoundUI.SetActive(true);
    }

    #endregion

    #region + 트위스트 던전 Start Mode 시 SetUI +

    private void SetTwistDungeonModeUI(ServerCommon.SpecialDungeon.TwistDungeonMode _Mode)
    {
        // The scene name label is a debug aid, shown only on a local server outside video mode.
        if ((GAME_SERVER)SceneStarter.sGameServer == GAME_SERVER.LOCAL &&
            SceneStarter.bVideoMode == false)
        {
            // The shift adds up on every call, 30 units down each time.
            WaveNumber.transform.localPosition += Vector3.down * 30.0f;
            WaveNumber.GetComponent<UILabel>().fontSize = 20;
            WaveNumber.GetComponent<UILabel>().text = ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].SceneName + " (" + ((int)ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].mode) + ")";
            WaveNumber.SetActive(true);            
        }

        PortalObjectManager.PortalCollider_1.gameObject.SetActive(false);
        PortalObjectManager.PortalCollider_2.gameObject.SetActive(false);

        Debug.Log("Twist Stage Name : " + ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].SceneName);
        Debug.Log("TwistDungeon Mode :: " + _Mode.ToString());

        // 스킬 차단
        LeaderAction _tempLeader = LeaderList[0].GetComponent<LeaderAction>();
        _tempLeader.pLeaderData.IsSkillCoolTime = false;

        SupporterAction _supporter = null;
        for (int i = 0; i < SupportList.Count; i++)
        {
            _supporter = SupportList[i].GetComponent<SupporterAction>();
            _supporter.SetSkilTimelReset();
        }

        // The round banner is skipped on the first scene and on boss maps.
        if (ManagerCS.instance.CurrentSceneNumber > 0)
        {
            if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bBossMap == false)
            {
                StartCoroutine(StartTwistRoundUI(0.2f));
            }
        }
            
        // A time limit above zero turns on time attack.
        if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].timelimit > 0)
        {
            Debug.Log("TwistDungeon TimeLimit On : " + ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].timelimit.ToString() + " :: Die :: " +
                ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].die.ToString());

            bTwistTimeAttack = true;
            TwistTimeLimit = ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].timelimit;
            TimeSpan temp_time = new System.TimeSpan(0, 0, (int)TwistTimeLimit);
            // Fractions are truncated, so 90.7 s shows as 01:30.
            remain_time = new System.TimeSpan(0, 0, (int)TwistTimeLimit);

            UILabel _Timelabel = InGameUI.transform.FindChild("AnchorCT/time").GetComponent<UILabel>();
            _Timelabel.text = "[b][i]" + remain_time.Minutes.ToString("00") + ":" + remain_time.Seconds.ToString("00");
            InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(true);
        }
        else
        {
            InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);
        }

        GetIsEventMode();
    }

    private void UpdateTwistDungeonTimeAttack()
    {
        if (bTwistTimeAttack)
        {
            if (IsGameEnd)
            {
                return;
            }
                        
            if (IsClearMonster)
            {
                return;
            }

            UILabel _Timelabel = InGameUI.transform.FindChild("AnchorCT/time").GetComponent<UILabel>();
            // The colour is reset every frame, so red appears only in the last 10 seconds.
            _Timelabel.color = new Color32(255, 255, 255, 255);

            TwistTimeLimit -= Time.deltaTime;
            // The cast truncates toward zero, so the timer hits 00:00 once fewer than 1 s remain,
            // and negative values also give zero.
            remain_time = new System.TimeSpan(0, 0, (int)TwistTimeLimit);

            // This keeps running every frame after expiry, setting the leader's HP to zero each
            // time while die is 1 or more.
            if (remain_time.Minutes <= 0 && remain_time.Seconds <= 0)
            {
                // 리더 사망 처리
                if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].die >= 1)
                {
                    ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData.CurrentHP = 0;
                }

                InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);
                return;
            }

            if (remain_time.Minutes > 0)
            {
                _Timelabel.text = "[b][i]" + remain_time.Minutes.ToString("00") + ":" + remain_time.Seconds.ToString("00");
            }
            else
            {
                if (remain_time.Seconds < 10)
                {
                    _Timelabel.color = Color.red;
                }

                _Timelabel.text = "[b][i]00:" + remain_time.Seconds.ToString("00");
            }
        }
    }

    public bool GetTwistTimeOutDie()
    {
        // Returns true only after a time-attack timeout with die other than 1. In that case it
        // also destroys the remaining monster patterns.
        if (TwistTimeLimit <= 0)
        {
            if (bTwistTimeAttack)
            {
                // 리더 사망 처리는 Update 로직에서 수행한다.
                if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].die == 1)
                {
                    return false;
                }
                else
                {
                    // 몬스터가 남아 있다면 몬스터는 다 지운다.
                    pMobPatternManager.DestroyMonsterPattern();
                    return true;
                }
            }
        }
        return false;
    }

    public float GetTwistTimeCount()
    {
        return TwistTimeLimit;
    }

    private void ChangeTwistDungeonDavilGate()
    {
        LeaderAction _Leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        if (_Leader != null)
        {
            AI_Leader aiModule = _Leader.GetAiModule();
            if (DevilGateComponent != null && aiModule != null)
            {
                // The AI is sent to a door picked at random.
                aiModule.SetOpenDavilGate(true, DevilGateComponent.RandomSelectDoor());
            }
        }
    }

    private void TwistDungeonClearSkillLock()
    {
        LeaderAction _Leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        if (_Leader != null)
        {
            AI_Leader _AI = _Leader.GetAiModule();
            if (_AI != null)
            {
                _AI.SetAutoSkillLock(true);
            }
        }
    }

    private IEnumerator TwistDungeonClear()
    {
        // Stays true until the gate sequence finishes at the end of this coroutine.
        bInstantiateDevilGateDoor = true;
        // 악마의 문 오브젝트 생성
        DevilGateObject = Instantiate(Resources.Load("Prefab/Devil_gate/devil_gate")) as GameObject;
        DevilGateComponent = DevilGateObject.transform.GetComponent<DevilGate>();
        
        // The gate sits on the first child of MonsterPattern_10000 when that pattern exists, and
        // otherwise keeps its prefab position.
        Transform _patternTrans = pMobPatternManager.transform.FindChild("MonsterPattern_10000");
        if (_patternTrans != null)
        {
            Transform _tempTransform = _patternTrans.GetChild(0);
            if (_tempTransform != null)
            {
                DevilGateObject.transform.position = _tempTransform.position;
            }
        }
        LeaderAction _LeaderAction = LeaderList[0].GetComponent<LeaderAction>();
        _LeaderAction.SetStop();
        _LeaderAction.SetLeaderMoveResetData();

        bDevilGateDoorOpen = true;
        pJoyPad.SetJoyPad(false);

        AwakenSkillSwapBtnObj.SetActive(false);
        for (int i = 0; i < SkillIcon.Length; i++)
        {
            SkillIcon[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < SkillOffSprites.Length; i++)
        {
            SkillOffSprites[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < SkillIcon.Length; i++)
        {
            SkillIcon[i].gameObject.SetActive(false);
        }        

        AttackButton.gameObject.SetActive(false);
        AttackSprite.gameObject.SetActive(false);

        // Unlike the guild tower sequence, the auto flags are left as they are here.
        if (ManagerCS.instance.IsAutoMoveMode)
        {
            LeaderAction _tem = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            _tem.SetAiMode();
        }
        if (ManagerCS.instance.IsAutoSkillMode)
        {
            LeaderAction _tem = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            _tem.SetAiMode();
        }

        SupporterAction _pSupporter = null;
        for (int i = 0; i < SupportList.Count; i++)
        {
            _pSupporter = SupportList[i].GetComponent<SupporterAction>();
            _pSupporter.SetSupporterDisappear();
        }

        yield return new WaitForSeconds(3.0f);

        MoveLeaderPositionEffect();
        yield return new WaitForSeconds(0.5f);
        InitLeaderPosition();

        SupporterAction _pPet = null;
        for (int i = 0; i < PetList.Count; i++)
        {
            _pPet = PetList[i].GetComponent<SupporterAction>();
            _pPet.SetSupporterDisappear();
            _pPet.SetPetScenarioSpawn();

            _pPet.SetGameReady(true);
        }

        yield return new WaitForSeconds(0.5f);

        // 카메라 Zoom 모드를 원상복구
        pMainCamera.GetComponent<ZoomCamera>().ZoomWaitTime = 0.0f;
        curAreaInfo.Camera_Distance = 21;
        curAreaInfo.Camera_V = 10.0f;

        // 악마의 문 선택 문제 생성
        bDevilGateSelectDoor = true;

        Color door = new Color(128.0f / 255.0f, 113.0f / 255.0f, 106.0f / 255.0f, 1.0f);

        DevilGateComponent.SetDoorColor(door);
        DevilGateComponent.CreateGate();

        yield return new WaitForSeconds(3.0f);

        pJoyPad.SetJoyPad(true);
        bDevilGateDoorOpen = false;

        for (int i = 0; i < PetList.Count; i++)
        {
            _pPet = PetList[i].GetComponent<SupporterAction>();
            _pPet.SetPetMoveResetData();
        }
        // Movement is reset and the flag cleared before the AI is sent to a door.
        _LeaderAction.baseMoveInit();
        bInstantiateDevilGateDoor = false;
        ChangeTwistDungeonDavilGate();
    }

    #endregion

    #region  + 카메라 잠금/해제 +

    public void SetCameraLockBtn()
    {
        // Flips the camera lock each time it is pressed.
        ManagerCS.instance.IsMoLockCamera = (ManagerCS.instance.IsMoLockCamera) ? false : true;
    }

    #endregion
}
