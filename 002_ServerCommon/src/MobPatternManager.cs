/*
 * Runs the enemy spawn flow for one battle scene, using the MonsterPattern components found under
 * this object as spawn slots matched by their pattern number. Awake collects the slots and,
 * outside defense and twist dungeon modes, reads the highest wave number from scene 0. Update then
 * does one of two things. In defense mode it drives a loop of phase and round coroutines, each
 * ending with a staggered spawn. In other modes it spawns once and, for tower rush types, starts
 * each next wave after every monster of the current wave is dead. CreatePatternList holds the
 * slots spawned for the current wave or round, and the flag fields gate Update while a coroutine
 * is pending.
 */
using ServerCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefenseWorld = ServerCommon.DefenseWorld;

/// <summary>
/// Unity component that picks which pattern slots spawn monsters, and when, for adventure, tower
/// rush, twist dungeon and defense battles. PvP, guild PvP and arena tournament battles are skipped
/// in both Awake and Update.
/// </summary>
public class MobPatternManager : MonoBehaviour
{
    /// <summary>
    /// Slots spawned for the current tower rush wave or defense round. Update checks these slots to
    /// decide when a wave or round is over.
    /// </summary>
    public List<MonsterPattern> CreatePatternList;

    /// <summary>
    /// Every MonsterPattern found among this object's children in Awake, searched by patternNumber
    /// when spawning.
    /// </summary>
    private List<MonsterPattern> MonsterPatternList;

    /// <summary>
    /// False until the first spawn has been started. In defense mode it turns true on the first
    /// Update, and in other modes after the initial spawn.
    /// </summary>
    private bool IsStart = false;

    /// <summary>
    /// Set when the round being started is a multiple of 5. The next round end then spawns a
    /// warning wave instead of moving on.
    /// </summary>
    private bool IsWarningRound = false;

    // 패턴의 시퀀서가 끝났는지 확인하는 변수
    private bool IsPhaseEnd = false;

    /// <summary>
    /// True while a defense phase or round coroutine is pending, so Update does not start another
    /// one or check deaths meanwhile. The coroutines reset it after they begin spawning.
    /// </summary>
    private bool IsRoundEnd = false;

    /// <summary>
    /// Current tower rush wave, 1-based. It is compared with each spawn entry's aprType.
    /// </summary>
    public int NowCount;

    /// <summary>
    /// Highest aprType in scene 0's spawn list, at least 1. Waves stop advancing once NowCount
    /// reaches it.
    /// </summary>
    public int MaxCount;

    /// <summary>
    /// Extra stage seconds granted for the latest tower rush wave: the summed spawn times of that
    /// wave plus 2.
    /// </summary>
    public float addTimeSpan = 0.0f;

    /// <summary>
    /// Per-wave cache of rolled defense abilities, indexed by mList minus 1001, so four slots cover
    /// mList 1001 to 1004.
    /// </summary>
    CombatUnitAbilities[] mList_Abil;

    /// <summary>
    /// Set after the single adventure or twist dungeon spawn has been issued.
    /// </summary>
    public bool bFirstCreateFinish = false;

