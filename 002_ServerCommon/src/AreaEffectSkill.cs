/*
 * Runs a timed area effect whose trigger collider either deals periodic damage to opposing units
 * or switches a passive debuff on for units inside it. One of the two Init methods must be called
 * after Awake to set owner, power, lifetime and type and to cache the particle systems. Update
 * then counts elapsed time, destroys the object once the lifetime passes, re-arms the damage gate
 * every EffectActiveTime seconds, and fades particle emission over the last RemoveTermTime
 * seconds. OnTriggerStay gathers targets into EnemyObject and applies damage or the debuff per
 * game mode, while OnTriggerExit and OnDestroy switch the debuff back off for units that leave or
 * when the area ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer;

public class AreaEffectSkill : MonoBehaviour 
{
    /// <summary>
    /// Set by the Init methods from the object named PVPManager if it exists, otherwise pRTAManager
    /// is set from RTAManager; the Init methods assign only one of the two.
    /// </summary>
    private PvpManager pPvpManager;
    private RealTimeArenaManager pRTAManager;
	
	// 바로 거동하는 조건---------------------
	private float EffectActiveTime = 1;
	private bool bTarget = true;	// 데미지 효과 그드림에 들어있으면 true
	/// <summary>
	/// Despite its initial value, Awake resets this to 0 and Update adds each frame's delta, so it
	/// is the seconds since the area appeared, compared against EffectLifeTime and RemoveStartTime.
	/// </summary>
	private float EffectStartTime = 5; // 효과 시작 코스트
	//----------------------------------------
	
    private float RemoveTermTime = 2;
    private Transform _AttackTransform;	// 공격하는 주체
    private CombatData _AttackCombatData;
    private AWAKENING_SKILL_TYPE _Skill_Type; // 고대기 스킬 일 경우 타입
    private BUFF_TYPE _Buff_Type; // 버프 스킬일 경우 타입
    /// <summary>
    /// Converted to int before use; a null or non-positive value makes the damage branch do
    /// nothing.
    /// </summary>
    private Inzaghi _AttackPower; // 공격하는 주체 스테이터스
    private bool bStiffen; // 살점에 박히는형태
	
    /// <summary>
    /// In damage mode it holds the targets seen since the last tick and is cleared after each tick;
    /// in stat variation mode it holds enemies currently inside, each added once and removed on
    /// exit.
    /// </summary>
    private List<GameObject> EnemyObject;
    /// <summary>
    /// Accumulates delta time from OnTriggerStay, so it grows once per target collider per physics
    /// step, not once per frame.
    /// </summary>
    private float _RateTime;
    /// <summary>
    /// Seconds since spawn or since the damage gate was last re-armed; it is not reset when a tick
    /// fires.
    /// </summary>
    private float _Time; // 시간 비교
	
	/// <summary>
	/// Read only in the story branch, where it is set on first sight of a monster or goblin even if
	/// that unit's HP is already zero.
	/// </summary>
	private bool bRate; // 틱 데미지 주는 주기
	
	/// <summary>
	/// Total seconds the area exists, given by the Init methods; zero until one of them runs.
	/// </summary>
	private float EffectLifeTime;// 이펙트 시전 시간
	
	private GameObject _EffectResource;
	private List<ParticleSystem> _ParticleSystem;// 파티클 정보
	/// <summary>
	/// EffectLifeTime minus RemoveTermTime; for lifetimes under 2 seconds it is negative and the
	/// fade starts on the first frame.
	/// </summary>
	private	float RemoveStartTime;
	/// <summary>
	/// Parallel to _ParticleSystem by index: each entry is that system's emission rate times the
	/// frame delta seen at init.
	/// </summary>
	private List<float> RemoveEffectValue;	// 파티클 줄이는 갯수
	private bool bRemoveEffect;	// 파티클 삭제 시간이 되면 true
	
	/// <summary>
	/// Chooses between periodic damage (DOT_DAMAGE) and debuff toggling (STAT_VARIATION); any other
	/// value makes the trigger callbacks and OnDestroy do nothing.
	/// </summary>
	private AREA_EFFECT_SKILL_TYPE Effect_Skill_Type;// 전체형 타입
    private bool IsOnceDamageBuffType;  //딜레이와 버프가 동시에 동작하는 개체인가 판단.
    /// <summary>
    /// Once set, the damage branch skips all further ticks for the rest of the area's life; it only
    /// becomes true when IsOnceDamageBuffType is true.
    /// </summary>
    private bool IsDamageActive;        //데미지 버프 개체가 한번 발동이 되었는가 판단.
	

	
    /// <summary>
    /// Runs before the Init methods, so the elapsed timer starts at creation, and the target list
    /// exists before any trigger callback.
    /// </summary>
    private void Awake(){
		EffectStartTime = 0;
        EnemyObject = new List<GameObject>();
    }

	
	// Update is called once per frame
	private void Update () {
		// Elapsed time drives both destruction and the emission fade.
		EffectStartTime += Time.deltaTime;
		_Time += Time.deltaTime;
		
		// Destroy is deferred to the end of the frame, so TriggerUpdate and EffectUpdate still run
		// this frame; OnDestroy then switches off any stat variation effects.
		if(EffectStartTime > EffectLifeTime)
			Destroy(gameObject);
		
		TriggerUpdate();
		
		EffectUpdate();
	}
	
	/// <summary>
	/// Called for each collider inside the trigger every physics step. Damage mode gathers opposing
	/// units and, once _RateTime reaches EffectActiveTime, hits them all and closes the gate; stat
	/// variation mode applies the attacker's matching passive when a new enemy enters.
	/// </summary>
	void OnTriggerStay(Collider _Target)
	{
        if (Effect_Skill_Type == AREA_EFFECT_SKILL_TYPE.DOT_DAMAGE)
        {
            // bTarget closes after each tick and TriggerUpdate reopens it, so ticks are at least
            // EffectActiveTime apart.
            if (bTarget)
            {
                if (_AttackPower == null)
                    return;
                // Zero or below means the area deals no damage.
                int nPower = (int)_AttackPower;
                if (nPower <= 0)
                    return;

                if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
                {
                    // For once-only damage buffs this stays false until the first tick and then
                    // blocks all later ones.
                    if (!IsDamageActive)
                    {
                        if (_Target.transform.GetComponent<RealTimeArenaAction>() != null)
                        {
                            // Enemies carry the opposite team tag: an attacker tagged PVP_MYTEAM
                            // targets PVP_ENEMYTEAM, and any other attacker tag targets
                            // PVP_MYTEAM.
                            string strTagName = _AttackTransform.tag == "PVP_MYTEAM" ? "PVP_ENEMYTEAM" : "PVP_MYTEAM";
                            if (_Target.tag == strTagName)
                            {
                                // No damage once the match has ended.
                                if (pRTAManager.IsGameEndState())
                                    return;
                                // Example: fixed step 0.02 s and EffectActiveTime 1; one enemy
                                // inside fires after 50 steps, two enemies after about 25, since
                                // each one adds the step.
                                _RateTime += Time.deltaTime;
                                // The Contains check keeps a unit from being hit twice in one tick
                                // even though OnTriggerStay reports it every step.
                                if (!EnemyObject.Contains(_Target.gameObject))
                                    EnemyObject.Add(_Target.gameObject);

                                if (_RateTime >= EffectActiveTime)
                                {
                                    for (int i = 0; i < EnemyObject.Count; i++)
                                    {
                                        if (EnemyObject[i] != null)
                                        {
                                            RealTimeArenaAction _pAction = EnemyObject[i].GetComponent<RealTimeArenaAction>();
                                            // Only units whose HP converts to an int above zero
                                            // take damage; dead units still listed are skipped.
                                            if ((int)_pAction.pLeaderData.CurrentHP > 0)
                                                _pAction.SetAreaEffectDamageCount(nPower, bStiffen, _Skill_Type, _Buff_Type, _EffectResource, _AttackTransform, _AttackCombatData);
                                        }
                                    }
                                    // Close the gate, restart the tick timer and forget this
                                    // window's targets so the next tick gathers them afresh.
                                    bTarget = false;
                                    _RateTime = 0; // 틱타임
                                    EnemyObject.Clear();
                                    if (IsOnceDamageBuffType)  //이 범위 개체가 데미지만 주는 버프라면
                                    {
                                        IsDamageActive = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Outside the realtime arena, only PVP units, monsters, or goblins tagged
                    // GOBLIN are considered.
                    if (_Target.transform.GetComponent<PvpAction>() != null || _Target.transform.GetComponent<MonsterAction>() != null ||
                        (_Target.transform.GetComponent<GoblinAction>() != null && _Target.tag == "GOBLIN"))
                    {
                        if (!IsDamageActive)  //버프 데미지 타입이 아닐 경우에만 작동 버프 데미지 타입은 자기 자신의 체력을 깎는다.
                        {
                            // PVP, guild PVP and tournament use the same team tag rule as the
                            // realtime arena branch but act on PvpAction and the PVP manager.
                            if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)	// pvp
                            {
                                // 아레나 pvp 팀비교
                                string strTagName = _AttackTransform.tag == "PVP_MYTEAM" ? "PVP_ENEMYTEAM" : "PVP_MYTEAM";
                                if (_Target.tag == strTagName)
                                {
                                    if (pPvpManager.IsGameEndState())
                                        return;
                                    _RateTime += Time.deltaTime;
                                    if (!EnemyObject.Contains(_Target.gameObject))
                                        EnemyObject.Add(_Target.gameObject);

                                    // 틱데미지 대기
                                    if (_RateTime >= EffectActiveTime)
                                    {
                                        for (int i = 0; i < EnemyObject.Count; i++)
                                        {
                                            if (EnemyObject[i] != null)
                                            {
                                                PvpAction _pAction = EnemyObject[i].GetComponent<PvpAction>();
                                                if ((int)_pAction.pLeaderData.CurrentHP > 0)
                                                    _pAction.SetAreaEffectDamageCount(nPower, bStiffen, _Skill_Type, _Buff_Type, _EffectResource, _AttackTransform, _AttackCombatData);
                                            }
                                        }
                                        bTarget = false;
                                        _RateTime = 0; // 틱타임
                                        EnemyObject.Clear();
                                        if (IsOnceDamageBuffType)  //이 범위 개체가 데미지만 주는 버프라면
                                        {
                                            IsDamageActive = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // 스토리
                                if (_Target.transform.GetComponent<GoblinAction>() != null && !EnemyObject.Contains(_Target.gameObject))
                                {		// 타운일 경우 고블린 타격
                                    // Any new goblin or monster starts the tick timer, even one
                                    // whose HP is already zero; only living ones are queued.
                                    bRate = true;
                                    if (_Target.transform.GetComponent<GoblinAction>().GoblinHP > 0)
                                        EnemyObject.Add(_Target.gameObject);
                                }
                                if (_Target.transform.GetComponent<MonsterAction>() != null && !EnemyObject.Contains(_Target.gameObject))
                                {
                                    bRate = true;
                                    if ((int)_Target.transform.GetComponent<MonsterAction>().MonsterHP > 0)
                                        EnemyObject.Add(_Target.gameObject);
                                }

                                // Unlike the PVP branches, the timer here only advances while
                                // bRate is set, which is after at least one new monster or goblin
                                // has been seen since the last tick.
                                if (bRate)
                                {
                                    _RateTime += Time.deltaTime;
                                    if (_RateTime >= EffectActiveTime)
                                    {
                                        for (int i = 0; i < EnemyObject.Count; i++)
                                        {
                                            if (EnemyObject[i] == null) continue;

                                            // Units without MonsterAction are treated as goblins,
                                            // which take a shorter damage call without stiffen or
                                            // attacker data.
                                            MonsterAction _pAction = EnemyObject[i].GetComponent<MonsterAction>();
                                            if (_pAction == null)
                                            {
                                                GoblinAction GActoin = EnemyObject[i].GetComponent<GoblinAction>();
                                                GActoin.SetAreaEffectDamageCount(nPower, _Skill_Type, _Buff_Type, _EffectResource);
                                            }
                                            else
                                            {
                                                _pAction.SetAreaEffectDamageCount(nPower, bStiffen, _Skill_Type, _Buff_Type, _EffectResource, _AttackTransform, _AttackCombatData);
                                            }
                                        }
                                        bTarget = false;
                                        // bRate is reset too, so the next window waits for a unit
                                        // to be seen again.
                                        bRate = false;
                                        _RateTime = 0;
                                        EnemyObject.Clear();
                                        if (IsOnceDamageBuffType)  //이 범위 개체가 데미지만 주는 버프라면
                                        {
                                            IsDamageActive = true;
                                        }
                                    }
                                }
                            }// else end.
                        }
                    }
                }
            }
        }else if(Effect_Skill_Type == AREA_EFFECT_SKILL_TYPE.STAT_VARIATION)
		{
            // Stat variation mode: each entering enemy is added once, and a repeat stay from a
            // listed enemy returns early, so the passive is applied only on entry.
            if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
            {
                string strTagName = _AttackTransform.tag == "PVP_MYTEAM" ? "PVP_ENEMYTEAM" : "PVP_MYTEAM";
                if (_Target.tag == strTagName)
                {
                    if (pRTAManager.IsGameEndState())
                        return;
                    if (!EnemyObject.Contains(_Target.gameObject))
                        EnemyObject.Add(_Target.gameObject);
                    else
                        return;
                    // The attacker's passive list supplies the entry; IsCorrectPassive gives its
                    // index for _Skill_Type, and nothing is applied if the attacker is gone or
                    // lacks that passive.
                    RealTimeArenaAction _pAttackAction = null;
                    if (_AttackTransform != null)
                        _pAttackAction = _AttackTransform.GetComponent<RealTimeArenaAction>();

                    // Every listed enemy, not only the new one, is refreshed on each entry.
                    for (int i = 0; i < EnemyObject.Count; i++)
                    {
                        if (EnemyObject[i] != null)
                        {
                            RealTimeArenaAction _pAction = EnemyObject[i].GetComponent<RealTimeArenaAction>();
                            int nIndex;
                            if (_pAttackAction != null && _pAttackAction.IsCorrectPassive(_Skill_Type, out nIndex))
                            {
                                if ((int)_pAction.pLeaderData.CurrentHP > 0) //적이 생존해 있을 경우에만
                                    _pAction.ActiveDepravedArea(true, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                                else    //appear할 경우 현상유지를 위해 
                                    _pAction.ActiveDepravedArea(false, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                            }
                        }
                    }
                }
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
            {
                string strTagName = _AttackTransform.tag == "PVP_MYTEAM" ? "PVP_ENEMYTEAM" : "PVP_MYTEAM";
                if (_Target.tag == strTagName)
                {
                    if (pPvpManager.IsGameEndState())
                        return;
                    if (!EnemyObject.Contains(_Target.gameObject))
                        EnemyObject.Add(_Target.gameObject);
                    else
                        return;
                    PvpAction _pAttackAction = null;
                    if (_AttackTransform != null)
                        _pAttackAction = _AttackTransform.GetComponent<PvpAction>();

                    for (int i = 0; i < EnemyObject.Count; i++)
                    {
                        if (EnemyObject[i] != null)
                        {
                            PvpAction _pAction = EnemyObject[i].GetComponent<PvpAction>();
                            int nIndex;
                            if (_pAttackAction != null && _pAttackAction.IsCorrectPassive(_Skill_Type, out nIndex))
                            {
                                if ((int)_pAction.pLeaderData.CurrentHP > 0) //적이 생존해 있을 경우에만
                                    _pAction.ActiveDepravedArea(true, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                                else    //appear할 경우 현상유지를 위해 
                                    _pAction.ActiveDepravedArea(false, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                            }
                        }
                    }
                }
            }
		}
	}
	
	
	/// <summary>
	/// Reopens the damage gate once _Time exceeds EffectActiveTime. Because _Time counts from the
	/// last re-arm rather than from the tick, a tick that comes late can be followed by re-arming
	/// on the very next frame, though _RateTime must still build up again.
	/// </summary>
	private void TriggerUpdate()
	{
		if(!bTarget && _Time > EffectActiveTime)
		{
			_Time = 0;
			bTarget = true;
		}
	}
	
	/// <summary>
	/// Waits until elapsed time passes RemoveStartTime, then from the next frame lowers each
	/// system's emission by RemoveEffectValue[i] / RemoveTermTime per frame. Example: emission 50
	/// and a 0.02 s frame at init store 1, so each frame removes 0.5 and 100 frames, 2 s at that
	/// rate, bring it to zero.
	/// </summary>
	private void EffectUpdate()	// 파티클 시스템 갯수 체크
	{
		if(!bRemoveEffect)
		{
			if(EffectStartTime > RemoveStartTime)  // 효과 시간이 왜곡되는 타이밍이 오면
			{
				bRemoveEffect = true;
			}
		}
        else
        {
            for (int i = 0; i < _ParticleSystem.Count; i++)
            {
                // The decrement is per frame, so emission reaches zero at the end of the fade only
                // when the frame delta matches the one seen at init.
                _ParticleSystem[i].emissionRate -= (RemoveEffectValue[i] / RemoveTermTime);
            }
        }
	}
    
    //AWAKENING_SKILL_TYPE = MOTION - 대기용
    public void InitAreaEffectSkill(Transform _transform, CombatData _combatData, float _effectLifeTime, int _attackPower, bool _stiffen, AWAKENING_SKILL_TYPE _Type,AREA_EFFECT_SKILL_TYPE _EffectSkillType)
    {
        _AttackTransform = _transform;
        _AttackCombatData = _combatData;
        _AttackPower = _attackPower;
        EffectLifeTime = _effectLifeTime;
        bStiffen = _stiffen;
        _Skill_Type = _Type;
        _Buff_Type = BUFF_TYPE.NONE_TYPE;
        Effect_Skill_Type = _EffectSkillType;

        // Fade start in seconds after spawn; lifetime 5 with the 2 second fade gives 3.
        RemoveStartTime = EffectLifeTime - RemoveTermTime;

        // The root's own ParticleSystem and those on its direct children are cached with their
        // starting per-frame emission; deeper descendants are not included.
        _ParticleSystem = new List<ParticleSystem>();
        RemoveEffectValue = new List<float>();
        _ParticleSystem.Add(GetComponent<ParticleSystem>());
        RemoveEffectValue.Add(GetComponent<ParticleSystem>().emissionRate * Time.deltaTime);
        // 이펙트 구성 갯수
        for (int i = 0; i < GetComponent<ParticleSystem>().transform.childCount; i++)
        {
            _ParticleSystem.Add(GetComponent<ParticleSystem>().transform.GetChild(i).GetComponent<ParticleSystem>());
            RemoveEffectValue.Add(GetComponent<ParticleSystem>().transform.GetChild(i).GetComponent<ParticleSystem>().emissionRate * Time.deltaTime);
        }

        // Loads the hit effect prefab handed to damaged targets; skill types other than these two
        // leave it null.
        switch (_Skill_Type)
        {
            case AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE:
                _EffectResource = Resources.Load("Re_Effect/passive/e_burning_zone_D") as GameObject;
                break;
            case AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE:
                _EffectResource = Resources.Load("Re_Effect/passive/e_thunderstorm_D") as GameObject;
                break;
        }
        // PVPManager is checked first, so if both objects exist only pPvpManager is set.
        if (GameObject.Find("PVPManager") != null)
        {
            pPvpManager = GameObject.Find("PVPManager").GetComponent<PvpManager>();
        }
        else if (GameObject.Find("RTAManager") != null)
        {
            pRTAManager = GameObject.Find("RTAManager").GetComponent<RealTimeArenaManager>();
        }
    }

    /// <summary>
    /// True only for SHIELD_OF_REVENGE_TYPE, which makes the area deal damage a single time.
    /// </summary>
    private bool FindOnceDamage_BuffType()
    {
        bool IsDamageOnceType = false;
        if (_Buff_Type == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE)
            IsDamageOnceType = true;
        return IsDamageOnceType;
    }

    /// <summary>
    /// Sets up a buff area with its own tick interval and hit effect; the awakening skill type is
    /// set to none, and a SHIELD_OF_REVENGE_TYPE buff makes the area deal damage only once.
    /// </summary>
    public void InitBuffAreaEffectSkill(Transform _transform, CombatData _combatData, float _effectLifeTime,
		int _attackPower, float _tickTime, bool _stiffen, GameObject _effectResource , BUFF_TYPE _type,AREA_EFFECT_SKILL_TYPE _EffectSkillType)
	{
		_AttackTransform = _transform;
		_AttackCombatData = _combatData;
		_AttackPower = _attackPower;
		EffectLifeTime = _effectLifeTime;
		EffectActiveTime = _tickTime;
		bStiffen = _stiffen;
		_Skill_Type = AWAKENING_SKILL_TYPE.NONE_TYPE;	// 버프타입 쓰기 때문에 노용
		_Buff_Type = _type;	// 오라스킬인 경우 BUFF_TYPE.NONE_TYPE
		Effect_Skill_Type = _EffectSkillType;
        // Must follow the buff type assignment above, since FindOnceDamage_BuffType reads
        // _Buff_Type.
        IsOnceDamageBuffType = FindOnceDamage_BuffType();
		RemoveStartTime = EffectLifeTime - RemoveTermTime;
		
		_ParticleSystem = new List<ParticleSystem>();
		RemoveEffectValue = new List<float>();
		_ParticleSystem.Add(GetComponent<ParticleSystem>());
		RemoveEffectValue.Add(GetComponent<ParticleSystem>().emissionRate * Time.deltaTime);	
		// 이펙트 구성 갯수
		for(int i = 0; i < GetComponent<ParticleSystem>().transform.childCount; i++)
		{
			_ParticleSystem.Add(GetComponent<ParticleSystem>().transform.GetChild(i).GetComponent<ParticleSystem>());
			RemoveEffectValue.Add(GetComponent<ParticleSystem>().transform.GetChild(i).GetComponent<ParticleSystem>().emissionRate * Time.deltaTime);
		}
		_EffectResource = _effectResource;
        if (GameObject.Find("PVPManager") != null)
        {
            pPvpManager = GameObject.Find("PVPManager").GetComponent<PvpManager>();
        }
        else if (GameObject.Find("RTAManager") != null)
        {
            pRTAManager = GameObject.Find("RTAManager").GetComponent<RealTimeArenaManager>();
        }
	}
    /// <summary>
    /// 고대기인 경우 중첩 방지를 위해 공격력을 조정한다.
    /// </summary>
    /// <param name="_attackPower"></param>
    public void SetDataSetting(int _attackPower)
    {
        _AttackPower = _attackPower;
    }
	/// <summary>
	/// GetSkillType returns NONE_TYPE for areas set up through InitBuffAreaEffectSkill, and
	/// GetBuffType returns NONE_TYPE for those set up through InitAreaEffectSkill.
	/// </summary>
	public BUFF_TYPE GetBuffType()
	{
		return _Buff_Type;
	}
	public AWAKENING_SKILL_TYPE GetSkillType()
	{
		return _Skill_Type;
	}

    /// <summary>
    /// Only stat variation areas of DEPRAVED_AREA type clean up: each listed enemy still alive gets
    /// the passive switched off. The realtime arena uses its own manager and action type; every
    /// other game type goes through the PVP manager and PvpAction.
    /// </summary>
    void OnDestroy()
    {
        if (Effect_Skill_Type == AREA_EFFECT_SKILL_TYPE.STAT_VARIATION)
        {
            if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
            {
                if (_Skill_Type == AWAKENING_SKILL_TYPE.DEPRAVED_AREA)
                {
                    if (pRTAManager.IsGameEndState())
                        return;
                    if (EnemyObject != null)
                    {
                        RealTimeArenaAction _pAttackAction = null;
                        if (_AttackTransform != null)
                            _pAttackAction = _AttackTransform.GetComponent<RealTimeArenaAction>();
                        for (int i = 0; i < EnemyObject.Count; i++)
                        {
                            if (EnemyObject[i] != null)
                            {
                                RealTimeArenaAction _pAction = EnemyObject[i].GetComponent<RealTimeArenaAction>();
                                int nIndex;
                                if (_pAttackAction != null && _pAttackAction.IsCorrectPassive(_Skill_Type, out nIndex))
                                {
                                    if ((int)_pAction.pLeaderData.CurrentHP > 0) //적이 생존해 있을 경우에만
                                        _pAction.ActiveDepravedArea(false, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                                }
                            }
                        }
                    }
                }
            }
            else if(_Skill_Type == AWAKENING_SKILL_TYPE.DEPRAVED_AREA){
                if (pPvpManager.IsGameEndState())
                    return;
                    if (EnemyObject != null)
                    {
                        PvpAction _pAttackAction = null;
                        if (_AttackTransform != null)
                            _pAttackAction = _AttackTransform.GetComponent<PvpAction>();
                        for (int i = 0; i < EnemyObject.Count; i++)
                        {
                            if (EnemyObject[i] != null)
                            {
                                PvpAction _pAction = EnemyObject[i].GetComponent<PvpAction>();
                                int nIndex;
                                if (_pAttackAction != null && _pAttackAction.IsCorrectPassive(_Skill_Type, out nIndex))
                                {
                                    if ((int)_pAction.pLeaderData.CurrentHP > 0) //적이 생존해 있을 경우에만
                                        _pAction.ActiveDepravedArea(false, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                                }
                            }
                        }
                    }
            }
        }
    }

    /// <summary>
    /// When a listed enemy leaves a stat variation area, its passive is switched off if it is alive
    /// and it is removed from the list, so entering again reapplies the effect in OnTriggerStay.
    /// </summary>
    void OnTriggerExit(Collider _Target)
    {
        if (Effect_Skill_Type == AREA_EFFECT_SKILL_TYPE.STAT_VARIATION)
        {
            if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
            {
                string strTagName = _AttackTransform.tag == "PVP_MYTEAM" ? "PVP_ENEMYTEAM" : "PVP_MYTEAM";
                if (_Target.tag == strTagName)
                {
                    if (pRTAManager.IsGameEndState())
                        return;
                    if (EnemyObject != null)
                    {
                        RealTimeArenaAction _pAttackAction = null;
                        if (_AttackTransform != null)
                            _pAttackAction = _AttackTransform.GetComponent<RealTimeArenaAction>();

                        // Units that were never added to the list are ignored.
                        if (EnemyObject.Contains(_Target.gameObject))
                        {
                            for (int i = 0; i < EnemyObject.Count; i++)
                            {
                                if (EnemyObject[i] != null && EnemyObject[i] == _Target.gameObject)
                                {
                                    RealTimeArenaAction _pAction = EnemyObject[i].GetComponent<RealTimeArenaAction>();
                                    int nIndex;
                                    if (_pAttackAction != null && _pAttackAction.IsCorrectPassive(_Skill_Type, out nIndex))
                                    {
                                        if ((int)_pAction.pLeaderData.CurrentHP > 0) //적이 생존해 있을 경우에만
                                            _pAction.ActiveDepravedArea(false, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                                    }
                                }
                            }
                            EnemyObject.Remove(_Target.gameObject);
                        }
                    }
                }
            }
            else if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
            {
                string strTagName = _AttackTransform.tag == "PVP_MYTEAM" ? "PVP_ENEMYTEAM" : "PVP_MYTEAM";
                if (_Target.tag == strTagName)
                {
                    if (pPvpManager.IsGameEndState())
                        return;
                    if (EnemyObject != null)
                    {
                        PvpAction _pAttackAction = null;
                        if (_AttackTransform != null)
                            _pAttackAction = _AttackTransform.GetComponent<PvpAction>();

                        if (EnemyObject.Contains(_Target.gameObject))
                        {
                            for (int i = 0; i < EnemyObject.Count; i++)
                            {
                                if (EnemyObject[i] != null && EnemyObject[i] == _Target.gameObject)
                                {
                                    PvpAction _pAction = EnemyObject[i].GetComponent<PvpAction>();
                                    int nIndex;
                                    if (_pAttackAction != null && _pAttackAction.IsCorrectPassive(_Skill_Type, out nIndex))
                                    {
                                        if ((int)_pAction.pLeaderData.CurrentHP > 0) //적이 생존해 있을 경우에만
                                            _pAction.ActiveDepravedArea(false, _pAttackAction.pLeaderData.PassiveSkillList[nIndex]);
                                    }
                                }
                            }
                            EnemyObject.Remove(_Target.gameObject);
                        }
                    }
                }
            }
        }
    }
}
