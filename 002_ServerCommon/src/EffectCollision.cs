/*
 * Turns overlaps between a spawned attack effect and other colliders into hits during timed
 * windows. After setCollisionData stores the attacker, its CombatData, copies of its secondary,
 * pet and awakened-pet skill data, and the spawn time, each trigger enter or stay callback goes
 * through setTrigger, which picks a handler by game mode, attacker type and the other collider's
 * tag. Each handler scans the AttackData entries whose start–end window holds the time since spawn
 * and throttles repeat hits per target through HitObject. It then asks the attacker's hit-ID
 * record whether the skill data should be cleared or restored, calls the target's setHit and
 * spawns impact prefabs. A one-shot effect destroys itself after its first hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectCollision : MonoBehaviour {
    //공격 효과의 설정 
    public AttackData[] EfAttackData; //임팩트 타입의 AttackData 배열

    //공격 판정에 있어서 필요한 것들
    public bool IsAttackSetting; //어태커가 Wait 들어가면 false로 변함
    /// <summary>
    /// When true, the first delivered hit in any handler destroys the effect and ends processing of
    /// the remaining entries.
    /// </summary>
    private bool IsOneShot;
    /// <summary>
    /// Time.time when setCollisionData ran; each handler subtracts it from Time.time and compares
    /// the result with an entry's Attack_StartTime and Attack_EndTime.
    /// </summary>
    private float EffectStartTime;
    /// <summary>
    /// Combat data handed to the target's setHit; the handlers rewrite its secondary skill and pet
    /// lists before each delivered hit.
    /// </summary>
    private CombatData PlayCombatData;
    /// <summary>
    /// Its tag sets ObjectType, and its action component (LeaderAction, SupporterAction,
    /// MonsterAction, PvpAction or RealTimeArenaAction) supplies the hit-ID record and the
    /// battle-point data.
    /// </summary>
    private Transform AttackerTransform;
    /// <summary>
    /// Resolved once from the attacker's tag in setCollisionData; it drives setTrigger's dispatch
    /// outside the PvP modes and decides which action component the handlers look up.
    /// </summary>
    private CREATURE_TYPE ObjectType;
    /// <summary>
    /// One dictionary per EfAttackData entry, mapping a target ID to the Time.time of its last hit
    /// in that entry, so each window throttles the same target on its own.
    /// </summary>
    private Dictionary<int, float>[] HitObject;
    /// <summary>
    /// Snapshot of the secondary skill taken at setup; copied back into PlayCombatData on hits
    /// where GetHitID returns false, after an earlier hit may have replaced it with an empty
    /// BuffData.
    /// </summary>
    private BuffData SecondSkillBackUpData; //2차스킬
    /// <summary>
    /// Element-wise copy of the combat data's pet buff list; on hits where GetHitID returns true,
    /// PlayCombatData is pointed at this list itself.
    /// </summary>
    private List<PetBuffData> PetBuffSkillBackUpData;
    /// <summary>
    /// Element-wise copy of the awakened-pet skills; its entries are copied back by index into
    /// PlayCombatData when GetHitID returns false.
    /// </summary>
    private List<AwakenPetSkillData> AwakenPetSkillBackUpDataList;
    /// <summary>
    /// Set by the first hit that reports a successful super awaken, so outside MODUNGEON mode
    /// battle points are granted at most once per effect.
    /// </summary>
    private bool IsFirstHitState;

    /// <summary>
    /// Gives the fields non-null defaults so setCollisionData can CopyFrom and Add into them;
    /// EfAttackData and HitObject stay null until setup, so setTrigger logs and ignores earlier
    /// collisions.
    /// </summary>
    void Awake()
    {
        IsOneShot = false;

        IsAttackSetting = false;
        PlayCombatData = new CombatData();
        SecondSkillBackUpData = new BuffData();
        PetBuffSkillBackUpData = new List<PetBuffData>();
        AwakenPetSkillBackUpDataList = new List<AwakenPetSkillData>();
    }

    /// <summary>
    /// Must run before collisions are processed. Keeps the CombatData that the handlers adjust
    /// before each hit, snapshots its secondary, pet and awakened-pet skill data, resolves
    /// ObjectType, restarts the window clock, and allocates one empty hit record per attack entry.
    /// </summary>
    public void setCollisionData(Transform _AttackTransform, CombatData _CombatData, AttackData[] _EffectAttackData, bool _IsOneShot)
    {
        AttackerTransform = _AttackTransform;
        PlayCombatData = _CombatData;
        SecondSkillBackUpData.CopyFrom(_CombatData.SecondSkillData);
        // Each backup entry is a new PetBuffData filled by CopyFrom rather than the source object
        // itself.
        for (int i = 0; i < _CombatData.PetBuffSkillData.Count; i++)
        {
            PetBuffSkillBackUpData.Add(new PetBuffData());
            PetBuffSkillBackUpData[i].CopyFrom(_CombatData.PetBuffSkillData[i]);
        }
        for (int i = 0; i < _CombatData.AwakenPetSkillDataList.Count; i++)
        {
            AwakenPetSkillBackUpDataList.Add(new AwakenPetSkillData());
            AwakenPetSkillBackUpDataList[i].CopyFrom(_CombatData.AwakenPetSkillDataList[i]);
        }
        ObjectType = ManagerCS.instance.getObjectType(AttackerTransform.tag);
        EfAttackData = _EffectAttackData;
        // Windows are measured from this moment: spawned at 12.0 with an entry of 0.2 to 0.6, hits
        // count between Time.time 12.2 and 12.6.
        EffectStartTime = Time.time;
        //공격 대상 저장 배열 초기화
        HitObject = new Dictionary<int,float>[_EffectAttackData.Length];
        for (int i = 0; i < HitObject.Length; i++)
        {
            HitObject[i] = new Dictionary<int, float>();
        }
        IsOneShot = _IsOneShot;
        // Resets the hit-ID result, which the crystal handler also uses as a latch for its first
        // hit.
        IsAttackSetting = false;
    }

    /// <summary>
    /// Enter and stay both route to setTrigger, so a target inside the trigger is re-checked on
    /// every physics step; the handlers' tic throttle decides whether that becomes a repeat hit.
    /// </summary>
    void OnTriggerEnter(Collider _Other)
    {
        setTrigger(_Other);
    }

    void OnTriggerStay(Collider _Other)
    {
        setTrigger(_Other);
    }

    /// <summary>
    /// Rejects calls before setup or with no entries, then picks a handler. In PvP, guild PvP,
    /// tournament and realtime arena modes, any collider whose tag differs from the attacker's is a
    /// target. Otherwise leaders, supporters and pets hit MONSTER, TREASUREBOX and GOBLIN tags, and
    /// monsters hit LEADER and CRYSTAL tags; other pairs are ignored.
    /// </summary>
    void setTrigger(Collider _Other) {

        if (EfAttackData == null)
        {
            Debug.Log("Not EfAttackData ERROR!");
            return;
        }

        // An empty entry array ends silently, unlike the null case, which logs.
        if (EfAttackData.Length == 0)
        {
            return;
        }

        if (HitObject == null)
        {
            Debug.Log("HitObject Null");
            return;
        }

        // Game mode is tested before ObjectType, so in these modes the attacker type plays no part
        // in dispatch; comparing tags stops an effect from hitting objects that share the
        // attacker's tag.
        if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
        {
            if (AttackerTransform == null)
            {
                return;
            }

            if (!_Other.transform.tag.Equals(AttackerTransform.tag))
            {
                setPvpAttack(_Other);
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
        {
            if (AttackerTransform == null)
            {
                return;
            }

            if (!_Other.transform.tag.Equals(AttackerTransform.tag))
            {
                setRTAAttack(_Other);
            }
        }
        else if (ObjectType == CREATURE_TYPE.LEADER_TYPE || 
                 ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
                 || ObjectType == CREATURE_TYPE.PET_TYPE)
        {
            if (_Other.transform.tag.Equals("MONSTER"))
            {
                setHeroAttack(_Other);
            }
            else if (_Other.transform.tag.Equals("TREASUREBOX"))
            {
                setHeroItemAttack(_Other);
            }
            else if (_Other.transform.tag.Equals("GOBLIN"))
            {
                setHeroGoblinAttack(_Other);
            }
        }
        else if (ObjectType == CREATURE_TYPE.MONSTER_TYPE)
        {
            if (_Other.transform.tag.Equals("LEADER"))
            {
                setMonsterAttack(_Other);
            }

            // A separate if rather than else-if; a collider has a single tag, so at most one of
            // the two handlers runs.
            if (_Other.transform.tag.Equals("CRYSTAL"))
            {
                setCrystalAttack(_Other);
            }
        }
    }

    /// <summary>
    /// Hero-side attacker against a MonsterAction found on the collider or a parent. Spawn-type
    /// monsters and monsters at 0 HP or below are ignored. For each open window the target is
    /// throttled, the attacker's hit record decides how the skill data is prepared, and the
    /// monster's setHit receives the entry and PlayCombatData.
    /// </summary>
    void setHeroAttack(Collider _Other)
    {

        // Read once, so every entry in this call is judged against the same elapsed time.
        float TmpTime = Time.time - EffectStartTime;

        MonsterAction _TmpMonster = _Other.gameObject.GetComponentInParent<MonsterAction>();

        if (_TmpMonster == null)
        {
            Debug.Log("EffectCollision == Monster Action NULL!!");
            return;
        }

        int TmpID = _TmpMonster.getMonsterID();

        AttackData _TmpAtkData = null;

        if (_TmpMonster.IsSpawnType == true)
        {
            return;
        }

        if (_TmpMonster.MonsterHP <= 0)
        {
            return;
        }

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            // Both bounds are inclusive, and overlapping entries are checked separately, so one
            // callback can deliver one hit per open entry.
            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {

                // Throttle per entry and target. A tic time of 0 allows one hit per entry;
                // otherwise a repeat needs that many seconds since the stored time. With tic 0.5
                // and a last hit at 10.0, a callback at 10.3 skips (0.3 < 0.5), and one at 10.6
                // clears the record and hits again.
                if (HitObject[i].ContainsKey(TmpID))
                {
                    if (_TmpAtkData.Attack_HitTicTime == 0)
                    {
                        continue;
                    }

                    float HitTime = HitObject[i][TmpID];
                    if (Time.time - HitTime < _TmpAtkData.Attack_HitTicTime)
                    {
                        continue;
                    }
                    else
                    {
                        // Removed first because Dictionary.Add below throws on an existing key.
                        HitObject[i].Remove(TmpID);
                    }
                }

                HitObject[i].Add(TmpID, Time.time);

                // 리더에 의해서만 NoTic이 체크 되는데, 현재는 리더와 서포터 동시에 사용하기 때문에 
                // 서포터에의해 몬스터 눈물 처리를 위해 아래코드를 수정합니다.
                if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
                {
                    // GetHitID is asked with the attack kind and monster ID before SetHitID
                    // records this hit further down, so it reflects only earlier hits; pets are
                    // looked up through SupporterAction.
                    IsAttackSetting = AttackerTransform.GetComponent<LeaderAction>().GetHitID(PlayCombatData.AttackKind, TmpID);
                }
                else if (ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
                         || ObjectType == CREATURE_TYPE.PET_TYPE)
                {
                    IsAttackSetting = AttackerTransform.GetComponent<SupporterAction>().GetHitID(PlayCombatData.AttackKind, TmpID);
                }

                // In MODUNGEON mode the combat data carries a TryDealtDamage record: it is created
                // on first use with the attacker's cu_id, and its skill number, attack type and
                // power are refreshed on every hit.
                if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
                {
                    if (PlayCombatData.MoTryDealtDamage == null)
                    {
                        PlayCombatData.MoTryDealtDamage = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryDealtDamage();
                        if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
                        {
                            PlayCombatData.MoTryDealtDamage.giver_cu_id = AttackerTransform.GetComponent<LeaderAction>().cu_id;
                        }
                        else if (ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
                         || ObjectType == CREATURE_TYPE.PET_TYPE)
                        {
                            PlayCombatData.MoTryDealtDamage.giver_cu_id = AttackerTransform.GetComponent<SupporterAction>().cu_id;
                        }
                    }

                    PlayCombatData.MoTryDealtDamage.skillNo = PlayCombatData.Idx;
                    PlayCombatData.MoTryDealtDamage.dmgAttackType = (int)PlayCombatData.atkType;
                    PlayCombatData.MoTryDealtDamage.atkPW = PlayCombatData.atkPW;
                    PlayCombatData.MoTryDealtDamage.skillPower = PlayCombatData.skillpower;
                }

                // When GetHitID returned true, the secondary skill becomes a new BuffData with
                // index and both types set to NONE, and the pet lists point at the backups.
                // Otherwise the backups are copied back in, so skill data cleared by an earlier
                // hit is restored.
                if (IsAttackSetting)
                {
                    PlayCombatData.SecondSkillData = new BuffData();
                    PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.PetBuffSkillData = PetBuffSkillBackUpData;
                    PlayCombatData.AwakenPetSkillDataList = AwakenPetSkillBackUpDataList;
                }
                else
                {
                    //2차 스킬 Back Up
                    PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);

                    // Copies by index into the existing combat list, so that list must hold at
                    // least as many entries as the backup.
                    for (int j = 0; j < AwakenPetSkillBackUpDataList.Count; j++)
                    {
                        PlayCombatData.AwakenPetSkillDataList[j].CopyFrom(AwakenPetSkillBackUpDataList[j]);
                    }

                    // Awaken Skill Effect
                    if (PlayCombatData.PrimarySkillData.SkillType != SKILL_TYPE.NONE_TYPE)
                    {
                        // Reached only when the primary skill type is not NONE; the monster goes
                        // in the first argument, which the LEADER, SUPPORTER and PET branches of
                        // AwakenSkillActiveEffect read.
                        AwakenSkillActiveEffect(_TmpMonster);
                    }
                }

                bool bSuccessSuperAwaken = false;
                // setHit reports through the ref flag whether the super awaken succeeded; the flag
                // starts false for each hit.
                _TmpMonster.setHit(_TmpAtkData, AttackerTransform, PlayCombatData, ObjectType, ref bSuccessSuperAwaken);

                // Outside MODUNGEON mode, battle points come only from the first successful super
                // awaken of this effect. In MODUNGEON every hit calls the update, which there
                // applies only to leaders whose GetMMO_Player is true.
                if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
                {
                    if (!IsFirstHitState && bSuccessSuperAwaken)
                    {
                        UpdateAdventureSuperAwakenBattlePoint();
                        IsFirstHitState = true;
                    }
                }
                else
                {
                    UpdateAdventureSuperAwakenBattlePoint();
                }

                // This hit is written into the attacker's record only when the earlier GetHitID
                // query returned false.
                if (IsAttackSetting == false)
                {
                    if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
                    {
                        AttackerTransform.GetComponent<LeaderAction>().SetHitID(PlayCombatData.AttackKind, _TmpMonster.getMonsterID());
                    }
                    else if (ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
                        || ObjectType == CREATURE_TYPE.PET_TYPE)
                    {
                        AttackerTransform.GetComponent<SupporterAction>().SetHitID(PlayCombatData.AttackKind, _TmpMonster.getMonsterID());
                    }
                }
                // Impact prefabs spawn at the collider after setHit, once for every delivered hit.
                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);


                // The return skips the remaining entries, since Destroy takes effect only later in
                // the frame.
                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Monster attacking a leader. Dead heroes are skipped, then the steps match setHeroAttack, but
    /// the hit record comes from the attacker's MonsterAction and only the secondary skill is
    /// adjusted, not the pet or awaken data.
    /// </summary>
    void setMonsterAttack(Collider _Other)
    {
        float TmpTime = Time.time - EffectStartTime;

        LeaderAction _TmpLeader = _Other.gameObject.GetComponentInParent<LeaderAction>();

        if (_TmpLeader == null)
        {
            Debug.Log("weaponcollision == Leader Action NULL!!");
            return;
        }

        int TmpID = _TmpLeader.GetHeroID();

        AttackData _TmpAtkData = null;

        if (_TmpLeader.IsHeroDeath)
        {
            return;
        }

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {

                if (HitObject[i].ContainsKey(TmpID))
                {
                    if (_TmpAtkData.Attack_HitTicTime == 0)
                    {
                        continue;
                    }

                    float HitTime = HitObject[i][TmpID];
                    if (Time.time - HitTime < _TmpAtkData.Attack_HitTicTime)
                    {
                        continue;
                    }
                    else
                    {
                        HitObject[i].Remove(TmpID);
                    }
                }

                HitObject[i].Add(TmpID, Time.time);

                // Unlike the hero path, SetHitID below runs after every hit, whatever this query
                // returns.
                IsAttackSetting = AttackerTransform.GetComponent<MonsterAction>().GetHitID(PlayCombatData.AttackKind, TmpID);

                if (IsAttackSetting)
                {
                    PlayCombatData.SecondSkillData = new BuffData();
                    PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
                }
                else
                {
                    //2차 스킬 Back Up
                    PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);
                }

                // LeaderAction.setHit takes no super awaken flag, so no battle points are updated
                // on this path.
                _TmpLeader.setHit(_TmpAtkData, AttackerTransform, PlayCombatData);

                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);
                AttackerTransform.GetComponent<MonsterAction>().SetHitID(PlayCombatData.AttackKind, TmpID);

                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Box hits keep no HitObject record and make no hit-ID query: each trigger callback calls
    /// setHit once per open entry, until a one-shot effect destroys itself.
    /// </summary>
    void setHeroItemAttack(Collider _Other)
    {
        float TmpTime = Time.time - EffectStartTime;

        BoxAction _TmpBox = _Other.gameObject.GetComponentInParent<BoxAction>();

        if (_TmpBox == null)
        {
            return;
        }

        AttackData _TmpAtkData = null;

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {
                _TmpBox.setHit();

                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);

                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Goblins are throttled per window like monsters, but they get PlayCombatData unchanged, with
    /// no hit-ID check and no skill restore.
    /// </summary>
    void setHeroGoblinAttack(Collider _Other)
    {
        float TmpTime = Time.time - EffectStartTime;

        GoblinAction _TmpGoblin = _Other.gameObject.GetComponentInParent<GoblinAction>();

        if (_TmpGoblin == null)
        {
            return;
        }

        int TmpID = _TmpGoblin.GetGoblinID();

        AttackData _TmpAtkData = null;

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {
                if (HitObject[i].ContainsKey(TmpID))
                {
                    if (_TmpAtkData.Attack_HitTicTime == 0)
                    {
                        continue;
                    }

                    float HitTime = HitObject[i][TmpID];
                    if (Time.time - HitTime < _TmpAtkData.Attack_HitTicTime)
                    {
                        continue;
                    }
                    else
                    {
                        HitObject[i].Remove(TmpID);
                    }
                }

                HitObject[i].Add(TmpID, Time.time);

                _TmpGoblin.setHit(_TmpAtkData, AttackerTransform, PlayCombatData);

                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);

                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Monster attacking a defense crystal; crystals already in DESTROY state are ignored, and only
    /// atkPW is passed to the crystal's setHit.
    /// </summary>
    void setCrystalAttack(Collider _Other)
    {
        float TmpTime = Time.time - EffectStartTime;

        DefenseCrystalAction _TmpCrystal = _Other.gameObject.GetComponentInParent<DefenseCrystalAction>();

        if (_TmpCrystal == null)
        {
            Debug.Log("weaponcollision == Leader Action NULL!!");
            return;
        }

        int TmpID = _TmpCrystal.GetCrystalID();

        AttackData _TmpAtkData = null;

        if (_TmpCrystal.CurState == DefenseCrystalAction.CrystalState.DESTROY)
        {
            return;
        }

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {

                if (HitObject[i].ContainsKey(TmpID))
                {
                    if (_TmpAtkData.Attack_HitTicTime == 0)
                    {
                        continue;
                    }

                    float HitTime = HitObject[i][TmpID];
                    if (Time.time - HitTime < _TmpAtkData.Attack_HitTicTime)
                    {
                        continue;
                    }
                    else
                    {
                        HitObject[i].Remove(TmpID);
                    }
                }

                HitObject[i].Add(TmpID, Time.time);

                // Here IsAttackSetting acts as a latch rather than a GetHitID result: the first
                // crystal hit after setup sets it and keeps the secondary skill, and every later
                // hit replaces that skill with an empty BuffData.
                if (IsAttackSetting)
                {
                    PlayCombatData.SecondSkillData = new BuffData();
                    PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
                }
                else
                {
                    IsAttackSetting = true;
                }

                _TmpCrystal.setHit(PlayCombatData.atkPW);

                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);

                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Unparents the effect, empties every per-entry hit record and destroys the GameObject;
    /// callers return right after, because the object lasts until the end of the frame.
    /// </summary>
    void setEffectDestroy()
    {
        transform.parent = null;
        for (int i = 0; i < HitObject.Length; i++)
        {
            HitObject[i].Clear();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Spawns each impact prefab at the hit collider's pose. The prefab's own stored position is
    /// added as a world-space offset, and its rotation is applied after the target's. With the
    /// target at (5,0,3) and the prefab stored at (0,1,0), the copy appears at (5,1,3).
    /// </summary>
    void initEffectBomb(GameObject[] _Bomb, Collider _Other)
    {
        GameObject TmpObj = null;

        // A null collider or a null prefab array spawns nothing.
        if (_Other == null)
        {
            return;
        }

        if (_Bomb != null)
        {
            Transform AffectTarget = _Other.transform;
            Vector3 Finalpos = Vector3.zero;
            Quaternion Finalquat = Quaternion.identity;
            for (int i = 0; i < _Bomb.Length; i++)
            {
                Finalpos = _Bomb[i].transform.position;
                Finalquat = _Bomb[i].transform.rotation;

                TmpObj = Instantiate(_Bomb[i], AffectTarget.position, AffectTarget.rotation) as GameObject;
                TmpObj.transform.position += Finalpos;
                TmpObj.transform.rotation *= Finalquat;

                // Copies whose prefab has EffectLink are parented to the target and move with it.
                if (TmpObj.GetComponent<EffectLink>() != null)
                {
                    TmpObj.transform.parent = _Other.transform;
                }

                // For this one prefab name, the copy's scale is set to one when the
                // CharacterController on the collider's own object has a radius of at least 1.0.
                if (_Bomb[i].name.Equals("e_chain_mon_s"))
                {
                    CharacterController HitCC = _Other.gameObject.GetComponent<CharacterController>();
                    if (HitCC.radius >= 1.0f)
                    {
                        TmpObj.transform.localScale = Vector3.one;
                    }
                }

                // Splash effects receive this effect's attacker and PlayCombatData.
                EffectSplashCollision TmpEff = TmpObj.GetComponent<EffectSplashCollision>();
                if (TmpEff != null)
                {
                    TmpEff.setSplashCollisionData(AttackerTransform, PlayCombatData);
                }

                EffectAction TmpEffAct = TmpObj.GetComponent<EffectAction>();
                if (TmpEffAct != null)
                {
                    TmpEffAct.setEffectAction(3.0f, false);
                }
            }
        }
    }

    /// <summary>
    /// Hit path for PvP, guild PvP and tournament modes against a PvpAction. Window, throttle and
    /// hit-ID steps match setHeroAttack; the awaken effect targets the hero, and battle points go
    /// through UpdatePvPSuperAwakenBattlePoint at most once per effect.
    /// </summary>
    void setPvpAttack(Collider _Other)
    {
        float TmpTime = Time.time - EffectStartTime;

        PvpAction _TmpHero = _Other.gameObject.GetComponentInParent<PvpAction>();

        if (_TmpHero == null)
        {
            return;
        }

        int TmpID = _TmpHero.getHeroID();

        AttackData _TmpAtkData = null;
        Transform TmpPvPAffect = null;

        if (_TmpHero.IsHeroDeath)
        {
            return;
        }

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {

                if (HitObject[i].ContainsKey(TmpID))
                {
                    if (_TmpAtkData.Attack_HitTicTime == 0)
                    {
                        continue;
                    }

                    float HitTime = HitObject[i][TmpID];
                    if (Time.time - HitTime < _TmpAtkData.Attack_HitTicTime)
                    {
                        continue;
                    }
                    else
                    {
                        HitObject[i].Remove(TmpID);
                    }
                }

                HitObject[i].Add(TmpID, Time.time);

                // Chooses the transform handed to setHit: this effect's own transform for
                // ATTACKER_LOOK_TYPE, the attacker's for any other direction.
                if (_TmpAtkData.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)
                {
                    TmpPvPAffect = this.transform;
                }
                else
                {
                    TmpPvPAffect = AttackerTransform;
                }

                IsAttackSetting = AttackerTransform.GetComponent<PvpAction>().GetHitID(PlayCombatData.AttackKind, TmpID);

                if (IsAttackSetting)
                {
                    // BuffSkillChance is zeroed on the current object before that object is
                    // replaced by a new NONE BuffData.
                    PlayCombatData.SecondSkillData.BuffSkillChance = 0.0f;

                    PlayCombatData.SecondSkillData = new BuffData();
                    PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.PetBuffSkillData = PetBuffSkillBackUpData;
                    PlayCombatData.AwakenPetSkillDataList = AwakenPetSkillBackUpDataList;
                }
                else
                {
                    //2차 스킬 Back Up
                    PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);

                    for (int j = 0; j < AwakenPetSkillBackUpDataList.Count; j++)
                    {
                        PlayCombatData.AwakenPetSkillDataList[j].CopyFrom(AwakenPetSkillBackUpDataList[j]);
                    }

                    // Awaken Skill Effect
                    if (PlayCombatData.PrimarySkillData.SkillType != SKILL_TYPE.NONE_TYPE)
                    {
                        AwakenSkillActiveEffect(null, _TmpHero);
                    }

                    // Logs when the restored secondary skill carries a buff index other than NONE.
                    if (PlayCombatData.SecondSkillData.BuffIndex != BUFF_TYPE.NONE_TYPE)
                    {
                        Debug.LogWarning("PlayCombatData.SecondSkillData.BuffIndex:" + PlayCombatData.SecondSkillData.BuffIndex);
                    }
                }

                bool bSuccessSuperAwaken = false;
                _TmpHero.setHit(_TmpAtkData, TmpPvPAffect, PlayCombatData, ref bSuccessSuperAwaken);

                if (!IsFirstHitState && bSuccessSuperAwaken)
                {
                    UpdatePvPSuperAwakenBattlePoint();
                    IsFirstHitState = true;
                }

                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);
                // Recorded after every hit, whatever IsAttackSetting holds, unlike the hero path.
                AttackerTransform.GetComponent<PvpAction>().SetHitID(PlayCombatData.AttackKind, _TmpHero.getHeroID());

                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Realtime arena counterpart of setPvpAttack: RealTimeArenaAction supplies the target, the hit
    /// record and the battle points, and the awaken effect target goes in the fourth argument.
    /// </summary>
    void setRTAAttack(Collider _Other)
    {
        float TmpTime = Time.time - EffectStartTime;

        RealTimeArenaAction _TmpHero = _Other.gameObject.GetComponentInParent<RealTimeArenaAction>();

        if (_TmpHero == null)
        {
            return;
        }

        int TmpID = _TmpHero.getHeroID();

        AttackData _TmpAtkData = null;
        Transform TmpRTAAffect = null;

        if (_TmpHero.IsHeroDeath)
        {
            return;
        }

        for (int i = 0; i < EfAttackData.Length; i++)
        {
            _TmpAtkData = EfAttackData[i];

            if (TmpTime >= _TmpAtkData.Attack_StartTime && TmpTime <= _TmpAtkData.Attack_EndTime)
            {
                if (HitObject[i].ContainsKey(TmpID))
                {
                    if (_TmpAtkData.Attack_HitTicTime == 0)
                    {
                        continue;
                    }

                    float HitTime = HitObject[i][TmpID];
                    if (Time.time - HitTime < _TmpAtkData.Attack_HitTicTime)
                    {
                        continue;
                    }
                    else
                    {
                        HitObject[i].Remove(TmpID);
                    }
                }

                HitObject[i].Add(TmpID, Time.time);

                if (_TmpAtkData.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)
                {
                    TmpRTAAffect = this.transform;
                }
                else
                {
                    TmpRTAAffect = AttackerTransform;
                }

                IsAttackSetting = AttackerTransform.GetComponent<RealTimeArenaAction>().GetHitID(PlayCombatData.AttackKind, TmpID);

                if (IsAttackSetting)
                {
                    PlayCombatData.SecondSkillData.BuffSkillChance = 0.0f;

                    PlayCombatData.SecondSkillData = new BuffData();
                    PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
                    PlayCombatData.PetBuffSkillData = PetBuffSkillBackUpData;
                    PlayCombatData.AwakenPetSkillDataList = AwakenPetSkillBackUpDataList;
                }
                else
                {
                    //2차 스킬 Back Up
                    PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);

                    for (int j = 0; j < AwakenPetSkillBackUpDataList.Count; j++)
                    {
                        PlayCombatData.AwakenPetSkillDataList[j].CopyFrom(AwakenPetSkillBackUpDataList[j]);
                    }

                    // Awaken Skill Effect
                    if (PlayCombatData.PrimarySkillData.SkillType != SKILL_TYPE.NONE_TYPE)
                    {
                        AwakenSkillActiveEffect(null, null, null, _TmpHero);
                    }

                    if (PlayCombatData.SecondSkillData.BuffIndex != BUFF_TYPE.NONE_TYPE)
                    {
                        Debug.LogWarning("PlayCombatData.SecondSkillData.BuffIndex:" + PlayCombatData.SecondSkillData.BuffIndex);
                    }
                }

                bool bSuccessSuperAwaken = false;
                _TmpHero.setHit(_TmpAtkData, TmpRTAAffect, PlayCombatData, ref bSuccessSuperAwaken);

                if (!IsFirstHitState && bSuccessSuperAwaken)
                {
                    UpdateRTASuperAwakenBattlePoint();
                    IsFirstHitState = true;
                }

                initEffectBomb(_TmpAtkData.Attack_BombObject, _Other);
                AttackerTransform.GetComponent<RealTimeArenaAction>().SetHitID(PlayCombatData.AttackKind, _TmpHero.getHeroID());

                if (IsOneShot)
                {
                    setEffectDestroy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// For normal attacks only, adds a battle point to the attacker's PrimarySkillData2 when that
    /// skill exists, its optionidx is above 0 and its awakened cooldown is not running;
    /// TestAtkCount counts each grant. Outside MODUNGEON leaders and supporters qualify, but pets
    /// do not; in MODUNGEON only leaders whose GetMMO_Player is true qualify.
    /// </summary>
    public void UpdateAdventureSuperAwakenBattlePoint()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
            {
                if (PlayCombatData.AttackKind == ATTACK_KIND.ATTACK_NORMAL)
                {
                    LeaderAction _TmpLader = AttackerTransform.GetComponent<LeaderAction>();
                    if (_TmpLader.pLeaderData.PrimarySkillData2 == null)
                        return;

                    if (_TmpLader.pLeaderData.PrimarySkillData2.optionidx <= 0)
                        return;

                    if (_TmpLader != null)
                    {
                        if (_TmpLader.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
                        {
                            _TmpLader.pLeaderData.PrimarySkillData2.AddLeaderAtkBattlePoint();
                            _TmpLader.pLeaderData.TestAtkCount++;
                        }
                    }
                }
            }
            else if (ObjectType == CREATURE_TYPE.SUPPORTER_TYPE)
            {
                if (PlayCombatData.AttackKind == ATTACK_KIND.ATTACK_NORMAL)
                {
                    SupporterAction _TmpSupporter = AttackerTransform.GetComponent<SupporterAction>();
                    if (_TmpSupporter.pSupporterData.PrimarySkillData2 == null)
                        return;

                    if (_TmpSupporter.pSupporterData.PrimarySkillData2.optionidx <= 0)
                        return;

                    if (_TmpSupporter != null)
                    {
                        if (_TmpSupporter.pSupporterData.IsAwakenPrimary2SkillCoolTime == false)
                        {
                            _TmpSupporter.pSupporterData.PrimarySkillData2.AddLeaderAtkBattlePoint();
                            _TmpSupporter.pSupporterData.TestAtkCount++;
                        }
                    }
                }
            }
        }
        else
        {
            if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
            {
                if (PlayCombatData.AttackKind == ATTACK_KIND.ATTACK_NORMAL)
                {
                    LeaderAction _TmpLaderAction = AttackerTransform.GetComponent<LeaderAction>();
                    if (!_TmpLaderAction.GetMMO_Player())
                        return;

                    if (_TmpLaderAction.pLeaderData.PrimarySkillData2 == null)
                        return;

                    if (_TmpLaderAction.pLeaderData.PrimarySkillData2.optionidx <= 0)
                        return;

                    if (_TmpLaderAction != null)
                    {
                        if (_TmpLaderAction.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
                        {
                            _TmpLaderAction.pLeaderData.PrimarySkillData2.AddLeaderAtkBattlePoint();
                            _TmpLaderAction.pLeaderData.TestAtkCount++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// PvP variant: no attack-kind filter, and AddPvPAtkBattlePoint is called on the attacker's
    /// PvpAction leader data under the same null, optionidx and cooldown checks.
    /// </summary>
    public void UpdatePvPSuperAwakenBattlePoint()
    {
        PvpAction _TmpPvp = AttackerTransform.GetComponent<PvpAction>();
        if (_TmpPvp.pLeaderData.PrimarySkillData2 == null)
            return;

        if (_TmpPvp.pLeaderData.PrimarySkillData2.optionidx <= 0)
            return;

        if (_TmpPvp.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
        {
            _TmpPvp.pLeaderData.PrimarySkillData2.AddPvPAtkBattlePoint();
            _TmpPvp.pLeaderData.TestAtkCount++;
        }
    }

    /// <summary>
    /// Same as the PvP variant, reading the attacker's RealTimeArenaAction instead.
    /// </summary>
    public void UpdateRTASuperAwakenBattlePoint()
    {
        RealTimeArenaAction _TmpRTA = AttackerTransform.GetComponent<RealTimeArenaAction>();
        if (_TmpRTA.pLeaderData.PrimarySkillData2 == null)
            return;

        if (_TmpRTA.pLeaderData.PrimarySkillData2.optionidx <= 0)
            return;

        if (_TmpRTA.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
        {
            _TmpRTA.pLeaderData.PrimarySkillData2.AddPvPAtkBattlePoint();
            _TmpRTA.pLeaderData.TestAtkCount++;
        }
    }

    /// <summary>
    /// If the attacker's action component has bActiveFatalBlow set, starts the fatal-blow passive
    /// effect on the target argument that fits the attacker type: the monster for leaders,
    /// supporters and pets, the PvpAction for PvP teams, and the RealTimeArenaAction for arena
    /// teams. Callers must fill the argument their branch reads, and other attacker types do
    /// nothing.
    /// </summary>
    void AwakenSkillActiveEffect( MonsterAction _MonsterAction = null, PvpAction _PvpAction = null, LeaderAction _LeaderAction = null, RealTimeArenaAction _RTAAction = null)
    {
        if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
        {
            //Active Fatal Blow
            if (AttackerTransform.GetComponent<LeaderAction>().bActiveFatalBlow)
            {
                _MonsterAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
            }
        }
        else if (ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
                || ObjectType == CREATURE_TYPE.PET_TYPE)
        {
            //Active Fatal Blow
            if (AttackerTransform.GetComponent<SupporterAction>().bActiveFatalBlow)
            {
                _MonsterAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
            }
        }
        else if (ObjectType == CREATURE_TYPE.PVP_MYTEAM
            || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM)
        {
            //Active Fatal Blow
            if (AttackerTransform.GetComponent<PvpAction>().bActiveFatalBlow)
            {
                _PvpAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
            }
        }
        else if (ObjectType == CREATURE_TYPE.RTA_MYTEAM
            || ObjectType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            //Active Fatal Blow
            if (AttackerTransform.GetComponent<RealTimeArenaAction>().bActiveFatalBlow)
            {
                _RTAAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
            }
        }
    }
}
