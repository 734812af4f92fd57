/*
 * Ends a battle and reports the result to the server, then drives the skill cooldown gauges on the
 * battle UI. On a clear, CorutineGameClear waits a delay that depends on the mode, builds a
 * positional object list and sends the end packet for the current GAME_TYPE. On a failure,
 * SetGameFail freezes the field and slows time, and CorutineGameContinue then either opens the
 * paid continue window or calls SendGameFail, which builds the matching loss packet. The continue
 * window is ticked each frame by UpdateGameContinue and closed through SelectRebornBtn or
 * SelectDieBtn. The end flow and the gauge updates share the IsGameEnd, IsGameClear,
 * IsGameEndDataSet and IsGameContinue flags and the ManagerCS.instance singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Picks the delay before the clear packet by mode: 1.5 s for guild tower once a devil gate
    /// door is chosen, 4 s for tower rush, 2.5 s for every other mode. WaitForSeconds runs on
    /// scaled time, so any non-1 Time.timeScale stretches or shrinks the wait.
    /// </summary>
    IEnumerator CorutineGameClear()                                     //게임이 최종 클리어 되었을때
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE && bDevilGateSelectDoor == true)
        {
            yield return new WaitForSeconds(1.5f);                      //게임 클리어시 1.5초 이후 클리어 창이 나온다.
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            yield return new WaitForSeconds(4.0f);                      //게임 클리어시 4초 이후 클리어 창이 나온다.
        }
        else
        {
            yield return new WaitForSeconds(2.5f);                      //게임 클리어시 2.5초 이후 클리어 창이 나온다.
        }

        // Runs before the buffer is built, so whatever it updates is in place before GainGold is
        // read further down.
        GetGainGold();                                                  //게임 클리어시 게인 골드 체크
        IsGainGoldEnd = true;
        // Puts game speed back to normal for the result screens that follow the clear.
        Time.timeScale = 1;

        // The server reads this list by position, so the order of the Add calls below is part of
        // the packet format. For the five dungeon modes the order is clrcode, dticket, win flag,
        // clear seconds, monster list, box list, DieGoblin, gold, and then any extras for the
        // mode.
        List<object> SendBuffer = new List<object>();
        if (ManagerCS.instance.GameType == GAME_TYPE.STAGE_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
        {
            // If any step below throws, the error is logged and the Connect call after the block
            // still runs with whatever entries were added up to that point.
            try
            {
                SendBuffer.Add(ManagerCS.instance.clrcode);
                SendBuffer.Add(ManagerCS.instance.dticket);
                // The win flag. SendGameFail writes false in the same slot.
                SendBuffer.Add(true);
                // The cast truncates the seconds toward zero, so 12.9 is sent as 12.
                SendBuffer.Add((int)ManagerCS.instance.clrtimesecs);

                if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
                {
                    // In the dimension dungeon, kills are grouped by PositionIndex into one entry
                    // with a count. Kills at positions 3, 5, 3 give {pos 3, cnt 2} and {pos 5, cnt
                    // 1}. Each entry keeps the StageNo of the first kill seen at that position,
                    // because stage number is not part of the grouping key.
                    List<ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc> monlist = new List<ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc>();

                    bool bMonsterRe = false;
                    for (int i = 0; i < ManagerCS.instance.DieMonster_List.Count; i++)
                    {
                        // Cleared for each kill so that only a match for the current kill counts.
                        bMonsterRe = false;
                        for (int j = 0; j < monlist.Count; j++)
                        {
                            if (monlist[j].posindex == ManagerCS.instance.DieMonster_List[i].PositionIndex)
                            {
                                monlist[j].cnt++;
                                bMonsterRe = true;
                                break;
                            }
                        }

                        // No earlier entry shares this position, so a new one starts with a count
                        // of 1.
                        if (!bMonsterRe)
                        {
                            ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc mondata = new ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc();

                            mondata.stageno = ManagerCS.instance.DieMonster_List[i].StageNo;
                            mondata.posindex = ManagerCS.instance.DieMonster_List[i].PositionIndex;
                            mondata.cnt = 1;

                            monlist.Add(mondata);
                        }
                    }

                    SendBuffer.Add(monlist);
                }
                else
                {
                    // All other dungeon modes send one entry per kill with no grouping, so
                    // repeated positions appear more than once.
                    List<ServerCommon.EndDungeonRequestParameter.DefeatMonsterID> monlist = new List<ServerCommon.EndDungeonRequestParameter.DefeatMonsterID>();
                    for (int i = 0; i < ManagerCS.instance.DieMonster_List.Count; i++)
                    {
                        ServerCommon.EndDungeonRequestParameter.DefeatMonsterID mondata = new ServerCommon.EndDungeonRequestParameter.DefeatMonsterID();

                        mondata.posindex = ManagerCS.instance.DieMonster_List[i].PositionIndex;
                        mondata.stageno = ManagerCS.instance.DieMonster_List[i].StageNo;

                        monlist.Add(mondata);
                    }
                    SendBuffer.Add(monlist);
                }
                //상자
                List<ServerCommon.GainTreasureBoxID> boxList = new List<ServerCommon.GainTreasureBoxID>();
                // Each collected treasure box becomes one entry with its position and stage
                // number, in the order of GainBox_List.
                for (int i = 0; i < ManagerCS.instance.GainBox_List.Count; ++i)
                {
                    ServerCommon.GainTreasureBoxID boxData = new ServerCommon.GainTreasureBoxID();
                    boxData.posidx = ManagerCS.instance.GainBox_List[i].PositionIndex;
                    boxData.stgno = ManagerCS.instance.GainBox_List[i].StageNo;

                    boxList.Add(boxData);
                }
                SendBuffer.Add(boxList);

                SendBuffer.Add(ManagerCS.instance.DieGoblin);

                // A fractional GainGold is truncated when cast to int, so 150.7 is sent as 150.
                int gain = (int)ManagerCS.instance.GainGold;
                SendBuffer.Add(gain);

                // Only event and dimension modes append extra trailing fields. The two awaken
                // modes end the list at the gold amount.
                if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
                {
                    SendBuffer.Add(ManagerCS.instance.EvtIdx);
                }
                else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
                {
                    SendBuffer.Add(ManagerCS.instance.GetDimensionArea(false));     //boss season
                    SendBuffer.Add(ManagerCS.instance.SelectVortexlIdx);            //boss season
                    SendBuffer.Add(string.Empty);                                   //boss data
                }
            }
            catch(Exception ex)
            {
                Debug.LogError("obj error : " + ex);
            }

            // Each mode has its own packet type and response handler. Stage and event share
            // EndDungeonDlg.
            if (ManagerCS.instance.GameType == GAME_TYPE.STAGE_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.EndDungeonRequestParameter, SendBuffer, EndDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.EndAlwaysEventDungeonRequestParameter, SendBuffer, EndDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.VortexDungeon_EndGameRequestParameter, SendBuffer, EndDimensionDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.AwakeningDungeon_EndRequestParameter, SendBuffer, EndAwakenSpecialDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.SuperAwakeningDungeon_EndRequestParameter, SendBuffer, EndSuperAwakenSpecialDungeonDlg, false);
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            // When the tower rush end data is missing, the error is logged and the request is
            // still sent with an empty buffer.
            if (ManagerCS.instance.TowerRushEndData == null)
            {
                Debug.LogError("TowerRushEndData null ERROR!!!");
            }
            else
            {
                // Marks the run as won, records play time, and records the time left from
                // remain_time. Both times are truncated to whole seconds.
                ManagerCS.instance.TowerRushEndData.bWin = true;
                ManagerCS.instance.TowerRushEndData.playingtimesecs = (int)ManagerCS.instance.clrtimesecs;
                ManagerCS.instance.TowerRushEndData.remaintimesecs = (int)remain_time.TotalSeconds;
                SendBuffer.Add(ManagerCS.instance.TowerRushEndData);
            }

            NetworkCS.instance.Connect(ServerCommon.PacketType.EndTowerRushCombatV2RequestParameter, SendBuffer, EndTowerDungeonDlg, false);
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            if (ManagerCS.instance.GuildTowerRushEndData == null)
            {
                Debug.LogError("RaidRushEndData null ERROR!!!");
            }
            else
            {
                ManagerCS.instance.GuildTowerRushEndData.bWin = true;
                // The selected door number is sent along with the guild tower win.
                ManagerCS.instance.GuildTowerRushEndData.chooseDoorNo = (int)nGuildTowerSelectDoorNumber;
                SendBuffer.Add(ManagerCS.instance.GuildTowerRushEndData);
            }

            NetworkCS.instance.Connect(ServerCommon.PacketType.EndGuildRaidCombatRequestParameter, SendBuffer, EndGuildTowerDungeonDlg, false);
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            // Twist dungeon uses a different order from the other dungeons: win flag first, then
            // clrcode, whole seconds, and the slain monster list passed as the list object itself.
            SendBuffer.Add(true);
            SendBuffer.Add(ManagerCS.instance.clrcode);
            SendBuffer.Add((int)ManagerCS.instance.clrtimesecs);
            SendBuffer.Add(ManagerCS.instance.TwistSlayMob_List);
            NetworkCS.instance.Connect(ServerCommon.PacketType.TwistDungeon_EndRequestParameter, SendBuffer, EndTwistDungeonDlg, false);
        }       

        // Runs for every mode, including modes with no branch above, which send no clear packet.
        SoundBGM.instance.Stop();
    }

    /// <summary>
    /// Only proceeds while the game is in its end state, has not been cleared, and has not already
    /// been processed as a failure. IsGameEndDataSet is set right away so that repeat calls return
    /// at the third guard.
    /// </summary>
    void SetGameFail()                                                  //게임 실패시 HP가 사라지기 직전 수행되는 함수
    {
        if (IsGameEndState() == false) return;                          //게임 엔드 상태가 아니면 리턴
        if (IsGameClear == true) return;                                //클리어이면 리턴
        if (IsGameEndDataSet == true) return;                           //이미 GameFail처리가 된후의 문제 방지

        IsGameEndDataSet = true;

        SetIdleAllObject();                                                 //실행하고 있는 스킬 중지 
        SupporterAction supa = null;
        // Each supporter and pet is told to disappear. Every entry in both lists must carry a
        // SupporterAction component.
        for (int i = 0; i < SupportList.Count; ++i)
        {
            supa = SupportList[i].GetComponent<SupporterAction>();
            supa.SetSupporterDisappear();
        }

        for (int i = 0; i < PetList.Count; ++i)
        {
            supa = PetList[i].GetComponent<SupporterAction>();
            supa.SetSupporterDisappear();
        }

        pMobPatternManager.PauseMonsterPattern(true);                       //몬스터 일시정지

        // Plays the failure effect at half speed. CorutineGameContinue waits 1.8 s of scaled time,
        // about 3.6 real seconds at this rate, and then resets the scale to 1.
        Time.timeScale = 0.5f;

        SetGrayScreen(true);

        // The continue or fail decision is made after the delay inside this coroutine.
        StartCoroutine(CorutineGameContinue());
    }

    IEnumerator CorutineGameContinue()                                  //게임 컨티뉴 체크
    {
        yield return new WaitForSeconds(1.8f);                          //게임 실패 연출에 따른 시간 기다림

        Time.timeScale = 1;

        // 캐쉬 10 미만보유면 스킵
        if (ManagerCS.instance.NowCash < 10)
        {
            // This check comes before the mode checks, so a player with fewer than 10 cash fails
            // directly in every mode, stage included.
            SendGameFail();
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.STAGE_GAME_TYPE)
        {
            //Player HP가 빨갛게 되었을때 한번만 나오게
            if (ManagerCS.instance.IsGameContinue == false)
            {
                // Opens the continue window and shows the player's current cash. This branch runs
                // at most once per battle, because ManagerCS.instance.IsGameContinue is set below
                // and a second failure then goes to SendGameFail.
                ContinueUI.SetActive(true);                             //컨티뉴 UI 출력
                ContinueUI.transform.FindChild("dia").GetComponent<UILabel>().text = ManagerCS.instance.NowCash.ToString();
                SetLimitCount();                                        //한정 횟수
                // UpdateGameContinue counts this value down.
                continue_Start_Time = 10.0f;                            //10초 게임 컨티뉴 카운트 시작
                // While this flag is set, UpdateGameContinue shows 9 and does not count down until
                // just over one second has passed since GameContinueWaitStartTime.
                IsGameContinueWait = true;                              //부활 버튼 누르면 1초 동안 기다리는 것.
                GameContinueWaitStartTime = Time.time;

                //진동 체크
                if (PlayerPrefs.GetString("GameVibration", "True").Equals("True"))
                {
                    // Vibrates only when the "GameVibration" preference is "True". The preference
                    // defaults to "True" when it has never been saved.
                    Handheld.Vibrate();
                }

                // This is the ManagerCS flag that limits continues per battle. It is separate from
                // BattleManager's own IsGameContinue, which UpdateGameContinue checks.
                ManagerCS.instance.IsGameContinue = true;               //이때까지 한번도 컨티뉴 안함을 확인 
            }
            else
            {
                SendGameFail();
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE                  || 
                 ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE               ||
                 ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE                    ||
                 ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE                  ||
                 ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE         ||
                 ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE    ||
                 ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE ||
                 ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)          //타워러쉬, 레이드, 게릴라 도전에는 게임 재시작 안함
        {
            // These modes never offer a continue. A mode missing from both lists, with at least 10
            // cash, reaches no branch and sends nothing here.
            SendGameFail();
        }
    }

    /// <summary>
    /// Shows the daily limit for the continue request as "cur/max" through the localization entry
    /// "mainlobby" 638. The limit label is hidden when no limit info exists for that packet type.
    /// </summary>
    void SetLimitCount()
    {
        ServerCommon.ProtocolDailyActiveLimitContext limitdata = ManagerCS.instance.GetActiveLimitInfo(ServerCommon.PacketType.ContinueAdventureCombatRequestParameter);

        if (limitdata != null)
        {
            ContinueUI.transform.FindChild("continue/limit").gameObject.SetActive(true);

            ContinueUI.transform.FindChild("continue/limit").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 638, limitdata.cur, limitdata.max);
        }
        else
        {
            ContinueUI.transform.FindChild("continue/limit").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ticks the continue countdown using Time.deltaTime, and acts only in stage mode while the
    /// window is shown.
    /// </summary>
    void UpdateGameContinue()                                           //게임 실패후 부활창
    {
        if (IsGameEndState() == false) return;
        // Uses BattleManager's own IsGameContinue flag. SelectRebornBtn clears it, which stops the
        // countdown once a continue is requested.
        if (IsGameContinue == false) return;                            //부활을 체크할수 없으면 Failts로 날라감
        if (ManagerCS.instance.GameType != GAME_TYPE.STAGE_GAME_TYPE)
        {
            //스테이지 이외는 실행되지 않는다.
            return;
        }

        if (ContinueUI.activeSelf == false)
        {   //컨티뉴 UI 출력 상태가 아니면 카운트 정지
            return;
        }

        // The countdown label is looked up by child name "count" on every call.
        UILabel bSprite = ContinueUI.transform.FindChild("count").GetComponent<UILabel>();

        if (IsGameContinueWait == true)
        {
            bSprite.text = string.Format("{0}", 9);
            // Holds the display at 9 until more than 1.0 s of Time.time has passed, then releases
            // the countdown on the next call.
            if (Time.time - GameContinueWaitStartTime > 1.0f)
            {
                IsGameContinueWait = false;
            }
            return;
        }

        // The integer part is compared before and after the decrement to play a tick once per
        // whole second. For example, 10.0 − 0.016 = 9.984 moves the integer part from 10 to 9,
        // which plays sound 2033 and shows 9.
        int oldInt = (int)continue_Start_Time;
        continue_Start_Time -= Time.deltaTime;
        int cur = (int)continue_Start_Time;
        if (cur != oldInt)
        {
            SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE, 0);
        }
        bSprite.text = string.Format("{0}", cur);

        // The (int) cast reaches 0 as soon as the value drops below 1.0. The window therefore
        // closes and the fail is sent about 9 seconds after counting starts, not 10.
        if (cur <= 0)
        {
            ContinueUI.SetActive(false);                                //컨티뉴 UI 출력
            SendGameFail();
        }
    }

    /// <summary>
    /// Acts only while the continue window is active in the hierarchy. It sends the selected stage
    /// index, and ContinueAdventureCombatDlg handles the response. The window is not hidden here.
    /// </summary>
    public void SelectRebornBtn()                                       //부활 버튼 선택시
    {
        if (ContinueUI.activeInHierarchy == true)
        {
            List<object> SendBuffer = new List<object>();               //보낼 Protocol 및 정보 Add
            SendBuffer.Add(ManagerCS.instance.SelectStageIdx);

            NetworkCS.instance.Connect(ServerCommon.PacketType.ContinueAdventureCombatRequestParameter, SendBuffer, ContinueAdventureCombatDlg, false);
            // Stops UpdateGameContinue from counting down and timing out while the continue
            // request is pending.
            IsGameContinue = false;
        }
    }

    /// <summary>
    /// Hides the window and sends the loss at once, without checking whether the window was open.
    /// </summary>
    public void SelectDieBtn()                                          //실패 버튼 선택시
    {
        ContinueUI.SetActive(false);
        SendGameFail();
    }

    /// <summary>
    /// Sends the loss packet for the current mode. In tutorials it first cleans up: AutoCombat
    /// resets the tutorial to None and removes the story clone and guide arrow, while ScenarioMode
    /// also destroys the story but leaves the tutorial state unchanged.
    /// </summary>
    void SendGameFail()                                                 //어떤 경우이건 마지막은 항상 이 함수를 거친다.
    {
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.AutoCombat)      //전투 튜토리얼 전투 진행중 실패시
        {
            TutorialManager.instance.CurrentTutorial = ServerCommon.Tutorials.TutorialID.None;              //실패하면 다음 튜토리얼로 넘어가도록 튜토리얼 상태 초기화

            StoryBoard.instance.DestroyCloneObject();
            StoryBoard.instance.HideGuideArrow();
        }
        else if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.ScenarioMode)
        {
            StoryBoard.instance.DestroyCloneObject();
            StoryBoard.instance.HideGuideArrow();
            StoryBoard.instance.DestroyStory();
        }
        // Called before the gold amount is read into the buffer, the same order as on a clear.
        GetGainGold();                                                  //게임 오버시 게인 골드 체크
        IsGainGoldEnd = true;

        List<object> SendBuffer = new List<object>();
        if (ManagerCS.instance.GameType == GAME_TYPE.STAGE_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
        {
            // Monster waves are torn down before the loss packet is built, for these five dungeon
            // modes only.
            pMobPatternManager.DestroyMonsterPattern();                 //웨이브를 초기화 해줌.
            //현재 스테이지 종료처리
            SendBuffer.Add(ManagerCS.instance.clrcode);
            SendBuffer.Add(ManagerCS.instance.dticket);
            // The win flag is false here. The positional layout is otherwise the same as in
            // CorutineGameClear.
            SendBuffer.Add(false);
            SendBuffer.Add((int)ManagerCS.instance.clrtimesecs);

            if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
            {
                // Unlike the clear path, there is no grouping by position. Each kill gets its own
                // entry, and cnt runs 1, 2, 3… in list order, so three kills send counts 1, 2, 3
                // whatever their positions.
                List<ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc> monlist = new List<ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc>();
                for (int i = 0; i < ManagerCS.instance.DieMonster_List.Count; i++)
                {
                    ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc mondata = new ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc();

                    mondata.posindex = ManagerCS.instance.DieMonster_List[i].PositionIndex;
                    mondata.stageno = ManagerCS.instance.DieMonster_List[i].StageNo;
                    mondata.cnt = i + 1; //서버에서 사용하지 않아서 이렇게 넣어야 하는지모르겠지만 일단 패킷 오류가 나서 이렇게 해놓음

                    monlist.Add(mondata);
                }
                SendBuffer.Add(monlist);
            }
            else
            {
                List<ServerCommon.EndDungeonRequestParameter.DefeatMonsterID> monlist = new List<ServerCommon.EndDungeonRequestParameter.DefeatMonsterID>();
                for (int i = 0; i < ManagerCS.instance.DieMonster_List.Count; i++)
                {
                    ServerCommon.EndDungeonRequestParameter.DefeatMonsterID mondata = new ServerCommon.EndDungeonRequestParameter.DefeatMonsterID();

                    mondata.posindex = ManagerCS.instance.DieMonster_List[i].PositionIndex;
                    mondata.stageno = ManagerCS.instance.DieMonster_List[i].StageNo;

                    monlist.Add(mondata);
                }
                SendBuffer.Add(monlist);
            }
            
            //상자
            List<ServerCommon.GainTreasureBoxID> boxList = new List<ServerCommon.GainTreasureBoxID>();
            for (int i = 0; i < ManagerCS.instance.GainBox_List.Count; ++i)
            {
                ServerCommon.GainTreasureBoxID boxData = new ServerCommon.GainTreasureBoxID();
                boxData.posidx = ManagerCS.instance.GainBox_List[i].PositionIndex;
                boxData.stgno = ManagerCS.instance.GainBox_List[i].StageNo;

                boxList.Add(boxData);
            }
            SendBuffer.Add(boxList);

            SendBuffer.Add(ManagerCS.instance.DieGoblin);

            int gain = (int)ManagerCS.instance.GainGold;
            SendBuffer.Add(gain);

            // Each mode's extras are added just before its send. Stage mode matches none of the
            // named branches and uses EndDungeonRequestParameter in the final else.
            if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
            {
                SendBuffer.Add(ManagerCS.instance.EvtIdx);

                NetworkCS.instance.Connect(ServerCommon.PacketType.EndAlwaysEventDungeonRequestParameter, SendBuffer, EndDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
            {
                SendBuffer.Add(ManagerCS.instance.GetDimensionArea(false));     //boss season
                SendBuffer.Add(ManagerCS.instance.SelectVortexlIdx);            //boss season
                SendBuffer.Add(string.Empty);                                   //boss data

                NetworkCS.instance.Connect(ServerCommon.PacketType.VortexDungeon_EndGameRequestParameter, SendBuffer, EndDimensionDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.AwakeningDungeon_EndRequestParameter, SendBuffer, EndAwakenSpecialDungeonDlg, false);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.SuperAwakeningDungeon_EndRequestParameter, SendBuffer, EndSuperAwakenSpecialDungeonDlg, false);
            }
            else
            {
                NetworkCS.instance.Connect(ServerCommon.PacketType.EndDungeonRequestParameter, SendBuffer, EndDungeonDlg, false);
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            // During the tower rush tutorial, no end packet is sent. Control goes back to
            // TutorialManager, and the return also skips the BGM stop at the end.
            if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.TowerRush)
            {
                TutorialManager.instance.bHold = false;
                TutorialManager.instance.CheckBattleTutorial(this);
                return;
            }

            if (ManagerCS.instance.TowerRushEndData == null)
            {
                Debug.LogError("TowerRushEndData null ERROR!!!");
            }

            // Fills the same fields as the clear path, with bWin false.
            ManagerCS.instance.TowerRushEndData.bWin = false;
            ManagerCS.instance.TowerRushEndData.playingtimesecs = (int)ManagerCS.instance.clrtimesecs;
            ManagerCS.instance.TowerRushEndData.remaintimesecs = (int)remain_time.TotalSeconds;
            SendBuffer.Add(ManagerCS.instance.TowerRushEndData);

            NetworkCS.instance.Connect(ServerCommon.PacketType.EndTowerRushCombatV2RequestParameter, SendBuffer, EndTowerDungeonDlg, false);
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            // The wave reset, the final combo scoring and its animation all run before the record
            // below is copied from DefenseRecord.
            pMobPatternManager.DestroyMonsterPattern();                 //웨이브를 초기화 해줌.
            CalcComboScore();                                           //마지막 콤보 점수 환산하여 집계
            AniDefenseScore();                                          //마지막 콤보 점수 연출하기

            //수비전 종료 처리
            SendBuffer.Add(new ServerCommon.DefenseWorld.DefensePlayScoreRecord()
            {
                phase = ManagerCS.instance.DefenseRecord.phase,
                round = ManagerCS.instance.DefenseRecord.round,
                deftime = (int)ManagerCS.instance.clrtimesecs,
                combo = ManagerCS.instance.DefenseRecord.combo,
                scores = ManagerCS.instance.DefenseRecord.scores,
            });

            // The defense start info is the second entry, after the score record.
            SendBuffer.Add(ManagerCS.instance.DefenseCombatData.startInfo);
            NetworkCS.instance.Connect(ServerCommon.PacketType.EndDefenseCombatRequestParameter, SendBuffer, EndDefenseDlg, false);
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            // Only the loss path sets bBoss, copying whether the devil boss mode is active. The
            // clear path leaves it unchanged.
            if (IsDevilMonsterBossMode() == true)
            {
                ManagerCS.instance.GuildTowerRushEndData.bBoss = true;
            }
            else
            {
                ManagerCS.instance.GuildTowerRushEndData.bBoss = false;
            }
            ManagerCS.instance.GuildTowerRushEndData.bWin = false;
            SendBuffer.Add(ManagerCS.instance.GuildTowerRushEndData);

            NetworkCS.instance.Connect(ServerCommon.PacketType.EndGuildRaidCombatRequestParameter, SendBuffer, EndGuildTowerDungeonDlg, false);
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            // Same layout as the twist dungeon clear, with false as the win flag.
            SendBuffer.Add(false);
            SendBuffer.Add(ManagerCS.instance.clrcode);
            SendBuffer.Add((int)ManagerCS.instance.clrtimesecs);
            SendBuffer.Add(ManagerCS.instance.TwistSlayMob_List);
            NetworkCS.instance.Connect(ServerCommon.PacketType.TwistDungeon_EndRequestParameter, SendBuffer, EndTwistDungeonDlg, false);
        }

        // Reached by every mode except the tower rush tutorial, which returns earlier.
        SoundBGM.instance.Stop();
    }

    public bool IsGameEndState()                                        //게임 오버 상태 체크
    {
        return IsGameEnd;
    }

    public bool IsGameClearState()                                      //게임 클리어 상태 체크
    {
        return IsGameClear;
    }

    /// <summary>
    /// Returns bDevilGateSelectDoor, the same flag that selects the 1.5 s guild tower clear delay.
    /// </summary>
    public bool IsDoorOpenState()
    {
        return bDevilGateSelectDoor;
    }

    /// <summary>
    /// Starts the one-second shared skill cooldown that TotalCoolTimeCheck drains. The gauges empty
    /// steadily: at 0.25 s they show 0.75.
    /// </summary>
    public void SetTotalCoolTime()
    {
        IsTotalCoolTime = true;
        TotalCoolStartTime = Time.time;
        IsMoWaitCoolTime = false;
    }

    /// <summary>
    /// Starts the same one-second cooldown, but TotalCoolTimeCheck holds the gauges full for the
    /// whole second and then clears them at once.
    /// </summary>
    public void SetMoWaitCoolTime()
    {
        IsTotalCoolTime = true;
        TotalCoolStartTime = Time.time;
        IsMoWaitCoolTime = true;
    }

    /// <summary>
    /// Slot 0 is the leader and slot i+1 is SupportList[i]. The sprite and text arrays therefore
    /// need at least SupportList.Count + 1 entries. A slot shows full when not cooling down,
    /// otherwise the stored time scale.
    /// </summary>
    void PrimarySkillBackImageUpdate()
    {
        LeaderAction leader = null;
        SupporterAction supporter = null;
        if (ManagerCS.instance.LeaderObject != null)
        {
            leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        }

        if (leader != null)
        {
            if (!leader.GetSkillCoolTime())
            {
                Primary1TimeSprite[0].fillAmount = 1.0f;
            }
            else
            {
                // LeaderPrimaryTimeScale is written by PrimaryCoollTimeCheck through its out
                // parameter.
                Primary1TimeSprite[0].fillAmount = LeaderPrimaryTimeScale;
            }

            SkillTimerText[0].gameObject.SetActive(false);
        }

        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (SupportList[i] == null) continue;
            supporter = SupportList[i].GetComponent<SupporterAction>();

            SkillTimerText[i + 1].gameObject.SetActive(false);
            if (!supporter.GetSuppoterSkillCoolTime())
            {
                Primary1TimeSprite[i + 1].fillAmount = 1.0f;
            }
            else
            {
                Primary1TimeSprite[i + 1].fillAmount = SupporterPrimaryTimeScale[i];
            }
        }

        // In this mode the raid skill timer texts start at index 3, after the leader and two
        // supporter slots, and there are RaidSkillCnt of them.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            for (int i = 0; i < RaidSkillCnt; ++i)
            {
                SkillTimerText[3 + i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the second primary skill's BP scale on the Primary2 sprites. A scale of 1.0 or more
    /// shows as empty (0); anything lower is shown as is, so 0.4 shows 0.4.
    /// </summary>
    void PrimarySkill1BackImageUpdate()
    {
        LeaderAction leader = null;
        SupporterAction supporter = null;
        if (ManagerCS.instance.LeaderObject != null)
        {
            leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        }
        if (leader != null)
        {
            if (leader.pLeaderData.PrimarySkillData2.GetBPScale() >= 1.0f)
            {
                Primary2TimeSprite[0].fillAmount = 0.0f;
            }
            else
            {
                float geshi = leader.pLeaderData.PrimarySkillData2.GetBPScale();
                Primary2TimeSprite[0].fillAmount = geshi;
            }
            SkillTimerText[0].gameObject.SetActive(false);
        }

        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (SupportList[i] == null) continue;
            supporter = SupportList[i].GetComponent<SupporterAction>();

            if (supporter.pSupporterData.PrimarySkillData2.GetBPScale() >= 1.0f)
            {
                Primary2TimeSprite[i + 1].fillAmount = 0.0f;
            }
            else
            {
                float geshi = supporter.pSupporterData.PrimarySkillData2.GetBPScale();
                Primary2TimeSprite[i + 1].fillAmount = geshi;
            }
        }
    }

    /// <summary>
    /// Uses the same BP scale rule as PrimarySkill1BackImageUpdate, but writes to the Primary1
    /// sprites. It returns without changing anything while auto mode is on.
    /// </summary>
    void PrimarySkill2BackImageUpdate()
    {
        if (IsAutoMode())
        {
            //주동의 경우 자동 상태면 카운팅되지 않게..
            return;
        }

        LeaderAction leader = null;
        SupporterAction supporter = null;
        if (ManagerCS.instance.LeaderObject != null)
        {
            leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        }
        if (leader != null)
        {
            if (leader.pLeaderData.PrimarySkillData2.GetBPScale() >= 1.0f)
            {
                Primary1TimeSprite[0].fillAmount = 0.0f;
            }
            else
            {
                float geshi = leader.pLeaderData.PrimarySkillData2.GetBPScale();
                Primary1TimeSprite[0].fillAmount = geshi;
            }
            SkillTimerText[0].gameObject.SetActive(false);
        }

        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (SupportList[i] == null) continue;
            SkillTimerText[i + 1].gameObject.SetActive(false);
            supporter = SupportList[i].GetComponent<SupporterAction>();

            if (supporter.pSupporterData.PrimarySkillData2.GetBPScale() >= 1.0f)
            {
                Primary1TimeSprite[i + 1].fillAmount = 0.0f;
            }
            else
            {
                float geshi = supporter.pSupporterData.PrimarySkillData2.GetBPScale();
                Primary1TimeSprite[i + 1].fillAmount = geshi;
            }
        }
    }

    /// <summary>
    /// Drains the shared cooldown gauges over one second and returns whether the cooldown is still
    /// running. Once more than 1.0 s has passed, every gauge is set to 0 and both cooldown flags
    /// are cleared.
    /// </summary>
    bool TotalCoolTimeCheck()                                                       //토탈 쿨타임 경과 체크
    {
        if (IsTotalCoolTime)
        {
            float gapTime = Time.time - TotalCoolStartTime;
            // In the variant started by SetMoWaitCoolTime, the elapsed time is treated as 0 for
            // the first second, so the gauges stay at 1.0 until the cooldown ends.
            if (IsMoWaitCoolTime && gapTime <= 1.0f)
            {
                gapTime = 0;
            }

            if (gapTime > 1.0f)
            {
                SkillTimerImage[0].fillAmount = 0.0f;
                SkillPrimary2TimerImage[0].fillAmount = 0.0f;
                for (int i = 0; i < SupportList.Count; ++i)
                {
                    SkillTimerImage[i + 1].fillAmount = 0.0f;
                    SkillPrimary2TimerImage[i + 1].fillAmount = 0.0f;
                }

                IsTotalCoolTime = false;
                IsMoWaitCoolTime = false;
            }
            else
            {
                // Fill falls linearly with elapsed time: 0.3 s gives 0.7.
                SkillTimerImage[0].fillAmount = 1.0f - gapTime;
                SkillPrimary2TimerImage[0].fillAmount = 1.0f - gapTime;
                SkillPrimary2TimerImage[0].gameObject.SetActive(true);

                // Raid skill slots start at index 3 and drain together with the leader's.
                if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
                {
                    for (int i = 0; i < RaidSkillCnt; ++i)
                    {
                        SkillTimerImage[3 + i].fillAmount = 1.0f - gapTime;
                        SkillTimerText[3 + i].gameObject.SetActive(false);
                        SkillPrimary2TimerImage[3 + i].fillAmount = 1.0f - gapTime;
                    }
                }

                for (int i = 0; i < SupportList.Count; ++i)
                {
                    SkillTimerImage[i + 1].fillAmount = 1.0f - gapTime;
                    SkillPrimary2TimerImage[i + 1].fillAmount = 1.0f - gapTime;
                    SkillPrimary2TimerImage[i + 1].gameObject.SetActive(true);
                    SkillTimerText[i + 1].gameObject.SetActive(false);
                }
            }
        }

        return IsTotalCoolTime;
    }

    /// <summary>
    /// Advances the primary skill cooldowns. The leader's time scale goes into
    /// LeaderPrimaryTimeScale and each supporter's count and scale go into SupporterGenTime[i] and
    /// SupporterPrimaryTimeScale[i]. A true result restarts that slot's skill effect.
    /// </summary>
    private void PrimaryCoollTimeCheck()                                            //Primary 쿨타임 경과 체크
    {
        LeaderAction leader = null;
        SupporterAction supporter = null;

        bool bUpdate1 = false;

        if (ManagerCS.instance.LeaderObject != null)
        {
            leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            //LeaderPrimaryTimeNumber 넣을게 따로 있음, PrimaryTimeNumber에는 채워질지 안채워질지만 나옴.
            int retNum;
            // The leader's number output is read into a local and not used afterwards. Only the
            // scale and the returned flag matter here.
            bUpdate1 = leader.UpdatePrimarySkillCoolTimeNumber(TestMode, out retNum, out LeaderPrimaryTimeScale);
        }

        if (bUpdate1)
        {
            StartCoroutine(EffReStart(SkillEff1[0], 0));
        }

        for (int i = 0; i < SupportList.Count; ++i)
        {
            if (SupportList[i] == null) continue;
            supporter = SupportList[i].GetComponent<SupporterAction>();
            // Supporter i writes into index i of the timing arrays but uses effect slot i+1,
            // because slot 0 belongs to the leader.
            bool bUpdate = supporter.UpdatePrimarySkillCoolTimeNumber(TestMode, out SupporterGenTime[i], out SupporterPrimaryTimeScale[i]);

            if (bUpdate)
            {
                StartCoroutine(EffReStart(SkillEff1[i + 1], 0));
            }
        }
    }
}
