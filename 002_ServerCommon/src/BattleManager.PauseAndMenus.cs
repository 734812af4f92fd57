/*
 * Drives the battle HUD and menu actions of BattleManager. UpdateCoolTime runs the cooldown
 * checks, then picks which skill-button overlays to redraw: slot 0 is the leader and slot i + 1 is
 * supporter i, and the choice depends on auto mode and the awaken-skill swap flag. Pause and
 * continue stop and restart play by setting Time.timeScale to 0 and 1 and by stopping or replaying
 * the background music. Toggle buttons flip auto-move, auto-skill, joypad and goblin-targeting
 * state held on ManagerCS and push it to the units. A timer hands control from the leader to a
 * friend unit and back when FriendPlayTime runs out. Most result-screen buttons share a bGoLobby
 * guard, may play a stage-clear story first, and then hand off to SetGoLobby.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using ServerCommon;
using ServerCommon.Tutorials;
using ServerCommon.DataTables;

public partial class BattleManager : MonoBehaviour
{
    #region COOL_TIME_UPDATE_FUNCTION
    /// <summary>
    /// Refreshes the second primary skill's cooldown for the leader and each supporter. It lights
    /// the ready effect on their button slots and decides, in manual mode, whether the swap button
    /// is shown. The leader's remaining value goes into LeaderPrimary2TimeScale and supporter i's
    /// into SupporterPrimary2TimeScale[i]. SkillPrimary2CoolTimeImageUpdate later displays these
    /// values.
    /// </summary>
    void Primary2CoollTimeCheck()
    {
        // In the twist dungeon the whole check is skipped while the AnchorCD HUD group is hidden,
        // so no cooldown numbers or effects are updated then.
        if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            if (InGameUI.transform.FindChild("AnchorCD").gameObject.activeSelf == false)
            {
                return;
            }
        }

        LeaderAction Leaderaction = null;
        SupporterAction Supporteraction = null;
        bool bPrimary2CoolTimeActive = false;
        float LeaderPrimary2TimeScaleTmp;

        if (ManagerCS.instance.LeaderObject != null)
        {
            Leaderaction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            // The out parameter writes the leader's remaining time straight into the
            // LeaderPrimary2TimeScale field. The second out value is not used here.
            bPrimary2CoolTimeActive = Leaderaction.UpdatePrimary2SkillCoolTimeNumber(TestMode, out LeaderPrimary2TimeScale, out LeaderPrimary2TimeScaleTmp);

            // The leader branch only ever turns its ready effect on. Unlike the supporter loop
            // below, nothing here switches slot 0 back off. DeActiveAwakenPrimary2SkillBtnEff does
            // that from outside.
            if (Leaderaction.GetPrimary2SkillActivePossible() == true)
            {
                AwakenPrimary2SkillBtnEff[0].SetActive(true);

                if (IsAutoMode() == false)
                {
                    // The swap button is shown only while the devil gate is closed and no gate
                    // door has been spawned. In auto mode its state is left untouched.
                    if ( Leaderaction.GetAiModule().GetOpenDavilGate() == false && bInstantiateDevilGateDoor == false )
                    {
                        AwakenSkillSwapBtnObj.SetActive(true);
                    }
                    else
                    {
                        AwakenSkillSwapBtnObj.SetActive(false);
                    }
                }
            }
        }

        // SupporterPrimary2TimeScale and the button arrays must hold at least SupportList.Count
        // entries (plus one for the leader slot) for this indexing to stay in range. Null
        // supporters keep their previous slot state.
        for (int i = 0; i < SupportList.Count; i++)
        {
            if (SupportList[i] == null)
            {
                continue;
            }

            Supporteraction = SupportList[i].GetComponent<SupporterAction>();

            float SupporterPrimary2TimeScaleTmp;

            bPrimary2CoolTimeActive = Supporteraction.UpdatePrimary2SkillCoolTimeNumber(TestMode, out SupporterPrimary2TimeScale[i], out SupporterPrimary2TimeScaleTmp);

            if (Supporteraction.GetPrimary2SkillActivePossible() == true)
            {
                AwakenPrimary2SkillBtnEff[i + 1].SetActive(true);

                if (IsAutoMode() == false)
                {
                    // This reads the devil-gate state from Leaderaction, which is only set when
                    // LeaderObject is not null. With no leader, only the door spawn state is
                    // checked.
                    if ((Leaderaction == null || Leaderaction.GetAiModule().GetOpenDavilGate() == false) && bInstantiateDevilGateDoor == false)
                    {
                        AwakenSkillSwapBtnObj.SetActive(true);
                    }
                    else
                    {
                        AwakenSkillSwapBtnObj.SetActive(false);
                    }
                }
            }
            else
            {
                AwakenPrimary2SkillBtnEff[i + 1].SetActive(false);
            }
        }
    }
    #endregion

    #region COOLTIME_UPDATE_IMAGE

    #region LEADER_COOLTIME_IMAGE_UPDATE
    /// <summary>
    /// Draws the leader's first-skill cooldown overlay. A scale of 0 clears the overlay, and any
    /// other scale fills 1 minus it. For example, 0.25 gives a fill of 0.75. Both the leader's
    /// cooldown text and second-skill text are always hidden here.
    /// </summary>
    void LeaderPrimarySkillCoolImageUpdate(float _TimeScale)
    {
        if (_TimeScale == 0.0f)
        {
            SkillTimerImage[0].fillAmount = 0.0f;
            SkillTimerText[0].gameObject.SetActive(false);
        }
        else
        {
            SkillTimerImage[0].fillAmount = 1.0f - _TimeScale;
            SkillTimerText[0].gameObject.SetActive(false);
        }

        SkillPrimary2TimerText[0].gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Sets the second-skill overlay from BP rather than from time. The result is binary: a BP
    /// scale of 1 or more clears the overlay (fill 0), and anything lower, such as 0.6, covers the
    /// button fully (fill 1) with no partial fill.
    /// </summary>
    void Primary2SkillBPImageUpdate()
    {   
        LeaderAction Leaderaction = null;
        SupporterAction Supporteraction = null;

        if (ManagerCS.instance.LeaderObject != null)
        {
            Leaderaction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        }

        if (Leaderaction != null)
        {
            float BPScale = Leaderaction.pLeaderData.PrimarySkillData2.GetBPScale();
            if (BPScale >= 1f)
            {
                SkillPrimary2TimerImage[0].fillAmount = 0f;
            }
            else
            {
                SkillPrimary2TimerImage[0].fillAmount = 1f;
            }
        }

        for (int i = 0; i < SupportList.Count; i++)
        {
            if (SupportList[i] == null)
            {
                continue;
            }

            Supporteraction = SupportList[i].GetComponent<SupporterAction>();

            float BPScale = Supporteraction.pSupporterData.PrimarySkillData2.GetBPScale();
            if (BPScale >= 1f)
            {
                SkillPrimary2TimerImage[i + 1].fillAmount = 0f;
            }
            else
            {
                SkillPrimary2TimerImage[i + 1].fillAmount = 1f;
            }
        }
    }

    #endregion
    #region SUPPORTER_COOLTIME_IMAGE_UPDATE
    /// <summary>
    /// Supporter counterpart of LeaderPrimarySkillCoolImageUpdate for supporter i, which uses
    /// button slot i + 1. Unlike the leader version, it can show a countdown taken from
    /// SupporterGenTime.
    /// </summary>
    void SupporterSkillPrimaryCoolTimeImageUpdate(int i,float _TimeScale)
    {
        // A scale of 0 means ready: the overlay is cleared and the text hidden, whatever the game
        // type.
        if (_TimeScale == 0.0f)
        {
            SkillTimerImage[i + 1].fillAmount = 0.0f;

            SkillTimerText[i + 1].gameObject.SetActive(false);
        }
        else
        {
            SkillTimerImage[i + 1].fillAmount = 1.0f - _TimeScale;

            // In the MO dungeon the text object is left as it was in this branch, so only the fill
            // changes.
            if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
            {
                if ( ManagerCS.instance.bSwapAwakenSkill )
                {
                    SkillTimerText[i + 1].gameObject.SetActive(false);
                }
                else
                {
                    // SupporterGenTime[i] is shown only while positive. At 0 or below the text is
                    // emptied as well as hidden, so no stale number remains if it is shown again.
                    if (SupporterGenTime[i] > 0)
                    {
                        SkillTimerText[i + 1].gameObject.SetActive(true);
                        SkillTimerText[i + 1].text = SupporterGenTime[i].ToString();
                    }
                    else
                    {
                        SkillTimerText[i + 1].text = string.Empty;
                        SkillTimerText[i + 1].gameObject.SetActive(false);
                    }
                }
            }
        }
        SkillPrimary2TimerText[i + 1].gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the raw remaining second-skill values written by Primary2CoollTimeCheck as text, for
    /// example 3.5 shows "3.5". Values at or below 0 hide the label, and the first-skill label is
    /// hidden in every occupied slot.
    /// </summary>
    void SkillPrimary2CoolTimeImageUpdate()
    {
        LeaderAction Leaderaction = null;

        if (ManagerCS.instance.LeaderObject != null)
        {
            Leaderaction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        }

        if (Leaderaction != null)
        {
            SkillTimerText[0].gameObject.SetActive(false);

            if (LeaderPrimary2TimeScale <= 0)
            {
                SkillPrimary2TimerText[0].gameObject.SetActive(false);
            }
            else
            {
                SkillPrimary2TimerText[0].gameObject.SetActive(true);
                SkillPrimary2TimerText[0].text = LeaderPrimary2TimeScale.ToString();
            }
        }

        for (int i = 0; i < SupportList.Count; i++)
        {
            if (SupportList[i] == null)
            {
                continue;
            }

            SkillTimerText[i + 1].gameObject.SetActive(false);
            if (SupporterPrimary2TimeScale[i] <= 0)
            {
                SkillPrimary2TimerText[i + 1].gameObject.SetActive(false);
            }
            else
            {
                SkillPrimary2TimerText[i + 1].gameObject.SetActive(true);
                SkillPrimary2TimerText[i + 1].text = SupporterPrimary2TimeScale[i].ToString();
            }
        }
    }
    #endregion

    /// <summary>
    /// Runs the three cooldown checks first, so the timescale fields are current before any image
    /// is drawn. It then draws one of three overlay sets: auto mode and manual mode both use the
    /// first-skill images, while the swap mode uses the BP-based second-skill images. A true result
    /// from TotalCoolTimeCheck stops the drawing for this call.
    /// </summary>
    void UpdateCoolTime()
    {
        TotalCoolTimeCheck();
        PrimaryCoollTimeCheck();
        Primary2CoollTimeCheck();

        // Auto mode takes priority over the swap flag, so while auto mode is on the first-skill
        // overlays are drawn even if bSwapAwakenSkill is set.
        if (IsAutoMode() == true)
        {
            PrimarySkill1BackImageUpdate();

            if (TotalCoolTimeCheck())
            {
                return;
            }

            LeaderPrimarySkillCoolImageUpdate(LeaderPrimaryTimeScale);

            for (int i = 0; i < SupportList.Count; i++)
            {
                SupporterSkillPrimaryCoolTimeImageUpdate(i, SupporterPrimaryTimeScale[i]);
            }

            if (TotalCoolTimeCheck())
            {
                return;
            }
        }
        else if (ManagerCS.instance.bSwapAwakenSkill == true)
        {
            if (TotalCoolTimeCheck())
            {
                return;
            }

            Primary2SkillBPImageUpdate();

            PrimarySkill2BackImageUpdate();
        }
        else
        {
            PrimarySkill1BackImageUpdate();

            if (TotalCoolTimeCheck())
            {
                return;
            }

            LeaderPrimarySkillCoolImageUpdate(LeaderPrimaryTimeScale);

            for (int i = 0; i < SupportList.Count; i++)
            {
                SupporterSkillPrimaryCoolTimeImageUpdate(i, SupporterPrimaryTimeScale[i]);
            }
        }
    }

    /// <summary>
    /// The next three helpers reset one button slot each. CurBtnNum uses the same slot numbering as
    /// above: 0 for the leader and i + 1 for supporter i.
    /// </summary>
    public void ResetPrimarySkillFillAmount(int CurBtnNum)
    {
        Primary1TimeSprite[CurBtnNum].fillAmount = 0.0f;
    }

    public void ResetPrimarySkill2FillAmount(int CurBtnNum)
    {
        Primary2TimeSprite[CurBtnNum].fillAmount = 0.0f;
    }

    public void DeActiveAwakenPrimary2SkillBtnEff(int CurBtnNum)
    {
        AwakenPrimary2SkillBtnEff[CurBtnNum].SetActive(false);
    }
    #endregion

    /// <summary>
    /// Hides obj and shows it again after time seconds, which restarts any effect that plays on
    /// enable. WaitForSeconds counts scaled time, so while the game is paused with timeScale 0 the
    /// object stays hidden.
    /// </summary>
    IEnumerator EffReStart(GameObject obj, float time)
    {
        obj.SetActive(false);
        yield return new WaitForSeconds(time);
        obj.SetActive(true);
    }

    /// <summary>
    /// Pause button handler. The guards run in order and each can end the call before the game is
    /// frozen. If an error popup from the play-record object is open, the press confirms that popup
    /// instead of pausing. Only when every guard passes are the pause UI shown, the music stopped
    /// and Time.timeScale set to 0.
    /// </summary>
    public void SetPause()
    {       
        GameObject RECObj = ManagerCS.instance.GetPlayRECObj();

        if (RECObj != null)
        {
            PlayRECFunction rec = RECObj.GetComponent<PlayRECFunction>();
            if (rec != null)
            {
                if (rec.ErrorPopup != null)
                {
                    rec.OkBtn();
                    return;
                }
            }
        }

        // The MO dungeon is never paused. The button instead starts an in-game refresh and replays
        // the current BGM.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            StartCoroutine(MakeSendRefreshInGame());
            SoundBGM.instance.Play(ManagerCS.instance.PlayBgmNumber);
            return;
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            // Guild tower and twist dungeon skip the ready, end and next-scene checks. They refuse
            // to pause only while a devil-gate door is selected and open.
            if (bDevilGateSelectDoor == true)
            {
                if (bDevilGateDoorOpen == true)
                {
                    return;
                }
            }
        }
        else
        {
            if (IsGameReady == true)
            {
                return;
            }

            if (IsGameEndState() == true)
            {
                return;
            }

            if (IsNextSceneStart == true)
            {
                return;
            }

            if (StartEffectObject != null)
            {
                if (StartEffectObject.activeInHierarchy)
                {
                    return;
                }
            }
        }


        // During any tutorial the leader shows a localized talk balloon for 3 seconds instead of
        // pausing. This check applies to every game type that reaches it.
        if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
        {
            LeaderList[0].GetComponent<LeaderAction>().SetTalkBallon(SSLocalization.Format("InScenario", 5), 3.0f);
            return;
        }

        GamePauseUI.SetActive(true);

        SoundBGM.instance.Stop();

        Time.timeScale = 0.0f;    

    }

    /// <summary>
    /// Resumes from pause. Nothing happens while the config panel or any popup is open, so closing
    /// those comes first. BGM is restarted only outside TestMode, and Time.timeScale is restored to
    /// 1.
    /// </summary>
    public void SelectContinueBtn()
    {
        if (GamePauseUI.transform.parent.FindChild("New_GameConfig").gameObject.activeSelf)
        {
            return;
        }

        if (PopupManager.CurrentPops.Count > 0)
        {
            return;
        }

        GamePauseUI.SetActive(false);

        if (TestMode == false)
        {
            SoundBGM.instance.Play(ManagerCS.instance.PlayBgmNumber);
        }

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// The config panel is a sibling of the pause UI under the same parent. SelectContinueBtn
    /// checks the same child to block resuming while it is open.
    /// </summary>
    public void SelectGameConfigBtn()
    {
        GamePauseUI.transform.parent.FindChild("New_GameConfig").gameObject.SetActive(true);
    }

    public void SelectConfigCloseBtn()
    {
        GamePauseUI.transform.parent.FindChild("New_GameConfig").gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips goblin targeting. The leader, every supporter and every pet are given the new flag,
    /// and their current enemy is cleared so each one picks a new target under the new rule. Like
    /// the cooldown loops, this skips null SupportList entries.
    /// </summary>
    public void SetGoblinButton()
    {
        bGoblinTarget = !bGoblinTarget;

        // The new value is read once and reused for every unit, so all of them and ManagerCS end
        // up with the same flag.
        bool Ogobline = bGoblinTarget;

        ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().GetAiModule().SetGoblinTarget(Ogobline);
        ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().GetAiModule().EnemyObject = null;

        for (int i = 0; i < SupportList.Count; i++)
        {
            if (SupportList[i] == null)
            {
                continue;
            }
            SupportList[i].GetComponent<SupporterAction>().SetGoblinTarget(Ogobline);
            SupportList[i].GetComponent<SupporterAction>().EnemyObject = null;
        }

        for (int i = 0; i < PetList.Count; i++)
        {
            PetList[i].GetComponent<SupporterAction>().SetGoblinTarget(Ogobline);
            PetList[i].GetComponent<SupporterAction>().EnemyObject = null;
        }

        // Mirrors the toggle into ManagerCS. SetFriendToLeader reapplies the same field value,
        // bGoblinTarget, after a leader swap.
        ManagerCS.instance.IsAutoGoblinMode = Ogobline;
    }
    
    #region SETTER_BUTTON

    /// <summary>
    /// Toggles auto-move. Turning auto-move off also turns auto-skill off and unticks its toggle,
    /// so auto-skill never stays on without auto-move. Turning it on leaves auto-skill as it was.
    /// Both modes are saved on every press, and then the leader's AI, the camera and the button
    /// layout are refreshed.
    /// </summary>
    public void SetAIButton()
    {
        if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
        {
            return;
        }

        if (ManagerCS.instance.IsAutoMoveMode == true)
        {
            ManagerCS.instance.IsAutoMoveMode = false;
            ManagerCS.instance.RemoveAutoCombatList(ManagerCS.instance.GameType);
            SuperAwakenPrimary2SkillAllOff();
            if (ManagerCS.instance.IsAutoSkillMode == true)
            {
                ManagerCS.instance.IsAutoSkillMode = false;
                ManagerCS.instance.RemoveAutoSkillList(ManagerCS.instance.GameType);

                if (InGameUI.transform.FindChild("AnchorCD/autoskillbtn") != null)
                {
                    InGameUI.transform.FindChild("AnchorCD/autoskillbtn").GetComponent<UIToggle>().value = false;
                }
            }
        }
        else
        {
            ManagerCS.instance.IsAutoMoveMode = true;
            ManagerCS.instance.AddAutoCombatList(ManagerCS.instance.GameType);
        }

        ManagerCS.instance.SaveAutoMoveMode();
        ManagerCS.instance.SaveAutoSkillMode();

        var leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        leader.SetAiMode();

        SetCameraPosition();

        SetUIButtonPosition(ManagerCS.instance.IsAutoMoveMode, ManagerCS.instance.IsJoypadMode);
    }

    /// <summary>
    /// Toggles auto-skill. Turning it on also forces auto-move on and ticks that toggle, which
    /// keeps the rule that auto-skill implies auto-move. Turning auto-skill off leaves auto-move
    /// unchanged.
    /// </summary>
    public void SetAISkillButton()
    {
        // In the basic-play tutorial the pressed toggle is disabled and the press is ignored up to
        // story step 19, then re-enabled from step 20. If no UIButton is current, the early return
        // is skipped and the toggle still flips.
        if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
        {
            if (StoryBoard.instance.storyIdx <= 19)
            {
                if (UIButton.current != null)
                {
                    UIButton.current.GetComponent<UIToggle>().enabled = false;
                    return;
                }
            }
            else if (UIButton.current != null)
            {
                UIButton.current.GetComponent<UIToggle>().enabled = true;
            }
        }

        if (ManagerCS.instance.IsAutoSkillMode == true)
        {
            ManagerCS.instance.IsAutoSkillMode = false;
            ManagerCS.instance.RemoveAutoSkillList(ManagerCS.instance.GameType);
        }
        else
        {
            ManagerCS.instance.IsAutoSkillMode = true;
            ManagerCS.instance.AddAutoSkillList(ManagerCS.instance.GameType);



            if (ManagerCS.instance.IsAutoMoveMode == false)
            {
                ManagerCS.instance.IsAutoMoveMode = true;
                ManagerCS.instance.AddAutoCombatList(ManagerCS.instance.GameType);

                if (InGameUI.transform.FindChild("AnchorCD/autobtn") != null)
                {
                    InGameUI.transform.FindChild("AnchorCD/autobtn").GetComponent<UIToggle>().value = true;
                }       
            }
        }

        ManagerCS.instance.SaveAutoMoveMode();
        ManagerCS.instance.SaveAutoSkillMode();

        var leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        leader.SetAiMode();

        SetCameraPosition();

        SetUIButtonPosition(ManagerCS.instance.IsAutoMoveMode, ManagerCS.instance.IsJoypadMode);
    }

    /// <summary>
    /// Switches between joypad and touch movement. It is ignored while the game is still getting
    /// ready or has ended. The leader's touch-move state is reset after the switch.
    /// </summary>
    public void SetTouchButton()
    {
        if (IsGameReady == true)
        {
            return;
        }

        if (IsGameEndState() == true)
        {
            return;
        }

        ManagerCS.instance.IsJoypadMode = ManagerCS.instance.IsJoypadMode ? false : true;

        if (ManagerCS.instance.IsJoypadMode)
        {
            pJoyPad.SetJoyPad(true);
        }
        else
        {
            pJoyPad.SetJoyPad(false);

        }

        SetUIButtonPosition(ManagerCS.instance.IsAutoMoveMode, ManagerCS.instance.IsJoypadMode);

        var leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        leader.ResetTouchMove();
    }

    /// <summary>
    /// Starts the friend recall. Unless a guard returns early, this shows the friend timer at the
    /// full FriendPlayTime and zeroes the elapsed counter. It then sets RecallType to FRIEND_TYPE,
    /// which UpdateFriendTime needs before it counts, starts the leader-to-friend swap and attaches
    /// a call effect to the leader.
    /// </summary>
    public void SetChangeLeaderButton()
    {
        if (TutorialManager.instance.CurrentTutorial == TutorialID.AutoCombat)
        {
            int TutoTime = StoryBoard.instance.storyIdx;

            // In the auto-combat tutorial the button does nothing before story step 6.
            if (TutoTime < 6)
            {
                return;
            }
        }

        if (IsGameReady == true)
        {
            return;
        }

        if (IsGameEndState() == true)
        {
            return;
        }

        // The recall proceeds only when RecallType is no greater than FRIEND_TYPE in the enum's
        // order.
        if (ManagerCS.instance.RecallType > HERO_RECALL_TYPE.FRIEND_TYPE)
        {
            return;
        }

        if (ManagerCS.instance.LFData[(int)LEADER_FRIEND_POS.LEADER_POS].CurrentHP <= 0)
        {
            // A defeated leader (HP 0 or below) cannot call the friend.
            return;
        }

        SetUIFriendButton();
        FriendButtonObject.transform.FindChild("timer").GetComponent<UISprite>().enabled = true;
        FriendTimerText.enabled = true;

        FriendTimerText.text = ManagerCS.instance.FriendPlayTime.ToString();

        ManagerCS.instance.FriendStartTime = 0.0f;
        ManagerCS.instance.RecallType = HERO_RECALL_TYPE.FRIEND_TYPE;

        StartCoroutine(SetLeaderToFriend());

        GameObject tmp = ManagerCS.instance.LoadInGameResource("Re_Effect/specail_skills/e_friend_effect") as GameObject;
        Vector3 pos = tmp.transform.position;
        Quaternion rot = tmp.transform.rotation;
        // The effect is placed at the leader's position plus the prefab's own position offset,
        // with the prefab's rotation. It is then parented to the leader so it follows that unit.
        GameObject tmpInst = Instantiate(tmp, (LeaderList[0].transform.position + pos), rot) as GameObject;
        tmpInst.transform.parent = LeaderList[0].transform;
    }

    /// <summary>
    /// Counts the friend's time with Time.deltaTime and shows the remaining seconds.
    /// FriendStartTime holds elapsed time here, not a start time. For example, with FriendPlayTime
    /// 30 and 12.4 elapsed, the label reads "18" because "f0" rounds 17.6. The swap back happens
    /// only once elapsed time is strictly greater than FriendPlayTime.
    /// </summary>
    void UpdateFriendTime()
    {
        if (IsGameReady == true)
        {
            return;
        }

        if (IsGameEndState() == true)
        {
            return;
        }

        if (ManagerCS.instance.RecallType != HERO_RECALL_TYPE.FRIEND_TYPE)
        {
            return;
        }

        ManagerCS.instance.FriendStartTime += Time.deltaTime;

        float used = ManagerCS.instance.FriendPlayTime - ManagerCS.instance.FriendStartTime;

        FriendTimerText.text = used.ToString("f0");

        if (ManagerCS.instance.FriendStartTime > ManagerCS.instance.FriendPlayTime)
        {
            SetFriendToLeader();

            FriendTimerText.enabled = false;
        }
    }

    /// <summary>
    /// The current leader is set to wait for 0.5 seconds of scaled time before the swap.
    /// LeaderObject is reassigned before the camera and UI are rebuilt, so they pick up the friend.
    /// The friend takes the leader's position and rotation, and the skill buttons load the friend's
    /// images.
    /// </summary>
    IEnumerator SetLeaderToFriend()
    {
        LeaderAction TemLeader = LeaderList[(int)LEADER_FRIEND_POS.LEADER_POS].GetComponent<LeaderAction>();
        TemLeader.SetWaitLeader();

        yield return new WaitForSeconds(0.5f);

        TemLeader.SetLeaderToFriend();
        ManagerCS.instance.LeaderObject = LeaderList[(int)LEADER_FRIEND_POS.FRIEND_POS];

        LeaderAction TemFriend = LeaderList[(int)LEADER_FRIEND_POS.FRIEND_POS].GetComponent<LeaderAction>();

        TemFriend.SetFriendToLeader(LeaderList[(int)LEADER_FRIEND_POS.LEADER_POS].transform.position,
                                    LeaderList[(int)LEADER_FRIEND_POS.LEADER_POS].transform.rotation);

        InitPlayerCameraTartget();
        SetUIButton();
        LoadLeaderSkillButtonImage(ManagerCS.instance.LFData[(int)LEADER_FRIEND_POS.FRIEND_POS].Index);
    }

    /// <summary>
    /// Reverse of SetLeaderToFriend, done at once without the 0.5 second wait. Setting RecallType
    /// to RECALL_END_TYPE stops UpdateFriendTime from counting further.
    /// </summary>
    public void SetFriendToLeader()
    {
        LeaderAction TemFriend = LeaderList[(int)LEADER_FRIEND_POS.FRIEND_POS].GetComponent<LeaderAction>();
        TemFriend.SetLeaderToFriend();
        ManagerCS.instance.LeaderObject = LeaderList[(int)LEADER_FRIEND_POS.LEADER_POS];

        LeaderAction TemLeader = LeaderList[(int)LEADER_FRIEND_POS.LEADER_POS].GetComponent<LeaderAction>();
        TemLeader.SetFriendToLeader(LeaderList[(int)LEADER_FRIEND_POS.FRIEND_POS].transform.position,
                                    LeaderList[(int)LEADER_FRIEND_POS.FRIEND_POS].transform.rotation);

        InitPlayerCameraTartget();
        SetUIButton();
        LoadLeaderSkillButtonImage(ManagerCS.instance.LFData[(int)LEADER_FRIEND_POS.LEADER_POS].Index);

        GameObject tmp = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_out") as GameObject;
        Vector3 pos = tmp.transform.position;
        Quaternion rot = tmp.transform.rotation;
        // Unlike the recall effect, this one is not parented, so it stays where it was spawned.
        Instantiate(tmp, (LeaderList[1].transform.position + pos), rot);

        ManagerCS.instance.RecallType = HERO_RECALL_TYPE.RECALL_END_TYPE;

        var aiModule = TemLeader.GetAiModule();

        // The returning leader drops its target from the friend period.
        if (aiModule != null)
            aiModule.Set_TargetObject(null);

        // The leader swap replaced LeaderObject, so the current goblin flag is applied again to
        // every unit, without toggling it. Every unit's enemy is also cleared, as in
        // SetGoblinButton.
        bool Ogobline = bGoblinTarget;

        ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().GetAiModule().SetGoblinTarget(Ogobline);
        ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().GetAiModule().EnemyObject = null;

        for (int i = 0; i < SupportList.Count; i++)
        {
            if (SupportList[i] == null)
            {
                continue;
            }
            SupportList[i].GetComponent<SupporterAction>().SetGoblinTarget(Ogobline);
            SupportList[i].GetComponent<SupporterAction>().EnemyObject = null;
        }

        for (int i = 0; i < PetList.Count; i++)
        {
            PetList[i].GetComponent<SupporterAction>().SetGoblinTarget(Ogobline);
            PetList[i].GetComponent<SupporterAction>().EnemyObject = null;
        }

        ManagerCS.instance.IsAutoGoblinMode = Ogobline;
    }
    #region SCENARIO


    /// <summary>
    /// Returns the "clear" scenario event for the selected stage, or null unless a result exists
    /// and it reports a clear. Callers test this with &amp;&amp; before reading
    /// EndDungeonResult.bFirstClear. The right side is evaluated only when this returned non-null,
    /// which already required EndDungeonResult to be non-null.
    /// </summary>
    private ScenarioEventDesc CheckStory()
    {
        if (ResultObject == null)
            return null;
        if (ResultObject.EndDungeonResult == null)
            return null;
        if (ResultObject.EndDungeonResult.bclear == false)
            return null;

        int stageIdx = ManagerCS.instance.SelectStageIdx;
        string desc = "clear";
        ScenarioEventDesc scenarioDesc = TableManagerCS.instance.ScenarioTable.FindEventDesc(stageIdx, desc);

        return scenarioDesc;
    }

    public void SelectPauseLobbyBtn()
    {
        // Asks for confirmation first. SelectLobbyBtn runs only through the popup's OK callback.
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", 16), new delegatePopupMessage(SelectLobbyBtn));
    }

    /// <summary>
    /// Leaves the battle for the lobby. Before the bGoLobby guard is set, this press can instead
    /// close an open AdventureFailGuide popup or be ignored while a guide-quest popup exists. That
    /// can only happen while RenewalGuideQuestMidx is 0 or below, and these early returns leave the
    /// flag clear.
    /// </summary>
    public void SelectLobbyBtn()
    {
        if (ManagerCS.instance.RenewalGuideQuestMidx <= 0)
        {
            if (PopupManager.CurrentPops != null)
            {
                foreach (var _p in PopupManager.CurrentPops)
                {
                    if (_p._PType == PopupType.AdventureFailGuide)
                    {
                        _p.PressCloseBtn();
                        return;
                    }
                }
            }

            if (ManagerCS.instance.bNewGuideQuest && RenewalGuideQuestUpdated.instance.GetPopupExist())
                return;
        }

        if (bGoLobby == true)
        {
            return;
        }

        // The flag is set before the review popup check and stays set on that early return. Any
        // later press of this or the other guarded buttons returns at once unless the flag is
        // cleared again.
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }

        // All units are idled and mob patterns paused so the fight does not go on during the story
        // or the scene change.
        SetIdleAllObject();

        if (pMobPatternManager != null)
        {
            pMobPatternManager.PauseMonsterPattern(true);
        }

        if (ResultObject != null)
        {
            if (ResultObject.EndDungeonResult != null)
            {
                ManagerCS.instance.DungeonFirstClear = ResultObject.EndDungeonResult.bFirstClear;

                // On a first clear, stage index 216, 296 or 392 is advanced by one. The checks run
                // in sequence, so 216 becomes 217, which matches none of the later ones. The bump
                // happens before CheckStory, so the story lookup below uses the new index, 217 in
                // that example.
                if (ManagerCS.instance.DungeonFirstClear == true && ManagerCS.instance.SelectStageIdx == 216)
                {
                    ManagerCS.instance.SelectStageIdx = ManagerCS.instance.SelectStageIdx + 1;
                }

                if (ManagerCS.instance.DungeonFirstClear == true && ManagerCS.instance.SelectStageIdx == 296)
                {
                    ManagerCS.instance.SelectStageIdx = ManagerCS.instance.SelectStageIdx + 1;
                }

                if (ManagerCS.instance.DungeonFirstClear == true && ManagerCS.instance.SelectStageIdx == 392)
                {
                    ManagerCS.instance.SelectStageIdx = ManagerCS.instance.SelectStageIdx + 1;
                }
            }
        }

        if (CheckStory() != null && ResultObject.EndDungeonResult.bFirstClear)
        {
            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", new StoryBoard.Callback(_SelectLobbyBtn), false);
        }
        else
        {
            _SelectLobbyBtn();
        }
    }

    /// <summary>
    /// Leaves a boss raid. It has no review popup and no story, and it resets the MO connection
    /// data and its storage before the common lobby step.
    /// </summary>
    public void SelectBossRaidGoLobbyBtn()
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;
        SetIdleAllObject();

        MOConnection.InitMoConnectionData();
        NetworkCS.bEnterLobbyForBossRaidNoKick = false;
        MOConnection.instance.ClearValuesMOStorage();

        _SelectLobbyBtn();
    }

    /// <summary>
    /// Goes to the daily mission tab given by _type. It clears the event-dungeon repeat state,
    /// closes the macro panel, and resets the MO connection only in the MO dungeon before
    /// SetGoLobby.
    /// </summary>
    public void SelectGoMissionDailyBtn(eMissionDailyTab _type)
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;
        SetIdleAllObject();
        ManagerCS.instance.bMissionDaily = true;
        ManagerCS.instance.MissionDailyState = _type;
        ManagerCS.instance.bEventDungeonAgain = false;
        ManagerCS.instance.EventDungeonDifficult = 0;
        SelectMacroCloseBtn();

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            MOConnection.InitMoConnectionData();
            NetworkCS.bEnterLobbyForBossRaidNoKick = false;
            MOConnection.instance.ClearValuesMOStorage();
        }

        SetGoLobby();
    }

    /// <summary>
    /// Same flow as SelectGoMissionDailyBtn, but it targets the achievement mission tab.
    /// </summary>
    public void SelectGoMissionAchieveBtn(eMissionAchieveTab _type)
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;
        SetIdleAllObject();
        ManagerCS.instance.bMissionAchieve = true;
        ManagerCS.instance.MissionAchieveState = _type;
        ManagerCS.instance.bEventDungeonAgain = false;
        ManagerCS.instance.EventDungeonDifficult = 0;
        SelectMacroCloseBtn();

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            MOConnection.InitMoConnectionData();
            NetworkCS.bEnterLobbyForBossRaidNoKick = false;
            MOConnection.instance.ClearValuesMOStorage();
        }

        SetGoLobby();
    }

    /// <summary>
    /// Returns to the lobby with bEventDungeonAgain set, after the usual guard, review popup check
    /// and idling. No story is played.
    /// </summary>
    public void SelectEventDungeonAgainBtn()
    {
        if (bGoLobby == true)
        {

            return;
        }
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }

        SetIdleAllObject();
        ManagerCS.instance.bEventDungeonAgain = true;
        SetGoLobby();
    }

    /// <summary>
    /// Common end of the lobby route, also used as the story callback. BlockButton stops further
    /// input. The timescale is restored because this can be reached from the pause menu, where
    /// SetPause set it to 0.
    /// </summary>
    public void _SelectLobbyBtn()
    {
        BlockButton.SetActive(true);

        Time.timeScale = 1.0f;

        ManagerCS.instance.InitReturnUIValues();
        ManagerCS.instance.initTowerValue();

        SetGoLobby();
    }

    /// <summary>
    /// The team-management and equip buttons follow the lobby flow without the stage-index bump.
    /// After an optional first-clear story, their underscore twins set the destination flag.
    /// </summary>
    public void SelectTeamManagementBtn()
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }

        SetIdleAllObject();

        if (CheckStory() != null && ResultObject.EndDungeonResult.bFirstClear)
        {
            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", new StoryBoard.Callback(_SelectTeamManagementBtn), false);
        }
        else
        {
            _SelectTeamManagementBtn();
        }
    }

    public void SelectEquipBtn()
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }

        SetIdleAllObject();

        if (CheckStory() != null && ResultObject.EndDungeonResult.bFirstClear)
        {
            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", new StoryBoard.Callback(_SelectEquipBtn), false);
        }
        else
        {
            _SelectEquipBtn();
        }
    }

    /// <summary>
    /// Also clears the event-dungeon repeat state, so the lobby opens team management instead of
    /// repeating the event dungeon.
    /// </summary>
    public void _SelectTeamManagementBtn()
    {
        BlockButton.SetActive(true);

        Time.timeScale = 1.0f;

        ManagerCS.instance.bTeammanagement = true;
        ManagerCS.instance.bEventDungeonAgain = false;
        ManagerCS.instance.EventDungeonDifficult = 0;
        SetGoLobby();
    }

    public void _SelectEquipBtn()
    {
        BlockButton.SetActive(true);

        Time.timeScale = 1.0f;

        ManagerCS.instance.bEquip = true;
        ManagerCS.instance.bEventDungeonAgain = false;
        ManagerCS.instance.EventDungeonDifficult = 0;
        SetGoLobby();
    }


    /// <summary>
    /// Replays the stage. Only the normal game type records DungeonFirstClear and may play the
    /// first-clear story. Other types go straight to _SelectAgain.
    /// </summary>
    public void SelectAgain()
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }

        SetIdleAllObject();

        if (ManagerCS.instance.GameType == GAME_TYPE.NORMAL_GAME_TYPE)
        {
            if (ResultObject != null)
            {
                if (ResultObject.EndDungeonResult != null)
                {
                    ManagerCS.instance.DungeonFirstClear = ResultObject.EndDungeonResult.bFirstClear;
                }
            }

            if (CheckStory() != null && ResultObject.EndDungeonResult.bFirstClear)
            {
                StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", new StoryBoard.Callback(_SelectAgain), false);
            }
            else
            {
                _SelectAgain();
            }
        }
        else
        {
            _SelectAgain();
        }
    }

    /// <summary>
    /// Resets the return UI values and sets bAgain, then leaves through SetGoLobby.
    /// </summary>
    void _SelectAgain()
    {
        BlockButton.SetActive(true);

        Time.timeScale = 1.0f;

        ManagerCS.instance.InitReturnUIValues();

        ManagerCS.instance.bAgain = true;
        SetGoLobby();
    }

    public void SelectPauseWorldMapBtn()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLRINGAME, SSLocalization.Format("InScenario", 16), new delegatePopupMessage(SelectWorldMapBtn));
    }

    /// <summary>
    /// Same sequence as SelectLobbyBtn after its guide-popup checks, including the three
    /// stage-index bumps. The destination is the world map.
    /// </summary>
    public void SelectWorldMapBtn()
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }
        SetIdleAllObject();

        if (ResultObject != null)
        {
            if (ResultObject.EndDungeonResult != null)
            {
                ManagerCS.instance.DungeonFirstClear = ResultObject.EndDungeonResult.bFirstClear;

                if (ManagerCS.instance.DungeonFirstClear == true && ManagerCS.instance.SelectStageIdx == 216)
                {
                    ManagerCS.instance.SelectStageIdx = ManagerCS.instance.SelectStageIdx + 1;
                }

                if (ManagerCS.instance.DungeonFirstClear == true && ManagerCS.instance.SelectStageIdx == 296)
                {
                    ManagerCS.instance.SelectStageIdx = ManagerCS.instance.SelectStageIdx + 1;
                }

                if (ManagerCS.instance.DungeonFirstClear == true && ManagerCS.instance.SelectStageIdx == 392)
                {
                    ManagerCS.instance.SelectStageIdx = ManagerCS.instance.SelectStageIdx + 1;
                }
            }
        }

        if (CheckStory() != null && ResultObject.EndDungeonResult.bFirstClear)
        {
            StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", new StoryBoard.Callback(_SelectWorldMapBtn), false);
        }
        else
        {
            _SelectWorldMapBtn();
        }
    }

    /// <summary>
    /// Forces the selected stage to ScenarioAutoClearEnd + 1 and then runs the normal lobby flow.
    /// SelectLobbyBtn's bump checks and story lookup then see that new index.
    /// </summary>
    public void SelectBagicAdventureClear()
    {
        if (ResultObject.EndDungeonResult != null)
        {
            ManagerCS.instance.DungeonFirstClear = ResultObject.EndDungeonResult.bFirstClear;
            ManagerCS.instance.SelectStageIdx = GameConstraints.ScenarioAutoClearEnd + 1;
        }

        SelectLobbyBtn();
    }

    void _SelectWorldMapBtn()
    {
        BlockButton.SetActive(true);

        Time.timeScale = 1.0f;

        ManagerCS.instance.bWorldMap = true;
        SetGoLobby();
    }

    /// <summary>
    /// Mirrors SelectAgain's branching. Only the normal game type may play the first-clear story
    /// before _SelectPreStage runs.
    /// </summary>
    public void SelectPreStage()
    {
        if (bGoLobby == true)
        {
            return;
        }
        bGoLobby = true;

        bool bAwaditReview = SetReviewPopup();
        if (bAwaditReview == true)
        {
            return;
        }

        SetIdleAllObject();

        if (ManagerCS.instance.GameType == GAME_TYPE.NORMAL_GAME_TYPE)
        {
            if (CheckStory() != null && ResultObject.EndDungeonResult.bFirstClear)
            {
                StoryBoard.instance.StartStory(ManagerCS.instance.SelectStageIdx, "clear", new StoryBoard.Callback(_SelectPreStage), false);
            }
            else
            {
                _SelectPreStage();
            }
        }
        else
        {
            _SelectPreStage();
        }

    }
    #endregion
    #endregion
}
