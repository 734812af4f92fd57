/*
 * Applies server responses for a boss raid to the running battle scene and sends the raid's
 * periodic and retry requests. Each Update method polls one response flag that sits in
 * NetworkCS.MOStorage.Values, clears it, and returns early on a connection error before it changes
 * any state. A room refresh response sets the local state to ready or start, applies a full JSON
 * snapshot of every character for a mid-game join, or ends the dungeon. UpdateBossRaidRefresh adds
 * up frame time and sends a RefreshInGameRequest every 30 seconds while the connection is up. The
 * rest handles the two-step retry exchange, the boss defence-down countdown, the camera anchor,
 * and skill button layouts for auto, pad and phantom modes. SetBossRaidHeroAbilityData computes
 * the attack, defence and HP totals that the retry request carries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UnityEngine;
using static NetworkCS;
using Newtonsoft.Json;

using Soccer;
using ServerCommon;

using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.Guild;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;
using ServerCommon.RoomContents.BossRaid.HitSkillEffects;
using ServerCommon.RoomContents.BossRaid.InGameProtocol;

public partial class BattleManager : MonoBehaviour
{
    // Refresh 정보를 가지고 게임을 진행한다.
    void UpdateRefreshEndCombat()
    {
        // Nothing happens until the network layer has set this flag for a RefreshRoomContext
        // response.
        if (NetworkCS.MOStorage.Values.bRefreshRoomContextResponse == true)
        {
            // The flag is cleared before the error check, so a response is handled only once, even
            // when the check below returns early.
            NetworkCS.MOStorage.Values.bRefreshRoomContextResponse = false;

            // Either condition aborts: checkOnlyFailMoConnectionNetworkError returning true, or
            // CheckMoConnectionNetworkError returning false, leaves all game state untouched.
            if (checkOnlyFailMoConnectionNetworkError(RCPacketType.RefreshRoomContextRequest)
                || MOConnection.CheckMoConnectionNetworkError(null) == false)
            {
                return;
            }

            // Room state 2 only sets Mostate to READY_STATE and raises bBossRaidLoad; no snapshot
            // JSON is parsed in this branch.
            if (NetworkCS.MOStorage.Values.RefreshRoomContextResponse.roomstate == 2)
            {
                Mostate = MO_STATE.READY_STATE;
                bBossRaidLoad = true;
            }
            //게임이 시작되는 패킷
            else if (NetworkCS.MOStorage.Values.RefreshRoomContextResponse.roomstate == 3)
            {
                // The enter-game coroutine and a refresh request both start here;
                // MakeSendRefreshInGame sends its request after a one second wait.
                Mostate = MO_STATE.START_STATE;
                StartCoroutine(CoroutineEnterInGameStart());

                StartCoroutine(MakeSendRefreshInGame());
            }
            //게임이 진행하는 경우 중간에 입장한 경우 오는 패킷
            else if (NetworkCS.MOStorage.Values.RefreshRoomContextResponse.roomstate == 4)
            {
                // A mid-game join brings the whole combat state as JSON in gameDatasJSON; each
                // listed character is moved to the server's position and direction and then set
                // alive or dead to match.
                StartCombatNotificationData MainData = JsonConvert.DeserializeObject<StartCombatNotificationData>(NetworkCS.MOStorage.Values.RefreshRoomContextResponse.gameDatasJSON);

                // Snapshot entries are matched to local units by cu_id in MoSaveDataList; an entry
                // with no local unit or no spawned object is logged and skipped, so the remaining
                // entries are still applied.
                for (int i = 0; i < MainData.characterList.Count; i++)
                {
                    // 캐릭터가 살아 있는 경우
                    if (MainData.characterList[i].mainState == (int)BossRaidObjectMainState.ALIVE)
                    {
                        // 살리기
                        Resurrection _Temp = new Resurrection();
                        // The snapshot's current HP goes into the Resurrection payload, so a
                        // leader that is dead locally can be revived with the server's HP.
                        _Temp.curHP = MainData.characterList[i].stats.curHp;
                        _Temp.target_cu_id = MainData.characterList[i].cu_id;

                        // Snapshot coordinates are copied component by component into Unity
                        // vectors for the stop calls below.
                        Vector3 CurrentPos = new Vector3(MainData.characterList[i].curPos.x, MainData.characterList[i].curPos.y, MainData.characterList[i].curPos.z);
                        Vector3 curDir = new Vector3(MainData.characterList[i].dirPos.x, MainData.characterList[i].dirPos.y, MainData.characterList[i].dirPos.z);

                        MoSaveData ResurrectionMoSaveData = MoSaveDataList.Find(x => x.cu_id == _Temp.target_cu_id);
                        if (ResurrectionMoSaveData == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_Resurrection 에러:" + _Temp.target_cu_id + ":" + MoSaveDataList.Count);
                            continue;
                        }
                        else if (ResurrectionMoSaveData.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            continue;
                        }

                        // For living units only the leader and the three enemy categories are
                        // handled; pets and any other category fall through the switch with no
                        // action.
                        switch (ResurrectionMoSaveData.unitType)
                        {
                            case UnitCategory.PC_Leader: // 리더
                                // The leader is first snapped to the server position and
                                // direction; its HP is handled after that.
                                ResurrectionMoSaveData.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoStop(CurrentPos, curDir);
                                // A positive local HP means the leader is already alive here, so
                                // only its HP is synced. For example, local HP 0 with server HP
                                // 500 takes the resurrection path instead, and 500 travels in the
                                // payload's curHP.
                                if ((int)ResurrectionMoSaveData.MoPlayObject.GetComponent<LeaderAction>().pLeaderData.CurrentHP > 0)
                                {
                                    ResurrectionMoSaveData.MoPlayObject.GetComponent<LeaderAction>().pLeaderData.CurrentHP = MainData.characterList[i].stats.curHp;
                                }
                                else
                                {
                                    ResurrectionMoSaveData.MoPlayObject.GetComponent<LeaderAction>().ReceiveResurrection(_Temp);

                                    // The revived leader's pet is found by matching accidx among
                                    // the PC_Pet entries; only the first match is respawned, and a
                                    // leader without a pet finds none.
                                    List<MoSaveData> _PetTemp = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Pet);
                                    for (int j = 0; j < _PetTemp.Count; j++)
                                    {
                                        if (_PetTemp[j].accidx == ResurrectionMoSaveData.accidx)
                                        {
                                            _PetTemp[j].MoPlayObject.GetComponent<SupporterAction>().ReceivePetSpawn(true);
                                            break;
                                        }
                                    }
                                }
                                break;
                            case UnitCategory.Enemy_Normal:
                            case UnitCategory.Enemy_Elite:
                            case UnitCategory.Enemy_Boss:
                                // Enemies are stopped at the snapshot position and then refreshed;
                                // their HP is not read from the snapshot in this branch.
                                ResurrectionMoSaveData.MoPlayObject.GetComponent<MonsterAction>().ReceiveStopBossRaid(CurrentPos, curDir);
                                ResurrectionMoSaveData.MoPlayObject.GetComponent<MonsterAction>().ReceiveRefreshBossRaid();
                                break;
                        }
                    }
                    else
                    {
                        // 죽이기
                        MoSaveData DieMoSaveData = MoSaveDataList.Find(x => x.cu_id == MainData.characterList[i].cu_id);
                        // Units listed as not alive are looked up the same way, with missing
                        // entries or objects logged and skipped.
                        if (DieMoSaveData == null)
                        {
                            Debug.LogError("RCPacketType.HitSkillEffects_HaveDeath 에러:" + MainData.characterList[i].cu_id + ":" + MoSaveDataList.Count);
                            continue;
                        }
                        else if (DieMoSaveData.MoPlayObject == null)
                        {
                            Debug.LogError("_Temp.MoPlayObject NULL");
                            continue;
                        }

                        // HaveDeath carries only the target cu_id; position and direction are
                        // applied separately through the stop calls.
                        HaveDeath _Temp = new HaveDeath();
                        _Temp.target_cu_id = MainData.characterList[i].cu_id;

                        Vector3 CurrentPos = new Vector3(MainData.characterList[i].curPos.x, MainData.characterList[i].curPos.y, MainData.characterList[i].curPos.z);
                        Vector3 curDir = new Vector3(MainData.characterList[i].dirPos.x, MainData.characterList[i].dirPos.y, MainData.characterList[i].dirPos.z);
                        switch (DieMoSaveData.unitType)
                        {
                            case UnitCategory.PC_Leader:
                                DieMoSaveData.MoPlayObject.GetComponent<LeaderAction>().ReceiveMoStop(CurrentPos, curDir);
                                // After the leader is stopped and given its death with false as
                                // the second argument, the leader's first pet with the same accidx
                                // is despawned through ReceivePetSpawn(false).
                                DieMoSaveData.MoPlayObject.GetComponent<LeaderAction>().ReceiveSetDeath(_Temp, false);

                                List<MoSaveData> _PetTemp = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Pet);
                                for (int j = 0; j < _PetTemp.Count; j++)
                                {
                                    if (_PetTemp[j].accidx == DieMoSaveData.accidx)
                                    {
                                        _PetTemp[j].MoPlayObject.GetComponent<SupporterAction>().ReceivePetSpawn(false);
                                        break;
                                    }
                                }
                                break;
                            case UnitCategory.Enemy_Normal:
                            case UnitCategory.Enemy_Elite:
                            case UnitCategory.Enemy_Boss:
                                // Dead enemies are stopped at the snapshot position before
                                // ReceiveSetDeath is applied.
                                DieMoSaveData.MoPlayObject.GetComponent<MonsterAction>().ReceiveStopBossRaid(CurrentPos, curDir);
                                DieMoSaveData.MoPlayObject.GetComponent<MonsterAction>().ReceiveSetDeath();
                                break;
                            case UnitCategory.Enemy_Object:
                                // Enemy objects are removed instead of killed: DeleteObjectUnit
                                // gets the boss's current skill from MoBossObject plus the
                                // object's cu_id, so MoBossObject must already be set whenever a
                                // snapshot lists a dead object.
                                int _CurrentBossSkill = MoBossObject.GetComponent<MonsterAction>().GetCurrentBossSkill();
                                DeleteObjectUnit(_CurrentBossSkill, _Temp.target_cu_id);
                                break;
                        }
                    }
                }

                // Once the whole snapshot is applied, the ready collider, the raid message and the
                // enter-game UI are hidden, and both the room and the local state jump straight to
                // in-game, skipping the start sequence used for room state 3.
                ReadyInGameColliderBox.SetActive(false);
                BossRaidMessageObj.SetActive(false);
                EnterInGame.SetActive(false);

                ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.GAME_START;
                Mostate = MO_STATE.GAME_STATE;

                // As in the start branch, a refresh request follows one second later.
                StartCoroutine(MakeSendRefreshInGame());
            }
            //게임이 끝난 경우
            else
            {
                // Any room state other than 2, 3 or 4 counts as game over, and the snapshot is
                // parsed as end-of-combat data for EndMoDungeon.
                EndCombatNotificationData MainData = JsonConvert.DeserializeObject<EndCombatNotificationData>(NetworkCS.MOStorage.Values.RefreshRoomContextResponse.gameDatasJSON);

                #region EndMoDungeon(MainData);
                EndMoDungeon(MainData);
                #endregion
            }
        }
    }
    // 보스레이드 재도전 요청한 응답
    void UpdateBossRaidTryAgainPlay()
    {
        // Handles the answer to a TryAgainPlay request with the same poll, clear and error-check
        // steps as the refresh handler.
        if (NetworkCS.MOStorage.Values.bTryAgainPlayResponse == true)
        {
            NetworkCS.MOStorage.Values.bTryAgainPlayResponse = false;

            if (checkOnlyFailMoConnectionNetworkError(RCPacketType.TryAgainPlayRequest)
                || MOConnection.CheckMoConnectionNetworkError(null) == false)
            {
                return;
            }

            // On success the room returns to WAIT, ManagerCS is marked as RESTART and stores the
            // response, and SelectBossRaidPartyForTryAgain is called.
            ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.WAIT;
            ManagerCS.instance._BossRaidEnterRoomResponseType = ManagerCS.BossRaidEnterRoomResponseType.RESTART;
            ManagerCS.instance.TryAgainPlay_Response = NetworkCS.MOStorage.Values.TryAgainPlayResponse;
            // 파티 선택
            SelectBossRaidPartyForTryAgain();

        }
    }
    // 보스레이드 재도전 요청 체크
    void UpdateBossRaidCheckTryAgainPlay()
    {
        // This is the answer to the CheckTryAgainPlay request sent by
        // CheckBossRaidRestartForGoToParty. On success the TryAgainPlay request goes out at once,
        // so a retry takes two request and response rounds.
        if (NetworkCS.MOStorage.Values.bCheckTryAgainPlayResponse == true)
        {
            NetworkCS.MOStorage.Values.bCheckTryAgainPlayResponse = false;

            if (checkOnlyFailMoConnectionNetworkError(RCPacketType.CheckTryAgainPlayRequest)
                || MOConnection.CheckMoConnectionNetworkError(null) == false)
            {
                return;
            }

            BossRaidRestartForGoToParty();
        }
    }

    /// <summary>
    /// Keeps in-game state in step with the server by adding up frame time and starting a refresh
    /// send every 30 seconds.
    /// </summary>
    void UpdateBossRaidRefresh()
    {
        // No refresh is sent once the room has reached GAME_END.
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_END)
        {
            return;
        }

        // While the connection is None, Disconnected or FailedConnect, the timer does not advance,
        // so time spent offline does not count toward the next refresh.
        if (MOConnection.instance.STATE == MOConnection.State.None
            || MOConnection.instance.STATE == MOConnection.State.Disconnected
            || MOConnection.instance.STATE == MOConnection.State.FailedConnect)
        {
            return;
        }

        MORefreshTimer += Time.deltaTime;

        // The timer resets to zero instead of subtracting 30, so leftover frame time is dropped.
        // The send fires on the first frame past 30 seconds, and MakeSendRefreshInGame then waits
        // one more second.
        if (MORefreshTimer > 30.0f)
        {
            MORefreshTimer = 0;
            StartCoroutine(MakeSendRefreshInGame());
        }
    }

    /// <summary>
    /// Loads an effect prefab by name, with surrounding whitespace trimmed, from a fixed entry of
    /// ManagerCS.instance.Asset_Datas; the as cast gives null when the loaded object is not a
    /// GameObject.
    /// </summary>
    public GameObject GetRaidEffect(string _EffectName)
    {
        GameObject Temp = null;
        int AssetDataIndex = 130;
        Temp = ManagerCS.instance.Asset_Datas[AssetDataIndex].Load(_EffectName.Trim(), typeof(GameObject)) as GameObject;

        return Temp;
    }

    #region SetBossBuff(...)
    /// <summary>
    /// Shows the boss's defence-down time as whole seconds by restarting itself every second with
    /// 1000 less; dur is in milliseconds, bFirst skips the first wait, and other buff types do
    /// nothing.
    /// </summary>
    public IEnumerator SetBossBuff(BUFF_TYPE btype, int dur, bool bFirst = true)
    {
        if (bFirst == false)
        {
            yield return new WaitForSeconds(1.0f);
        }
        if (btype == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
        {
            // Integer division drives the countdown. For example, 2500 shows 2, then 1500 shows 1,
            // then 500 hides the label; any dur below 1000 hides it at once.
            if (dur / 1000 == 0)
            {
                BossDefCrash.gameObject.SetActive(false);
            }
            else
            {
                BossDefCrash.gameObject.SetActive(true);
                BossDefCrash.text = (dur / 1000).ToString();
                // Each step starts a new coroutine instead of looping inside this one, so the
                // chain ends when the remaining time drops below a second.
                StartCoroutine(SetBossBuff(btype, dur - 1000, false));
            }
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the camera anchor: any previous target is detached and destroyed, and a new empty
    /// object is parented to the phantom or the leader, raised by a height that depends on the game
    /// type.
    /// </summary>
    public void InitCameraTarget(bool bPhantom)
    {
        IsPhantom = bPhantom;

        if (LeaderCameraTarget != null)
        {
            // Unparenting first takes the old anchor out of the parent's hierarchy at once,
            // because Destroy only removes the object at the end of the frame.
            LeaderCameraTarget.transform.parent = null;
            Destroy(LeaderCameraTarget);
        }

        LeaderCameraTarget = new GameObject("CameraTarget");
        if (bPhantom == true)
        {
            LeaderCameraTarget.transform.parent = ManagerCS.instance.PhantomObject.transform;
        }
        else
        {
            LeaderCameraTarget.transform.parent = ManagerCS.instance.LeaderObject.transform;
        }

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            // MO dungeon games put the anchor 2.5 units above its parent; all other game types use
            // 0.8.
            LeaderCameraTarget.transform.localPosition = new Vector3(0, 2.5f, 0);
        }
        else
        {
            LeaderCameraTarget.transform.localPosition = new Vector3(0, 0.8f, 0);
        }
    }

    /// <summary>
    /// Moves the skill buttons and their off sprites with 0.2 second iTween moves in local space.
    /// _IsPantom selects a fixed six-sprite arrangement; otherwise the sprites shown depend on
    /// supporter and active-skill counts, and _bEndGame set to true skips every change.
    /// </summary>
    public void SetMOUIButtonPosition(bool _IsAuto, bool _IsPad, bool _IsPantom = false, bool _bEndGame = false)
    {
        // Pad layout targets, indexed by skill button. The last entry is reached only by off
        // sprites through their i + 1 offset in phantom mode.
        Vector3[] BossRaidPlayButtonPos = new Vector3[]
        {
            new Vector3(-66, 211, 0), // _btnAttack
			new Vector3(-164, 211, 0), // _btnPower
			new Vector3(-228, 142, 0), // _btnSiege
			new Vector3(-219, 49, 0), // _btnSpecial
			new Vector3(-311, 49, 0), //_btnProduce
		    new Vector3(-91, 85, 0),

        };

        // Compact layout: one row at y 49 with positions 98 units apart. Its five entries cover
        // skill buttons 0 to 4 and off sprites up to index 3 with the i + 1 offset.
        Vector3[] BossRaidPlayOffSkillSpritePos = new Vector3[]
        {
            new Vector3(-59.0f, 49, 0), // _btnPower
			new Vector3(-157, 49, 0),// _btnSiege
			new Vector3(-255, 49, 0),// _btnSpecial
			new Vector3(-353, 49, 0),// _btnProduce
		    new Vector3(-451, 49, 0),
        };

        if (_IsPantom == false)
        {
            // bAuto is true when _IsAuto is set or _IsPad is false; only with auto off and a pad
            // present does the full layout with the attack button appear.
            bool bAuto = false;
            if (_IsAuto == true)
            {
                bAuto = true;
            }
            else if (_IsPad == false)
            {
                bAuto = true;
            }

            if (bAuto == true)// 오토 or Auto Off 모드 or 패드 연결 되어있으면
            {
                if (_bEndGame == false)
                {
                    AttackButton.gameObject.SetActive(false);
                    AttackSprite.gameObject.SetActive(false);
                    // While bSwapAwakenSkill is set, AwakenSkillSwapBtn is called once before the
                    // swap button itself is hidden.
                    if (ManagerCS.instance.bSwapAwakenSkill)
                    {
                        AwakenSkillSwapBtn();
                    }
                    AwakenSkillSwapBtnObj.SetActive(false);

                    // All five skill buttons slide to the compact row; empty slots are skipped.
                    for (int i = 0; i < 5; i++)
                    {
                        if (SkillButtons[i] != null)
                            iTween.MoveTo(SkillButtons[i].gameObject, iTween.Hash("position", BossRaidPlayOffSkillSpritePos[i], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));//버튼의 위치
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        if (AwakenPrimarySkillIcon[i] != null)
                        {
                            // y = y + 혈원숫자이미지 height;
                            Vector3 _iconPos = Vector3.zero;
                            // Each awaken icon is raised by the height of its backImage sprite,
                            // and its skill_gauge child is hidden.
                            _iconPos.y += AwakenPrimarySkillIcon[i].transform.FindChild("backImage").GetComponent<UISprite>().localSize.y;
                            AwakenPrimarySkillIcon[i].transform.FindChild("skill_gauge").gameObject.SetActive(false);
                            AwakenPrimarySkillIcon[i].transform.localPosition = _iconPos;
                        }

                        if (AwakenPrimary2SkillBtnEff[i] != null)
                        {
                            Vector3 _effPos = Vector3.zero;
                            // The matching effect takes the icon's new y, so the icon and its
                            // effect stay at the same height.
                            _effPos.y = AwakenPrimarySkillIcon[i].transform.localPosition.y;
                            AwakenPrimary2SkillBtnEff[i].transform.localPosition = _effPos;
                        }

                    }

                    // Off sprites cover unused supporter slots: one supporter shows only sprite 1,
                    // none shows sprites 0 and 1, and each goes to the position one past its own
                    // index.
                    for (int i = SupportList.Count; i < 2; i++)
                    {
                        if (SkillOffSprites[i] != null)
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayOffSkillSpritePos[i + 1], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                    }

                    // The count starts at 2 for the supporter slots and adds the leader's raid
                    // active skills, and the sprites from there up to 3 are shown. For example,
                    // one active skill gives 3, so only sprite 3 is shown, at position 4. With
                    // MoLeaderDataList null the count stays 2, so sprites 2 and 3 are shown.
                    int _PrimarySkillCount = 2;
                    if (MoLeaderDataList != null)
                    {
                        BossRaidUser _LeaderUserData = ManagerCS.instance.GetBossRaidUserData(Accidx);
                        if (_LeaderUserData != null)
                        {
                            _PrimarySkillCount += _LeaderUserData.raidActiveSkillList.Count;
                        }
                    }

                    for (int i = _PrimarySkillCount; i < 4; i++)
                    {
                        if (SkillOffSprites[i] != null)
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayOffSkillSpritePos[i + 1], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                    }
                }
            }
            else // 오토모드 인것도 아니고, Auto off 모드도 아니고 패드도 연결 되어 있지 않으면 
            {
                if (_bEndGame == false)
                {
                    // The pad layout shows the attack button and moves the skill buttons to the
                    // pad positions.
                    AttackButton.gameObject.SetActive(true);
                    AttackSprite.gameObject.SetActive(true);

                    if (ManagerCS.instance.bSwapAwakenSkill)
                    {
                        AwakenSkillSwapBtn();
                    }
                    AwakenSkillSwapBtnObj.SetActive(false);

                    for (int i = 0; i < 5; i++)
                    {
                        if (SkillButtons[i] != null)
                            iTween.MoveTo(SkillButtons[i].gameObject, iTween.Hash("position", BossRaidPlayButtonPos[i], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        if (AwakenPrimarySkillIcon[i] != null)
                        {
                            Vector3 _iconPos = Vector3.zero;
                            AwakenPrimarySkillIcon[i].transform.localPosition = _iconPos;
                            AwakenPrimarySkillIcon[i].transform.FindChild("skill_gauge").gameObject.SetActive(true);
                            // Awaken icons go back to their local origin with the gauge turned on
                            // again and are then hidden; their effects return to the origin as
                            // well.
                            AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
                        }

                        if (AwakenPrimary2SkillBtnEff[i] != null)
                        {
                            Vector3 _effPos = Vector3.zero;
                            AwakenPrimary2SkillBtnEff[i].transform.localPosition = _effPos;                           
                        }
                    }

                    // Supporter and active-skill slots are counted the same way as in the compact
                    // layout, but the targets come from the pad positions.
                    for (int i = SupportList.Count; i < 2; i++)
                    {
                        if (SkillOffSprites[i] != null)
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayButtonPos[i + 1], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                    }

                    int _PrimarySkillCount = 2;
                    if (MoLeaderDataList != null)
                    {
                        BossRaidUser _LeaderUserData = ManagerCS.instance.GetBossRaidUserData(Accidx);
                        if (_LeaderUserData != null)
                        {
                            _PrimarySkillCount += _LeaderUserData.raidActiveSkillList.Count;
                        }
                    }

                    for (int i = _PrimarySkillCount; i < 4; i++)
                    {
                        if (SkillOffSprites[i] != null)
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayButtonPos[i + 1], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                    }

                }         
            }
        }
        else
        {
            bool bAuto = false;
            if (_IsAuto == true)
            {
                bAuto = true;
            }
            else if (_IsPad == false)
            {
                bAuto = true;
            }

            if (bAuto == true)// 오토 or Auto Off 모드 or 패드 연결 되어있으면
            {
                // In phantom mode supporters and active skills are ignored: every off sprite
                // except index 4 is shown.
                AttackButton.gameObject.SetActive(false);
                AttackSprite.gameObject.SetActive(false);

                for (int i = 0; i < 5; i++)
                {
                    if (SkillButtons[i] != null)
                        iTween.MoveTo(SkillButtons[i].gameObject, iTween.Hash("position", BossRaidPlayOffSkillSpritePos[i], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                }
                for (int i = 0; i < 6; i++)
                {
                    if (SkillOffSprites[i] != null)
                    {
                        // Sprite 4 is hidden, which keeps its i + 1 index inside the five-entry
                        // compact array; sprites 0 to 3 take positions 1 to 4, and sprite 5 takes
                        // position 0.
                        if (i == 4)
                        {
                            SkillOffSprites[i].gameObject.SetActive(false);
                        }
                        else if (i == 5)
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayOffSkillSpritePos[0], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                        else
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayOffSkillSpritePos[i + 1], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                    }
                }
            }
            else // 오토모드 인것도 아니고, Auto off 모드도 아니고 패드도 연결 되어 있지 않으면 
            {
                AttackButton.gameObject.SetActive(true);
                AttackSprite.gameObject.SetActive(true);

                for (int i = 0; i < 5; i++)
                {
                    if (SkillButtons[i] != null)
                        iTween.MoveTo(SkillButtons[i].gameObject, iTween.Hash("position", BossRaidPlayButtonPos[i], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                }

                // In the phantom pad layout sprite 4 stays visible and uses the sixth pad
                // position, and sprite 5 again takes the first.
                for (int i = 0; i < 6; i++)
                {
                    if (SkillOffSprites[i] != null)
                    {
                        if (i == 5)
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayButtonPos[0], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                        else
                        {
                            SkillOffSprites[i].gameObject.SetActive(true);
                            iTween.MoveTo(SkillOffSprites[i].gameObject, iTween.Hash("position", BossRaidPlayButtonPos[i + 1], "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInOutQuad));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the array fields themselves, not copies, so callers share the same arrays as this
    /// manager.
    /// </summary>
    public Transform[] GetSkillButtons()
    {
        return SkillButtons;
    }

    public Transform[] GetSkillOffSprites()
    {
        return SkillOffSprites;
    }

    //서버에 보내는 RefreshInGameRequest 패킷(30초에 한번씩 보낸다.)
    private IEnumerator MakeSendRefreshInGame()
    {
        // Each start of this coroutine sends one RefreshInGameRequest after a one second wait;
        // starting it twice sends two requests.
        yield return new WaitForSeconds(1.0f);

        RefreshInGameRequest param = new RefreshInGameRequest();
        Debug.LogWarning("RefreshInGame 1");
        MOConnection.instance.RefreshInGameRequest(param);
    }

    // 재도전 하기 패킷 Send	
    public void BossRaidRestartForGoToParty()
    {
        // Sends the retry with the values last stored in nAtkPow, nDefPow and nHpPow, so
        // SetBossRaidHeroAbilityData must run first for the totals to be current.
        MOConnection.instance.TryAgainPlay(Accidx, nAtkPow, nDefPow, nHpPow);
    }
    // 재도전 유무 체크 패킷 Send
    public void CheckBossRaidRestartForGoToParty()
    {
        // The check is sent only after the raid has ended in a win or a loss; in any other state
        // the call does nothing.
        if (Mostate == MO_STATE.WIN_STATE || Mostate == MO_STATE.LOSE_STATE)
        {
            MOConnection.instance.CheckTryAgainPlay(Accidx);
        }
    }
    //보스레이드 유저 어빌리티 계산 및 셋팅
    void SetBossRaidHeroAbilityData(BossRaidRoleType _roleType, int _roleLevel)
    {
        // Slot 0 of herolist is the leader. An idx of 0 skips the whole calculation, so the totals
        // below are summed from three freshly constructed CombatUnitAbilities instances.
        HeroCompanion _LeaderHero = ManagerCS.instance.BossRaidHeroAbility.herolist[0];
        // 리더 영웅 어빌리티
        CombatUnitAbilities leaderAbility = new CombatUnitAbilities();
        // 리더 영웅 어빌리티(정령패션용)
        CombatUnitAbilities SpiritLeaderHeroAbility = new CombatUnitAbilities();
        // 리더 영웅 어빌리티(최종)
        CombatUnitAbilities FinalLeaderHeroAbility = new CombatUnitAbilities();

        if (_LeaderHero.idx != 0)
        {
            // The world modifier and CUA from monthHero are used only when the leader's idx is in
            // monthHero.heroIdList; otherwise new empty instances are passed on.
            bool bfxRate = false; // 월드장보기 효과 적용한 영웅 이냐?
            if (ManagerCS.instance.BossRaidHeroAbility.monthHero.heroIdList != null)
            {
                for (int i = 0; i < ManagerCS.instance.BossRaidHeroAbility.monthHero.heroIdList.Count; i++)
                {
                    if (_LeaderHero.idx == ManagerCS.instance.BossRaidHeroAbility.monthHero.heroIdList[i].value)
                    {
                        bfxRate = true;
                        break;
                    }
                }
            }

            CombatUnitAbilityMods _worldModInfo = new CombatUnitAbilityMods();
            CombatUnitAbilities _worldCUA = new CombatUnitAbilities();

            // 보유캐릭터의 능력치 호출
            if (bfxRate)
            {
                if (ManagerCS.instance.BossRaidHeroAbility.monthHero.modInfo != null)
                {
                    _worldModInfo = ManagerCS.instance.BossRaidHeroAbility.monthHero.modInfo;
                }
                if (ManagerCS.instance.BossRaidHeroAbility.monthHero.cua != null)
                {
                    _worldCUA = ManagerCS.instance.BossRaidHeroAbility.monthHero.cua;
                }
            }

            CombatUnitAbilities guildBuffCUA = new CombatUnitAbilities();
            CombatUnitAbilityMods guildBuffMOD = new CombatUnitAbilityMods();

            HeroCombatRoleType _combatRoleType = TableManagerCS.instance.HeroTable.FindHeroBase(_LeaderHero.idx).HEROTYPE;
            //길드버프 전수 검색하며 적용.
            GuildBuffProcessor _buffProcessor = null;
            GuildBuffPrimeDesc _buffPrime = null;
            // Every guild buff is looked up by index and level, and only processors whose IsMatch
            // accepts the leader's combat role add their CUA and mod parts to the totals.
            for (int i = 0; i < ManagerCS.instance.BossRaidHeroAbility.guildbuffList.Count; ++i)
            {
                _buffPrime = ManagerCS.instance.BossRaidHeroAbility.guildbuffList[i];
                _buffProcessor = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(_buffPrime.buffidx, _buffPrime.bufflv).processor;
                if (_buffProcessor != null && _buffProcessor.IsMatch(_combatRoleType))
                {
                    if (_buffProcessor.cua != null)
                    {
                        guildBuffCUA.Add(_buffProcessor.cua);
                    }
                    if (_buffProcessor.mod != null)
                    {
                        guildBuffMOD.Add(_buffProcessor.mod);
                    }
                }
            }

            // The costume, passive, spirit passive and boss raid passive holders start out new and
            // are passed to the table calls below.
            CombatUnitAbilities CostumeCUA = new CombatUnitAbilities();
            CombatUnitAbilityMods CostumeMOD = new CombatUnitAbilityMods();

            ///<summary> 패시브 어빌리티</summary>
            CombatUnitAbilities PassiveCUA = new CombatUnitAbilities();
            SupportPassiveBuff LeaderSupporterPassive = new SupportPassiveBuff();

            ///<summary>정령 패시브 어빌리티</summary>
            CombatUnitAbilities SpiritPassiveCUA = new CombatUnitAbilities();
            CombatUnitAbilityMods SpiritPassiveMod = new CombatUnitAbilityMods();

            ///<summary>보스레이드 패시브 어빌리티</summary>
            CombatUnitAbilities BossRaidPassiveCUA = new CombatUnitAbilities();
            CombatUnitAbilityMods BossRaidPassiveMod = new CombatUnitAbilityMods();

            ///<summary>보스레이드 aggregate</summary>
            BossRaidBaseTable.LevelInfo _BossRaidTableLevelInfo = TableManagerCS.instance.BossRaidBaseTable.levellist.Find(row => (row.RoleType == _roleType && row.lv == _roleLevel));
            List<BossRaidRoleAbilityInfo> _roleAbilityInfoList = new List<BossRaidRoleAbilityInfo>();
            for (int i = 0; i < ManagerCS.instance.BossRaidHeroAbility.herolist.Length; i++)
            {
                BossRaidRoleAbilityInfo _roleAbilityInfo = new BossRaidRoleAbilityInfo();

                if (i == 0)
                {
                    _roleAbilityInfo.applyType = BossRaidApplyType.LEADER;
                }
                else
                {
                    _roleAbilityInfo.applyType = BossRaidApplyType.SUPPORT;
                }
                _roleAbilityInfo.idx = ManagerCS.instance.BossRaidHeroAbility.herolist[i].idx;
                _roleAbilityInfo.levelidx = _BossRaidTableLevelInfo.uidx;
                _roleAbilityInfo.roleType = _BossRaidTableLevelInfo.RoleType;
                _roleAbilityInfoList.Add(_roleAbilityInfo);
            }

            // Takes the leader, all modifier sets and the leader's role entry; leaderAbility and
            // SpiritLeaderHeroAbility are the holders whose atkPW, defPW and maxHp are summed
            // afterwards.
            TableManagerCS.instance.HeroTable.GetAbilityEx(_LeaderHero, leaderAbility, SpiritLeaderHeroAbility, null, _worldModInfo, _worldCUA, guildBuffCUA, guildBuffMOD,
                                                           CostumeCUA, CostumeMOD, null, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable,
                                                           TableManagerCS.instance.JewelTable, ManagerCS.instance.BossRaidHeroAbility.runesList, PassiveCUA, LeaderSupporterPassive,
                                                           ManagerCS.instance.BossRaidHeroAbility.costumeList, _roleAbilityInfoList[0],
                                                           SpiritPassiveCUA, SpiritPassiveMod, null, 0);
            //리더 어빌리티 재계산 (리더 서포터 있을경우)
            FinalLeaderHeroAbility = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx((ManagerCS.instance.BossRaidHeroAbility.herolist).ToList()
                                                                    , ManagerCS.instance.BossRaidHeroAbility.monthHero.heroIdList
                                                                    , ManagerCS.instance.BossRaidHeroAbility.guildbuffList
                                                                    , ManagerCS.instance.BossRaidHeroAbility.curPlayerSupporterSlot
                                                                    , TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, null
                                                                    , ManagerCS.instance.BossRaidHeroAbility.monthHero.modInfo, ManagerCS.instance.BossRaidHeroAbility.monthHero.cua
                                                                    , ManagerCS.instance.BossRaidHeroAbility.runesList, ManagerCS.instance.BossRaidHeroAbility.costumeList
                                                                    , _roleAbilityInfoList, BossRaidPassiveCUA, BossRaidPassiveMod, ManagerCS.instance.BossRaidHeroAbility.supporters, true);

            //PC 의상 어빌리티
            CostumeStatDesc _PCCostumeAbility = TableManagerCS.instance.HeroTable.GetCostumeAbility(_LeaderHero, ManagerCS.instance.BossRaidHeroAbility.costumeList);

            //플레이어 파티에 지원캐릭터가 있는지 체크
            bool bOKSupporter = false;
            // Slots 1 and 2 are the supporter slots, and any non-zero idx there counts as having a
            // supporter.
            for (int i = 1; i < 3; i++)
            {
                if (ManagerCS.instance.BossRaidHeroAbility.herolist[i].idx != 0)
                {
                    bOKSupporter = true;
                    break;
                }
            }
            //지원캐릭터 존재 할 경우 체력 계산 위한 변수 지정
            int _LeaderSupporterHpstat = 0;

            if (bOKSupporter)
            {
                // With a supporter present, the supporters' defPWRate is read into
                // _LeaderSupporterHpstat.
                _LeaderSupporterHpstat = ManagerCS.instance.BossRaidHeroAbility.supporters.defPWRate;
            }

        }
        // Each total adds the three holders. For example, atkPW values of 100, 40 and 10 give an
        // nAtkPow of 150, which BossRaidRestartForGoToParty later sends.
        nAtkPow = leaderAbility.atkPW + FinalLeaderHeroAbility.atkPW + SpiritLeaderHeroAbility.atkPW;
        nDefPow = leaderAbility.defPW + FinalLeaderHeroAbility.defPW + SpiritLeaderHeroAbility.defPW;
        nHpPow = leaderAbility.maxHp + FinalLeaderHeroAbility.maxHp + SpiritLeaderHeroAbility.maxHp;
    }
}
