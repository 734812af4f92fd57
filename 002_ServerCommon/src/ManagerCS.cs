using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.SpecialDungeon;

/// <summary>
/// The program's global manager: state the screens and battles share, and the helpers they call.
/// Members A-G live here and in ManagerCS.2.cs/ManagerCS.3.cs; H-Z (and _) in ManagerCS.5.cs and up.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    private static ManagerCS s_Instance = null;
    /// <summary>
    /// Lazy singleton, as TableManagerCS's: reuses a ManagerCS already in the scene, or creates a
    /// "ManagerCS" object that survives scene loads.
    /// </summary>
    public static ManagerCS instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ManagerCS)) as ManagerCS;
            }

            if (s_Instance == null)
            {
                GameObject obj = new GameObject("ManagerCS");

                s_Instance = obj.AddComponent(typeof(ManagerCS)) as ManagerCS;
                DontDestroyOnLoad(obj);
            }
            return s_Instance;
        }
    }

    /// <summary>Seconds a request may wait for its answer before it counts as timed out.</summary>
    public static float NetworkWaitTime = 30.0f;
    /// <summary>Seconds a reconnect may take before the request is given up.</summary>
    public static float NetworkConnectWaitTime = 10.0f;

    /// <summary>Local push notifications the options screen can switch on and off.</summary>
    public enum LocalPushKeyType
    {
        AdventureKey,
        TowerKey,
        ArenaKey,
        WarPointKey,
        BossRaidTime,
    }

    /// <summary>How the boss-raid room was entered: a fresh entry or a restart after a battle.</summary>
    public enum BossRaidEnterRoomResponseType
    {
        NORMAL,
        RESTART,
    }

    /// <summary>Asset bundle slots (Asset_Datas) the store reads icons from.</summary>
    public enum VEAT
    {
        Icon_Equip,
        Icon_Hero,
    }

    /// <summary>The special-dungeon entry state the result and reward screens read.</summary>
    public class EnterSpecialDungeonInfo
    {
        public bool bADEvent = false;
        public bool bSADEvent = false;
        public List<AwakeningDungeonNumberInfo> ADNumberInfos = new List<AwakeningDungeonNumberInfo>();

        /// <summary>Takes the entry info of the server's answer into this manager copy.</summary>
        public void CopyTo(EnterSpecialDungeonModeResultParameter _result)
        {
            if (_result == null)
                return;

            bADEvent = _result.bADEvent;
            bSADEvent = _result.bSADEvent;
            ADNumberInfos = new List<AwakeningDungeonNumberInfo>(_result.ADNumberInfos);
        }
    }

    /// <summary>The tower boss last picked in the boss detail popup, to reopen it on return.</summary>
    public class LastTowerBossDetailSelectState
    {
        public bool bOpenPopup = false;
        public int LastBossIdx = 0;
        public int CateIdx = 0;

        public void SetTowerState(bool _bOpenPopup, int _lastBossIdx, int _cateIdx)
        {
            bOpenPopup = _bOpenPopup;
            LastBossIdx = _lastBossIdx;
            CateIdx = _cateIdx;
        }
    }

    /// <summary>
    /// Discount festivals known to the client (kept in sync by IsDiscountEventSync) and the
    /// discount of the action now on screen (chosen by SetDiscountEventInfo, null when none).
    /// GetDiscountPrice, Getdfevtidx and GetbProgressDF read them.
    /// </summary>
    public List<DiscountFestival> DiscountFestivalList = new List<DiscountFestival>();
    public DiscountContent CurDiscountContent = null;

    /// <summary>The discount event of the action now on screen, sent with its request.</summary>
    public static int Getdfevtidx()
    {
        DiscountContent content = instance.CurDiscountContent;
        return content != null ? content.evtidx : 0;
    }

    /// <summary>Whether a discount event applies to the action now on screen.</summary>
    public static bool GetbProgressDF()
    {
        return instance.CurDiscountContent != null;
    }

    public static void ExitGame()
    {
        Application.Quit();
    }
}
