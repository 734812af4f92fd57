/*
 * Runs the opening of a boss-raid match. CoroutineActiveOpenningReady waits out the fade-in, marks
 * the room ready, sets the intro state to START_INGAME_COMBAT and reports the local player as
 * connected. activeOpenningStep then handles each notification flag: in START_INGAME_COMBAT it
 * shows the remaining time and starts the entry coroutine, which moves the state to
 * PROGRESS_COMBAT; in PROGRESS_COMBAT it starts the game, resets the end time and sets the room's
 * users to Extermination. Two helpers move leader and monster objects to the positions in
 * MoDataList, matched to MoSaveDataList entries by cu_id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;

public partial class BattleManager : MonoBehaviour
{
    #region IEnumerator Coroutine EnterInGameStart
    /// <summary>
    /// Hides the ready collider and the raid message on separate frames, shows the entry object for
    /// 1.3 seconds, then sets MOIsStart and moves the state to PROGRESS_COMBAT so a later
    /// activeOpenningStep call can take that branch.
    /// </summary>
    IEnumerator CoroutineEnterInGameStart()
    {
        yield return null;
        ReadyInGameColliderBox.SetActive(false);
        yield return null;
        BossRaidMessageObj.SetActive(false);
        yield return null;
        EnterInGame.SetActive(true);
        yield return new WaitForSeconds(1.3f);
        EnterInGame.SetActive(false);
        MOIsStart = true;
        MO_IntroState = MO_IntroState.PROGRESS_COMBAT;
    }
    #endregion

    #region private void activeOpenningStep()
    private void activeOpenningStep()
    {
        switch (MO_IntroState)
        {
            case MO_IntroState.START_INGAME_COMBAT:
                {
                    // Clearing the flag on use makes the branch run once per notification, even if
                    // activeOpenningStep is called again in the same state.
                    if (bStartInGameCombatNotification == true)
                    {
                        bStartInGameCombatNotification = false;

                        // Both times are rebuilt from day of year, hour, minute and second, and
                        // only Minutes and Seconds are shown, so whole hours drop out of the
                        // label. Example: now 10:00:05 and end 10:02:00 give 01:55.
                        TimeSpan ts2 = new TimeSpan(DateTime.Now.DayOfYear, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        TimeSpan ts3 = new TimeSpan(MOEndTime.DayOfYear, MOEndTime.Hour, MOEndTime.Minute, MOEndTime.Second);
                        TimeSpan ts4 = ts3.Subtract(ts2);
                        string strMin = String.Format("{0:00}", ts4.Minutes);
                        string strSec = String.Format("{0:00}", ts4.Seconds);
                        MORemainLabel.text = "[b]" + strMin + ":" + strSec;

                        StartCoroutine(CoroutineEnterInGameStart());
                    }
                }
                break;

            case MO_IntroState.PROGRESS_COMBAT:
                {
                    if (bProgressCombatNotification == true)
                    {
                        bProgressCombatNotification = false;

                        ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.GAME_START;
                        Mostate = MO_STATE.GAME_STATE;

                        // The end time is set again from now plus MORemainTime seconds, so the
                        // countdown runs from the start of combat and not from the earlier state.
                        MOEndTime = DateTime.Now.AddSeconds(MORemainTime);
                        TimeSpan ts2 = new TimeSpan(DateTime.Now.DayOfYear, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        TimeSpan ts3 = new TimeSpan(MOEndTime.DayOfYear, MOEndTime.Hour, MOEndTime.Minute, MOEndTime.Second);
                        TimeSpan ts4 = ts3.Subtract(ts2);
                        string strMin = String.Format("{0:00}", ts4.Minutes);
                        string strSec = String.Format("{0:00}", ts4.Seconds);
                        MORemainLabel.text = "[b]" + strMin + ":" + strSec;

                        // Every user in the room gets PlayerState.Extermination when combat
                        // starts.
                        for (int i = 0; i < ManagerCS.instance.GetBossRaidRoom().UserDataList.Count; i++)
                        {
                            ManagerCS.instance.GetBossRaidRoom().UserDataList[i].playerState = PlayerState.Extermination;
                        }
                    }
                }
                break;
        }
    }
    #endregion

    #region IEnumerator CoroutineActiveOpenningReady()
    IEnumerator CoroutineActiveOpenningReady()
    {
        // Waits FaidInTime seconds first. Only then is the room marked GAME_READY, the intro state
        // set to START_INGAME_COMBAT, entry for Accidx reported and its connect state set to
        // CONNECT.
        yield return new WaitForSeconds(FaidInTime);

        ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.GAME_READY;

        MO_IntroState = MO_IntroState.START_INGAME_COMBAT;

        Mostate = MO_STATE.START_STATE;
        MOConnection.instance.SuccessfulEntryPlayer(Accidx);
        SetPlayerConnectState(Accidx, MoPlayerConnectState.CONNECT);
    }
    #endregion

    #region private void MOIntroPlayersPosition()
    private void MOIntroPlayersPosition()
    {
        LeaderAction LA = null;
        // For each position record, the first saved leader entry with the same cu_id and a
        // non-null object is moved and turned to face dirPos. The break stops the search at that
        // match.
        for (int i = 0; i < MoDataList.Count; i++)
        {
            for (int j = 0; j < MoSaveDataList.Count; j++)
            {
                if (MoSaveDataList[j].unitType == UnitCategory.PC_Leader && MoSaveDataList[j].cu_id == MoDataList[i].cu_id && MoSaveDataList[j].MoPlayObject != null)
                {
                    LA = MoSaveDataList[j].MoPlayObject.GetComponent<LeaderAction>();
                    LA.transform.position = new Vector3(MoDataList[i].curPos.x, MoDataList[i].curPos.y, MoDataList[i].curPos.z);
                    LA.transform.LookAt(new Vector3(MoDataList[i].dirPos.x, MoDataList[i].dirPos.y, MoDataList[i].dirPos.z));
                    break;
                }
            }
        }
    }
    #endregion

    #region private void MOIntroMonstersPosition()
    private void MOIntroMonstersPosition()
    {
        MonsterAction MA = null;
        for (int i = 0; i < MoDataList.Count; i++)
        {
            for (int j = 0; j < MoSaveDataList.Count; j++)
            {
                // Any unit type whose numeric value is at or above Enemy_Normal counts as a
                // monster. ReceiveStopBossRaid is given the new position and the facing point.
                if ((int)MoSaveDataList[j].unitType >= (int)UnitCategory.Enemy_Normal && MoSaveDataList[j].cu_id == MoDataList[i].cu_id && MoSaveDataList[j].MoPlayObject != null)
                {
                    MA = MoSaveDataList[j].MoPlayObject.GetComponent<MonsterAction>();
                    MA.transform.position = new Vector3(MoDataList[i].curPos.x, MoDataList[i].curPos.y, MoDataList[i].curPos.z);
                    MA.ReceiveStopBossRaid(MA.transform.position, new Vector3(MoDataList[i].dirPos.x, MoDataList[i].dirPos.y, MoDataList[i].dirPos.z));
                    break;
                }
            }
        }
    }
    #endregion
}
