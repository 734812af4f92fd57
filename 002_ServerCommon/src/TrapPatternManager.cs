/*
 * Drives a boss's timed trap rounds for one trap element. Awake indexes the numbered TrapPattern_
 * marker children and loads the element's effect prefabs; SetTrapPattern then binds the boss and
 * its trap table, and SetTrapPlay or TutorialSetTrapPlay turn the loop on. After a fixed 15-second
 * opening wait, each round runs the element's spawn routine, which picks a table row from the boss
 * HP percentage or, in guild tower games, from the clear time. The next round waits that row's
 * firstDelay, and rounds stop once boss HP reaches zero.
 */
using ServerCommon.TowerRush;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapPatternManager : MonoBehaviour
{
    /// <summary>
    /// Read in Awake to choose which prefabs load and in Update to choose the spawn routine, so it
    /// must be set before Awake.
    /// </summary>
    public TRAP_TYPE TrapType;

    /// <summary>
    /// Keys are the numbers parsed from TrapPattern_N child names; values are the marker transforms
    /// the ice, curse and thunder traps spawn at.
    /// </summary>
    private Dictionary<int, Transform> TrapPositionDictionary;
    private MonsterAction pBossAction;
    private List<TrapDesc> BossTrapDataList;
    private List<GameObject> TrapResourceList;
    /// <summary>
    /// Cleared at the start of each round and refilled with that round's instances; the traps
    /// destroy themselves, so entries can refer to destroyed objects.
    /// </summary>
    private List<GameObject> TrapPlayObjectList;

    private bool IsStart;
    private bool IsFirstWait;
    private bool IsTrapPlay;

    /// <summary>
    /// All three come from the chosen row: firstDelay is the gap between rounds and coolTime is
    /// subtracted from it to give TrapPlayTime. Example: firstDelay 10 and coolTime 3 give a play
    /// time of 7 seconds.
    /// </summary>
    private float TrapTotalWaitTime;
    private float TrapStartWaitTime;
    private float TrapPlayTime;

    /// <summary>
    /// One timer serves both the opening wait and the between-round wait; it is reset to zero at
    /// each change of phase.
    /// </summary>
    private float TrapTotalWaitStartTime;
    private void Awake()
    {
        this.IsStart = false;
        this.IsFirstWait = false;
        this.IsTrapPlay = false;
        this.BossTrapDataList = new List<TrapDesc>();
        this.TrapResourceList = new List<GameObject>();
        this.TrapPlayObjectList = new List<GameObject>();
        this.TrapPositionDictionary = new Dictionary<int, Transform>();

        // Markers are the active MeshRenderers in this hierarchy, this object included. Each name
        // must be TrapPattern_ followed by an integer, because int.Parse throws otherwise and
        // Dictionary.Add throws on a repeated number.
        MeshRenderer[] MR = base.transform.GetComponentsInChildren<MeshRenderer>();
        int _count = 0;
        for (int i = 0; i < MR.Length; i++)
        {
            _count = int.Parse(MR[i].gameObject.name.Replace("TrapPattern_", string.Empty).Trim());
            this.TrapPositionDictionary.Add(_count, MR[i].gameObject.transform);
            // Markers are hidden; only their positions and rotations are used.
            MR[i].enabled = false;
        }
        this.SetEffectResource();
    }
    private void Update()
    {   
        if (!this.IsStart)
            return;

        // The timer advances on every started frame, including frames skipped below for
        // IsGameReady, so time spent there counts toward the next round's wait.
        this.TrapTotalWaitStartTime += Time.deltaTime;
        if (this.IsFirstWait)
        {
            // Fixed 15-second hold after SetTrapPattern, independent of the table's firstDelay.
            if (this.TrapTotalWaitStartTime >= 15f)
            {
                this.IsFirstWait = false;
                this.TrapTotalWaitStartTime = 0f;
            }            
            return;
        }
        if (null != this.pBossAction)
        {
            // Once boss HP is zero or less the loop stops; only SetTrapPlay or TutorialSetTrapPlay
            // can set IsStart again.
            if (this.pBossAction.MonsterHP <= 0)
            {
                this.IsStart = false;
                return;
            }
            if (this.pBossAction.IsGameReady)
            {
                return;
            }
        }

        // The first round after the opening wait spawns at once because IsTrapPlay is still false.
        // Later rounds wait until the timer reaches TrapTotalWaitTime, which the previous spawn
        // routine set from its chosen row.
        if (this.IsTrapPlay)
        {
            if (this.TrapTotalWaitStartTime < this.TrapTotalWaitTime)
                return;

            this.IsTrapPlay = false;
            this.TrapTotalWaitStartTime = 0;
        }

        switch (this.TrapType)
        {
            case TRAP_TYPE.TRAP_FIRE_TYPE:
                this.UpdateFireTrap(); break;
            case TRAP_TYPE.TRAP_POISON_TYPE:
                this.UpdatePoisonTrap(); break;        
            case TRAP_TYPE.TRAP_ICE_TYPE:
                this.UpdateIceTrap();break;
            case TRAP_TYPE.TRAP_THUNDER_TYPE:
                this.UpdateThunderTrap(); break;
            case TRAP_TYPE.TRAP_CURSE_TYPE:
                this.UpdateCurseTrap(); break;

        }
        // Starts the between-round wait; the timer was already zeroed, either at the end of the
        // opening wait or in the branch above.
        this.IsTrapPlay = true;
    }

    public void SetTrapPattern(GameObject _pBossObject, List<TrapDesc> _pTrapList)
    {
        // Row 0 seeds the timings, so the list must not be empty. The opening wait begins here,
        // but its timer only advances once IsStart is true.
        this.pBossAction = _pBossObject.GetComponent<MonsterAction>();        
        this.BossTrapDataList = _pTrapList;
        this.IsFirstWait = true;
        this.TrapTotalWaitTime = this.BossTrapDataList[0].firstDelay;
        this.TrapStartWaitTime= this.BossTrapDataList[0].coolTime;
        this.TrapPlayTime = this.TrapTotalWaitTime - this.TrapStartWaitTime;
        this.TrapTotalWaitStartTime = 0f;     
    }
    public void SetTrapPlay(bool _IsOn)
    {
        this.IsStart = _IsOn;
    }
    public void TutorialSetTrapPlay(bool _IsOn)
    {
        this.IsStart = _IsOn;
        // Unlike SetTrapPlay, also clears the round state, so once the opening wait is over the
        // next Update spawns a round immediately instead of finishing the current gap.
        this.IsTrapPlay = false;
        this.TrapTotalWaitStartTime = 0;
    }

    /// <summary>
    /// Fire
    /// </summary>
    private void UpdateFireTrap()
    {   
        // Row selection keeps the last matching index. In guild tower games that is the last row
        // whose timeSecs is at most the clear time; otherwise it is the last row whose hpRate is
        // at least the boss HP percentage. Example: hpRates 100, 70, 40 with HP at 55% match rows
        // 0 and 1, so row 1 is used. With no match, row 0 is used. Every spawn routine opens with
        // this same selection.
        int _HpLevMaxIndex = 0;
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].timeSecs <= ManagerCS.instance.clrtimesecs)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }
        else
        {
            int MonHp = this.pBossAction.GetMonsterHpPersent();
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].hpRate >= MonHp)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }

        this.TrapTotalWaitTime = this.BossTrapDataList[_HpLevMaxIndex].firstDelay;
        this.TrapStartWaitTime = this.BossTrapDataList[_HpLevMaxIndex].coolTime;
        this.TrapPlayTime = this.TrapTotalWaitTime - this.TrapStartWaitTime;
        
        int _cnt =  this.BossTrapDataList[_HpLevMaxIndex].actCnt;
        // Pool of indexes into the loaded fire prefabs. Each pick is removed, so no prefab repeats
        // within a round, which requires actCnt not to exceed the prefab count.
        List<int> _CountList = new List<int>();
        for (int i = 0; i < this.TrapResourceList.Count; i++)
        {
            _CountList.Add(i);   
        }

        this.TrapPlayObjectList.Clear();
        int _Random = 0;
        int _SelectNum = 0;
        GameObject _TemObj = null;
        TrapAction _TemAction = null;
        for (int i = 0; i < _cnt; i++)
        {
            _Random = UnityEngine.Random.Range(0, _CountList.Count);
            _SelectNum = _CountList[_Random];
            _CountList.RemoveAt(_Random);
            // Instantiated without a position, so each copy appears where its prefab is placed;
            // fire does not use the markers.
            _TemObj = UnityEngine.Object.Instantiate(this.TrapResourceList[_SelectNum]) as GameObject;
            this.TrapPlayObjectList.Add(_TemObj);
            _TemAction = _TemObj.GetComponent<TrapAction>();
            // Fire traps arm after 3 seconds and use TrapPlayTime for both lifetime and collision.
            // With firstDelay 10 and coolTime 3, each trap lives 10 seconds with its collision
            // active from 3 to 10.
            _TemAction.SetTrapAction(this.BossTrapDataList[_HpLevMaxIndex].attackPower, 3f, this.TrapPlayTime, this.TrapPlayTime);            
        }      
    }
    /// <summary>
    /// Poision
    /// </summary>
    private void UpdatePoisonTrap()
    {       
        // Row selection is the same as for fire, but poison traps use fixed timings, so
        // TrapPlayTime is not taken from the row here.
        int _HpLevMaxIndex = 0;
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].timeSecs <= ManagerCS.instance.clrtimesecs)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }
        else
        {
            int MonHp = this.pBossAction.GetMonsterHpPersent();
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].hpRate >= MonHp)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }

        this.TrapTotalWaitTime = this.BossTrapDataList[_HpLevMaxIndex].firstDelay;
        this.TrapStartWaitTime = this.BossTrapDataList[_HpLevMaxIndex].coolTime;

        int _cnt = this.BossTrapDataList[_HpLevMaxIndex].actCnt;        
        List<int> _CountList = new List<int>();
        for (int i = 0; i < this.TrapResourceList.Count; i++)
        {
            _CountList.Add(i);
        }

        this.TrapPlayObjectList.Clear();
        // Spawns are staggered 0.5 seconds apart, so with actCnt 3 the coroutines spawn at 0, 0.5
        // and 1 second. All of them share one index pool, so removals made by earlier coroutines
        // keep later ones from repeating a prefab.
        for (int i = 0; i < _cnt; i++)
        {
            base.StartCoroutine(CorutinePoisionTrap(_CountList, _HpLevMaxIndex, (float)i * 0.5f));
        }
    }    
    private IEnumerator CorutinePoisionTrap(List<int> _TrapCountList, int _TrapNumber, float _Time)
    {
        yield return new WaitForSeconds(_Time);

        int _Random = 0;
        int _SelectNum = 0;
        GameObject _TemObj = null;
        TrapAction _TemAction = null;

        _Random = UnityEngine.Random.Range(0, _TrapCountList.Count);
        _SelectNum = _TrapCountList[_Random];
        _TrapCountList.RemoveAt(_Random);
        _TemObj = UnityEngine.Object.Instantiate(this.TrapResourceList[_SelectNum]) as GameObject;
        this.TrapPlayObjectList.Add(_TemObj);
        _TemAction = _TemObj.GetComponent<TrapAction>();
        // Poison traps arm immediately and are destroyed after 2 seconds.
        _TemAction.SetTrapAction(this.BossTrapDataList[_TrapNumber].attackPower, 0f, 2f, 2f);
    }
    /// <summary>
    /// Ice
    /// </summary>
    private void UpdateIceTrap()
    {        
        int _HpLevMaxIndex = 0;
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].timeSecs <= ManagerCS.instance.clrtimesecs)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }
        else
        {
            int MonHp = this.pBossAction.GetMonsterHpPersent();
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].hpRate >= MonHp)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }

        this.TrapTotalWaitTime = this.BossTrapDataList[_HpLevMaxIndex].firstDelay;
        this.TrapStartWaitTime = this.BossTrapDataList[_HpLevMaxIndex].coolTime;
        this.TrapPlayTime = this.TrapTotalWaitTime - this.TrapStartWaitTime;

        int _cnt = this.BossTrapDataList[_HpLevMaxIndex].actCnt;
        this.TrapPlayObjectList.Clear();
        GameObject _TemObj = null;
        TrapAction _TemAction = null;
        int _Random = 0;

        // Picks the first marker key of a consecutive run sized to actCnt. Up to 4 traps start at
        // 1, 5, ... 29; up to 6 at 33, 39, ... 63; up to 8 at 69, 77, ... 101; more than 8 at 109,
        // 118, 127 or 136. Example: actCnt 6 and a roll of 2 give a start of 45, so keys 45 to 50
        // are used.
        if (_cnt <= 4) _Random = UnityEngine.Random.Range(0, 8) * 4 + 1;
        else if (_cnt <= 6) _Random = UnityEngine.Random.Range(0, 6) * 6 + 32 + 1;
        else if (_cnt <= 8) _Random = UnityEngine.Random.Range(0, 5) * 8 + 68 + 1;
        else _Random = UnityEngine.Random.Range(0, 4) * 9 + 108 + 1;

        Transform _SelectTr = null;
        for(int i=0; i<_cnt; i++)
        {
            bool _ReturnVal =  this.TrapPositionDictionary.TryGetValue(_Random + i, out _SelectTr);
            // A missing key only logs the loop index and skips that trap, so the round spawns
            // fewer traps.
            if (false == _ReturnVal)
            {
                Debug.LogError(i + " : ERROR");
            }
            else
            {
                // Every trap uses the single loaded prefab, placed at the marker's position and
                // rotation.
                _TemObj = GameObject.Instantiate(this.TrapResourceList[0], _SelectTr.position, _SelectTr.rotation) as GameObject;
                this.TrapPlayObjectList.Add(_TemObj);
                _TemAction = _TemObj.GetComponent<TrapAction>();
                // Arms after 1 second and is destroyed at 3 seconds, which cuts the 4.7-second
                // collision window to about 2 seconds.
                _TemAction.SetTrapAction(this.BossTrapDataList[_HpLevMaxIndex].attackPower, 1f, 2f, 4.7f);
            }            
        }        
    }
    /// <summary>
    /// Curse
    /// </summary>
    private void UpdateCurseTrap()
    {
        // Row selection, marker run and trap timings are the same as in the ice routine; only the
        // loaded prefab differs.
        int _HpLevMaxIndex = 0;
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].timeSecs <= ManagerCS.instance.clrtimesecs)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }
        else
        {
            int MonHp = this.pBossAction.GetMonsterHpPersent();
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].hpRate >= MonHp)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }

        this.TrapTotalWaitTime = this.BossTrapDataList[_HpLevMaxIndex].firstDelay;
        this.TrapStartWaitTime = this.BossTrapDataList[_HpLevMaxIndex].coolTime;
        this.TrapPlayTime = this.TrapTotalWaitTime - this.TrapStartWaitTime;

        int _cnt = this.BossTrapDataList[_HpLevMaxIndex].actCnt;
        this.TrapPlayObjectList.Clear();
        GameObject _TemObj = null;
        TrapAction _TemAction = null;
        int _Random = 0;

        if (_cnt <= 4) _Random = UnityEngine.Random.Range(0, 8) * 4 + 1;
        else if (_cnt <= 6) _Random = UnityEngine.Random.Range(0, 6) * 6 + 32 + 1;
        else if (_cnt <= 8) _Random = UnityEngine.Random.Range(0, 5) * 8 + 68 + 1;
        else _Random = UnityEngine.Random.Range(0, 4) * 9 + 108 + 1;

        Transform _SelectTr = null;
        for (int i = 0; i < _cnt; i++)
        {
            bool _ReturnVal = this.TrapPositionDictionary.TryGetValue(_Random + i, out _SelectTr);
            if (false == _ReturnVal)
            {
                Debug.LogError(i + " : ERROR");
            }
            else
            {
                _TemObj = GameObject.Instantiate(this.TrapResourceList[0], _SelectTr.position, _SelectTr.rotation) as GameObject;
                this.TrapPlayObjectList.Add(_TemObj);
                _TemAction = _TemObj.GetComponent<TrapAction>();
                _TemAction.SetTrapAction(this.BossTrapDataList[_HpLevMaxIndex].attackPower, 1f, 2f, 4.7f);
            }
        }               
    }
    /// <summary>
    /// Thunder
    /// </summary>
    private void UpdateThunderTrap()
    {
        // Row and marker selection follow the ice routine; only the collision length differs.
        int _HpLevMaxIndex = 0;
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].timeSecs <= ManagerCS.instance.clrtimesecs)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }
        else
        {
            int MonHp = this.pBossAction.GetMonsterHpPersent();
            for (int i = 0; i < this.BossTrapDataList.Count; i++)
            {
                if (this.BossTrapDataList[i].hpRate >= MonHp)
                {
                    _HpLevMaxIndex = i;
                }
            }
        }

        this.TrapTotalWaitTime = this.BossTrapDataList[_HpLevMaxIndex].firstDelay;
        this.TrapStartWaitTime = this.BossTrapDataList[_HpLevMaxIndex].coolTime;

        int _cnt = this.BossTrapDataList[_HpLevMaxIndex].actCnt;
        this.TrapPlayObjectList.Clear();
        GameObject _TemObj = null;
        TrapAction _TemAction = null;
        int _Random = 0;

        if (_cnt <= 4) _Random = UnityEngine.Random.Range(0, 8) * 4+1;
        else if (_cnt <= 6) _Random = UnityEngine.Random.Range(0, 6) * 6 + 32 + 1;
        else if (_cnt <= 8) _Random = UnityEngine.Random.Range(0, 5) * 8 + 68+1;
        else _Random = UnityEngine.Random.Range(0, 4) * 9 +108 + 1;

        Transform _SelectTr = null;
        for (int i = 0; i < _cnt; i++)
        {
            bool _ReturnVal = this.TrapPositionDictionary.TryGetValue(_Random + i, out _SelectTr);
            if (false == _ReturnVal)
            {
                Debug.LogError(i + " : ERROR");
            }
            else
            {
                _TemObj = GameObject.Instantiate(this.TrapResourceList[0], _SelectTr.position, _SelectTr.rotation) as GameObject;
                this.TrapPlayObjectList.Add(_TemObj);
                _TemAction = _TemObj.GetComponent<TrapAction>();
                // The collision lasts 0.3 seconds after a 1-second delay; with the zone's
                // one-second hit latch, each trap can land at most one hit.
                _TemAction.SetTrapAction(this.BossTrapDataList[_HpLevMaxIndex].attackPower, 1f, 2f, 0.3f);
            }
        }
    }    

    private void SetEffectResource()
    {       
        string[] _FireResourceName = new string[5] { "big_boss_flame_effect01", "big_boss_flame_effect02", "big_boss_flame_effect03", 
                                                     "big_boss_flame_effect04", "big_boss_flame_effect05"};

        string[] _PoisonResourceName = new string[4] { "big_boss_poison_effect01","big_boss_poison_effect02","big_boss_poison_effect03",
                                                      "big_boss_poison_effect04"};

        string[] _IceResourceName = new string[1] { "big_boss_ice_effect" };

        string[] _ThunderResourceName = new string[1] { "big_boss_lightning_effect" };

        string[] _CurseResourceName = new string[1] { "big_boss_curse_effect" };


        // Loads five prefabs for fire, four for poison and one each for ice, thunder and curse. An
        // asset that is not found is added as null rather than skipped.
        string _path = "Re_Effect/trap/";
        GameObject _TemEffect = null;

        // Prefabs are appended, so the list holds only the current TrapType's prefabs as long as
        // this runs once, from Awake.
        switch (this.TrapType)
        {
            case TRAP_TYPE.TRAP_FIRE_TYPE:
                for (int i = 0; i < _FireResourceName.Length; i++)
                {
                    _TemEffect = Resources.Load(_path + _FireResourceName[i]) as GameObject;
                    this.TrapResourceList.Add(_TemEffect);
                }
                break;
            case TRAP_TYPE.TRAP_THUNDER_TYPE:
                for (int i = 0; i < _ThunderResourceName.Length; i++)
                {
                    _TemEffect = Resources.Load(_path + _ThunderResourceName[i]) as GameObject;
                    this.TrapResourceList.Add(_TemEffect);
                }
                break;
            case TRAP_TYPE.TRAP_POISON_TYPE:
                for (int i = 0; i < _PoisonResourceName.Length; i++)
                {
                    _TemEffect = Resources.Load(_path + _PoisonResourceName[i]) as GameObject;
                    this.TrapResourceList.Add(_TemEffect);
                }
                break;
            case TRAP_TYPE.TRAP_ICE_TYPE:
                for (int i = 0; i < _IceResourceName.Length; i++)
                {
                    _TemEffect = Resources.Load(_path + _IceResourceName[i]) as GameObject;
                    this.TrapResourceList.Add(_TemEffect);
                }
                break;
            case TRAP_TYPE.TRAP_CURSE_TYPE:
                for (int i = 0; i < _CurseResourceName.Length; i++)
                {
                    _TemEffect = Resources.Load(_path + _CurseResourceName[i]) as GameObject;
                    this.TrapResourceList.Add(_TemEffect);
                }
                break;
        }
    }
}