    /// <summary>
    /// Builds the slot list and resets wave state. Battles of the PvP types return before any of
    /// this, so their lists stay unset.
    /// </summary>
    void Awake()
    {
        if (ManagerCS.instance.GameType == global::GAME_TYPE.PVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
            return;

		MonsterPatternList = new List<MonsterPattern>();
		MonsterPattern[] list = transform.GetComponentsInChildren<MonsterPattern>();
		for (int i = 0; i < list.Length; ++i)
		{
			MonsterPatternList.Add(list[i]);
		}

		CreatePatternList = new List<MonsterPattern>();
		NowCount = 1;
		MaxCount = 1;
		IsStart = false;
		IsPhaseEnd = false;
		IsRoundEnd = false;
		addTimeSpan = 0.0f;

		// Finds the last wave number. For example, scene 0 entries with aprType 1, 3 and 2 give
		// MaxCount 3, and no entries leave it at 1.
		if (ManagerCS.instance.GameType != global::GAME_TYPE.DEFENSE_GAME_TYPE && ManagerCS.instance.GameType != global::GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			if (ManagerCS.instance.SceneInfo_List != null)
			{
				for (int i = 0; i < ManagerCS.instance.SceneInfo_List[0].MobSpawnInfo_List.Count; ++i)
				{
					if (ManagerCS.instance.SceneInfo_List[0].MobSpawnInfo_List[i].MonsterCreateData.aprType > MaxCount)
						MaxCount = ManagerCS.instance.SceneInfo_List[0].MobSpawnInfo_List[i].MonsterCreateData.aprType;
				}
			}
		}

        // Allocated here and again at the start of each defense spawn, so abilities are rolled
        // once per wave rather than once per battle.
        mList_Abil = new CombatUnitAbilities[4];
    }

    /// <summary>
    /// In defense mode, spawns the crystal at the origin and sizes its HP from the 1-based phase's
    /// table entry. Destroying the crystal zeroes the leader's HP two seconds later.
    /// </summary>
    void Start()
    {
        if(ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            // Crystal 생성
            GameObject crystal = (GameObject)Instantiate(Resources.Load("Re_Effect/obj/Defence_crystal"));
            crystal.transform.position = Vector3.zero;
            crystal.tag = "CRYSTAL";
            DefenseCrystalAction action = crystal.transform.GetComponent<DefenseCrystalAction>();

            //phase 가져옴.
            int phase = ManagerCS.instance.DefenseRecord.phase;
            //영웅 attribUp 이 와 같으면 HP 증가됨.
            Numeric32 n32 = ManagerCS.instance.DefenseCombatData.buyPassiveBoosterList.Find(row => row.value == 1000011);
            //크리스탈 HP 적용
            int value = TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase - 1].crystalHP;
            //영웅 attributeUp 이 1000011 이면 value 는 2배 됨.
            bool boosterState = false;
            // For example, a table crystalHP of 5000 with the booster owned gives maxHp 10000, and
            // the crystal is told the booster is active.
            if (n32 != null)
            {
                value *= 2;
                boosterState = true;
            }
            ManagerCS.instance.CrystalData.maxHp = value;
            ManagerCS.instance.CrystalData.curHp = ManagerCS.instance.CrystalData.maxHp;
            
            action.InitHP((int)ManagerCS.instance.CrystalData.curHp, (int)ManagerCS.instance.CrystalData.maxHp, boosterState);
            //파괴시 게임오버 팝업.
            action.SetDelegate(delegate
            {
                StartCoroutine(SetDefenseHeroHP(0, 2f));
            });
        }
    }
    /// <summary>
    /// Per-frame state machine. In defense mode it only watches for deaths between coroutine-driven
    /// rounds. In tower rush modes it watches for wave clears. Other modes do work only on the
    /// first eligible frame.
    /// </summary>
    void Update()
    {
        if (ManagerCS.instance.GameType == global::GAME_TYPE.PVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
            return;

        if (ManagerCS.instance.GameType == global::GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            // IsPhaseEnd is set by PauseMonsterPattern(true) or by a finished phase, and it
            // freezes all defense checks.
            if (IsPhaseEnd)
                return;

            if (IsRoundEnd)
                return;
            
            if (!IsStart)
            {
                // IsRoundEnd is set together with IsStart, so nothing is checked until the phase
                // intro coroutine has begun spawning.
                IsStart = true;
                IsRoundEnd = true;
                StartCoroutine(CorutineDefensePhaseStart(1.0f));
            }
            else
            {
                MonsterAction act = null;
                float MinTime = 0f;

                // Looks for one slot whose monster has just died while its data is still marked as
                // set. Each such slot is handled once because its flag is cleared right away.
                for (int i = 0; i < CreatePatternList.Count - 1; i++)
                {
                    if (CreatePatternList[i].IsSetPatternData == true && CreatePatternList[i].IsMonsterDie() == true)
                    {
                        // 한 몬스터의 패턴을 초기화하고 다른 몬스터들의 패턴을 상황에 따라 돌려준다
                        CreatePatternList[i].IsSetPatternData = false;

                        // While any living enemy that is not a spawn type remains, this frame ends
                        // here. The dead slot stays cleared, so the rescheduling below does not
                        // run for it later.
                        for (int j = 0; j < ManagerCS.instance.EnemyList.Count; j++)
                        {
                            if(ManagerCS.instance.EnemyList[j] == null)
                                continue;

                            act = ManagerCS.instance.EnemyList[j].GetComponent<MonsterAction>();

                            if (act == null)
                                continue;

                            if (act.MonsterHP > 0 && !act.IsSpawnType) 
                                return;
                        }

                        // 10000 acts as a "none found" marker. Delays are negated, so only slots
                        // whose delay is zero or below count. For example, delays of -3 and -1.5
                        // become 3 and 1.5, so MinTime is 1.5.
                        MinTime = 10000f;
                        for (int j = i; j < CreatePatternList.Count; j++)
                        {
                            if (CreatePatternList[j].IsMonsterDie() == true)
                                continue;

                            float t = -CreatePatternList[j].GetDelayTime();

                            if (t < 0) 
                                continue;

                            if (t < MinTime)
                                MinTime = t;
                        }

                        // The shift is applied only to slots from the dead one onward that still
                        // hold live pattern data.
                        if (MinTime != 10000f)
                        {
                            for (int j = i; j < CreatePatternList.Count; j++)
                            {
                                if (CreatePatternList[j].IsSetPatternData == true && CreatePatternList[j].IsMonsterDie() == false)
                                {
                                    // 현재 몬스터의 패턴에 몇개의 몹이 남았는지 체크하고 다음 번 패턴으로 넘어가야되는지에 대한 것.
                                    // 마지막 뿌린 몹이 사라지기 되면, 다음 번에 다른 몹을 바로 뿌려준다. 그때 뿌린 몹들 중에 뿌린 시간이 다른 몹 중 가장 적은 시간을 Delay 시간에
                                    // 빼준다.
                                    CreatePatternList[j].SetDefenseModeTimeDecrease(MinTime);
                                }
                            }
                        }
                        return;
                    }
                }

                // The round is over only when every spawned slot reports its monster dead. An
                // empty list also counts as over.
                for (int i = 0; i < CreatePatternList.Count; i++)
                {
                    if (CreatePatternList[i].IsMonsterDie() == false)
                        return;

                    CreatePatternList[i].IsSetPatternData = false;
                }

                IsRoundEnd = true;
                // The 3-second round coroutine starts; IsRoundEnd was set on the line above so
                // this branch is not entered again meanwhile.
                StartCoroutine(CorutineDefenseRoundStart(3.0f));
            }

            return;
        }

        if (IsStart == false)
        {
            // 스테이지 Data 체크하는 곳

            if (ManagerCS.instance.SceneInfo_List == null)
                return;
                                          
            // CurrentSceneNumber must index SceneInfo_List. Otherwise the spawn is retried each
            // frame after logging.
            if (ManagerCS.instance.SceneInfo_List.Count <= ManagerCS.instance.CurrentSceneNumber)
            {
                Debug.Log(this.transform.name + " -- CurrentSceneNumber Over ERROR --");
                return;
            }


            if (ManagerCS.instance.GameType == global::GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == global::GAME_TYPE.GUILDTOWER_GAME_TYPE)
            {
                // The first tower rush wave uses a 0.7-second delay. Later waves use 2.7 seconds.
                CreateTowerRushMonster(0.7f, NowCount);
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
            {
                CreateTwistDungeonMonster();
				bFirstCreateFinish = true;
			}
            else
            {
                CreateAdventureMonster();
				bFirstCreateFinish = true;
			}
            IsStart = true;
            return;
        }
        else if (IsStart == true)
        {
            // PhaseCount 체크하는 곳
            if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
            {
                for (int i = 0; i < CreatePatternList.Count; i++)
                {
                    // Any live monster of the current wave ends the frame. Dead ones have their
                    // slot data cleared so IsPatternClear can later see them as done.
                    if (CreatePatternList[i].GetMonsterData().MonsterCreateData.aprType == NowCount)
                    {
                        if (CreatePatternList[i].IsMonsterDie() == false)
                        {
                            return;
                        }
                        else
                        {
                            CreatePatternList[i].IsSetPatternData = false;
                        }
                    }
                }

                BattleManager battleMgr = GameObject.Find("BattleManager").GetComponent<BattleManager>();
                // Once the BattleManager reports the battle ended, no further waves are started.
                if (battleMgr != null && battleMgr.GetManagerEnd() == true)
                    return;

                if (NowCount < MaxCount)
                {
                    NowCount++;

                    WaveLoading(NowCount);
                    // For example, wave 2 with spawn times 10 and 15 gives 25 + 2 = 27 seconds
                    // added to StageMaxTime.
                    addTimeSpan = SetRemainTime(NowCount);
                    addTimeSpan += 2.0f;
                    ManagerCS.instance.StageMaxTime += (int)addTimeSpan;

                    if (ManagerCS.instance.SceneInfo_List.Count <= ManagerCS.instance.CurrentSceneNumber)
                    {
                        Debug.Log("-- CurrentSceneNumber Over ERROR --");
                        return;
                    }

                    CreateTowerRushMonster(2.7f, NowCount);
                }
            }
        }
    }
    /// <summary>
    /// Waits, then sets the leader's current HP to zero. It is started from the crystal's destroy
    /// callback.
    /// </summary>
    IEnumerator SetDefenseHeroHP(int hp, float time)
    {
        yield return new WaitForSeconds(time);
        ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData.CurrentHP = 0;
    }

    /// <summary>
    /// Sums the spawn time of every scene 0 entry whose aprType equals the given wave, truncating
    /// each to an int. It returns 0 if the wave has no entries.
    /// </summary>
    public int SetRemainTime(int _NowCount)
    {
        SceneInfo sceneInfo = ManagerCS.instance.SceneInfo_List[0];
        int time = 0;

        for (int i = 0; i < sceneInfo.MobSpawnInfo_List.Count; i++)
        {
            if (_NowCount.Equals(sceneInfo.MobSpawnInfo_List[i].MonsterCreateData.aprType) == false)
                continue;

            time += (int)sceneInfo.MobSpawnInfo_List[i].MonsterCreateData.time;
        }

        return time;
    }

    /// <summary>
    /// Reads the boss flag from scene 0's tower rush data.
    /// </summary>
    public bool IsTowerRushBoss()
    {
        SceneInfo sceneInfo = ManagerCS.instance.SceneInfo_List[0];
        return sceneInfo.TowerRushData.bBoss;
    }

    /// <summary>
    /// Shows the banner for the given wave. The banner is loaded as the prefab whose name ends with
    /// that number and parented to the WarningCamera object.
    /// </summary>
    void WaveLoading(int count)
    {
        GameObject prefab = (Resources.Load("Prefab/Etc/e_wave" + count) as GameObject);
        Vector3 prefabLocalPos = prefab.transform.position;
        Vector3 prefabLocalScale = prefab.transform.localScale;

        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = GameObject.Find("WarningCamera").transform;
        // Reparenting changes the local transform, so the prefab's own position and scale are
        // reapplied as local values.
        go.transform.localPosition = prefabLocalPos;
        go.transform.localScale = prefabLocalScale;
    }

    #region 스테이지 몬스터 생성 함수
    /// <summary>
    /// Initializes every slot whose patternNumber equals a spawn entry's posindex. It does not fill
    /// CreatePatternList, so Update does not track these slots.
    /// </summary>
    void CreateAdventureMonster()
    {
        int sceneNumber = ManagerCS.instance.CurrentSceneNumber;
        SceneInfo info = ManagerCS.instance.SceneInfo_List[sceneNumber];

        for (int i = 0; i < info.MobSpawnInfo_List.Count; i++)
        {
            for (int j = 0; j < MonsterPatternList.Count; j++)
            {
                if (MonsterPatternList[j] == null)
                {
                    Debug.Log("-- MonsterPatternList[" + j + "] NULL ERROR --");
                    continue;
                }

                if (MonsterPatternList[j].patternNumber.Equals(info.MobSpawnInfo_List[i].MonsterCreateData.posindex))
                {
                    MonsterPatternList[j].InitPatternData(info.MobSpawnInfo_List[i], info.TowerRushData);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds CreatePatternList with the slots of the given wave, initializes them from the
    /// current scene's entries, and then starts each one after the delay.
    /// </summary>
    void CreateTowerRushMonster(float _DelayTime, int _NowCount)
    {
        Debug.LogWarning("--------------------타워 러시 몬스터 생성--------------------");

        int sceneNumber = ManagerCS.instance.CurrentSceneNumber;
        SceneInfo info = ManagerCS.instance.SceneInfo_List[sceneNumber];

        CreatePatternList.Clear();
        for (int i = 0; i < info.MobSpawnInfo_List.Count; i++)
        {
            if (_NowCount.Equals(info.MobSpawnInfo_List[i].MonsterCreateData.aprType) == false)
                continue;

            for (int j = 0; j < MonsterPatternList.Count; j++)
            {
                if (MonsterPatternList[j] == null)
                    continue;

                if (MonsterPatternList[j].patternNumber.Equals(info.MobSpawnInfo_List[i].MonsterCreateData.posindex))
                {
                    MonsterPatternList[j].InitPatternData(info.MobSpawnInfo_List[i], info.TowerRushData);
                    // A slot matching several entries of the wave is initialized once for each
                    // entry and added to the list once per match.
                    CreatePatternList.Add(MonsterPatternList[j]);
                }
            }
        }

        // Both callers pass NowCount, so this filter keeps every slot added above.
        for (int i = 0; i < CreatePatternList.Count; i++)
        {
            if (CreatePatternList[i].GetMonsterData().MonsterCreateData.aprType == NowCount)
                CreatePatternList[i].SetTowerRushMonster(_DelayTime);
        }
    }
    //새로운 던전 타입 몬스터 생성함수.
    void CreateTwistDungeonMonster()
    {
        int sceneNumber = ManagerCS.instance.CurrentSceneNumber;
        SceneInfo info = ManagerCS.instance.SceneInfo_List[sceneNumber];
        for (int i = 0; i < info.MobSpawnInfo_List.Count; i++)
        {
            for (int j = 0; j < MonsterPatternList.Count; j++)
            {
                if (MonsterPatternList[j] == null)
                {
                    Debug.Log("-- MonsterPatternList[" + j + "] NULL ERROR --");
                    continue;
                }

                if (MonsterPatternList[j].patternNumber.Equals(info.MobSpawnInfo_List[i].TwistMonsterData.posindex))
                {
                    MonsterPatternList[j].InitTwistPatternData(info.MobSpawnInfo_List[i], info.TowerRushData);
                }
            }
        }
    }
    #endregion
    #region Defense Mode 몬스터 생성 함수
    /// <summary>
    /// Spawns one defense round. A normal round uses table entries whose pIdx equals the phase, and
    /// a warning wave uses entries whose pIdx equals the phase plus 10000. Slots are spawned in
    /// table order, 0.1 seconds apart.
    /// </summary>
    IEnumerator CorutineCreateDefenseMonster(bool _IsWarning)
    {
        //생성할 몬스터 독립 데이터 List
        List<DefenseWorld.SpawnDesc> SpawnList = TableManagerCS.instance.DefenseModeTable.roundMonserSpawnList.FindAll((DefenseWorld.SpawnDesc desc) =>
        {
            if (_IsWarning == false)
                return desc.pIdx == ManagerCS.instance.DefenseRecord.phase;
            else
                return desc.pIdx == ManagerCS.instance.DefenseRecord.phase + 10000;
        });
        //몬스터 추가 능력치가 랜덤으로 나모로씀
        mList_Abil = new CombatUnitAbilities[4];

        //생성할 몬스터 Pattern List
        CreatePatternList.Clear();
        // The enemy list is emptied before the new round is spawned, and Update's alive check
        // reads this list.
        ManagerCS.instance.EnemyList.Clear();

        BattleManager _pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        Debug.LogWarning("SpawnList 갯수:" + SpawnList.Count);
        int i = 0;
        while (i < SpawnList.Count)
        {
            //게임이 끝났으면 코루틴 종료
            if (_pBattleManager != null && _pBattleManager.GetManagerEnd() == true)
            {
                yield break;
            }

            //생성 리스트 순으로 개별 몬스터 생성
            MonsterPattern pattern = MonsterPatternList.Find(row => row.patternNumber == SpawnList[i].patternNomber);
            CombatUnitAbilities abil;

            // All entries sharing an mList value within this round get the same rolled abilities.
            // For example, two entries with mList 1002 both use slot 1.
            if (mList_Abil[SpawnList[i].mList - 1001] == null)
            {
                abil = TableManagerCS.instance.DefenseModeTable.ChooseOne(SpawnList[i].mList, new System.Random());
                mList_Abil[SpawnList[i].mList - 1001] = abil;
            }
            else
            {
                abil = mList_Abil[SpawnList[i].mList - 1001];
            }

            pattern.CreateDefenseMonster(SpawnList[i], abil);
            CreatePatternList.Add(pattern);

            //Pattern 생성 delay
            yield return new WaitForSeconds(0.1f);

            i++;
        }

        Debug.LogWarning("----------- 생성 완료 -------------------");
    }
    #endregion
    /// <summary>
    /// Same matching and initialization as the adventure spawn.
    /// </summary>
    void CreateBossRaidMonster()
    {
        int sceneNumber = ManagerCS.instance.CurrentSceneNumber;
        SceneInfo info = ManagerCS.instance.SceneInfo_List[sceneNumber];

        for (int i = 0; i < info.MobSpawnInfo_List.Count; i++)
        {
            for (int j = 0; j < MonsterPatternList.Count; j++)
            {
                if (MonsterPatternList[j] == null)
                {
                    Debug.Log("-- MonsterPatternList[" + j + "] NULL ERROR --");
                    continue;
                }
                if (MonsterPatternList[j].patternNumber.Equals(info.MobSpawnInfo_List[i].MonsterCreateData.posindex))
                {
                    MonsterPatternList[j].InitPatternData(info.MobSpawnInfo_List[i], info.TowerRushData);
                }
            }
        }
    }

    #region 몬스터 패턴이 모두 끝났는지 체크하는 함수들
    /// <summary>
    /// True when no slot still has pattern data set. Null slots are skipped, and an empty list
    /// gives true.
    /// </summary>
    public bool IsPatternClear()
    {
        for (int i = 0; i < MonsterPatternList.Count; i++)
        {
            if (MonsterPatternList[i] == null)
            {
                Debug.Log("-- MonsterPatternList[" + i + "] NULL ERROR --");
                continue;
            }
            if (MonsterPatternList[i].IsSetPatternData == true)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Marks dead the monster of every slot whose patternNumber equals the given position index.
    /// </summary>
    public void SetMonsterPatternNumber(int _PositionIndex)
    {
        for (int i = 0; i < MonsterPatternList.Count; i++)
        {
            if (MonsterPatternList[i] == null)
                continue;

            if (_PositionIndex == MonsterPatternList[i].patternNumber)
                MonsterPatternList[i].SetMonsterDie();
        }
    }
    #endregion
    /// <summary>
    /// Pauses or resumes every slot. IsPhaseEnd follows the same value, so defense round checks
    /// stop while paused.
    /// </summary>
    public void PauseMonsterPattern(bool _IsSet)
    {
        for (int i = 0; i < MonsterPatternList.Count; i++)
        {
            if (MonsterPatternList[i] == null)
                continue;

            MonsterPatternList[i].IsPatternPause = _IsSet;
        }

        IsPhaseEnd = _IsSet;
    }

    /// <summary>
    /// Clears the set-data flag on every slot, which makes IsPatternClear return true.
    /// CreatePatternList is left as is.
    /// </summary>
    public void DestroyMonsterPattern()
    {
        for (int i = 0; i < MonsterPatternList.Count; i++)
        {
            if (MonsterPatternList[i] == null)
                continue;

            MonsterPatternList[i].IsSetPatternData = false;
        }
    }

    #region 디펜스 모드 패턴 체크 코루틴
    /// <summary>
    ///  딜레이 명령 1가지 실행
    /// </summary>
    IEnumerator CorutineDefensePhaseStart(float _waitTime)
    {
        // The two waits add up to _waitTime, which is 1 second from Update, with the banner shown
        // half a second before spawning.
        yield return new WaitForSeconds(_waitTime - 0.5f);
        BattleManager pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        // If the game has already ended, IsRoundEnd is left true, so Update stays idle.
        if (pBattleManager.IsGameEndState() == false)
        {
            GameObject _phaseImg = GameObject.Find("Defense_UI").transform.FindChild("UI Root (2D)/DefencePhase1").gameObject;
            GameObject phaseImg = NGUITools.AddChild(_phaseImg.transform.parent.gameObject, _phaseImg);

            phaseImg.transform.localPosition = _phaseImg.transform.localPosition;
            phaseImg.transform.FindChild("PhaseCount").GetComponent<UILabel>().text = "[i][b]" + SSLocalization.Format("InDefense", 35, ManagerCS.instance.DefenseRecord.phase);
            phaseImg.transform.FindChild("PhaseRound").GetComponent<UILabel>().text = SSLocalization.Format("InDefense", 17, ManagerCS.instance.DefenseRecord.round);
            phaseImg.SetActive(true);
            UnityEngine.Object.Destroy(phaseImg, 3f);
            // Starting on a round that is a multiple of 5 queues a warning wave after that round.
            if (ManagerCS.instance.DefenseRecord.round % 5 == 0)
                IsWarningRound = true;

            yield return new WaitForSeconds(0.5f);

            // In-game resources are unloaded before the round's monsters are created.
            ManagerCS.instance.UnloadInGameResource();

            StartCoroutine(CorutineCreateDefenseMonster(false));
            IsRoundEnd = false;
        }
    }


    /// <summary>
    /// Decides what follows a cleared round: a warning wave, a phase clear with a map load, or the
    /// next round. It first waits _waitTime minus 0.5 seconds.
    /// </summary>
    IEnumerator CorutineDefenseRoundStart(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime - 0.5f);
        int CurrentPhase = ManagerCS.instance.DefenseRecord.phase;
        int CurrentRound = ManagerCS.instance.DefenseRecord.round;
        BattleManager pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();

        // Nothing follows when the game has already ended, and IsRoundEnd stays true.
        if (pBattleManager.IsGameEndState() == false)
        {
            ManagerCS.instance.UnloadInGameResource();

            //현제 페이즈의 최대 라운드에 도달했을경우
            if (CurrentRound >= TableManagerCS.instance.DefenseModeTable.phaseBasicList[CurrentPhase - 1].maxRound)
            {
                //Warning 다음 라운드일 경우
                if (IsWarningRound == true)
                {
                    IsWarningRound = false;
                    // The warning branches give no score bonus, while the other branches add fixed
                    // amounts.
                    pBattleManager.AddComboTime(-4);
                    pBattleManager.AniDefenseScore();

                    GameObject _roundImg = GameObject.Find("Defense_UI").transform.FindChild("UI Root (2D)/DefenceWarning").gameObject;
                    GameObject roundImg = NGUITools.AddChild(_roundImg.transform.parent.gameObject, _roundImg);

                    roundImg.transform.localPosition = _roundImg.transform.localPosition;
                    roundImg.SetActive(true);
                    UnityEngine.Object.Destroy(roundImg, 3f);

                    pBattleManager.MoveLeaderPositionEffect();
                    yield return new WaitForSeconds(0.5f);
                    pBattleManager.InitLeaderPosition();
                    yield return new WaitForSeconds(1.5f);
                    StartCoroutine(CorutineCreateDefenseMonster(true));
                    IsRoundEnd = false;
                }
                else
                {
                    // A phase clear adds 30000 to both the total and phase scores before the combo
                    // score is calculated.
                    pBattleManager.AddDefenseScore(30000);
                    pBattleManager.AddDefensePhaseScore(30000);
                    pBattleManager.CalcComboScore();
                    pBattleManager.AniDefenseScore();

                    //다음 페이즈나 라운드의 속성을 체크하기 위해 값 대입.
                    if (TableManagerCS.instance.DefenseModeTable.phaseBasicList.Count <= CurrentPhase)
                    {
                        // Combined with the increment below, this leaves the phase unchanged when
                        // no later phase exists in the table. With 5 entries and CurrentPhase 5,
                        // the phase stays at 5.
                        ManagerCS.instance.DefenseRecord.phase--;
                    }

                    // IsPhaseEnd stays set, so Update's defense branch does nothing more while the
                    // next map loads.
                    IsPhaseEnd = true;
                    ManagerCS.instance.DefenseRecord.phase++;
                    ManagerCS.instance.DefenseRecord.round = 1;
                    ManagerCS.instance.CurrentSceneNumber++;

                    // The updated 1-based phase, less one, selects the entry of the phase being
                    // loaded.
                    string scene_name = TableManagerCS.instance.DefenseModeTable.phaseBasicList[ManagerCS.instance.DefenseRecord.phase - 1].map_name;
                    StartCoroutine(ManagerCS.instance.CorutineLoadLevel(scene_name));
                }
            }
            else
            {
                // For a round below the maximum, combo time is reduced by 4 before the next wave,
                // whichever sub-branch follows.
                pBattleManager.AddComboTime(-4);
                pBattleManager.AniDefenseScore();

                //Warning 라운드 끝난 이후 일 때
                if (IsWarningRound == false)
                {
                    pBattleManager.AddDefenseScore(2000);
                    pBattleManager.AddDefenseRoundScore(2000);

                    ManagerCS.instance.DefenseRecord.round++;

                    GameObject _roundImg = GameObject.Find("Defense_UI").transform.FindChild("UI Root (2D)/DefenceRound").gameObject;
                    GameObject roundImg = NGUITools.AddChild(_roundImg.transform.parent.gameObject, _roundImg);

                    roundImg.transform.localPosition = _roundImg.transform.localPosition;
                    roundImg.transform.FindChild("RoundCount").GetComponent<UILabel>().text = SSLocalization.Format("InDefense", 17, ManagerCS.instance.DefenseRecord.round);
                    roundImg.SetActive(true);
                    UnityEngine.Object.Destroy(roundImg, 3f);

                    if (ManagerCS.instance.DefenseRecord.round % 5 == 0)
                        IsWarningRound = true;

                    pBattleManager.MoveLeaderPositionEffect();
                    yield return new WaitForSeconds(0.5f);
                    pBattleManager.InitLeaderPosition();
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(CorutineCreateDefenseMonster(false));
                    IsRoundEnd = false;
                }
                else
                {
                    GameObject _roundImg = GameObject.Find("Defense_UI").transform.FindChild("UI Root (2D)/DefenceWarning").gameObject;
                    GameObject roundImg = NGUITools.AddChild(_roundImg.transform.parent.gameObject, _roundImg);

                    roundImg.transform.localPosition = _roundImg.transform.localPosition;
                    roundImg.SetActive(true);
                    UnityEngine.Object.Destroy(roundImg, 3f);

                    IsWarningRound = false;

                    pBattleManager.MoveLeaderPositionEffect();
                    yield return new WaitForSeconds(0.5f);
                    pBattleManager.InitLeaderPosition();
                    yield return new WaitForSeconds(1.5f);
                    StartCoroutine(CorutineCreateDefenseMonster(true));
                    IsRoundEnd = false;
                }

                // The round UI is refreshed after either sub-branch has started its spawn.
                pBattleManager.SetRoundUI();
            }
        }
    }

    #endregion

    /// <summary>
    /// Spawns the current tower rush wave again with no start delay.
    /// </summary>
    public void CreateExBoss()
    {
        CreateTowerRushMonster(0.0f, NowCount);
    }
}

/// <summary>
/// Serializable so Unity can store and edit a spawn position object in the inspector.
/// </summary>
[System.Serializable]
public class MobCreatePos
{
    public GameObject mobPosBlock;
}
/// <summary>
/// Serializable holder for an array of spawn positions, editable in the inspector.
/// </summary>
[System.Serializable]
public class MonsterMakeList
{
    public MobCreatePos[] mobPos_List;
}
