/*
 * Spawns and tracks the battle's enemies and drives the battle phases around them. The AddMonster
 * variants load a monster's resources, place a clone on the ground, set it up in a fixed order of
 * init calls, give it a rising ID, append it to the shared ManagerCS.instance.EnemyList and, for
 * bosses, start a delayed boss panel. The per-frame Update methods read that list to draw
 * off-screen markers, refresh boss HP and the guild tower score, and prune dead entries. Once none
 * remain they open the portal or end the stage. SetGameReady and UpdateGameReady pause and release
 * every side for a fade-in period, and SetGameEnd then SetGameClear run the end of a stage once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ServerCommon.Tutorials;
using ServerCommon;
using Soccer;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Returns the new clone, or null when no prefab loads for the stat data's resname; in that
    /// case nothing is added to EnemyList and MonsterIDCount does not change.
    /// </summary>
    public GameObject AddMonster(Transform _StartTransform, MonsterSpawnInfo _MonsterSpawnData, TowerRushBossData _BossSpawnData, bool _IsSpawn, float _WaitTime, int _mType, int _AiType)
    {
        GameObject MonsterPrefab = null, MonsterStatusObject = null, MonsterSkinObject = null;
        LoadMonsterResource(_MonsterSpawnData.MonsterStatData.resname, out MonsterPrefab, out MonsterStatusObject, out MonsterSkinObject);
        if (null == MonsterPrefab)
        {
            Debug.LogWarning("-- Monster Add ERROR! --");
            return null;
        }

        // The clone stands at the spawn point's x and z with y fixed at 0.05, so the height of the
        // spawn transform is ignored.
        Vector3 StartPosition = new Vector3(_StartTransform.position.x, 0.05f, _StartTransform.position.z);
        GameObject MonsterClone = Instantiate(MonsterPrefab, StartPosition, _StartTransform.rotation) as GameObject;
        MonsterClone.name = _MonsterSpawnData.MonsterStatData.resname;

        // The monster type is an offset from NOMAL_MONSTER_TYPE: a create-data mtype of 2 gives
        // NOMAL_MONSTER_TYPE + 2.
        MONSTER_TYPE MType = (MONSTER_TYPE)(int)MONSTER_TYPE.NOMAL_MONSTER_TYPE + (int)_MonsterSpawnData.MonsterCreateData.mtype;
        // A positive _mType argument replaces the table value; 0 or a negative value keeps the
        // create data's type.
        if (_mType > 0)
        {
            MType = (MONSTER_TYPE)(int)MONSTER_TYPE.NOMAL_MONSTER_TYPE + _mType;
        }
        // A boss-type monster whose boss data has bBoss set is promoted to DEVIL_MONSTER_TYPE, and
        // the UI and intro branches below depend on that choice.
        if (_BossSpawnData != null && MType == MONSTER_TYPE.BOSS_MONSTER_TYPE && _BossSpawnData.bBoss == true)
        {
            MType = MONSTER_TYPE.DEVIL_MONSTER_TYPE;
        }

        // GetComponent is not null-checked here, so the prefab must carry a MonsterAction. The
        // init calls run in this order: base action with ID and spawn slot first, then stats, then
        // transformation.
        MonsterAction MonsterAction_Instance = MonsterClone.GetComponent<MonsterAction>();
        // IDs start at 1000 and use MonsterIDCount before it is incremented below, so the first
        // spawn gets 1000, the next 1001 and so on.
        MonsterAction_Instance.initMonsterAction(1000 + MonsterIDCount, _MonsterSpawnData.StageNo, _MonsterSpawnData.MonsterCreateData.posindex, _IsSpawn, _WaitTime, MonsterStatusObject, MonsterSkinObject);
        MonsterAction_Instance.InitMonsterStat(MType, _MonsterSpawnData.MonsterCreateData.gold, _MonsterSpawnData.MonsterCreateData.exp, _MonsterSpawnData.MonsterCreateData.scalerate, _MonsterSpawnData.MonsterStatData, _AiType);
        MonsterAction_Instance.InitMonsterTransformation(_MonsterSpawnData.MonsterCreateData.tidx);

        // Skill data comes from the regular tables unless boss data is given with bBoss set; in
        // that case devil spawn data and the boss's trap pattern are used instead.
        if (_BossSpawnData == null)
        {
            MonsterAction_Instance.InitSkillData();
        }
        else
        {
            if (_BossSpawnData.bBoss == true)
            {
                MonsterAction_Instance.InitDevilSpawnData(_BossSpawnData);

                if (TrapObjectManager != null)
                {
                    // The boss's trap list is tied to this clone; when TrapObjectManager is
                    // missing the monster still spawns, only without traps.
                    TrapObjectManager.SetTrapPattern(MonsterClone, _BossSpawnData.bossTrapList);
                }
                else
                {
                    Debug.LogError("-- TrapObjectManager NULL --");
                }
            }
            else
            {
                MonsterAction_Instance.InitSkillData();
            }
        }

        // The counter is incremented only after a successful spawn, so a failed resource load
        // leaves no gap in IDs.
        MonsterIDCount++;

        // Adding the clone to the shared enemy list is what makes the navigation, HP gauge and
        // clear checks below see it.
        ManagerCS.instance.EnemyList.Add(MonsterClone);

        // Which boss panel appears depends on the game type. Tower and guild tower modes show it
        // only for boss data with bBoss set. Defense mode shows none. Every other mode shows it
        // for a boss-type monster, or for a devil during the InGameBasicPlay tutorial.
        if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            if (null != _BossSpawnData)
            {
                if (_BossSpawnData.bBoss)
                    StartCoroutine(CoroutineTowerBossUI(_WaitTime));
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
        {
            if (null != _BossSpawnData)
            {
                if (_BossSpawnData.bBoss)
                    StartCoroutine(CoroutineGuildTowerBossUI(_WaitTime));
            }
        }
        else if (ManagerCS.instance.GameType != GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            if (MType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
            {
                StartCoroutine(CorutineBossUI(_WaitTime));
            }
            else if (MType == MONSTER_TYPE.DEVIL_MONSTER_TYPE && TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
            {
                StartCoroutine(CorutineBossUI(_WaitTime));
            }
        }

        // In event mode the monster starts ready at once, and the same boss conditions used for
        // the UI above switch it into intro mode.
        if (IsEventMode)
        {
            if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
            {
                MonsterAction_Instance.IsGameReady = true;

                if (null != _BossSpawnData)
                {
                    if (_BossSpawnData.bBoss)
                        MonsterAction_Instance.SetIntroMode();
                }
            }
            else
            {
                MonsterAction_Instance.IsGameReady = true;

                if (MType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
                {
                    MonsterAction_Instance.SetIntroMode();
                }
                else if (MType == MONSTER_TYPE.DEVIL_MONSTER_TYPE && TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
                {
                    MonsterAction_Instance.SetIntroMode();
                }
            }
        }

        return MonsterClone;
    }

    /// <summary>
    /// Twist dungeon version of AddMonster. Stats come from TwistMonsterData, gold and exp are
    /// passed as 0, and drop info and _SpawnNum go to the stat or goblin init.
    /// </summary>
    public GameObject AddTwistDungeonMonster(Transform _StartTransform, MonsterSpawnInfo _MonsterSpawnData, TowerRushBossData _BossSpawnData, bool _IsSpawn, float _WaitTime, int _SpawnNum, int _mType = 0, int _AiType = 0)
    {
        GameObject MonsterPrefab = null, MonsterStatusObject = null, MonsterSkinObject = null;
        LoadMonsterResource(_MonsterSpawnData.TwistMonsterData.monabil.resname, out MonsterPrefab, out MonsterStatusObject, out MonsterSkinObject);
        if (null == MonsterPrefab)
        {
            Debug.LogWarning("-- Monster Add ERROR! --");
            return null;
        }

        Vector3 StartPosition = new Vector3(_StartTransform.position.x, 0.05f, _StartTransform.position.z);
        GameObject MonsterClone = Instantiate(MonsterPrefab, StartPosition, _StartTransform.rotation) as GameObject;
        MonsterClone.name = _MonsterSpawnData.TwistMonsterData.monabil.resname;

        // Same type rule as AddMonster: offset from NOMAL_MONSTER_TYPE, a positive _mType
        // overrides it, and a bBoss boss is promoted to devil.
        MONSTER_TYPE MType = (MONSTER_TYPE)(int)MONSTER_TYPE.NOMAL_MONSTER_TYPE + (int)_MonsterSpawnData.TwistMonsterData.mtype;
        if (_mType > 0)
        {
            MType = (MONSTER_TYPE)(int)MONSTER_TYPE.NOMAL_MONSTER_TYPE + _mType;
        }
        if (_BossSpawnData != null && MType == MONSTER_TYPE.BOSS_MONSTER_TYPE && _BossSpawnData.bBoss == true)
        {
            MType = MONSTER_TYPE.DEVIL_MONSTER_TYPE;
        }

        MonsterAction MonsterAction_Instance = MonsterClone.GetComponent<MonsterAction>();

        // A prefab without MonsterAction is treated as a goblin in the else branch, which expects
        // a GoblinAction component and does not check for it.
        if (MonsterAction_Instance != null)
        {
            MonsterAction_Instance.initMonsterAction(1000 + MonsterIDCount, _MonsterSpawnData.StageNo, _MonsterSpawnData.TwistMonsterData.posindex, _IsSpawn, _WaitTime, MonsterStatusObject, MonsterSkinObject);
            MonsterAction_Instance.InitMonsterStat(MType, 0, 0, _MonsterSpawnData.TwistMonsterData.scalerate, _MonsterSpawnData.TwistMonsterData.monabil, _AiType, _MonsterSpawnData.TwistMonsterData.drinfo, _SpawnNum);

            if (_BossSpawnData == null)
            {
                MonsterAction_Instance.InitSkillData();
            }
            else
            {
                if (_BossSpawnData.bBoss == true)
                {
                    MonsterAction_Instance.InitDevilSpawnData(_BossSpawnData);

                    if (TrapObjectManager != null)
                    {
                        TrapObjectManager.SetTrapPattern(MonsterClone, _BossSpawnData.bossTrapList);
                    }
                    else
                    {
                        Debug.LogError("-- TrapObjectManager NULL --");
                    }
                }
                else
                {
                    MonsterAction_Instance.InitSkillData();
                }
            }

            MonsterIDCount++;

            ManagerCS.instance.EnemyList.Add(MonsterClone);

            // The boss panel follows the current stage's bossmap flag rather than _BossSpawnData,
            // so every monster spawned on a boss stage starts this coroutine.
            if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.bBoss)
            {
                StartCoroutine(CorutineTwistBossUI(_WaitTime));
            }

            if (IsEventMode)
            {
                // In event mode every twist monster starts ready; intro mode is only for spawns
                // carrying boss data with bBoss set.
                MonsterAction_Instance.IsGameReady = true;
                if (null != _BossSpawnData)
                {
                    if (_BossSpawnData.bBoss)
                        MonsterAction_Instance.SetIntroMode();
                }
            }
        }
        else
        {
            // The goblin's time limit comes from the current twist stage. Its ID base is 10000
            // instead of 1000, but it shares MonsterIDCount with ordinary monsters, so the two
            // ranges advance together.
            GoblinAction GoblinAction_Instance = MonsterClone.GetComponent<GoblinAction>();
            GoblinInfo pData = new GoblinInfo();
            pData.abilities = _MonsterSpawnData.TwistMonsterData.monabil;
            pData.timeLimit = ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].timelimit;
            GoblinAction_Instance.InitGoblinAction(pData, 10000 + MonsterIDCount, MonsterStatusObject, MonsterSkinObject, _MonsterSpawnData.TwistMonsterData.drinfo, _SpawnNum, _MonsterSpawnData.TwistMonsterData.posindex);

            MonsterIDCount++;

            ManagerCS.instance.EnemyList.Add(MonsterClone);
        }

        return MonsterClone;
    }

    /// <summary>
    /// Spawns a monster with a fixed MO_BOSS_MONSTER_TYPE and AI type 0. No skill data or
    /// transformation init runs, and no boss panel is started.
    /// </summary>
    public GameObject AddMoDungeonMonster(Transform _StartTransform, MonsterSpawnInfo _MonsterSpawnData, bool _IsSpawn, float _WaitTime = 0f)
    {
        GameObject MonsterPrefab = null, MonsterStatusObject = null, MonsterSkinObject = null;
        LoadMonsterResource(_MonsterSpawnData.MonsterStatData.resname, out MonsterPrefab, out MonsterStatusObject, out MonsterSkinObject);
        if (null == MonsterPrefab)
        {
            Debug.LogWarning("-- Monster Add ERROR! --");
            return null;
        }

        Vector3 StartPosition = new Vector3(_StartTransform.position.x, 0.05f, _StartTransform.position.z);
        GameObject MonsterClone = Instantiate(MonsterPrefab, StartPosition, _StartTransform.rotation) as GameObject;
        MonsterClone.name = _MonsterSpawnData.MonsterStatData.resname;

        MonsterAction MonsterAction_Instance = MonsterClone.GetComponent<MonsterAction>();
        MonsterAction_Instance.initMonsterAction(1000 + MonsterIDCount, _MonsterSpawnData.StageNo, _MonsterSpawnData.MonsterCreateData.posindex, _IsSpawn, _WaitTime, MonsterStatusObject, MonsterSkinObject);

        // Unlike AddMonster, the ID is consumed and the clone is listed before InitMonsterStat
        // runs, so stats are set on an already registered enemy.
        MonsterIDCount++;

        ManagerCS.instance.EnemyList.Add(MonsterClone);

        MonsterAction_Instance.InitMonsterStat(MONSTER_TYPE.MO_BOSS_MONSTER_TYPE, _MonsterSpawnData.MonsterCreateData.gold, _MonsterSpawnData.MonsterCreateData.exp, _MonsterSpawnData.MonsterCreateData.scalerate, _MonsterSpawnData.MonsterStatData, 0);

        return MonsterClone;
    }

    /// <summary>
    /// Waits the spawn delay so the boss panel appears together with the delayed monster, then
    /// fills the gauge at once instead of waiting for the next refresh.
    /// </summary>
    IEnumerator CorutineBossUI(float _Second)
    {
        yield return new WaitForSeconds(_Second);
        BossInfo_UI.SetActive(true);

        UpdateBossHpGauge();
    }

    /// <summary>
    /// Tower rush boss panel: activates the tower panel, sets the devil portrait for tower rush,
    /// then fills the HP gauge.
    /// </summary>
    IEnumerator CoroutineTowerBossUI(float _Second)
    {
        yield return new WaitForSeconds(_Second);
        TowerBossInfo_UI.SetActive(true);

        setDevilBossImage(GAME_TYPE.TOWERRUSH_GAME_TYPE);

        UpdateBossHpGauge();
    }

    /// <summary>
    /// The guild tower panel gets its portrait before it is activated and gets no HP gauge refresh
    /// here; its score is handled by UpdateGuildTowerBossDamageUpdate.
    /// </summary>
    IEnumerator CoroutineGuildTowerBossUI(float _Second)
    {
        yield return new WaitForSeconds(_Second);

        setDevilBossImage(GAME_TYPE.GUILDTOWER_GAME_TYPE);
        GuildTowerBossInfo_UI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Twist dungeon bosses reuse the tower boss panel with the twist dungeon portrait.
    /// </summary>
    IEnumerator CorutineTwistBossUI(float _Second)
    {
        yield return new WaitForSeconds(_Second);
        TowerBossInfo_UI.SetActive(true);

        setDevilBossImage(GAME_TYPE.TWISTDUNGEON_GAME_TYPE);

        UpdateBossHpGauge();
    }

    /// <summary>
    /// Creates a treasure box at the spawn point on the ground (y = 0). The box is kept in
    /// TresureBoxList only when BoxAction accepts the parameters.
    /// </summary>
    public void AddTreasureBox(Transform _StartTransform, TreasureBoxParameter _BoxData)
    {
        GameObject TreasureBoxObject = ManagerCS.instance.LoadInGameResource("Prefab/Etc/e_Treasure_Box") as GameObject;
        GameObject BoxClone = Instantiate(TreasureBoxObject) as GameObject;
        BoxClone.name = TreasureBoxObject.name;

        BoxClone.transform.position = new Vector3(_StartTransform.position.x, 0f, _StartTransform.position.z);
        BoxClone.transform.rotation = _StartTransform.rotation;

        BoxAction BoxAction_Instance = BoxClone.GetComponent<BoxAction>();

        // When InitTreasureBox returns false the clone is destroyed straight away, so a rejected
        // box never appears or gets tracked.
        bool IsCreate = BoxAction_Instance.InitTreasureBox(_BoxData);
        if (IsCreate)
        {
            // The cubemap is applied to the child that has the same name as the box, and only when
            // that child has a renderer.
            Transform targetTransform = BoxClone.transform.FindChild(BoxClone.name);
            if (targetTransform != null && targetTransform.renderer != null)
            {
                ManagerCS.instance.ChangeCubemap(targetTransform.gameObject);
            }
            TresureBoxList.Add(BoxClone);
        }
        else
        {
            Destroy(BoxClone);
        }
    }

    /// <summary>
    /// Spawns the single goblin. It is skipped once IsCreateGoblin is set and on any scene past
    /// index 1, so only scenes 0 and 1 can create it.
    /// </summary>
    public void SetGoblin(Vector3 _StartPosition, Quaternion _StartRotation)
    {
        if (ManagerCS.instance.IsCreateGoblin)
            return;
        if (ManagerCS.instance.CurrentSceneNumber > 1)
        {
            return;
        }
        Debug.LogWarning("-- 고블린 생성 --");

        // Prefab, status object and skin are all looked up by the goblin abilities' resname from
        // ManagerCS.
        GameObject GoblinPrefab = ManagerCS.instance.GetMonsterPrefab(ManagerCS.instance.GoblinInfoData.abilities.resname);
        GameObject GoblinStatusObject = ManagerCS.instance.GetGoblinResource(ManagerCS.instance.GoblinInfoData.abilities.resname);
        GameObject GoblinSkinObject = ManagerCS.instance.GetGoblinSkin(ManagerCS.instance.GoblinInfoData.abilities.resname);

        GoblinObject = Instantiate(GoblinPrefab, _StartPosition, _StartRotation) as GameObject;
        GoblinObject.name = GoblinPrefab.name;

        GoblinAction GoblinAction_Instance = GoblinObject.GetComponent<GoblinAction>();
        // The goblin always gets ID 10000. The flag set below keeps later calls from making a
        // second goblin, and the goblin button is then shown.
        GoblinAction_Instance.InitGoblinAction(ManagerCS.instance.GoblinInfoData, 10000, GoblinStatusObject, GoblinSkinObject);

        ManagerCS.instance.IsCreateGoblin = true;
        ActiveGoblinBtn(true);
    }

    /// <summary>
    /// Per-frame edge marker for each living monster that is off screen. Dead monsters lose their
    /// icon, spawning monsters hide it, and on-screen monsters hide it.
    /// </summary>
    void UpdateMonsterNavigation()
    {
        Vector3 NaviPosition = Vector3.zero;
        bool IsScreenOut;
        MonsterAction MonsterAction_Instance = null;
        for (int MonsterIndex = 0; MonsterIndex < ManagerCS.instance.EnemyList.Count; MonsterIndex++)
        {
            if (ManagerCS.instance.EnemyList[MonsterIndex] == null)
            {
                continue;
            }

            MonsterAction_Instance = ManagerCS.instance.EnemyList[MonsterIndex].GetComponent<MonsterAction>();

            if (null == MonsterAction_Instance)
            {
                continue;
            }
            // HP is truncated to int before the test, so an HP of 0.7 counts as dead and its icon
            // is destroyed.
            if ((int)MonsterAction_Instance.MonsterHP <= 0)
            {
                if (MonsterAction_Instance.MonsterIcon != null)
                {
                    Destroy(MonsterAction_Instance.MonsterIcon);
                }
            }
            else
            {
                if (MonsterAction_Instance.MonsterIcon == null)
                {
                    // Icons are created lazily, placed under the object named "InGame" at half
                    // scale, and kept on the monster so later frames reuse them.
                    MonsterAction_Instance.MonsterIcon = Instantiate(MonsterNaviObject) as GameObject;
                    MonsterAction_Instance.MonsterIcon.transform.parent = GameObject.Find("InGame").transform;
                    MonsterAction_Instance.MonsterIcon.transform.localScale = Vector3.one * 0.5f;
                }
                if (MonsterAction_Instance.IsSpawnType == true)
                {
                    MonsterAction_Instance.MonsterIcon.SetActive(false);
                }
                else
                {
                    IsScreenOut = false;
                    NaviPosition = pMainCamera.WorldToScreenPoint(ManagerCS.instance.EnemyList[MonsterIndex].transform.position);

                    // A point behind the camera (negative z) projects mirrored, so both axes are
                    // flipped to push the marker toward the side the monster is really on.
                    if (NaviPosition.z < 0)
                    {
                        NaviPosition.x = Screen.width - NaviPosition.x;
                        NaviPosition.y = Screen.height - NaviPosition.y;
                    }
                    // Each axis is clamped 6 pixels inside the screen edge; leaving on either axis
                    // marks the monster as off screen.
                    if (NaviPosition.x <= 0)
                    {
                        NaviPosition.x = 6;
                        IsScreenOut = true;
                    }
                    else if (NaviPosition.x >= Screen.width)
                    {
                        NaviPosition.x = Screen.width - 6;
                        IsScreenOut = true;
                    }
                    if (NaviPosition.y <= 0)
                    {
                        NaviPosition.y = 6;
                        IsScreenOut = true;
                    }
                    else if (NaviPosition.y >= Screen.height)
                    {
                        NaviPosition.y = Screen.height - 6;
                        IsScreenOut = true;
                    }

                    if (IsScreenOut)
                    {
                        MonsterAction_Instance.MonsterIcon.SetActive(true);

                        UIHeight = transform.parent.GetComponentInChildren<UIRoot>().activeHeight;
                        UIWidth = transform.parent.GetComponentInChildren<UIRoot>().manualWidth;

                        // Screen pixels are mapped to UI coordinates centred on the root. With a
                        // screen width of 1920, a UI width of 1280 and x = 1914, the result is
                        // 1914 * 1280 / 1920 - 640 = 636.
                        float _CalWidth = NaviPosition.x * UIWidth / Screen.width - UIWidth / 2;
                        float _CalHeight = (NaviPosition.y * UIHeight) / Screen.height - UIHeight / 2;

                        MonsterAction_Instance.MonsterIcon.transform.localPosition = new Vector3(_CalWidth, _CalHeight, 0);
                    }
                    else
                    {
                        MonsterAction_Instance.MonsterIcon.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the HP of the first boss or devil found in EnemyList and then stops, so only one boss
    /// is reflected when several are alive.
    /// </summary>
    void UpdateBossHpGauge()
    {
        if (TestMode)
        {
            return;
        }
        MonsterAction MonsterAction_Instance = null;
        for (int MonsterIndex = 0; MonsterIndex < ManagerCS.instance.EnemyList.Count; MonsterIndex++)
        {
            if (ManagerCS.instance.EnemyList[MonsterIndex] == null)
            {
                continue;
            }

            MonsterAction_Instance = ManagerCS.instance.EnemyList[MonsterIndex].GetComponent<MonsterAction>();

            if (null == MonsterAction_Instance)
            {
                continue;
            }
            // HP is truncated and floored at 0 for display: 250 of 1000 gives a bar value of 0.25
            // and the label "250 / 1000", while -30 shows as "0 / 1000".
            int CurrentHp = (int)MonsterAction_Instance.MonsterHP;
            if (CurrentHp < 0)
                CurrentHp = 0;

            if (MonsterAction_Instance.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                // During the InGameBasicPlay tutorial a devil uses the normal boss panel; outside
                // the tutorial a devil uses the tower boss panel.
                if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
                {
                    BossInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = (float)CurrentHp / MonsterAction_Instance.Datas.maxHp;
                    BossInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>().text = CurrentHp.ToString() + " / " + MonsterAction_Instance.Datas.maxHp;
                }
                else if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
                {
                    TowerBossInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = (float)CurrentHp / MonsterAction_Instance.Datas.maxHp;
                    TowerBossInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>().text = CurrentHp.ToString() + " / " + MonsterAction_Instance.Datas.maxHp;
                }
                else
                {
                    TowerBossInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = (float)CurrentHp / MonsterAction_Instance.Datas.maxHp;
                    TowerBossInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>().text = CurrentHp.ToString() + " / " + MonsterAction_Instance.Datas.maxHp;
                }
                break;
            }
            else if (MonsterAction_Instance.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
            {
                BossInfo_UI.transform.FindChild("hp").GetComponent<UIProgressBar>().value = (float)CurrentHp / MonsterAction_Instance.Datas.maxHp;
                BossInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>().text = CurrentHp.ToString() + " / " + MonsterAction_Instance.Datas.maxHp;
                break;
            }
        }
    }

    /// <summary>
    /// Recomputes the guild tower score from damage dealt and writes it to the score label; this
    /// runs only in guild tower mode and outside test mode.
    /// </summary>
    void UpdateGuildTowerBossDamageUpdate()
    {
        if (TestMode)
            return;

        if(ManagerCS.instance.GameType != GAME_TYPE.GUILDTOWER_GAME_TYPE)
            return;

        // The smaller-tier divisor applies when the end data has no boss sequence ID (0) or the
        // current scene is not a boss scene; otherwise the other divisor is used. The score is the
        // try bonus plus damage divided by that divisor.
        if(ManagerCS.instance.GuildTowerRushEndData.bossSeqID == 0 ||
           ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].TowerRushData.bBoss == false)
        {
            nGuildTowerBossScore = (Inzaghi)(ServerCommon.GameConstraints.GuildRaid_Boss_TryBonusScore
                + GetGuildTowerBossDamageHP() / ServerCommon.GameConstraints.GuildRaid_NomBossScoreDivide);
        }
        else
        {
            nGuildTowerBossScore = (Inzaghi)(ServerCommon.GameConstraints.GuildRaid_Boss_TryBonusScore
                + GetGuildTowerBossDamageHP() / ServerCommon.GameConstraints.GuildRaid_AwkBossScoreDivide);
        }

        // The score is truncated to int and shown with thousands separators, so 1234567 displays
        // as "1,234,567".
        int Score = (int)nGuildTowerBossScore;
        GetGuildTowerScoreLabel().text = Score.ToString("#,##0");
    }

    /// <summary>
    /// Drops destroyed or dead enemies from EnemyList. Once none remain, it checks whether the
    /// spawn pattern is finished and advances the stage. This is skipped during the ready phase and
    /// in tower, guild tower and defense modes.
    /// </summary>
    void UpdateMonsterList()
    {
        if (TestMode)
        {
            return;
        }

        if (IsGameReady)
        {
            return;
        }

        if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
        {
            return;
        }

        int MonsterCount = ManagerCS.instance.EnemyList.Count;
        MonsterAction MonsterAction_Instance = null;
        GoblinAction GoblinAction_Instance = null;
        // The list is walked from the end so that RemoveAt does not shift entries that have not
        // been visited yet.
        for (int DeathCount = ManagerCS.instance.EnemyList.Count - 1; DeathCount >= 0; DeathCount--)
        {
            if (ManagerCS.instance.EnemyList[DeathCount] == null)
            {
                // CheckGravityEnemy gets the index before removal, while it still points at the
                // departing entry.
                CheckGravityEnemy(DeathCount);
                ManagerCS.instance.EnemyList.RemoveAt(DeathCount);
                MonsterCount--;
                continue;
            }
            
            MonsterAction_Instance = ManagerCS.instance.EnemyList[DeathCount].GetComponent<MonsterAction>();
            if (MonsterAction_Instance != null)
            {
                if ((int)MonsterAction_Instance.MonsterHP <= 0)
                {
                    CheckGravityEnemy(DeathCount);
                    ManagerCS.instance.EnemyList.RemoveAt(DeathCount);
                    MonsterCount--;
                }
            }
            else
            {
                // Entries without MonsterAction are checked as goblins. An entry that has neither
                // component is never removed and keeps MonsterCount above zero.
                GoblinAction_Instance = ManagerCS.instance.EnemyList[DeathCount].GetComponent<GoblinAction>();
                if (GoblinAction_Instance != null)
                {
                    if (GoblinAction_Instance.GoblinHP <= 0)
                    {
                        CheckGravityEnemy(DeathCount);
                        ManagerCS.instance.EnemyList.RemoveAt(DeathCount);
                        MonsterCount--;
                    }
                }
            }
        }
        if (MonsterCount > 0)
        {
            return;
        }

        if (PortalObjectManager == null)
        {
            Debug.Log("PortalObjectManager NULL ERROR!");
            return;
        }

        if (pMobPatternManager == null)
        {
            return;
        }

        // An empty enemy list only advances the stage when the portal and pattern managers exist
        // and the game has not already ended.
        if (IsGameEndState())
        {
            return;
        }
        
        // IsClearMonster limits the clear handling to once; it is set only after the pattern
        // reports clear, so an empty list between waves is checked again on later frames.
        if (IsClearMonster == false)
        {
            bool IsPatternClear = pMobPatternManager.IsPatternClear();

            if (IsPatternClear == true)
            {
                if (ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
                {
                    PortalObjectManager.SetOpenDoor();
                }
                else
                {
                    // On the last twist scene (index MaxSceneNumber - 1) the game ends as cleared.
                    // Boss scenes open the portal. Other scenes hide the timer, lock skills, zoom
                    // the camera and run the twist clear sequence.
                    if (ManagerCS.instance.CurrentSceneNumber == ManagerCS.instance.MaxSceneNumber - 1)
                    {
                        SetGameEnd(true);
                    }
                    else
                    {
                        if (ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.bBoss == true)
                        {
                            PortalObjectManager.SetOpenDoor();
                        }
                        else
                        {
                            if (InGameUI.transform.FindChild("AnchorCT/time").gameObject.activeSelf)
                                InGameUI.transform.FindChild("AnchorCT/time").gameObject.SetActive(false);

                            TwistDungeonClearSkillLock();
                            pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(4f, 100f, 0.07f, 0.07f);
                            StartCoroutine(TwistDungeonClear());
                        }
                    }
                }
                IsClearMonster = true;
            }
        }
    }

    /// <summary>
    /// Starts the fade-in pause: it records the start time, idles allies and pauses monster
    /// patterns outside event mode. UpdateGameReady ends the pause after FaidInTime.
    /// </summary>
    void SetGameReady()
    {
        IsGameReady = true;
        GameReadyTimer = Time.time;

        IdleAllyObjects(true);

        if (IsEventMode == false)
        {
            if (pMobPatternManager != null)
            {
                pMobPatternManager.PauseMonsterPattern(true);
            }
        }

        // Test mode keeps the pause but skips every start effect and leaves IsStageStart
        // unchanged.
        if (TestMode)
        {
            return;
        }

        switch (ManagerCS.instance.GameType)
        {
            case GAME_TYPE.ADVENTURE_GAME_TYPE:
            case GAME_TYPE.EVENT_GAME_TYPE:
            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
            case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                // IsStageStart is false only before the first scene's ready phase, so the
                // combat-start effect, sound and leader voice play once. Later scenes show the
                // boss effect only from the last scene (index MaxSceneNumber - 1) onward, outside
                // event mode.
                if (ManagerCS.instance.IsStageStart == false)
                {
                    if (TutorialManager.instance.CurrentTutorial != TutorialID.InGameBasicPlay)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_combat_start", 0.2f));
                        StartCoroutine(CorutineSound(2007, 0.2f));
                        // The first leader hero's voicesnd table string must parse as an integer
                        // sound ID; int.Parse throws otherwise.
                        StartCoroutine(CorutineSound(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(ManagerCS.instance.LFData[0].Index).voicesnd), 0.5f));
                    }
                }
                else
                {
                    if (IsEventMode == false && ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_boss_new", 0.2f));
                        StartCoroutine(CorutineSound(2007, 0.2f));
                    }
                }
                break;
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                if (ManagerCS.instance.IsStageStart == false)
                {
                    if (IsEventMode == false)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_top_combat_start", 0.2f));
                        StartCoroutine(CorutineSound(2007, 0.2f));
                    }
                }
                break;
            case GAME_TYPE.GUILDTOWER_GAME_TYPE:
                if (ManagerCS.instance.IsStageStart == false)
                {
                    if (IsEventMode == false)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_top_combat_start", 0.2f));
                        StartCoroutine(CorutineSound(2007, 0.2f));
                    }
                }
                break;
            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
                if (ManagerCS.instance.IsStageStart == false)
                {
                    if (IsEventMode == false)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_combat_start", 0.2f));
                        StartCoroutine(CorutineSound(2007, 0.2f));
                        StartCoroutine(CorutineSound(int.Parse(TableManagerCS.instance.HeroTable.FindHeroBase(ManagerCS.instance.LFData[0].Index).voicesnd), 0.5f));
                    }
                }
                else
                {
                    if (IsEventMode == false && ManagerCS.instance.CurrentSceneNumber >= ManagerCS.instance.MaxSceneNumber - 1)
                    {
                        StartCoroutine(CorutineEffect("Prefab/Etc/e_boss_new", 0.2f));
                        StartCoroutine(CorutineSound(2007, 0.2f));
                    }
                }
                break;
        }
        // Set after the switch so the first call still sees false and plays the opening effects.
        ManagerCS.instance.IsStageStart = true;
    }

    /// <summary>
    /// Once FaidInTime seconds have passed since SetGameReady, it releases every side: living
    /// leaders, all supporters and pets, the goblin if alive, and the monster patterns.
    /// </summary>
    void UpdateGameReady()
    {
        if (!IsGameReady)
        {
            return;
        }

        if (Time.time - GameReadyTimer >= FaidInTime)
        {
            IsGameReady = false;

            BlockButton.SetActive(false);

            LeaderAction LeaderAction_Instance = null;
            for (int LeaderIndex = 0; LeaderIndex < LeaderList.Count; LeaderIndex++)
            {
                LeaderAction_Instance = LeaderList[LeaderIndex].GetComponent<LeaderAction>();
                // Leaders at 0 HP or less stay in the ready state, so dead leaders are not
                // reactivated.
                if ((int)LeaderAction_Instance.pLeaderData.CurrentHP > 0)
                {
                    LeaderAction_Instance.IsGameReady = false;
                }
            }

            SupporterAction SupporterAction_Instance = null;
            for (int SupporterIndex = 0; SupporterIndex < SupportList.Count; SupporterIndex++)
            {
                SupporterAction_Instance = SupportList[SupporterIndex].GetComponent<SupporterAction>();
                SupporterAction_Instance.SetGameReady(false);
            }

            SupporterAction PetAction_Instance = null;
            for (int PetIndex = 0; PetIndex < PetList.Count; PetIndex++)
            {
                PetAction_Instance = PetList[PetIndex].GetComponent<SupporterAction>();
                PetAction_Instance.SetGameReady(false);
            }

            if (GoblinObject != null)
            {
                GoblinAction GoblinAction_Instance = GoblinObject.GetComponent<GoblinAction>();
                if (GoblinAction_Instance.GoblinHP > 0)
                {
                    GoblinAction_Instance.SetGameReady(false);
                }
            }

            // Patterns resume here whether or not SetGameReady paused them; in event mode they
            // were never paused.
            if (pMobPatternManager != null)
            {
                pMobPatternManager.PauseMonsterPattern(false);
            }
        }
    }

    void SetGrayScreen(bool _IsSet)
    {
        pMainCamera.GetComponent<GrayscaleEffect>().enabled = _IsSet;
    }

    /// <summary>
    /// Records the outcome of the stage. IsBossDie is set before the end-state check, so a clear
    /// call still marks the boss dead even after the game has already ended.
    /// </summary>
    public void SetGameEnd(bool _IsGameClear)
    {
        if (_IsGameClear == true)
        {
            IsBossDie = true;
        }

        if (IsGameEndState())
        {
            return;
        }

        // Only the first call after the end state starts sets these flags. IsGameEndDataSet is
        // reset so SetGameClear can run once, and IsGameContinue is true only for a failure.
        IsGameEndDataSet = false;
        IsGameEnd = true;
        IsGameClear = _IsGameClear;

        if (IsGameClear)
        {
            IsGameContinue = false;
        }
        else
        {
            IsGameContinue = true;
        }
    }

    /// <summary>
    /// Runs the clear sequence once: the game must be ended and cleared, not yet handled, and no
    /// devil gate door may be waiting for a choice.
    /// </summary>
    void SetGameClear()
    {
        if (!IsGameEndState())
        {
            return;
        }
        if (IsGameClear == false)
        {
            return;
        }
        if (IsGameEndDataSet == true)
        {
            return;
        }
        if (bDevilGateSelectDoor == true)
        {
            return;
        }

        // Set before any effects start so repeated calls return at the guard above.
        IsGameEndDataSet = true;

        StartCoroutine(CorutineIdleAllyObjects(0, true));
        // Allies go idle, remaining monsters are killed and the spawn pattern is destroyed before
        // the victory presentation.
        DeathAllMonster();


        pMobPatternManager.DestroyMonsterPattern();

        switch (ManagerCS.instance.GameType)
        {
            case GAME_TYPE.ADVENTURE_GAME_TYPE:
            case GAME_TYPE.EVENT_GAME_TYPE:
            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
            case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                break;
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                StartCoroutine(CorutineEffect("Prefab/Etc/e_top_victory", 2.5f));
                StartCoroutine(CorutineSound(2007, 2.5f));
                break;
            case GAME_TYPE.GUILDTOWER_GAME_TYPE:
                // A guild tower clear without a boss plays the raid victory effect and opens the
                // devil gate, then returns before the half-speed clear sequence.
                if (ManagerCS.instance.GuildTowerRushEndData.bBoss == false)
                {
                    StartCoroutine(CorutineEffect("Prefab/Etc/e_raid_victory", 2.5f));
                    StartCoroutine(CorutineSound(2007, 2.5f));
                    pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(4f, 100f, 0.07f, 0.07f);
                    StartCoroutine(CoroutineOpenGuildTowerDevilGate());
                    return;
                }
                break;
        }

        // Other modes slow the game to half speed, zoom the camera and start the clear coroutine;
        // adventure-type modes add no effect of their own.
        Time.timeScale = 0.5f;
        pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(4f, 100f, 0.07f, 0.07f);
        StartCoroutine(CorutineGameClear());
    }

    /// <summary>
    /// Reports IsGainGoldEnd as the in-game end state.
    /// </summary>
    public bool GetInGameEnd()
    {
        return IsGainGoldEnd;
    }
}
