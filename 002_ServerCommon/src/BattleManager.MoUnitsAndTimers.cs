/*
 * Spawns and removes the scene objects behind boss-raid combat units, runs the raid's per-frame
 * timers, and closes the dungeon when it ends. Server data picks a prefab from MoBossEffectList by
 * skill number, and each spawned object is filed in MoSaveDataList under the unit's cu_id.
 * Projectile and ground units also keep their server data in MoCombatUnitDataList, and
 * moveProjecTile matches the two lists by cu_id each frame. Shields are added to
 * ManagerCS.instance.EnemyList as well, so the end-of-dungeon code treats them like monsters.
 * LoadResultUI_MO must run before EndMoDungeon, which shows the result UI it creates.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using ServerCommon.Enums;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;
using ServerCommon.RoomContents.BossRaid.HitSkillEffects;
using ServerCommon;
using Newtonsoft.Json;
using BossRaid = ServerCommon.BossRaid;

public partial class BattleManager : MonoBehaviour {

    /* 보스레이드 Shield 생성 업데이트 */
    private void CreateShieldObjectUnit(int _skillno, CombatObjectData _Info)
    {
        Vector3 EffectPos = new Vector3(_Info.curPos.x, _Info.curPos.y, _Info.curPos.z);
        // One radius is shared by the CharacterController and the SphereCollider added below, so
        // both shapes match: 15 units around the spawn point.
        float Radious = 15f;
        // This spawn info and its two sub-objects are built here but not read again in this
        // method.
        MonsterSpawnInfo _MonsterSpawnInfo = new MonsterSpawnInfo();
        _MonsterSpawnInfo.MonsterCreateData = new MonsterPointParameter();
        _MonsterSpawnInfo.MonsterStatData = new CombatUnitAbilities();

        // The first entry with a matching skill number wins, and a missing entry stops the spawn
        // before anything is created.
        MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _skillno); // skillno를 통해 몬스터를 찾아 _EffectInfo에 담는다
        if (_EffectInfo == null)
        {
            Debug.LogError("_EffectInfo is null :: CreateShieldObjectUnit :: " + _skillno);
            return;
        }
        // Shields use the entry's targetEffectObj. The other spawn methods in this class use
        // mainEffectObj.
        GameObject _EffectObj = _EffectInfo.targetEffectObj;    // 위에서 찾은 몬스터 게임오브젝트를 _EffectObj에 담는다
        if (_EffectObj == null)
        {
            Debug.LogError("_EffectObj is null :: CreateShieldObjectUnit :: " + _skillno);
            return;
        }
        // The copy is placed at the position taken from the server packet, not at the prefab's own
        // position.
        GameObject _SpawnObj = Instantiate(_EffectObj) as GameObject;
        _SpawnObj.transform.position = EffectPos;   // 서버패킷에서 obj를 생성할 포지션을 가져와서 _spawnObj에 넣는다
        _SpawnObj.name = "Shield";

        // A component is added only when the prefab lacks it, so a prefab that already carries one
        // keeps its own settings.
        if (_SpawnObj.transform.GetComponent<CharacterController>() == null)
        {
            CharacterController _MonsterControl = _SpawnObj.AddComponent<CharacterController>();
            _MonsterControl.radius = Radious;
            _MonsterControl.height = 10f;
        }
        if (_SpawnObj.transform.GetComponent<SphereCollider>() == null)
        {
            SphereCollider _MonsterCollider = _SpawnObj.AddComponent<SphereCollider>();
            _MonsterCollider.center = new Vector3(0f, 0f, 0f);
            _MonsterCollider.radius = Radious;			
        }
        if (_SpawnObj.transform.GetComponent<Rigidbody>() == null)
        {
            Rigidbody _LeaderRigidbody = _SpawnObj.AddComponent<Rigidbody>();
            // A kinematic body with no gravity stays where it was placed and still takes part in
            // collision callbacks.
            _LeaderRigidbody.useGravity = false;
            _LeaderRigidbody.isKinematic = true;
        }

		// MonsterAction is added on every spawn. AllNavMeshEnableOff later calls
		// GetComponent<MonsterAction>() on every object in EnemyList, and the shield is one of
		// them.
		MonsterAction _Monsteraction = _SpawnObj.AddComponent<MonsterAction>();
		_Monsteraction.initObjectAction(_Info.maxHP);

        // Each leader's AI gets the shield's nav-mesh radius. Leaders without a LeaderAction or an
        // AI module are skipped.
        for (int i = 0; i < MoLeaderDataList.Count; ++i)
        {
            LeaderAction _LeaderAction = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();
            if (_LeaderAction != null)
            {
                AI_Leader _AiLeader = _LeaderAction.GetAiModule();
                if (_AiLeader != null)
                {
                    _AiLeader.SetSahakanShieldRadius(_Monsteraction.GetNavMesh().radius);	// 사하칸 쉴드, Capsile ColliderC(CharacterController)로 지형지물 오파방지
                }
            }
        }	
		
        // Registration ties the server cu_id to the spawned object. DeleteShieldObjectUnit later
        // finds the shield by this id.
        MoSaveData _MoSaveData = new MoSaveData();
        _MoSaveData.cu_id = _Info.cu_id;
        _MoSaveData.accidx = _Info.accidx;
        _MoSaveData.unitType = (UnitCategory)_Info.unitType;
        _MoSaveData.MoPlayObject = _SpawnObj; // 오브젝트 전체를 저장
		
        MoSaveDataList.Add(_MoSaveData);

        // InitMoMonsterAction runs only after the save entry is in MoSaveDataList, and it receives
        // that same entry.
        _Monsteraction.InitMoMonsterAction(_MoSaveData);
        ManagerCS.instance.EnemyList.Add(_MoSaveData.MoPlayObject);
    }

    /* 보스레이드 Shield 소멸 업데이트 */
    private void DeleteShieldObjectUnit(int _type, int _CU_ID)
    {
        // An unknown cu_id is ignored quietly, so a repeated delete for the same shield does
        // nothing.
        MoSaveData _MoSaveData = MoSaveDataList.Find(row => row.cu_id == _CU_ID);
        if (_MoSaveData == null)
        {
            return;
        }

        if (ManagerCS.instance.EnemyList.Contains(_MoSaveData.MoPlayObject) == true)
        {
            ManagerCS.instance.EnemyList.Remove(_MoSaveData.MoPlayObject);
        }

        // The position is read before Destroy so the smoke effect can appear where the shield
        // stood.
        Vector3 SpawnPos = _MoSaveData.MoPlayObject.transform.position;
        Destroy(_MoSaveData.MoPlayObject); // 생성된 오브젝트 파괴
        MoSaveDataList.Remove(_MoSaveData);

        // Type 0 maps to skill 2011 and type 1 to skill 2010. Any other type leaves 0, and the
        // lookup below then searches for skill number 0.
        int _effectNo = 0;
        switch (_type)
        {
            case 0: _effectNo = 2011; break; // 근접 몬스터 연기
            case 1: _effectNo = 2010; break; // 원거리 몬스터 연기
        }
        // This effect is not registered anywhere, so nothing in this class removes it later.
        MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _effectNo); // skillno를 통해 몬스터를 찾아 _EffectInfo에 담는다
        if (_EffectInfo == null)
        {
            Debug.LogError("_EffectInfo is null :: DeleteShieldObjectUnit :: " + _effectNo);
            return;
        }
        GameObject _EffectObj = _EffectInfo.mainEffectObj;    // 위에서 찾은 몬스터 게임오브젝트를 _EffectObj에 담는다
        if (_EffectObj == null)
        {
            Debug.LogError("_EffectObj is null :: DeleteShieldObjectUnit :: " + _effectNo);
            return;
        }
        GameObject _SpawnObj = Instantiate(_EffectObj) as GameObject;
        _SpawnObj.transform.position = SpawnPos;   // 이펙트 생성
        _SpawnObj.transform.localScale = Vector3.one;
    }

    /* 보스레이드 Projectile 생성 업데이트 */
    private void CreateProjecTile(int _skillno, List<CombatProjecTileData> _Info)
    {
        // Each entry in the packet becomes its own object and its own pair of list entries.
        for (int i = 0; i < _Info.Count; ++i)
        {
            Vector3 EffectPos = new Vector3(_Info[i].curPos.x, _Info[i].curPos.y, _Info[i].curPos.z);

            // The lookup uses the same skill number on every pass. A failure returns from the
            // whole method, so entries already spawned stay and the rest are dropped.
            MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _skillno); // skillno를 통해 몬스터를 찾아 _EffectInfo에 담는다
            if (_EffectInfo == null)
            {
                Debug.LogError("_EffectInfo is null :: CreateProjecTile :: " + _skillno);
                return;
            }
            GameObject _EffectObj = _EffectInfo.mainEffectObj;    // 위에서 찾은 몬스터 게임오브젝트를 _EffectObj에 담는다
            if (_EffectObj == null)
            {
                Debug.LogError("_EffectObj is null :: CreateProjecTile :: " + _skillno);
                return;
            }
            GameObject _SpawnObj = Instantiate(_EffectObj) as GameObject;
            _SpawnObj.transform.position = EffectPos;   // 서버패킷에서 obj를 생성할 포지션을 가져와서 _spawnObj에 넣는다

            // The save entry and the combat data added below share one cu_id. moveProjecTile and
            // DeleteCombatUnitEffect need both halves of that pair.
            MoSaveData _MoSaveData = new MoSaveData();
            _MoSaveData.cu_id = _Info[i].cu_id;
            _MoSaveData.accidx = _Info[i].accidx;
            _MoSaveData.unitType = (UnitCategory)_Info[i].unitType;
            _MoSaveData.MoPlayObject = _SpawnObj; // 오브젝트 전체를 저장
            MoSaveDataList.Add(_MoSaveData);

            // The packet's own data object is stored, not a copy. Later position updates write
            // into it.
            MoCombatUnitDataList.Add(_Info[i]);
        }
    }

    /// <summary>
    /// Public per-frame entry point for projectile movement. Projectiles move only on the frames
    /// this is called.
    /// </summary>
    public void UpdateBossRaidProjecTile()
    {
        moveProjecTile(); // projecTile을 계속 이동시킴
    }

    /* 보스레이드 projecTile을 직선으로 이동시키고 목표지점에 도착시 내부 패킷에서 삭제합니다. */
    private void moveProjecTile()
    {        
        // Every save entry is visited, but only those with a matching combat entry of the
        // projectile type are moved. Shields and plain units are skipped by the checks below.
        for (int i = 0; i < MoSaveDataList.Count; ++i )
        {
            CombatUnitData CUdata = MoCombatUnitDataList.Find(row => row.cu_id == MoSaveDataList[i].cu_id);
            if (CUdata == null)
            {
                continue;
            }
            // Ground units also have combat entries, so this type check decides which entries
            // actually move.
            CombatProjecTileData PTdata = CUdata as CombatProjecTileData;
            if(PTdata == null)
            {
                continue;
            }
            Vector3 EffectPos = new Vector3(PTdata.curPos.x, PTdata.curPos.y, PTdata.curPos.z);
            Vector3 TargetPos = new Vector3(PTdata.dirPos.x, PTdata.dirPos.y, PTdata.dirPos.z);

            // Each frame the projectile moves speed × deltaTime toward dirPos. For example, from
            // (0,0,0) toward (10,0,0) at speed 5 with deltaTime 0.1, it moves to (0.5,0,0).
            EffectPos += (TargetPos - EffectPos).normalized * PTdata.speed * Time.deltaTime;
            MoSaveDataList[i].MoPlayObject.transform.position = EffectPos;
            // The new position is written back into the combat data, so the next frame starts from
            // where this one ended.
            PTdata.curPos.x = EffectPos.x;
            PTdata.curPos.y = EffectPos.y;
            PTdata.curPos.z = EffectPos.z;

            // Within 0.5 units of the target, the projectile's object and both list entries are
            // removed. This happens inside the loop over MoSaveDataList.
            if ((TargetPos - EffectPos).magnitude < 0.5f)
            {
                DeleteCombatUnitEffect(PTdata.cu_id);
            }
        }
    }

    /* 보스레이드 GroundUnit 생성 업데이트 */
    private void CreateGroundUnit(int _skillno, CombatGroundUnitData _Info)
    {
        // Ground units are spawned once and never moved by this class. Their combat data is kept
        // only so DeleteCombatUnitEffect can find and remove it by cu_id.
        Vector3 EffectPos = new Vector3(_Info.curPos.x, _Info.curPos.y, _Info.curPos.z);

        MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _skillno); // skillno를 통해 몬스터를 찾아 _EffectInfo에 담는다
        if (_EffectInfo == null)
        {
            Debug.LogError("_EffectInfo is null :: CreateGroundUnit :: " + _skillno);
            return;
        }
        GameObject _EffectObj = _EffectInfo.mainEffectObj;    // 위에서 찾은 몬스터 게임오브젝트를 _EffectObj에 담는다
        if (_EffectObj == null)
        {
            Debug.LogError("_EffectObj is null :: CreateGroundUnit :: " + _skillno);
            return;
        }
        GameObject _SpawnObj = Instantiate(_EffectObj) as GameObject;
        _SpawnObj.transform.position = EffectPos;   // 서버패킷에서 obj를 생성할 포지션을 가져와서 _spawnObj에 넣는다

        // Registered the same way as projectiles, so DeleteCombatUnitEffect can remove either kind
        // by cu_id.
        MoSaveData _MoSaveData = new MoSaveData();
        _MoSaveData.cu_id = _Info.cu_id;
        _MoSaveData.accidx = _Info.accidx;
        _MoSaveData.unitType = (UnitCategory)_Info.unitType;
        _MoSaveData.MoPlayObject = _SpawnObj; // 오브젝트 전체를 저장
        MoSaveDataList.Add(_MoSaveData);

        MoCombatUnitDataList.Add(_Info);
    }

    /* cu_ID에 해당하는 이펙트를 삭제한다. */
    private void DeleteCombatUnitEffect(int _CU_ID)
    {
        // An unknown id is ignored, so a second delete for the same unit does nothing.
        MoSaveData _MoSaveData = MoSaveDataList.Find(row => row.cu_id == _CU_ID);

        if (_MoSaveData == null)
        {
            return;
        }

        // The object is destroyed before the combat-data lookup, so it is gone even when that
        // lookup fails.
        Destroy(_MoSaveData.MoPlayObject); // 생성된 오브젝트 파괴

        // Both list entries are removed only when a combat entry with this id exists.
        CombatUnitData _CombatUnitData = MoCombatUnitDataList.Find(row => row.cu_id == _CU_ID);
        if (_CombatUnitData == null)
        {
            return;
        }
        MoCombatUnitDataList.Remove(_CombatUnitData);
        MoSaveDataList.Remove(_MoSaveData);
    }

    /* show Guide를 실행처리 합니다. */
    private void CreateShowGuide(ShowGuide _res)
    {
        // Two points come from the server: the caster's current position and the guide's
        // destination. The transform type below decides how they are used.
        Vector3 vCurPos = new Vector3(_res.curPos.x, _res.curPos.y, _res.curPos.z);
        Vector3 vDestPos = new Vector3(_res.destPos.x, _res.destPos.y, _res.destPos.z);
        MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _res.skillNo); // skillno를 통해 몬스터를 찾아 _EffectInfo에 담는다
        if (_EffectInfo == null)
        {
            Debug.LogError("_EffectInfo is null :: CreateShowGuide :: " + _res.skillNo);
            return;
        }
        GameObject _EffectObj = _EffectInfo.mainEffectObj; // 위에서 찾은 몬스터 게임오브젝트를 _EffectObj에 담는다
        if (_EffectObj == null)
        {
            Debug.LogError("_EffectObj is null :: CreateShowGuide :: " + _res.skillNo);
            return;
        }
        GameObject _SpawnObj = Instantiate(_EffectObj) as GameObject;

        MoEffectData _MoEffectDataList = new MoEffectData();
        _MoEffectDataList.cu_id = _res.cu_id;
        _MoEffectDataList.startTime = 0f;
        // The server sends the duration in milliseconds, stored here in seconds: 2000 becomes 2.0.
        _MoEffectDataList.endTime = _res.duration * 0.001f; // float형으로 형변환
        _MoEffectDataList.effectList.Add(_SpawnObj);
        // A transform type outside the three cases leaves the effect at the prefab's position, but
        // the guide is still added to MoEffectObjectList.
        switch ((GuideTransformType)_res.transformType)
        {
            // Marks a spot: the effect sits at the destination and keeps its prefab rotation.
            case GuideTransformType.ORIGINAL:
                _MoEffectDataList.eff_Pos = vDestPos;
                _SpawnObj.transform.position = _MoEffectDataList.eff_Pos;

                break;
            // Points from the caster: the effect sits at the current position and turns toward the
            // destination.
            case GuideTransformType.ROTATION:
                _MoEffectDataList.eff_Pos = vCurPos;
                _SpawnObj.transform.position = _MoEffectDataList.eff_Pos;

                Vector3 Direction = vDestPos - vCurPos;
                Quaternion angle = Quaternion.LookRotation(Direction.normalized);
                // Only the y and w parts of the look rotation are kept, so just the turn around
                // the vertical axis is applied.
                _SpawnObj.transform.rotation = new Quaternion(0f, angle.y, 0f, angle.w);
                break;
            // Grows like a line: placed and turned as in ROTATION, then stretched along its local
            // z toward the destination.
            case GuideTransformType.SCALING:
                _MoEffectDataList.eff_Pos = vCurPos;
                _SpawnObj.transform.position = _MoEffectDataList.eff_Pos;

                Vector3 Direction2 = vDestPos - vCurPos;
                _SpawnObj.transform.rotation = Quaternion.identity;    // 회전 초기화
                Quaternion angle2 = Quaternion.LookRotation(Direction2.normalized);
                _SpawnObj.transform.rotation = new Quaternion(0f, angle2.y, 0f, angle2.w);

                // z scale starts at 0, and the coroutine grows it from there.
                _SpawnObj.transform.localScale = new Vector3(_SpawnObj.transform.localScale.x, _SpawnObj.transform.localScale.y, 0f);
                float distance = Direction2.magnitude;
                // The divisor sets the number of growth steps to endTime × 10. For example,
                // distance 20 and duration 2000 ms give 20 steps of 1 unit each.
                float speed = distance / (_MoEffectDataList.endTime * 10f);
                StartCoroutine(CoroutineActiveGuideEffect(_SpawnObj, speed, distance));
                break;
        }

        // The guide's object and timing are stored under its cu_id in MoEffectObjectList.
        MoEffectObjectList.Add(_MoEffectDataList);
    }

    /// <summary>
    /// Lengthens the effect's z scale by _speed after each 0.01 s wait until it reaches _length.
    /// The last step can go a little past _length.
    /// </summary>
    private IEnumerator CoroutineActiveGuideEffect(GameObject _effectObj, float _speed, float _length)
    {
        // Counting starts from the current z scale, which CreateShowGuide sets to 0. A zero
        // _length therefore ends the loop at once.
        float zSpeed = _effectObj.transform.localScale.z;
        while (zSpeed < _length)
        {
            yield return new WaitForSeconds(0.01f);
            zSpeed += _speed;
            // If the object is destroyed partway through, the loop keeps counting to _length but
            // writes nothing.
            if (_effectObj != null)
            {
                _effectObj.transform.localScale = new Vector3(_effectObj.transform.localScale.x, _effectObj.transform.localScale.y, zSpeed);
            }
        }
    }
    
    // 결과 창 로드
    private void LoadResultUI_MO()
    {

        // Loads the boss-raid result prefab through Resmanager and places it under the 2D UI root.
        GameObject PrefabObject = null;

        PrefabObject = Resmanager.Load("UI/InGame/New_ResultBossRaidUI", "prefab") as GameObject;
        PrefabObject = Instantiate(PrefabObject) as GameObject;
        // Parenting keeps the world transform, so the local position and scale are reset right
        // after.
        PrefabObject.transform.parent = GameObject.Find("UI Root (2D)").transform;
        PrefabObject.transform.localPosition = Vector3.zero;
        PrefabObject.transform.localScale = Vector3.one;

        // The stored component is what EndMoDungeon shows. It is given a reference back to this
        // manager.
        MOResultObject = PrefabObject.GetComponent<ResultUI_MO>();
        MOResultObject._BattleManager = this;
        // Hidden at load time. EndMoDungeon turns it on when the dungeon ends.
        MOResultObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the dungeon from an end-of-combat payload. It may come from a server notification or
    /// from the refresh handling in UpdateMORemainTime.
    /// </summary>
    public void EndMoDungeon(EndCombatNotificationData _data)
    {
        // The room state acts as a once-only latch: the first call sets GAME_END, and later calls
        // return here.
        if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_END)
        {
            return;
        }

        ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState = BossRaidRoomState.GAME_END;

        if (_data.bWin == true)
        {
            Mostate = MO_STATE.WIN_STATE;
        }
        else
        {
            Mostate = MO_STATE.LOSE_STATE;

            // On a loss, every leader in MoSaveDataList is put into its death state. Each one
            // needs a LeaderAction.
            List<MoSaveData> _moLeaderDataList = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Leader);
            for (int i = 0; i < _moLeaderDataList.Count; ++i )
            {
                HaveDeath _haveDeath = new HaveDeath();
                _haveDeath.target_cu_id = _moLeaderDataList[i].cu_id;

                // The death request is built here on the client with only the target's cu_id
                // filled in.
                _moLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>().ReceiveSetDeath(_haveDeath, false);
            }
        }

        // 페이즈가 있는 던전은 파티원 사망시 팬텀 소환해제
        if (ManagerCS.instance.PhantomObject != null)
        {
            LeaderAction _phantomLeaderAction = ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>();
            if (_phantomLeaderAction != null)
            {
                _phantomLeaderAction.SetLeaderPhantom(false, true);
            }
        }

        // 팻도 사망 시 소환해체
        List<MoSaveData> _moPetDataList = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Pet);
        for (int i = 0; i < _moPetDataList.Count; ++i)
        {
            _moPetDataList[i].MoPlayObject.GetComponent<SupporterAction>().ReceivePetSpawn(false);
        }

        // The result panel is turned on before it is filled with the payload.
        MOResultObject.gameObject.SetActive(true);
        MOResultObject.InitMOResultUI(_data);

        // Only this client's own reward entry, matched by Accidx, affects the local hero data.
        BossRaidPlayerRewardInfo rewardInfo = _data.players.Find(row => row.accidx == Accidx);
        if (rewardInfo != null)
        {
            // A higher new role level means an evolution, and the hero ability data is rebuilt for
            // that level.
            if (rewardInfo.changeRoleLv > rewardInfo.curRoleLv)  // 진화시
            {
                SetBossRaidHeroAbilityData((BossRaidRoleType)rewardInfo.curRoleType, rewardInfo.changeRoleLv);                
            }
            else // 진화 아닐때
            {
                // Without an evolution, the stored attack, defence and max HP values are refreshed
                // from this account's raid user data, if it exists.
                BossRaidUser _myData = ManagerCS.instance.GetBossRaidUserData(this.Accidx);
                if( _myData != null )
                {
                    nAtkPow = _myData.atkPW;
                    nDefPow = _myData.defPW;
                    nHpPow = _myData.maxHP;
                }                                
            }
        }
        
        // Every user in the room is marked as ending, whether the raid was won or lost.
        for (int i = 0; i < ManagerCS.instance.GetBossRaidRoom().UserDataList.Count; ++i)
        {
            ManagerCS.instance.GetBossRaidRoom().UserDataList[i].playerState = PlayerState.EndingBossRaid;
        }

        // Nav meshes are switched off last, after the death, unsummon and pet-despawn calls above
        // have run.
        AllNavMeshEnableOff();
    }

    /// <summary>
    /// Turns off path-finding for the player's leaders, pets and support units, and for every
    /// object in EnemyList.
    /// </summary>
    private void AllNavMeshEnableOff()
    {
        List<MoSaveData> _moLeaderList = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Leader);
        if (_moLeaderList != null)
        {
            for (int i = 0; i < _moLeaderList.Count; ++i)
            {
                _moLeaderList[i].MoPlayObject.GetComponent<LeaderAction>().pNavMesh.enabled = false;
            }
        }

        List<MoSaveData> _moSabariPetList = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Pet);
        if (_moSabariPetList != null)
        {
            for (int i = 0; i < _moSabariPetList.Count; ++i)
            {
                _moSabariPetList[i].MoPlayObject.GetComponent<SupporterAction>().GetNaviMesh().enabled = false;
            }
        }

        List<MoSaveData> _moSabariHealList = MoSaveDataList.FindAll(row => row.unitType == UnitCategory.PC_Support);
        if (_moSabariHealList != null)
        {
            for (int i = 0; i < _moSabariHealList.Count; ++i)
            {
                _moSabariHealList[i].MoPlayObject.GetComponent<SupporterAction>().GetNaviMesh().enabled = false;
            }
        }

        // Each object in EnemyList must carry a MonsterAction. Shields get one when they are
        // spawned.
        List<GameObject> _monsterList = ManagerCS.instance.EnemyList;
        if (_monsterList != null)
        {
            for (int i = 0; i < _monsterList.Count; ++i)
            {
                _monsterList[i].GetComponent<MonsterAction>().GetNavMesh().enabled = false;
            }
        }
    }

    /* - Getter and Setter - */
    public UIProgressBar[] GetBossHPBar() 
    {
        // These getters return the stored references themselves, so callers change the same
        // arrays, labels and lists this manager uses.
        return BossHPBar;
    }
    public UILabel GetBossHPLabel()
    {
        return BossHPLabel;
    }
    public UILabel GetBossHPLayer()
    {
        return BossHPLayer;
    }

    public UIProgressBar GetBossCastingBar()
    {
        return BossCastingBar;
    }
    public UILabel GetBossCastingLabel()
    {
        return BossCastingLabel;
    }

    /// <summary>
    /// Returns the live MoSaveDataList. Changes made by callers are seen by the spawn, move and
    /// delete code here.
    /// </summary>
    public List<MoSaveData> GetMoSaveDataList()
    {
        return MoSaveDataList;
    }

    public List<MoUserData> GetMoUserDataList()
    {
        return MoUserDataList;
    }

    public List<MoSaveData> GetMoLeaderDataList()
    {
        return MoLeaderDataList;
    }

    /// <summary>
    /// Click handler for the party frames. It only works while the dungeon is in GAME_STATE.
    /// </summary>
    public void SelectHealTarget()
    {
        if (Mostate != MO_STATE.GAME_STATE)
        {
            return;
        }

        // The clicked object comes from NGUI's UIEventTrigger.current.
        Transform _targetTr = UIEventTrigger.current.transform;

        if (_targetTr == null)
            return;

        // Frame objects are named with 1-based numbers, so a frame named "3" maps to index 2. A
        // name that is not a number makes int.Parse throw.
        int _targetIdx = int.Parse(_targetTr.name) - 1;

        setBossRaidHealTarget(_targetIdx);
    }

    /// <summary>
    /// Moves the heal-target marker between frames. HealTarget holds the selected index, or -1 when
    /// nothing is selected.
    /// </summary>
    private void setBossRaidHealTarget(int _targetIdx)
    {
        // Clicking the frame that is already selected clears the selection.
        if (HealTarget == _targetIdx)
        {
            RaidUserInfo[_targetIdx].transform.FindChild("heal_target").GetComponent<UISprite>().enabled = false;
            HealTarget = -1;
        }
        else if (HealTarget == -1)
        {
            // With nothing selected, the clicked frame becomes the target.
            RaidUserInfo[_targetIdx].transform.FindChild("heal_target").GetComponent<UISprite>().enabled = true;
            HealTarget = _targetIdx;
        }
        else
        {
            // With another frame selected, its marker is turned off before the new frame's marker
            // is turned on.
            RaidUserInfo[HealTarget].transform.FindChild("heal_target").GetComponent<UISprite>().enabled = false;
            RaidUserInfo[_targetIdx].transform.FindChild("heal_target").GetComponent<UISprite>().enabled = true;
            HealTarget = _targetIdx;
        }
    }

    /// <summary>
    /// The AI can only move an existing selection. When HealTarget is -1, this call changes
    /// nothing.
    /// </summary>
    public void BossRaidAIHealTarget(int _targetIdx)
    {
        if (HealTarget != -1)
        {
            RaidUserInfo[HealTarget].transform.FindChild("heal_target").GetComponent<UISprite>().enabled = false;
            RaidUserInfo[_targetIdx].transform.FindChild("heal_target").GetComponent<UISprite>().enabled = true;
            HealTarget = _targetIdx;
        }
    }

    /// <summary>
    /// Starts an item cooldown with time seconds left. UpdateItemCoolTime counts it down.
    /// </summary>
    private void SetItemCooltime(int idx, float time)
    {
        bRaidItemCoolTime[idx] = true;
        RaidItemCoolTime[idx] = time;
    }

    /// <summary>
    /// Per-frame countdown for item buttons. Each running slot's fill shows the share of cooldown
    /// left.
    /// </summary>
    private void UpdateItemCoolTime()
    {
        for (int i = 0; i < RaidItemCoolTime.Count; ++i)
        {
            if(bRaidItemCoolTime[i])
            {
                if (RaidItemCoolTime[i] > 0)
                {
                    RaidItemCoolTime[i] -= Time.deltaTime;
                    // For example, 4 seconds left of a 10-second cooldown gives a fill of 0.4.
                    float fItemCoolPercentage = (float)RaidItemCoolTime[i] / (float)RaidItemMaxCoolTime[i];
                    RaidItemBtn[i].transform.FindChild("time").GetComponent<UISprite>().fillAmount = fItemCoolPercentage;
                }
                else
                {
                    // The frame after the time reaches zero, it is clamped to 0 and the slot stops
                    // running.
                    RaidItemCoolTime[i] = 0f;
                    bRaidItemCoolTime[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame update for the raid skill buttons. Raid skill i uses UI slot i + 3 in the effect,
    /// timer image and timer text arrays.
    /// </summary>
    private void UpdateRaidSkillCoolTime()
    {
        bool effectReStart = false;
        int TimerCount = 0;
        float TimerPersent = 0f;

        // While the shared cooldown is active, these buttons are not updated and their skill
        // timers do not advance.
        if (IsTotalCoolTime == true)
            return;

        for (int i = 0; i < RaidSkillCnt; ++i)
        {
            effectReStart = UpdateSkillCoolTimeNumber(i, out TimerCount, out TimerPersent);
            if (effectReStart)  // 스킬 준비완료 액션
            {
                // This runs only on the frame a cooldown ends, and it replays that button's ready
                // effect.
                StartCoroutine(EffReStart(SkillEff1[i+3], 0f));
            }

            // A zero ratio comes from a skill that is not cooling down, because
            // UpdateSkillCoolTimeNumber returns 0 for it.
            if (TimerPersent == 0)    // 스킬 준비완료
            {
                SkillTimerImage[i + 3].fillAmount = 0f;
                SkillTimerText[i + 3].gameObject.SetActive(false);
            }
            else    // 스킬 사용중..
            {
                // The fill shrinks as time passes. With an 8-second cooldown and 2 seconds
                // elapsed, the fill is 0.75.
                SkillTimerImage[i + 3].fillAmount = 1f-TimerPersent;
                // The countdown number is shown only outside MODUNGEON_GAME_TYPE, and only while
                // it is above 0.
                if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
                {
                    if (TimerCount > 0)
                    {
                        SkillTimerText[i + 3].gameObject.SetActive(true);
                        SkillTimerText[i + 3].text = TimerCount.ToString();
                    }
                    else
                    {
                        SkillTimerText[i + 3].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    // return : true - 스킬 쿨타임 종료

    public bool UpdateSkillCoolTimeNumber(int idx, out int TimerCount, out float TimerPersent)
    {
        // Both out values stay 0 for a skill that is not cooling down.
        TimerCount = 0;
        TimerPersent = 0f;

        if (bRaidSkill[idx] == false)
        {
            return false;
        }
                
        // Elapsed time grows by one frame on each call, so this should run once per frame for each
        // skill.
        RaidSkillStartTime[idx] += Time.deltaTime;
        // The countdown comes from RaidSkillTime, not RaidSkillCoolTime, and is cut down to a
        // whole number. For example, 10 − 3.4 gives 6.
        TimerCount = (int)(RaidSkillTime[idx] - RaidSkillStartTime[idx]);
        TimerPersent = (float)RaidSkillStartTime[idx] / (float)RaidSkillCoolTime[idx];

        // Returns true only on the frame the elapsed time first reaches the cooldown, and clears
        // the running flag at the same time.
        if (RaidSkillStartTime[idx] >= RaidSkillCoolTime[idx])
        {
            bRaidSkill[idx] = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Updates the remaining-time label and applies any pending refresh response from the server.
    /// It only works in MODUNGEON_GAME_TYPE while in GAME_STATE.
    /// </summary>
    private void UpdateMORemainTime()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
            return;

        if (Mostate != MO_STATE.GAME_STATE)
            return;

        // Once the end time has passed, this returns early, so a pending refresh response below is
        // not handled.
        if (DateTime.Now >= MOEndTime)
        {
            MORemainLabel.text = "[b]00:00";
            return;
        }

        // The flag is cleared before handling, so each response is handled once.
        if (NetworkCS.MOStorage.Values.bRefreshInGameResponse == true)
        {
            NetworkCS.MOStorage.Values.bRefreshInGameResponse = false;

            // The response is used only when the request itself did not fail and the connection
            // check passes.
            if (checkOnlyFailMoConnectionNetworkError(RCPacketType.RefreshInGameRequest) == false
                && MOConnection.CheckMoConnectionNetworkError() == true)
            {
                // Room states that mean the game is still going only re-sync the clock. Any other
                // state ends the dungeon here.
                switch (NetworkCS.MOStorage.Values.RefreshInGameResponse.roomstate)
                {
                    // 리프레시 시간 갱신
                    case (int)BossRaid.BossRaidRoomState.ENTERING_FIELD:
                    case (int)BossRaid.BossRaidRoomState.GAME_RUNNING:
                    case (int)BossRaid.BossRaidRoomState.GAME_READY:
                    case (int)BossRaid.BossRaidRoomState.GAME_ENDING:
                    case (int)BossRaid.BossRaidRoomState.GAME_TIMER_EXPIRE_READY:
                        {
                            // 남은시간 갱신
                            RefreshInGameData _refreshInGameData = JsonConvert.DeserializeObject<RefreshInGameData>(NetworkCS.MOStorage.Values.RefreshInGameResponse.gameDatasJSON);
                            // The server sends seconds left, which become a local end time.
                            MOEndTime = DateTime.Now.AddSeconds(_refreshInGameData.remainTimeSecs);
                        }
                        break;
                    // 기타 사항
                    default:
                        // Logs the client's room state next to the server's before the dungeon is
                        // ended.
                        Debug.LogError("Client : " + ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState
                            + " Server : " + NetworkCS.MOStorage.Values.RefreshInGameResponse.roomstate);

                        // In this case the same JSON field is read as an end-of-combat payload.
                        EndCombatNotificationData _endCombatData = JsonConvert.DeserializeObject<EndCombatNotificationData>(NetworkCS.MOStorage.Values.RefreshInGameResponse.gameDatasJSON);
                        EndMoDungeon(_endCombatData);
                        break;
                }
            }

        }

        // DayOfYear counts as days, so a span across midnight still subtracts correctly within one
        // year. Seconds below one are dropped.
        TimeSpan _nowTimeSpan = new TimeSpan(DateTime.Now.DayOfYear, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        TimeSpan _endTimeSpan = new TimeSpan(MOEndTime.DayOfYear, MOEndTime.Hour, MOEndTime.Minute, MOEndTime.Second);

        TimeSpan _resultTimeSpan = _endTimeSpan.Subtract(_nowTimeSpan);

        // Only the minute and second parts are shown, so hours are hidden. For example, 2 min 30 s
        // left shows "02:30", and 1 h 5 min shows "05:00".
        string iMinute = _resultTimeSpan.Minutes.ToString("00");
        string iSecond = _resultTimeSpan.Seconds.ToString("00");

        MORemainLabel.text = "[b]" + iMinute + ":" + iSecond;
    }
}
