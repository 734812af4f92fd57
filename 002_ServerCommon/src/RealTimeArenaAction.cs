/*
 * Drives one hero in the real-time arena and keeps the other clients in step with it. On the
 * client that controls the hero, Update ticks buffs, troubles and passives, runs a priority chain
 * of states (knockback, freeze, stun, confusion, hit, down, skill, attack combo, move) on a
 * NavMeshAgent steered by an RTA_AI component, and reports moves, attacks and skills through
 * RealTimeArenaConnection. When the manager's Receiver flag is set, Update runs ReceiveUpdate
 * instead, and the ReceiveRTA_* and Receive_* methods replay remote moves, attacks, damage
 * numbers, deaths and effects. setHit scores an incoming hit through a fixed chain of modifiers
 * and takes the result from HP or from the divine shield. InitLeaderAction reads pvpType to pick
 * the shadow colour and the HP gauge, so the team must be set first, for example by InitPvpMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.RealTimeArena;

/// <summary>
/// The RequireComponent attribute makes Unity add a CharacterController to the object. Awake caches
/// it in charController, and InitLeaderAction and SetFrontRayCheck read its radius and height.
/// </summary>
[System.Reflection.Obfuscation(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
[RequireComponent(typeof(CharacterController))]
public class RealTimeArenaAction : ObjectActionManager
{
	//--------------------------------------------// 
	// 내부 변수			:										
	//--------------------------------------------//   
	// 인스펙터 설정 변수	:                              
	//--------------------------------------------// 
	// 어텍 일반 거리 값
	public float			AttackTargetDistance = 1.0f;
	// 스킬 사용 거리 값
	public float			SkillTargetDistance = 2.0f;
	// 어텍 애니메이션
	public AnimationData[]	ATTACK_DATA;
	// 스킬 애니메이션
	public AnimationData[]	SKILL_DATA;
	// 다운 시작 애니메이션
	public AnimationData	DOWN_S_DATA;
	// 다운 중간 애니메이션
	public AnimationData	DOWN_L_DATA;
	// 다운 애니메이션 유지시간
	private float			MaxDownTime		= 0.5f;
	// 다운 끝 애니메이션
	public AnimationData	DOWN_E_DATA;
	// 히트 애니메이션
	public AnimationData	HIT_DATA;
	//--------------------------------------------// 
	// 일반 변수(인스펙터)	:                         
	//--------------------------------------------//   
	// 캐릭터 controller
	[HideInInspector]
	public CharacterController	charController = null;
	/// <summary>
	/// Master switch for the per-frame logic. Update and setHit do nothing while it is false.
	/// InitLeaderAction sets it from _IsView, and SetWaitLeader clears it.
	/// </summary>
	[HideInInspector]
	public bool					IsActionStart = false; 

	//--------------------------------------------// 
	// 일반 변수(내부)		:                              
	//--------------------------------------------//
	private RTA_AI				AI_Module;
	// Target 거리 값
	public float				NowTargetDistance;
	// pvp manager
	private RealTimeArenaManager	pRTAManager;
	// 그림자
	private GameObject				ShadowObject;
	/// <summary>
	/// Ground ring that InitLeaderAction instantiates under the hero and tints green for RTA_MYTEAM
	/// and red otherwise. ShadowObject is the model's own "Shadow" child; both are shown or hidden
	/// together.
	/// </summary>
	private GameObject				ShadowObject_L;
	// 일반 데미지
	private UnityEngine.Object		NormalDamageEffect;
	/// <summary>
	/// Hit-effect prefabs filled in by LoadEffectObject. setHit spawns the normal one by default
	/// and swaps in a weapon-changeling variant when the attacker has that pet awakening.
	/// </summary>
	private UnityEngine.Object		NormalDamagePetAwakenWeaponChangelingEffect;
	private UnityEngine.Object		CriticalDamagePetAwakenWeaponChangelingEffect;
	private UnityEngine.Object		ScreenDamageEffect;

	// 리더 ui
	private UIProgressBar	HP_Gauge;
	// pvp팀 지정
	public CREATURE_TYPE	pvpType = CREATURE_TYPE.RTA_MYTEAM;

	/// <summary>
	/// Input latch set by StartAttack and cleared by StopAttack. Update reads it to start or
	/// advance the attack combo.
	/// </summary>
	private bool			bPressAttack		= false;
	/// <summary>
	/// Set by SetPvpSkill_AI when a skill passes its start checks. Update consumes it once through
	/// PvpLeaderActiveSkillCheck, which reads eSkillKind to decide which skill fires.
	/// </summary>
	private bool			bPressSkill			= false;
	/// <summary>
	/// True while a skill animation runs. UpdateSetHeroSkill clears it when the clip stops, and
	/// SetTroubleMotion clears it when a trouble lands. setHit samples it to skip hit reactions.
	/// </summary>
	private bool			bSkillMode			= false;

	/// <summary>
	/// True while the current attack is a pass-through motion and the object sits on
	/// NotCollision_Layer. resetPenetrateType moves it back to Character_Layer.
	/// </summary>
	private bool			bPenetrateType		= false;
    /// <summary>
    /// Hit and down reactions take priority over skill and attack handling in Update; each one
    /// returns early until its animation sequence ends.
    /// </summary>
    private bool            IsDownMode          = false;
    private bool            IsHitMode           = false;
	/// <summary>
	/// Index into ATTACK_DATA for the current combo step. It is zero-based, while SetAttackData
	/// receives curAttNum + 1.
	/// </summary>
	private int				curAttNum			= 0;
	/// <summary>
	/// Stage of the down sequence in UpdateSetHeroDown: 0 plays DOWN_S_DATA, 1 holds DOWN_L_DATA
	/// for MaxDownTime seconds, 2 plays DOWN_E_DATA.
	/// </summary>
	private int				curDownMotionNum	= 0;
	/// <summary>
	/// Seed number passed to InitLeaderAction, returned unchanged by getHeroID.
	/// </summary>
	private int				HeroID				= 0;
	private float			curDownTime			= 0;
	/// <summary>
	/// Seconds since the current skill started. UpdateSetHeroSkill keeps turning toward the target
	/// while this is at most 0.2.
	/// </summary>
	private float			StartSkillTime		= 0;
	// Abuse report 여부
	private bool			bAbuse = false;
	// pvp 종족
	private ServerCommon.RaceType	PvpRace;
	// 전격 갑옷 타이머
	private float			ElectricArmorTimer = 0.0f;

	/// <summary>
	/// InitPvpMode sets this from the spawn position shifted by GuildPvpReturnLength along x.
	/// </summary>
	private Vector3			GuildPvpReturnPosition = new Vector3();
	private float			GuildPvpReturnLength = 300.0f;
    // 타겟 회복 오브젝트
	private GameObject		HealTargetObject;

    // 실시간 대전 관련 변수
    private float           CurTicTime;
    /// <summary>
    /// Network throttle. Update adds frame time to CurTicTime, and RTA_Send_Stop and
    /// UpdateRTA_Send_Move send at most once per MaxTicTime (0.3 s) unless the animation says the
    /// state has just changed.
    /// </summary>
    private float           MaxTicTime = 0.3f;
    // PVP__________________________
	private bool			bReservation			= false;
	/// <summary>
	/// Billboard bar for the divine shield, found as "S_HP_Gauge" in InitLeaderAction and filled by
	/// UpdateDivineShieldGauge.
	/// </summary>
	private UIProgressBar	Shield_Gauge = null;//보호막 게이지
	/// <summary>
	/// 신성한 보호막용 임시 계산값
	/// </summary>
	private float			fDivineShieldCalc = 0.0f;
    
    // 태그 보정 변수(Melee형만..)
    private bool            bTagRecovery;
    /// <summary>
    /// HP restored through AddRecoverCurHp since RecoveryDataSetting; RecoveryEnd resets it. The
    /// full amount is counted even when HP is clamped to max.
    /// </summary>
    private int             TagRecoveryCurHP;

	// 이동모드
	private bool			IsMove = false;
	//--------------------------------------------// 
	// 일반 변수(외부)		:                              
	//--------------------------------------------// 
    private Vector3         Receive_DestPos = Vector3.zero; // 실시간 대전위치 이동용 변수
	public List<int>		GravityAreaTarget = new List<int>();
	
    /// <summary>
    /// Effect objects created by Receive_CreateEffect. Receive_DestroyEffect removes one by object
    /// name, and AllDestroyEffect removes all of them when the hero dies or revives.
    /// </summary>
    private List<GameObject>    Receive_EffectList = new List<GameObject>();
    //-----//
    
    private UnityEngine.GameObject StartEffect;

	/// <summary>
	/// 열화의 대가(Curse_Damage_Type)
	/// </summary>
	public int							CostumeIdx			= 0;

    //--------------------------------------------//
    // Func				: RealTimeArenaAction										
    // public           : 생성자
    //--------------------------------------------//
	#region RealTimeArenaAction()
	public RealTimeArenaAction()
	{
		// Repeats the field initialisers. Unity writes serialized inspector values into public
		// fields after construction, so for those fields the inspector value is the one that takes
		// effect.
		MaxDownTime = 0.5f;
		pvpType = CREATURE_TYPE.RTA_MYTEAM;
		GuildPvpReturnPosition = new Vector3();
		GuildPvpReturnLength = 300.0f;
		AttackTargetDistance = 1.0f;
		SkillTargetDistance = 2.0f;
		MaxTicTime = 0.3f;
	}
    #endregion RealTimeArenaAction()

    //--------------------------------------------//
    // property			:		
    // public class		:
    // private class	:
    //--------------------------------------------//
	public RealTimeArenaManager RTAManager
	{
		// Finds the manager by object name on first access and caches it. Update and
		// InitLeaderAction fill the same pRTAManager field on their own.
		get
		{
			if (pRTAManager == null)
			{
				GameObject go = GameObject.Find("RTAManager");
				pRTAManager = go.GetComponent<RealTimeArenaManager>();
			}
			return pRTAManager;
		}
	}

    //--------------------------------------------//
    // Func				: Awake										
    // public           : 초기화
    //--------------------------------------------//
	#region Awake()
	/// <summary>
	/// 해당 캐릭터가 생성되고 나서 처음 호출되는 함수
	/// </summary>
	void Awake()
	{
		// Caches the transform and controller and resets combat flags before InitLeaderAction
		// configures the hero.
		CurrentTransform			= transform;
		charController				= GetComponent<CharacterController>();
		IsActionStart				= false;

		IsGameReady					= false;
		IsInvensible				= false;
		bEyeCatchingActive = false;//마법 방어막

		IsMagicShieldMode = false;
		PlayCombatData = new CombatData();

		// ShaderLoad is attached at runtime rather than placed on the prefab.
		gameObject.AddComponent<ShaderLoad>();

		InitBuffPersent();

		bAbuse					= false;
		if (pLeaderData != null)
		{
            // Zeroes HP and registers Abuse as a callback on the CurrentHP value. Abuse sends at
            // most one report per object because it checks and sets bAbuse.
            pLeaderData.CurrentHP = 0;
			pLeaderData.CurrentHP.AddDlg(Abuse);
		}

		ElectricArmorTimer		= 0.0f;
		bAreaActive				= false;

		fDivineShieldCalc=0.0f;
		// WhoAmI stays IM_NONE until InitLeaderAction sets IM_PEOPLE. setHit's multi-damage pet
		// bonus checks this value on the attacker.
		WhoAmI = WHO_AM_I.IM_NONE;
	}
    #endregion Awake()

	//--------------------------------------------//
	// Func				: OnDestroy										
	// public           : 삭제
	//--------------------------------------------//
	#region OnDestroy()
	/// <summary>
	/// 이 개체의 소멸에 의해 발생한 모든 리소스를 계산할 수 있게 하기 위해
	/// 객체의 라이프타임 동안 계산된 모든 경우의 끝에서 가능한 마지막 함수 호출
	/// </summary>
	void OnDestroy()
	{
		// The animation model is a separate object, so it is destroyed together with this
		// component.
		if (AnimationObject != null)
		{
			Debug.LogWarning("RTAAction animationobject 삭제 : " + AnimationObject.name);
			Destroy(AnimationObject);
		}
	}
	#endregion OnDestroy()

    //--------------------------------------------//
    // Func				: Update										
    // public           : 프레임 갱신
    //--------------------------------------------//	
    #region Update()
    /// <summary>
    /// 게이머용 캐릭을 컨트롤 Update()함수
    /// </summary>
    void Update()
    {
        // No per-frame work happens until InitLeaderAction (with _IsView) has enabled the hero.
        if (!IsActionStart)
        {
            return;
        }

		// The throttle clock advances before the connection and animation checks, so time keeps
		// counting even on frames that return early below.
		CurTicTime += Time.deltaTime;
		// Fills the manager reference lazily and skips the frame if no "RTAManager" object exists
		// yet.
		if (pRTAManager == null)
		{
			var temRTAmanager = GameObject.Find("RTAManager");
			if (temRTAmanager == null)
			{
				return;
			}
			pRTAManager = temRTAmanager.GetComponent<RealTimeArenaManager>();
		}
        // Nothing is simulated or sent while the arena connection is down.
        if (pRTAManager.Check_Connect() == false)
        {
            return;
        }
        if (CurrentAnimationData == null)
        {
            return;
        }
        //--------------------------------------------------------------------------------//

		//--------------------------------------------------------------------------------//
		// 애니메이션 재생 시간
		if (CurrentAnimationData != null)
		{
			// Advances the clock of the current animation that the motion helpers read later in
			// this frame.
			CurrentAnimationData.AnimationStartTime += Time.deltaTime;
		}
		//--------------------------------------------------------------------------------//
        // Receiver로 돌아가는 영웅 이니면, return
        if (pRTAManager.Receiver == true)
        {
            ReceiveUpdate();
            return;
        }

        int _Idx;
        // While the reservation passive is active, the HP bar is left alone because the iTween
        // countdown drives it instead.
        if ( IsCorrectPassive( AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx ) == true && pLeaderData.PassiveSkillList[ _Idx ].IsPassiveActive == true)
        {
        }
        else
        {
            // Multiplying by 1.0f forces float division. For example, CurrentHP 750 of maxHp 1000
            // gives 0.75.
            HP_Gauge.value = 1.0f * pLeaderData.CurrentHP / pLeaderData.Datas.maxHp;
		}

        // Reservation 메모리 소비
        if( bReservation == true && GetReservationActive() == true )
        {
            int SkillTime = 0;
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true)
            {
                SkillTime = pLeaderData.PassiveSkillList[_Idx].SkillTime;
            }
            UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
            UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
            UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(true);
			HP_Gauge = UI_BillboardObject.transform.FindChild("D_HP_Gauge").GetComponent<UIProgressBar>();
            // HP 게이지 1 -> 0 으로 시간에 맞춰 감
            iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0, "time", SkillTime, "onupdate", "UpdatePVPReservationBillBoardGauge"));
            bReservation = false;
            bAttackMode = true;
        }


		// On frames where IsGameReady is false (the same frames that reach combat below),
		// gravity-area state is updated and checked by the manager.
		if (IsGameReady == false)
		{
			UpdateGravityArea();
			pRTAManager.Passive_GravityAreaCheck(pvpType);
		}


        // A dead hero just keeps its path cleared; revival goes through LeaderResurrection.
        if (IsHeroDeath == true)
        {
            resetNavMesh();
            return;
        }

		// Death handling. An active reservation passive lets HP sit at or below zero. If the
		// passive is present and unused, it is tried first, and when it activates the hero
		// announces it, bans tagging and returns alive. Otherwise the helping hand is checked and
		// the hero dies.
		if (pLeaderData.CurrentHP <= 0)
		{
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
			{
			}
			else
			{
				if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsOnceActive == false)
				{
					SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.RESERVATION_TYPE);
					if (pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
					{
						RealTimeArenaConnection.instance.UsingSkill(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles, 3, 1);
						pRTAManager.TagBanSpriteActive(cu_id, true);
						bReservation = true;
						bAttackMode = false;
						return;
					}
				}

				// Checked before SetDeath so that a revival through the manager can be queued
				// while this hero's data still describes it.
				CheckPassiveHelpingHand();

				// Broadcasts the animation state so other clients run Receive_SetAnimation and
				// play the death.
				RealTimeArenaConnection.instance.Send_AnimationState(cu_id, 2);
				SetDeath();
				HP_Gauge.value = 0;
	            // The tag timer is reset for the team that matches this object's tag, which
	            // InitPvpMode assigns.
	            if(tag == "PVP_MYTEAM")
	            {
	                pRTAManager.ResetHeroTagTimer(CREATURE_TYPE.RTA_MYTEAM);
	            }
	            else
	            {
	                pRTAManager.ResetHeroTagTimer(CREATURE_TYPE.RTA_ENEMYTEAM);
	            }
	            // RTA_Send_Stop returns at once when IsHeroDeath is set, so whether a stop is sent
	            // here depends on what SetDeath changed.
	            RTA_Send_Stop();
				
				RemoveTargetPassiveEffect();

				HP_Gauge.gameObject.SetActive(false);
				UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
				// The agent is disabled so the body no longer moves or takes part in avoidance;
				// HelpingHandActive, SetResurrection and ReceiveRTA_Resurrection enable it again.
				pNavMesh.enabled = false;
	            pRTAManager.WaitTeamCountUpdate(tag);
				pRTAManager.TagBanSpriteActive(cu_id, false);
	            return;
			}
		}

		//--------------------------------------------------------------------------------//
		// 리더의 hp가 0이 아닐때
		//--------------------------------------------------------------------------------//
        if (IsGameReady == true)
        {
			UpdateBuffData();
			UpdateTroubleData();
			UpdateHealData();

			UpdatePassiveData();
			SetAnimation(BATTLE_IDLE_DATA);
			// 가시갑옷
			resetNavMesh();

			// 가시갑옷 클리어용 hited 체크
			if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out _Idx) == true)
			{
				// Every A6 entry gets the same Hited call on each ready-phase frame that setHit
				// makes on a real hit.
				for (int i = 0; i < skillThirdList.Count; i++)
				{
					if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
					{
						skillThirdList[i].GetParent6().Hited();

					}
				}
			}
			return;
        }

        //--------------------------------------------------------------------------------//
        UpdateMotionEffect(CurrentAnimationData);
		if (!IsKnockBack || !IsAtkKindAnimationForcedMovement)
		{
			UpdateMotionMoveCharacter(CurrentAnimationData, ATTACK_DATA, SKILL_DATA);
		}
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{
			UpdateMotionSound(CurrentAnimationData);
		}
        UpdateMotionSendMethod(CurrentAnimationData);
		//--------------------------------------------------------------------------------//
		UpdateBuffData();
		UpdateTroubleData();
		UpdateHealData();
		
		UpdatePassiveData();
		UpdateKillEnemyAwakenSkill();
		Update_A11_TYPE();
		UpdateEyeCatching();
		pRTAManager.Passive_EyeCatchingCheck(pvpType, this);

		// The ready branch above returns, so this normally runs on every combat frame;
		// activePvpHeroStartSection guards its one-time pet effect with
		// bHeroReceiveEffectPetCheerUp.
		if (IsGameReady == false)
		{
			//상사의 은혜
			activePvpHeroStartSection();
		}
		//무신의 서원 passive effect
		if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out _Idx) == true)
		{
			// The pending-effect check runs for every third-skill entry, not just A10 ones. The
			// A10 entries are then updated.
			for (int i = 0; i < skillThirdList.Count; i++)
			{
				if (skillThirdList[i].IsCreateEffect() == true)
				{
					skillThirdList[i].SetCreateEffect(false);
					Send_RealTimeArenaDamageEffect("Re_Effect/passive/e_protection_vow_s", EFFECT_ROOT_TYPE.HEIGHT_1);
				}
				if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE)
				{
					skillThirdList[i].Update();
					
				}
			}
		}
		//가시갑옷 effect
		if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out _Idx) == true)
		{
			// For A6 entries a pending create or destroy is sent through
			// Send_RealTimeArenaDamageEffect (the destroy uses the clone name), then the entry
			// updates and its effect visibility follows GetParent6().IsShowEffect().
			for (int i = 0; i < skillThirdList.Count; i++)
			{
				if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
				{
					if (skillThirdList[i].IsCreateEffect() == true)
					{
						skillThirdList[i].SetCreateEffect(false);
						Send_RealTimeArenaDamageEffect("Re_Effect/passive/e_tripping", EFFECT_ROOT_TYPE.HEIGHT_1);
					}
					else if (skillThirdList[i].IsDestroyEffect() == true)
					{
						skillThirdList[i].SetDestroyEffect(false);
						Send_RealTimeArenaDamageEffect("e_tripping(Clone)", EFFECT_ROOT_TYPE.NONE_TYPE, false);
					}
					skillThirdList[i].Update();
					skillThirdList[i].GetEffectActive(skillThirdList[i].GetParent6().IsShowEffect());
					
				}
			}
		}
        // Continuous systems tick here: knockback motion, holy-field lightning, electric armor
        // chain and colour, area passives and the divine shield with its gauge.
        UpdateKnockBack();
		UpdateHollyField_Electric();
		UpdateElectricArmorMode();
		UpdateElectricArmorColorChange();

		AreaEffectUpdate();
		UpdateAreaEffectColorChange();
		UpdateDivineShield();
		UpdateDivineShieldGauge();
		// While a knockback or forced move is running, UpdateKnockBack owns the movement and no
		// control state runs.
		if (IsKnockBack == true || IsAtkKindAnimationForcedMovement == true)
		{
			return;
		}
		// Frozen or petrified heroes are held at FreezePosition by re-targeting the agent each
		// frame.
		if (IsFreezeMode == true || IsStoneMode == true)
		{
			pNavMesh.ResetPath();
			pNavMesh.SetDestination(FreezePosition);
			return;
		}
		if (IsStunMode == true || IsHorrorMode == true)
		{
			// Sends the current position as both start and destination so remote copies stay in
			// place during stun or horror.
			RealTimeArenaConnection.instance.UpdatePosition(cu_id, CurrentTransform.position, CurrentTransform.position, 1.0f);
			UpdateStunMode();
			return;
		}
		if (IsConfusionMode == true)
		{
			UpdateConfusionMode();
			return;
		}
		// A queued skill fires before the hit and down checks. The skill setup can set bSkillMode,
		// which a later frame handles in the skill branch.
		if (bPressSkill)
		{
			PvpLeaderActiveSkillCheck();
			bPressSkill = false;
		}
		if (IsHitMode)
		{
			UpdateSetHeroHit();
			return;
		}
		if (IsDownMode)
		{
			UpdateSetHeroDown();
			return;
		}
		if (bSkillMode)
		{
			UpdateSetHeroSkill();
			return;
		}
		// Combo logic. The first press starts ATTACK_DATA[0]. Later presses advance only once
		// IsCancelMotion allows the current step to be cut. For example, with three entries the
		// steps run 0, 1, 2, and then the index wraps to 0, attack mode ends and the press latch
		// is cleared.
		if (bPressAttack)
		{
			if (!bAttackMode)
			{
				SetLeaderDirection_AI(false);
				bAttackMode = true;
				curAttNum = 0;
				// The attack speed-up applies to the opening hit of a combo.
				IsAttackSpeedUp = true;
				resetNavMesh();
				base.SetAnimation(ATTACK_DATA[0], true);
				SetAttackData(false, curAttNum + 1, ATTACK_KIND.NORMAL);
				// Reports the combo step to other clients, which replay it through
				// ReceiveRTA_Attack.
				RealTimeArenaConnection.instance.UsingSkill(this.cu_id, this.CurrentTransform.position, this.CurrentTransform.rotation.eulerAngles, 0, curAttNum);
				// A pass-through attack moves the hero to NotCollision_Layer so it can move
				// through other characters.
				SetPenetrateType(CurrentAnimationData);
			}
			else if (IsCancelMotion(ATTACK_DATA[curAttNum]))
			{
				curAttNum++;
				if (curAttNum >= ATTACK_DATA.Length)
				{
					curAttNum = 0;
					bAttackMode = false;
					StopAttack();
				}
				else
				{
					SetLeaderDirection_AI(false);
					resetNavMesh();
					if (curAttNum == 0)
					{
						IsAttackSpeedUp = true;
					}
					else
					{
						IsAttackSpeedUp = false;
					}
					SetAnimation(ATTACK_DATA[curAttNum], true);
					SetAttackData(false, curAttNum + 1, ATTACK_KIND.NORMAL);
					RealTimeArenaConnection.instance.UsingSkill(this.cu_id, this.CurrentTransform.position, this.CurrentTransform.rotation.eulerAngles, 0, curAttNum);
					SetPenetrateType(CurrentAnimationData);
				}
			}
		}
		// While an attack is in progress, movement is suspended; UpdateAttackState ends attack
		// mode when no attack clip is playing.
		if (bAttackMode == true)
		{
			UpdateAttackState();
			return;
		}
		UpdateMoveState();

		// Sends an abuse report when HP exceeds maxHp. bAbuse limits this to one report per
		// object, shared with Abuse().
		if (bAbuse == false && pLeaderData.CurrentHP > pLeaderData.Datas.maxHp)
		{
			List<object> _para = new List<object>();
			_para.Add("HP Odd");
			NetworkCS.instance.Connect(PacketType.ReportAbusingRequestParameter, _para);
			bAbuse = true;
		}
    } // end Update
    #endregion Update()

	/// <summary>
	/// Every call refreshes the wille-type passives on the hero. The pet cheer-up coroutine starts
	/// at most once, and only if the secondary skill's buff index matches an awakened pet skill.
	/// </summary>
	private bool activePvpHeroStartSection()
	{
		for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
		{
			if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE||
				pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE ||
				pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE)
			{
				//서원 패시브 이펙트 및 홀수번호 발생
				UpdateWillePassiveSkill(pLeaderData.PassiveSkillList[i].PassiveType);
			}
		}

		if(bHeroReceiveEffectPetCheerUp==false)
		{
			bHeroReceiveEffectPetCheerUp=true;
			if(AwakenPetSkillData.CheckAwakenPetSkillData(pLeaderData.SecondarySkillData.BuffIndex, pLeaderData.AwakenPetSkillDataList))
			{
				StartCoroutine(CoroutineReceiveEffectPetCheerUp());
			}
		}

		return true;
	}
	
	
	/// <summary>
	/// iTween calls this by the method name given in the "onupdate" string, so renaming it silently
	/// breaks the reservation countdown. It is ignored during the ready phase.
	/// </summary>
	private void UpdatePVPReservationBillBoardGauge(float value)
	{
		if (IsGameReady == true)
		{
			return;
		}
		HP_Gauge.value = value;
	}

    /// <summary>
    /// Callback registered on CurrentHP in Awake. It reports once, using the bAbuse flag it shares
    /// with Update's HP check.
    /// </summary>
    private void Abuse()
    {
        if(bAbuse == false)
        {
			List<object> _para = new List<object>();
			_para.Add("Data Odd");
			NetworkCS.instance.Connect(PacketType.ReportAbusingRequestParameter, _para);
			bAbuse = true;
        }
    }
	#region function void setHit (상대편으로 부터 히트데이라 전달)
	/// <summary>
	/// 상대편으로 부터 히트 데어터와, player정보를 전달 받아 피해량 계산 후 
	/// 상대 player 애니메이션 상화 변경(stun,hit, down) 필요시 적용
	/// </summary>
	/// <param name="_AD">상대 공격 어드벤스투리벌 데이터</param>
	/// <param name="_AttackTransform">상대방 transform</param>
	/// <param name="_AttackCombatData">상대방 공격 데어터</param>
	/// 
    public void setHit(AttackData _AD, Transform _AttackTransform, CombatData _AttackCombatData, ref bool _IsFirstHit)
    {
        // Entry point for an incoming hit on the client that owns this hero. It rejects the hit if
        // the hero is protected, rolls armor-ignore and critical, adds attacker bonuses, scores
        // normal or skill damage, applies the modifier chain, takes damage from the shield or HP,
        // then plays trouble or hit reactions. Receivers return here because their damage arrives
        // through ReceiveRTA_DamageCount.
        if (pRTAManager.Receiver == true) { return; }
        if (IsActionStart == false) { return; }
        if (IsHeroDeath == true) { return; }

        // 회피상태면 리턴
        if ( _AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW ) 
		{
			// An awakened fatal blow ignores invincibility and eye-catching but is still stopped
			// while the reservation passive is active.
			if (GetReservationActive() == true)
			{
				return;
			}
		}
		else
		{
			if (IsInvensible == true)
			{
				return;//for PVP
			}
			if (bEyeCatchingActive == true)
			{
				return;
			}
		}

		// Hidden heroes cannot be hit by any attack type.
		if (IsHide == true)
		{
			return;
		}

        // 대기타임이면
        if (IsActionInvensibleType(CurrentAnimationData) == true) { return; }

		if ( pLeaderData.CurrentHP <= 0 )
		{
			return;
		}
		//--------------------------------------------------------------------------------//
        bool IsSkillActive = false;
		// Snapshot taken before damage: a hero that was casting keeps its skill animation and
		// skips hit and down reactions below.
		if (bSkillMode != false)
		{
			IsSkillActive = true;
		}
		
		bool iSIgnoreEnArmor = false;
		// Random.Range with integer bounds returns 0..99. For example, ignoreEnArmor 30 ignores
		// armor on 30 of 100 rolls.
		if (UnityEngine.Random.Range(0, 100) < _AttackCombatData.ignoreEnArmor)
		{
			iSIgnoreEnArmor = true;
		}
		
		bool IsCritical = false;
		// Crit chance in percent is criC + criCB * g2 * 0.0001. For example, criC 10, criCB 500
		// and g2 20 give 10 + 1 = 11%.
		if (UnityEngine.Random.Range(0.0f, 100.0f) < _AttackCombatData.criC + _AttackCombatData.criCB * _AttackCombatData.g2 * 0.0001f)
		{
			IsCritical = true;
		}

		int _Idx;
		if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out _Idx) == true)
		{
			for (var i = 0; i < skillThirdList.Count; i++)
			{
				if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
				{
				skillThirdList[i].GetParent6().Hited();
	
				}
			}
		}
		int AttackerAddPower = 0;
        int Damage = 0;
	
		// Race bonus as a percentage of attack power, chosen by this hero's race from
		// InitLeaderAction. For example, atkPW 2000 and addDmgToHumanHero 15 add 300 to
		// AttackerAddPower.
		switch (PvpRace)
		{
		case ServerCommon.RaceType.human:
			AttackerAddPower += (int)(_AttackCombatData.addDmgToHumanHero * _AttackCombatData.atkPW * 0.01f);
				break;
		case ServerCommon.RaceType.furry:
			AttackerAddPower += (int)(_AttackCombatData.addDmgToFurryHero * _AttackCombatData.atkPW * 0.01f);
				break;
		case ServerCommon.RaceType.devil:
			AttackerAddPower += (int)(_AttackCombatData.addDmgToDevilHero * _AttackCombatData.atkPW * 0.01f);
				break;
		case ServerCommon.RaceType.spirit:
			AttackerAddPower += (int)(_AttackCombatData.addDmgToSpiritHero * _AttackCombatData.atkPW * 0.01f);
				break;
		}
		// 율령(curse_add_damage 피격자 조건 처리)
		if (IsCurseAddDamageMode == true)
		{
			// The curse, freeze, stun and confusion bonuses add the same way: the returned
			// percentage times atkPW times 0.01, truncated to int.
			AttackerAddPower += (int)(GetCurseAddDamage_Damage()*_AttackCombatData.atkPW*0.01f);
		}
		
		if(IsFreezeMode==true && IsPetAwakenFreezeMode==true)
		{
			AttackerAddPower += (int)(GetPetAwakenFreezeAddDamage_Damage()*_AttackCombatData.atkPW*0.01f);
		}

		if(IsStunMode==true && IsPetAwakenStunMode==true)
		{
			AttackerAddPower += (int)(GetPetAwakenStunAddDamage_Damage()*_AttackCombatData.atkPW*0.01f);
		}
		
		if(IsConfusionMode==true && IsPetAwakenConfusionMode==true)
		{
			AttackerAddPower += (int)(GetPetAwakenConfusionAddDamage_Damage()*_AttackCombatData.atkPW*0.01f);
		}

		// May be null when the attacker has no RealTimeArenaAction; the life-steal, see-weakness,
		// effect and kill paths below check for that.
		RealTimeArenaAction HitAction = _AttackTransform.GetComponent<RealTimeArenaAction>();
		//동화 관련
		if (IsStoneMode == true)
		{
			// Each hit on a petrified hero counts. Until the count exceeds the maximum the hit
			// does nothing more. When it is exceeded, the stone troubles (matched separately on
			// BuffType1 and BuffType2) have BuffStartTime raised by 100000, the count resets and a
			// break damage is dealt.
			IncreaseStoneCount();
			if(IsPetAwakenGoldenStatueMode==true)
			{
				Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit)), CurrentTransform.position, CurrentTransform.rotation);
			}
			else
			{
				Instantiate(Resources.Load("Re_Effect/buff/e_Petrify_hit"), CurrentTransform.position, CurrentTransform.rotation);
			}

			if (GetStoneCount() > GetStoneMaxCount())
			{	
				BuffObjectData _StoneData = pLeaderData.TroubleDataList.Find(
					delegate(BuffObjectData row)
					{ return row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE; });
		
				if (_StoneData != null)
				{
					_StoneData.BuffStartTime += 100000;
				}
			
			
				_StoneData = pLeaderData.TroubleDataList.Find(
					delegate(BuffObjectData row)
					{ return row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE; });
		
				if (_StoneData != null)
				{
					_StoneData.BuffStartTime += 100000;
				}
				
				InitStoneCount();
				if(IsPetAwakenGoldenStatueMode==true)
				{
					Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken)), CurrentTransform.position, CurrentTransform.rotation);
				}
				else
				{
					Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die"), CurrentTransform.position, CurrentTransform.rotation);
				}
				// For example, a stone damage of 50 with atkPW 2000 and AttackerAddPower 300 gives
				// 50 * 2300 * 0.01 = 1150 before synastry.
				Damage = (int)(GetStoneDamege() * (_AttackCombatData.atkPW + AttackerAddPower) * 0.01f);
				Damage = GetSynastryDamage(_AttackCombatData, Damage);

				// While the divine shield is up, the damage comes off the shield's fShieldHP
				// instead of HP. This path does not make the fatal-blow exception used further
				// down.
				if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
				{
					if (bDivineShield == true)
					{
						pLeaderData.PassiveSkillList[_Idx].fShieldHP -= Damage;
					}
					else
					{
						pLeaderData.CurrentHP -= Damage;
					}
				}
				else
				{
					pLeaderData.CurrentHP -= Damage;
				}
				_IsFirstHit = true;		
	
				SetDamageCount_Billboard(Damage, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);

			}
			else
			{
				return;
			}
		}

		// Jewel bonuses are added after the stone check, so they do not affect the stone break
		// damage.
		AttackerAddPower += JewelAddDamage(_AttackCombatData);

		// When both primary skill records carry ATTACK_SKILL_TYPE the hit is scored with
		// GetNormalDamage and can be dodged. Otherwise it is scored with GetSkillDamage and can be
		// blocked by the A10 vow passive.
		if ( _AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE &&
			_AttackCombatData.PrimarySkillData2.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE )
		{
			// Dodge percentage is dodgeC + g3 * 0.01 + buff dodge - a1 * 0.01, clamped at 0. For
			// example, 10 + 5 + 3 - 8 = 10, so a roll above 90 dodges.
			float DodgeP = pLeaderData.Datas.dodgeC + pLeaderData.Datas.g3 * 0.01f + GetDodgeChanceData() - _AttackCombatData.a1 * 0.01f;
			if (DodgeP < 0)
			{ 
				DodgeP = 0; 
			}
			float IncidenceP = 100f - DodgeP;
			if ( UnityEngine.Random.Range( 0.0f, 100.0f ) > IncidenceP )
			{
				CreateEffectText("Re_Effect/re_condition/new_text/Evade_text", BUFF_TYPE.NONE_TYPE);
				return;//for PVP
			}

			//멀티블랙홀 : PetBuffSkillData	-> BuffIndex==BUFF_TYPE.MULTI_DAMAGE_TYPE
			for(int i=0;i<_AttackCombatData.PetBuffSkillData.Count;i++)
			{
				// Each multi-damage pet buff rolls on its own; a success adds BuffSkillPower
				// percent of atkPW.
				if(_AttackCombatData.PetBuffSkillData[i].BuffIndex==BUFF_TYPE.MULTI_DAMAGE_TYPE &&
					HitAction.WhoAmI == WHO_AM_I.IM_PEOPLE &&				//true;캐릭터가 사람일때
					UnityEngine.Random.Range(0,100) < _AttackCombatData.PetBuffSkillData[i].BuffSkillChance)
				{
					AttackerAddPower+=(int)(_AttackCombatData.atkPW * _AttackCombatData.PetBuffSkillData[i].BuffSkillPower * 0.01f);
				}
			}

			// Awakened equipment options of type 1 and 2 are applied before the damage roll, and
			// type 1 can replace the attacker's SecondSkillData.
			SetAwEquipOptType01(_AttackCombatData);
			SetAwEquipOptType02(_AttackCombatData, _AttackTransform);
			bool IsSkill = false;

			Damage = GetNormalDamage(iSIgnoreEnArmor, IsCritical, _AttackCombatData, IsSkill, AttackerAddPower);

			//상대에게 흡수 효과 적용
			if (HitAction != null)
			{
				var _go = HitAction;

				// When the attacker has life steal, a BloodAction effect carries the scored damage
				// back to it. HelperIdx is the uIdx of the last matching buff, or -1 if none.
				if (_go.GetLifeSteal() == true)
				{
					if (IsInvensible == false || bEyeCatchingActive == false)
					{
						GameObject _BloodObject = Instantiate(Resources.Load("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
						
						int HelperIdx = -1;
						for (int i = 0; i < _go.pLeaderData.BuffDataList.Count; i++)
						{
							if (_go.pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.LIFE_STEAL_TYPE)
							{
								HelperIdx = _go.pLeaderData.BuffDataList[i].uIdx;
							}
						}
						
						_BloodObject.GetComponent<BloodAction>().Init(gameObject, _AttackTransform.gameObject, BLOOD_ACTION_TYPE.PVP, Damage, _go.GetLifeStealPower(), 1.0f, HelperIdx);
					}
				}
			}
		}
		else
		{
			if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out _Idx) == true)
			{
				for (var i = 0; i < skillThirdList.Count; i++)
				{
					// An A10 vow entry that accepts the direction to the attacker blocks the whole
					// skill hit, unless the skill has an option index above 0 or is a fatal blow.
					if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE &&
						skillThirdList[i] != null)
					{
						Vector3 _tem = Vector3.Normalize(_AttackTransform.position - transform.position);
						if (skillThirdList[i].GetParent10().Hited(_tem) == true)
						{
							if (_AttackCombatData.PrimarySkillData2.optionidx > 0 || _AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
							{
							}
							else
							{
								Send_RealTimeArenaDamageEffect("Re_Effect/passive/e_protection_vow", EFFECT_ROOT_TYPE.HEIGHT_1);
								return;
							}
						}
					}
				}
			}

            Damage = GetSkillDamage(iSIgnoreEnArmor, IsCritical, _AttackCombatData, AttackerAddPower);
        }

		//상대에게 합성 흡혈 효과 적용
		if (HitAction != null)
		{
			var _go = HitAction;

			// See-weakness is an extra, separately rolled damage. It is scaled by synastry, sent
			// back to the attacker as a drain, and taken from the shield or HP; a fatal blow skips
			// the shield.
			if (_go.GetSeeWeekness() == true)
			{
				if (UnityEngine.Random.Range(0.0f, 100.0f) < _go.GetSeeWeeknessChance())
				{
					int _SynDamage = (int)(_go.GetSeeWeeknessDamagePower() * (_AttackCombatData.atkPW + AttackerAddPower) * 0.01f);
					_SynDamage = GetSynastryDamage(_AttackCombatData, _SynDamage);
					
					if (IsInvensible == false || bEyeCatchingActive == false)
					{
						GameObject _BloodObject = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
						
						int HelperIdx = -1;
						for (int i = 0; i < _go.pLeaderData.BuffDataList.Count; i++)
						{
							if (_go.pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SEE_WEEKNESS_TYPE)
							{
								HelperIdx = _go.pLeaderData.BuffDataList[i].uIdx;
							}
						}
						
						_BloodObject.GetComponent<BloodAction>().Init(gameObject, _AttackTransform.gameObject, BLOOD_ACTION_TYPE.PVP, _SynDamage, _go.GetSeeWeeknessLifeStealPower(), 1.0f, HelperIdx);
					}
	
					if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
					{
						if (bDivineShield == true)
						{
							if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
							{
								pLeaderData.CurrentHP -= _SynDamage;
							}
							else
							{
								pLeaderData.PassiveSkillList[_Idx].fShieldHP -= _SynDamage;
							}
						}
						else
						{
							pLeaderData.CurrentHP -= _SynDamage;
						}
					}
					else
					{
						pLeaderData.CurrentHP -= _SynDamage;
					}
					_IsFirstHit = true;		
					
					SetDamageCount_Billboard(_SynDamage, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
				}
			}
		}

		// Modifier order matters. Awakened option 3 and synastry come first. Reinforce and
		// weakening are both computed from the post-synastry value in _DamageNumber, so neither
		// one sees the other's change. For example, 1000 with a reinforce of 100 and a weakening
		// of 50 becomes 1050. Jewel reduction, revenge shield and correction follow.
		Damage = SetAwEquipOptType03(_AttackCombatData, Damage);
		Damage = GetSynastryDamage(_AttackCombatData, Damage);
		float _DamageNumber = Damage;
		Damage += (int)SynastryReinforceAddDamage(_DamageNumber);
		Damage -= (int)SynastryWeakeningMinusDamage(_DamageNumber);
		Damage = GetJewelDecreaseDamage(_AttackCombatData, Damage);
		Damage = GetShieldOfRevengeDamage(Damage);
		Damage = GetCorrectionDamage(Damage, _AttackCombatData.atkPW + AttackerAddPower);
		// Awakened fatal blows skip the divine shield and go straight to HP.
		if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
		{
			if (bDivineShield == true)
			{
				//적이 어웨이크아츠로 부터 HIT 피격 계산
				if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW )
				{
					pLeaderData.CurrentHP -= Damage;
				}
				else
				{
					pLeaderData.PassiveSkillList[_Idx].fShieldHP -= Damage;
				}
			}
			else
			{
				pLeaderData.CurrentHP -= Damage;
			}
		}
		else 
		{
			pLeaderData.CurrentHP -= Damage;
		}
		// Tells the caller through the ref flag that this hit dealt damage.
		_IsFirstHit = true;		
		
		SetDamageCount_Billboard(Damage, false, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
		// Each trouble entry with a shock type deals an extra 5% of the final damage, or the full
		// damage when IsCorrectionDamage is set. For example, 1000 adds 50 per shock entry.
		if( _AttackCombatData.PrimarySkillData.SkillType==SKILL_TYPE.ATTACK_SKILL_TYPE)
		{
	  		for(int i=0; i<pLeaderData.TroubleDataList.Count; i++)
	    	{
				if(pLeaderData.TroubleDataList[i].BuffType1==BUFF_TYPE.SHOCK_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2==BUFF_TYPE.SHOCK_DAMAGE_TYPE)
		    	{
		      		int Damage2 = (int)(Damage * 0.05f);
					if (IsCorrectionDamage == true)
					{
						Damage2 = Damage;
					}

					if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
					{
						if (bDivineShield == true)
						{
							//적이 어웨이크아츠로 부터 HIT 피격 계산
							if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW )
							{
								pLeaderData.CurrentHP -= Damage2;
							}
							else
							{
								pLeaderData.PassiveSkillList[_Idx].fShieldHP -= Damage2;
							}
						}
						else
						{
							pLeaderData.CurrentHP -= Damage2;
						}
					}
					else
					{
						pLeaderData.CurrentHP -= Damage2;
					}
					_IsFirstHit = true;		
		      		SetDamageCount_Billboard(Damage2, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
		    	}
		    }
		}
		
		// The normal hit effect is the default. DestroySoul adds its own ground effect and the
		// normal one still spawns, while weapon changeling replaces it with a critical or normal
		// variant when those prefabs loaded.
		UnityEngine.GameObject temEffect = NormalDamageEffect as UnityEngine.GameObject;
		if(IsPetAwakenDestroySoul==true)
		{
			// 페투아 저승사자 맞은 연출
			GameObject _effectObject = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DestroySoul_Hit), EFFECT_ROOT_TYPE.GROUND_TYPE);
			_effectObject.transform.Rotate(Vector3.up, UnityEngine.Random.Range(-90, 90));
		}
		else if(HitAction!=null)
		{
			RealTimeArenaAction pDATA = HitAction;
			
			if(pDATA.GetIsPetAwakenWeaponChangeling()==true)
			{
				if(IsCritical==true)
				{
					if(CriticalDamagePetAwakenWeaponChangelingEffect!=null)
					{
						temEffect = CriticalDamagePetAwakenWeaponChangelingEffect as UnityEngine.GameObject;
					}
				}else
				{
					if(NormalDamagePetAwakenWeaponChangelingEffect!=null)
					{
						temEffect = NormalDamagePetAwakenWeaponChangelingEffect as UnityEngine.GameObject;
					}
				}
			}
		}

		if (temEffect != null)
		{
			// The effect is placed at half the agent height and parented to the hero so it follows
			// it.
			Vector3 effectPosition = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + pNavMesh.height / 2.0f, CurrentTransform.position.z);
			GameObject temEffectObject = Instantiate(temEffect, effectPosition, Quaternion.identity) as GameObject;
			temEffectObject.transform.parent = CurrentTransform;
		}
		else
		{
			Debug.Log("Warrior HITed Effect resource null!!");
		}

        // During an active reservation, every hit refills HP to max, so the death check below
        // cannot trigger.
        if(IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && GetReservationActive() == true)
        {
            pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
        }
        // On a killing blow from a PVP-tagged attacker, the attacker's kill-triggered awakening
        // runs. Death itself is handled in this hero's next Update.
        if(pLeaderData.CurrentHP<=0)
		{
			if (_AttackTransform.tag.Equals("PVP_MYTEAM") || 
				_AttackTransform.tag.Equals("PVP_ENEMYTEAM") ) 
			{
				if (HitAction != null)
				{
					HitAction.SetKillEnemyAwakeningSkill();
				}
			}
			return;//for PVP
		}

		// Hit Animation
		if (pLeaderData.Grade > 7 &&
		    SKILL_DATA.Length >= ServerCommon.GameConstraints.HeroSkillAnimationNum &&
		    base.IsPlayAnimation(SKILL_DATA[1]) == true )
		{
            // 어웨이크 스킬 사용시 다운, 스턴 모션 취소
			return;//for PVP
		}

		// Hit reactions are skipped for heroes above grade 7 while their awaken skill clip plays.
		// Otherwise a newly applied trouble switches to its motion through SetTroubleMotion.
		if (SetTroubleData(_AttackTransform, _AttackCombatData) == true)
		{
			SetTroubleMotion();
		}
		
		// A hero that was casting when the hit arrived keeps its skill animation.
		if (IsSkillActive == true)
		{
			return;
		}
		
		// 공격, 스킬에서만 Down Motion
		if(_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE
		    || _AttackCombatData.PrimarySkillData2.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE )
		{
	   		if (IsStoneMode == true)
			{
				return;
			}
			
			// With ATTACKER_DIRECTION the hero faces opposite the attacker's facing: an attacker
			// at yaw 30 turns this hero to 210. With ATTACKER_LOOK it turns toward the attacker's
			// position.
			if (_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_DIRECTION_TYPE)			//reflection type
			{
				float _tempRotation_y = _AttackTransform.rotation.eulerAngles.y + 180.0f;
				CurrentTransform.rotation = Quaternion.Euler(0, _tempRotation_y, 0);
	
				AnimationObject.transform.localRotation = Quaternion.identity;
			}
			else if (_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)			//impact 형식
			{
				CurrentTransform.LookAt(_AttackTransform.position);
				AnimationObject.transform.localRotation = Quaternion.identity;
			}
			// Enters hit mode, broadcasts the state and plays HIT_DATA; UpdateSetHeroHit clears
			// the mode when the clip stops.
			IsHitMode = true;
			RealTimeArenaConnection.instance.Send_AnimationState(cu_id, 3);
			SetAnimation(HIT_DATA);
			resetNavMesh();
		}
	}
	#endregion function setHit (상대편으로 부터 히트데이라 전달)

	#region 주얼 함수(주얼 dmg 보정 function)
	/// <summary>
	/// 주얼에 관련 데미지 증가 보정
	/// </summary>
	/// <param name="_AttackCombatData"></param>
	/// <returns></returns> 
	private int JewelAddDamage( CombatData _AttackCombatData )
	{
		// Sums jewel bonuses from the attacker's data: c1 if this hero is under a control state,
		// c2 if any damage-over-time trouble is present, c5 if any weakening trouble is present.
		// Each bonus counts once however many troubles match.
		int _AddPower = 0;
		//UI연출 기절	IsFreezeMode , IsStunMode,IsConfusionMode,IsHorrorMode
		if ( IsStunMode == true || IsConfusionMode == true || IsHorrorMode == true || IsFreezeMode == true || IsStoneMode == true)
		{
			_AddPower += _AttackCombatData.c1;
		}

		if ( pLeaderData.TroubleDataList.Count > 0 )
		{
			bool _IsTem = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++)
			{	// 중독, 불, 감전
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
				{
					_IsTem = true;
					break;
				}
			}
			if ( _IsTem == true )
			{
				_AddPower += _AttackCombatData.c2;
			}
		

			
			_IsTem = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++)
			{	// 율령, 저주(이동속도/공격속도/공격력 감소), 방어력 감소, 서리, 실명
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE )
				{
					_IsTem = true;
					break;
				}
			}
			if ( _IsTem == true )
			{
				_AddPower += _AttackCombatData.c5;
			}
		}
		
		return _AddPower;
	}
	#endregion function int JewelAddDamqge(상대 주얼 정보별 데미지 보정 function=SetHit에서 call)

	//--------------------------------------------//
	// Func				: void GetJewelDecreaseDamage(상대 주얼 정보별 데미지 보정 function)										
	// brief			: SetHit
	//--------------------------------------------//
	#region int GetJewelDecreaseDamage
	private int GetJewelDecreaseDamage( CombatData _AttackCombatData, int _DamageNumber )
	{
		// UI연출 기절	IsFreezeMode , IsStunMode,IsConfusionMode,IsHorrorMode
		if ( IsStunMode == true || IsConfusionMode == true || IsHorrorMode == true || IsFreezeMode == true || IsStoneMode == true)
		{
			// Each matching condition scales damage by (100 - value * 0.01) percent, truncating to
			// int. For example, c3 1000 gives 90%, so 1000 becomes 900; with c4 1000 as well it
			// becomes 810.
			_DamageNumber = (int)((_DamageNumber * (100.0f - pLeaderData.Datas.c3 * 0.01f)) * 0.01f);
		}
		
		if ( pLeaderData.TroubleDataList.Count > 0 )
		{
			bool IsTem = false;
			for(int i = 0; i<pLeaderData.TroubleDataList.Count; i++)
			{	// 중독, 불, 감전
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE )
				{
					IsTem = true;
					break;
				}
			}

			if ( IsTem == true )
			{
				_DamageNumber = (int)((_DamageNumber * (100.0f - pLeaderData.Datas.c4 * 0.01f)) * 0.01f);
			}
			
			IsTem = false;
			for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++)
			{	// 저주(이동속도/공격속도/공격력 감소), 방어력 감소
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE )
				{
					IsTem = true;
					break;
				}
			}
			if ( IsTem == true )
			{
				_DamageNumber = (int)((_DamageNumber * (100.0f - pLeaderData.Datas.c6 * 0.01f)) * 0.01f);
			}
		}

		return _DamageNumber;
	}

	#endregion int GetJewelDecreaseDamage(상대 주얼 정보별 데미지 보정 function=SetHit에서 call)

	//--------------------------------------------//
	// Func				: void GetSynastryDamage										
	// brief			: SetHit
	//--------------------------------------------//
	#region int GetSynastryDamage()
	private int GetSynastryDamage(CombatData _AttackCombatData, int _DamageNumber)
    {
        // Synastry only applies between heroes of the same group (values 1 to 3 normal, 4 to 6
        // devil raid). The attacker's row says which kinds it is inferior or superior to. For
        // example, dmg_down 20 turns 1000 into 800 when this hero's SynastryKind is in the
        // inferiority column.
        HeroSynastryTable.HeroSynastryData _SynastryGrade = null;
       
        SYNASTRY_HERO EnemySynastryHero = SYNASTRY_HERO.NONE_TYPE;
        SYNASTRY_KIND EnemySynastryKind = SYNASTRY_KIND.NONE_TYPE;

		if (_AttackCombatData != null)
		{
			// The attacker is identified by the Idx in its combat data; with no table row the kind
			// stays NONE_TYPE and the damage is returned unchanged.
			ServerCommon.DataTables.HeroBases heroData = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == _AttackCombatData.Idx);
			if (heroData != null)
			{
				if (heroData.hero_synastry.Equals((int) SYNASTRY_KIND.NONE_TYPE))
				{
					EnemySynastryHero = SYNASTRY_HERO.NONE_TYPE;
				}
				else if (0 < heroData.hero_synastry && heroData.hero_synastry <= 3)
				{
					EnemySynastryHero = SYNASTRY_HERO.NORMAL_TYPE;
				}
				else if (3 < heroData.hero_synastry && heroData.hero_synastry <= 6)
				{
					EnemySynastryHero = SYNASTRY_HERO.DEVILRAID_TYPE;
				}
				EnemySynastryKind = (SYNASTRY_KIND) heroData.hero_synastry;
			}
		}

		// 공격한 상대가 NONE_TYPE일 경우
		if (EnemySynastryKind == SYNASTRY_KIND.NONE_TYPE)
		{
			return _DamageNumber;
		}
		
		// 상대의 SynastryKind에 대한 상성 관계
        _SynastryGrade = TableManagerCS.instance.HeroSynastryTable.hero_synastry.Find(row => row.synastry_type == (int)EnemySynastryKind);

        // Group and kind of this hero come from InitLeaderAction. A hero of group NONE_TYPE takes
        // unmodified damage.
        switch (SynastryHeroType)
        {
            case SYNASTRY_HERO.NONE_TYPE:
                break;

            case SYNASTRY_HERO.NORMAL_TYPE:
                if (_SynastryGrade != null && EnemySynastryHero == SYNASTRY_HERO.NORMAL_TYPE)
                {
					if (_SynastryGrade.inferiority.Equals((int)SynastryKind )== true)
                    {
                        _DamageNumber -= (int)(_DamageNumber * (_SynastryGrade.dmg_down * 0.01f));
                    }
					else if (_SynastryGrade.superiority.Equals((int)SynastryKind) == true)
                    {
                        _DamageNumber += (int)(_DamageNumber * (_SynastryGrade.dmg_up * 0.01f));
                    }
                }
                break;

            case SYNASTRY_HERO.DEVILRAID_TYPE:
                if (_SynastryGrade != null && EnemySynastryHero == SYNASTRY_HERO.DEVILRAID_TYPE)
                {
					if (_SynastryGrade.inferiority.Equals((int)SynastryKind)== true)
                    {
                        _DamageNumber -= (int)(_DamageNumber * (_SynastryGrade.dmg_down * 0.01f));
                    }
					else if (_SynastryGrade.superiority.Equals((int) SynastryKind )== true)
                    {
                        _DamageNumber += (int)(_DamageNumber * (_SynastryGrade.dmg_up * 0.01f));
                    }
                }
                break;
        }
        return _DamageNumber;
    }
	#endregion int GetSynastryDamage()	

    //--------------------------------------------//
    // Func				: void SetTroubleMotion	(상대편으로부터 히트데이를 전달받아 history 등록)									
    // brief			: SetHit()
    //--------------------------------------------//
	#region void SetTroubleMotion
	private void SetTroubleMotion()
    {
		// A new trouble cancels attack, skill and speed-up first. Freeze and stone stop the clip
		// directly and set the idle data without SetAnimation; stun and horror broadcast and play
		// STUN_DATA; confusion idles.
		bSkillMode = false;
		bAttackMode = false;
		IsAttackSpeedUp = false;
        if(IsFreezeMode == true || IsStoneMode == true)
        {
            RTA_Send_Stop();
            AnimationObject.animation.Stop();
            CurrentAnimationData = base.BATTLE_IDLE_DATA;

            resetNavMesh();
        }
        else if (IsStunMode == true || IsHorrorMode == true)
		{
			RTA_Send_Stop();
			RealTimeArenaConnection.instance.Send_AnimationState(cu_id, 1);
			SetAnimation(STUN_DATA);
			resetNavMesh();
        }
        else if (IsConfusionMode == true )
        {
            RTA_Send_Stop();

            SetAnimation(BATTLE_IDLE_DATA);
            resetNavMesh();
        }
	}
	#endregion void SetTroubleMotion(상대편으로 부터 온 history 수행)


    //--------------------------------------------//
    // Func				: void UpdateKnockBack (넉백기능 업데이트)									
    // brief			: setHit() function call
    //--------------------------------------------//
	#region void UpdateKnockBack()
	private void UpdateKnockBack()
    {
		// Freeze or stone cancels a knockback on the spot. Otherwise PlayStartTime runs, and
		// between MoveStartTime and MoveEndTime the position follows the ease curve. For example,
		// a start of 0.1, an end of 0.5 and a play time of 0.3 give progress (0.3 - 0.1) / 0.4 =
		// 0.5.
		if (IsKnockBack == true || IsAtkKindAnimationForcedMovement == true)
		{
			if (IsFreezeMode == true || IsStoneMode == true)
			{
				IsKnockBack = false;
				IsAtkKindAnimationForcedMovement = false;
				return;
			}
			
			KnockBack_PlayStartTime += Time.deltaTime;
			//넉백, 혹은 강제이동 시작
			if (KnockBack_PlayStartTime >= KnockBack_MoveStartTime)
			{
				float _EndTime = KnockBack_MoveEndTime - KnockBack_MoveStartTime;
				if (_EndTime > 0.0f)
				{
					float _ProgressRate = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / _EndTime;
					
					if (_ProgressRate > 1.0f)
					{
						_ProgressRate = 1.0f;
					}
					
					//원하는 위치로 보정을 포함하여 넉백시킴
					Vector3 _MovePosition = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, _ProgressRate, KnockBack_EaseCurve);
					// At full progress the flags clear and the final position is reported once.
					if(_ProgressRate == 1.0f)
					{
						IsKnockBack = false;
						IsAtkKindAnimationForcedMovement = false;
						
						RealTimeArenaConnection.instance.UpdatePosition(cu_id, CurrentTransform.position, _MovePosition, 1.0f);
						
					}
					pNavMesh.ResetPath();
					
					// When the front ray found an enemy, the end point is shifted back by this
					// step instead of moving the agent, so the hero does not push into it.
					if (IsMotionMoveLock == true)
					{
						KnockBack_EndPosition-=(_MovePosition - CurrentTransform.position);
					}
					else
					{
						pNavMesh.Move(_MovePosition - CurrentTransform.position);
					}
				}
			}
		}
	}
	#endregion void UpdateKnockBack()

	public void Set_Cu_Id(int _cu_id, long _accidx)
	{
		SetCuID(_cu_id, _accidx);
	}


    //--------------------------------------------//
    // Func				: InitLeaderAction	(캐릭터 모델에 전투관련 스크립트 할당(pvp))									
    // brief			: setHit() function call
    //--------------------------------------------//
	#region void InitLeaderAction(캐릭터 모델에 전투관련 스크립트 할당)
	public void InitLeaderAction(PlayersData _pData, int _SeedNumber, bool _IsView, float radius, GameObject _AnimationObject, GameObject _CostumeObject)
	{
		// Set-up order matters: the manager, AI, agent and animation objects exist before the
		// billboard and gauges, and pLeaderData is assigned before PVPInit and the race and
		// synastry lookups that read it. It expects an "RTAManager" object and an
		// "AI_DATA/AI_LEADER" child.
		pRTAManager = GameObject.Find("RTAManager").GetComponent<RealTimeArenaManager>();
		HeroID = _SeedNumber;
		// Strips the "(Clone)" suffix Unity adds to instantiated objects.
		CurrentTransform.name = CurrentTransform.name.Replace("(Clone)", string.Empty);
		CurrentTransform.name = CurrentTransform.name.Trim();
		CreatureType = CREATURE_TYPE.LEADER_TYPE;

		_ObjectActionManagerType = ObjectActionManagerType.RTAAction;

		gameObject.layer = LayerMask.NameToLayer("Character_Layer");

		Vector3 _HeroLocalScale = ManagerCS.instance.FindHeroLocalScale(_pData.Index);
		// A zero vector from FindHeroLocalScale means no per-hero scale, so unit scale is used.
		if (_HeroLocalScale == Vector3.zero)
		{
			transform.localScale = Vector3.one;
		}
		else
		{
			transform.localScale = _HeroLocalScale;
		}


		AI_Module = CurrentTransform.Find("AI_DATA/AI_LEADER").gameObject.AddComponent<RTA_AI>();
		initNavMesh(charController.radius, charController.height);

		AnimationResource = _AnimationObject;
		CostumeResource = _CostumeObject;


		InitLeaderAnimationObject();
		SetLeaderAnimationObject(HeroAnimationResourceType.Main);
		
		ShadowObject=CurrentTransform.FindChild("Shadow").gameObject;//죽은후 비활성화 연동 ::	
		UnityEngine.Object ShadowObject_Resource = Resources.Load("Re_Effect/shadow/e_shadow_leader");
		ShadowObject_L= Instantiate(ShadowObject_Resource) as GameObject;
		// The prefab rotation is saved before parenting and restored as the local rotation.
		Quaternion temRot = ShadowObject_L.transform.rotation;
		ShadowObject_L.transform.parent = CurrentTransform;
		ShadowObject_L.transform.localPosition = new Vector3(0.0f, 0.008f, 0.0f);
		ShadowObject_L.transform.localRotation = temRot;
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{
			ShadowObject_L.GetComponent<ParticleSystem>().startColor = DefineClass.getColor(52, 216, 148, 255);
		}
		else
		{
			ShadowObject_L.GetComponent<ParticleSystem>().startColor = DefineClass.getColor(141, 47, 50, 255);
		}


		LoadBillboardObject();
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{
			// My team uses the L_HP_Gauge bar, enemies the E_HP_Gauge bar; HelpingHandActive and
			// the revive methods restore the same choice after the reservation bar.
			HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
		}
		else
		{
			HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
		}
		SetStartAnimation();
		LoadEffectObject();
		LoadDamageNumberObject();
		pLeaderData = _pData;
		PVPInit(pLeaderData, _SeedNumber);
        this.pLeaderData.SkillCoolStartTime = this.pLeaderData.Datas.skillcool;

		// The race string from the hero table is parsed with Enum.Parse, which throws if the name
		// is not a RaceType member.
		PvpRace = (ServerCommon.RaceType)Enum.Parse(typeof(ServerCommon.RaceType), TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).race);
		// A hero that is not in view is fully built but stays hidden, with its agent disabled and
		// IsActionStart false, so Update skips it.
		if (_IsView == true)
		{
			SetReloadObjects();
			SetAiMode();//AI
			ShadowObject.SetActive(true);
            ShadowObject_L.SetActive(true);
			HP_Gauge.gameObject.SetActive(true);
			AnimationObject.SetActive(true);
			pNavMesh.enabled = true;
			IsActionStart = true;
		}
		else
		{

			ShadowObject.SetActive(false);
            ShadowObject_L.SetActive(false);
			HP_Gauge.gameObject.SetActive(false);
			AnimationObject.SetActive(false);
			pNavMesh.enabled = false;
			IsActionStart = false;
		}

		SetNormalSize(CurrentTransform.localScale.x);
		SetSize(GetNormalSize());

		// 부활 effect
		StartEffect = NGUITools.AddChild(gameObject, ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_in") as GameObject);
		// Rotated 90 degrees about the left axis and hidden until SetStartEffect turns it on.
		StartEffect.transform.localPosition = Vector3.zero;
		StartEffect.transform.localScale = Vector3.one;
		StartEffect.transform.localRotation = Quaternion.AngleAxis(90, Vector3.left);
		StartEffect.SetActive(false);

		Shield_Gauge = UI_BillboardObject.transform.FindChild("S_HP_Gauge").GetComponent<UIProgressBar>();//보호막 게이지

		// 합성 관련
		WhoAmI = WHO_AM_I.IM_PEOPLE;
		// Same synastry grouping as GetSynastryDamage uses for attackers, here stored for this
		// hero.
		ServerCommon.DataTables.HeroBases heroData = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == pLeaderData.Index);
		if (heroData.hero_synastry.Equals((int)SYNASTRY_KIND.NONE_TYPE))
		{
			SynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
		}
		else if (0 < heroData.hero_synastry && heroData.hero_synastry <= 3)
		{
			SynastryHeroType = SYNASTRY_HERO.NORMAL_TYPE;
		}
		else if (3 < heroData.hero_synastry && heroData.hero_synastry <= 6)
		{
			SynastryHeroType = SYNASTRY_HERO.DEVILRAID_TYPE;
		}
		SynastryKind = (SYNASTRY_KIND)heroData.hero_synastry;
	}
	#endregion void InitLeaderAction()

	//--------------------------------------------------//
	//UI연출     네임풋                             //	
	//--------------------------------------------------//
 
	private IEnumerator CorutineCostumeObject(GameObject _CostumeResource)//CostumeManagerCS연동
	{
		// All of the work runs in the first step before the yield. It removes any existing
		// ClothChangeCS child, attaches a new one built from the costume resource, then reapplies
		// cubemaps and object colours.
		ClothChangeCS _temcloth = AnimationObject.GetComponentInChildren<ClothChangeCS>();
		if (_temcloth != null)
		{
			_temcloth.transform.parent = null;
			Destroy(_temcloth.gameObject);
		}
		if (_CostumeResource != null)
		{
			ClothChangeCS _ClothChange = new GameObject() { transform = { parent = AnimationObject.transform }, name = AnimationObject.name, }.AddComponent<ClothChangeCS>();

			_ClothChange.SetHeroCostume(AnimationObject, _CostumeResource);
		}
		else
		{
			Debug.LogError(CurrentTransform.name + " : 코스튬 데이터 없음!");
		}

		Transform[] allObjects = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for (int i = 0; i < allObjects.Length; i++)
		{
			// Mesh Color Initilaize (4) // Define Class 에서 처리
			if (allObjects[i].renderer != null)
			{
				ManagerCS.instance.ChangeCubemap(allObjects[i].gameObject);
			}
		}
        InitObjectColor();
        yield return null;
	}

	//--------------------------------------------//
	// Func				: void InitLeaderAI(리더 AI의 navmesh 반환)									
	// brief			: void StartActionScript()
	//--------------------------------------------//
	#region UnityEngine.NavMeshAgent GetNavMesh()
    public UnityEngine.NavMeshAgent GetNavMesh() //주력 navmesh return
	{
		return pNavMesh;
	}
	#endregion UnityEngine.NavMeshAgent GetNavMesh()

	#region void SetTargetDirection(타겟(적 AI)방향으로 시선 전환)
	/// <summary>
	/// Old_Angle holds a distance here. Living enemies within range are tested; Atan2 gives yaws
	/// from -180 to 180, so the plus-or-minus 360 test passes for every enemy in range and the last
	/// one in array order is chosen. For example, an enemy at local (1, 0, 1) turns the hero by 45
	/// degrees.
	/// </summary>
	private void SetDirection_Correct(float _TargetDistance)
	{
		bool bSetObject = false;
        Vector3 TargetVector = Vector3.zero;
		float Angle = 0.0f;
		float Old_Angle = 0.0f;
        float SearchDistance = _TargetDistance;
        float fView = 360.0f;
		GameObject TargetSearch = null;

		GameObject[] GoObjectArray = pvpType == CREATURE_TYPE.RTA_MYTEAM ? pRTAManager.EnterEnemy_Team : pRTAManager.EnterMy_Team;

        for (int i = 0; i < GoObjectArray.Length; ++i)
        {
            if (GoObjectArray[i] == null)
            {
                continue;
            }
            if (GoObjectArray[i].GetComponent<RealTimeArenaAction>().pLeaderData.CurrentHP <= 0)
            {
                continue;
            }
			Old_Angle = Vector3.Distance(CurrentTransform.position, GoObjectArray[i].transform.position);
			if (SearchDistance < Old_Angle)
			{
				continue;
			}

			TargetVector = CurrentTransform.InverseTransformPoint(GoObjectArray[i].transform.position);
			Angle = Mathf.Atan2(TargetVector.x, TargetVector.z) * Mathf.Rad2Deg;
            fView = 360.0f;
			if (((-fView <= Angle) && (fView >= Angle)))
			{
                TargetSearch = GoObjectArray[i];
                fView = Angle;
				bSetObject = true;
			}
		}

		if (bSetObject == true)
		{
			AI_Module.Set_TargetObject(TargetSearch);
			CurrentTransform.Rotate(0.0f, fView, 0.0f); 
		}
	}
	#endregion void SetTargetDirection(타겟(적 AI)방향으로 시선 전환)

	#region void SetLeaderDirection_AI(리더방향)
    /// <summary>
    /// Faces the next agent position when moving or the AI's attack point otherwise. The model's
    /// local rotation is zeroed so it matches the root.
    /// </summary>
    private void SetLeaderDirection_AI(bool _IsMove)
    {
        Vector3 _TempPosition = Vector3.zero;
		if (_IsMove == true)
		{
			_TempPosition = pNavMesh.nextPosition;
		}
		else
		{
			_TempPosition = AI_Module.Get_TargetAttackVector();
		}

		CurrentTransform.LookAt(_TempPosition);
		AnimationObject.transform.localRotation = Quaternion.identity;
    }
	#endregion void SetLeaderDirection_AI(리더방향)

	#region void SetDirection_OutOrder()
	/// <summary>
	/// Retargets the nearest enemy within skill range and faces it if one exists.
	/// </summary>
	public void SetDirection_OutOrder()
	{
		AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));
		if (AI_Module.Get_TargetObject() != null)
		{
			SetLeaderDirection_AI(false);
		}
	}
	#endregion void SetDirection_OutOrder()

	#region void SetSupporterDirection(서포터 방향 세팅)
	private void SetSupporterDirection(Vector3 _temPosition)
	{
		CurrentTransform.LookAt(_temPosition);
		AnimationObject.transform.localRotation = Quaternion.identity;
	}
	#endregion void SetSupporterDirection(서포터 방향 세팅)

    #region void SetTarget_Move()
	/// <summary>
	/// A trouble that locks movement cancels the path. Otherwise the hero runs at the skill speed
	/// toward the AI's attack point and reports the move to other clients.
	/// </summary>
	public void SetTarget_Move(float _SkillMoveSpeed)
	{
		if (GetTroubleMoveLock() == true)
		{
			resetNavMesh();
			return;
		}

		AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));
		pNavMesh.SetDestination(AI_Module.Get_TargetAttackVector());

		pNavMesh.speed = _SkillMoveSpeed;
		AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1.0f;

		SetLeaderDirection_AI(false);

		RealTimeArenaConnection.instance.UpdatePosition(cu_id, CurrentTransform.position, AI_Module.Get_TargetPosition(), _SkillMoveSpeed);
	}
	#endregion void SetTarget_Move()

	#region void InitLobbyCubeMap()
	/// <summary>
	/// 로비에서 캐릭터 클릭했을 때 호출되는 함수
	/// </summary>
	/// <param name="_temTexture"></param>
	public void InitLobbyCubeMap(Texture _temTexture)
	{
		ManagerCS.instance.setToonLightTexture(_temTexture);

		Transform[] allObjects = AnimationObject.transform.GetComponentsInChildren<Transform>();

		for (int i = 0; i < allObjects.Length; i++)
		{
			// Mesh Color Initilaize (4) // Define Class 에서 처리
			if (allObjects[i].renderer != null)
			{
				ManagerCS.instance.ChangeCubemap(allObjects[i].gameObject);
			}
		}
	}
	#endregion void InitLobbyCubeMap()

	#region void SetStartAnimation()
	public void SetStartAnimation()
	{
		SetAnimation(BATTLE_IDLE_DATA);
	}
	#endregion void SetStartAnimation()

	/// <summary>
	/// Has a side effect: a playing attack clip sets IsMove to false.
	/// </summary>
	private bool IsAttackMotion()
	{
		for(int i = 0 ; i < ATTACK_DATA.Length ; i++)
        {
			if(AnimationObject.animation.IsPlaying(ATTACK_DATA[i].Animation_Name))
			{
                IsMove = false;

				return true;
			}
		}
		return false;
	}
	
	#region void UpdateSetHeroHit()
	/// <summary>
	/// The path is cleared every hit frame; hit mode ends when HIT_DATA is no longer playing.
	/// </summary>
	private void UpdateSetHeroHit()
	{
        resetNavMesh();

		if (IsHitMode == false) { return; }

		if (IsPlayAnimation(HIT_DATA) == false)
		{
			IsHitMode = false;
		}
	}
	#endregion void UpdateSetHeroHit()

	#region void void SetHeroDown()
	/// <summary>
	/// Starts the three-stage down sequence unless it is already running.
	/// </summary>
	private void SetHeroDown()
	{
		if (IsDownMode == true) { return; }
		
		SetAnimation(DOWN_S_DATA);
		IsDownMode = true;
		curDownTime = 0;
		curDownMotionNum = 0;
	}
	#endregion void void SetHeroDown()

	#region void void SetHeroDown()
	/// <summary>
	/// Stage 0 waits for DOWN_S_DATA to finish, stage 1 holds DOWN_L_DATA for MaxDownTime (0.5 s),
	/// stage 2 waits for DOWN_E_DATA and then leaves down mode.
	/// </summary>
	private void UpdateSetHeroDown()
	{
		if (IsDownMode == false) { return; }

		switch (curDownMotionNum)
		{
		case 0:
			if (IsPlayAnimation(DOWN_S_DATA) == false)
            {
                curDownMotionNum = 1;
                SetAnimation(DOWN_L_DATA);
                curDownTime = 0;
			}
			break;
			
		case 1:
			curDownTime += Time.deltaTime;
			if (curDownTime >= MaxDownTime)
			{
				curDownMotionNum = 2;
				SetAnimation(DOWN_E_DATA);
				curDownTime = 0;
			}
			break;
			
		case 2:
			if (IsPlayAnimation(DOWN_E_DATA) == false)
			{
			    IsDownMode = false;
			}
			break;
		}
	}
	#endregion void void SetHeroDown()

	#region void void SetPenetrateType()
	/// <summary>
	/// A PASS_ACTION_TYPE attack moves the object to NotCollision_Layer; the guard keeps the switch
	/// to one per pass.
	/// </summary>
	private void SetPenetrateType(AnimationData _AnimaitionData)
	{
		
        if (bPenetrateType == true)
        {
            return;
        }
        if (_AnimaitionData.ActionInfo == null)
        {
            return;
        }

		if (_AnimaitionData.ActionInfo.AttackMotionType == ATTACK_MOTION_TYPE.PASS_ACTION_TYPE)
        {
            bPenetrateType = true;
            gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
        }
	}
    #endregion void void SetPenetrateType()

    #region void void resetPenetrateType()
	/// <summary>
	/// Restores Character_Layer only if the object is still on NotCollision_Layer, so a layer set
	/// elsewhere in between is kept.
	/// </summary>
	private void resetPenetrateType()
    {
        if(bPenetrateType == false)
        {
            return;
        }
        bPenetrateType = false;
        if (gameObject.layer == LayerMask.NameToLayer("NotCollision_Layer"))
        {
            gameObject.layer = LayerMask.NameToLayer("Character_Layer");
        }
    }
	#endregion void void resetPenetrateType()

	#region void SetHeroSkill()
	/// <summary>
	/// Faces the target during the first 0.2 s of a skill, then leaves the rotation alone. When the
	/// clip stops, skill mode ends and the AI enemy is cleared.
	/// </summary>
	private void UpdateSetHeroSkill()
	{
		StartSkillTime += Time.deltaTime;
		if (StartSkillTime <= 0.2f)
		{
			SetLeaderDirection_AI(false);
		}
		UpdateAttackSpeed(CurrentAnimationData);

		bool temPlayAnimation = IsPlayAnimation(CurrentAnimationData);
		if (temPlayAnimation == false)
		{
			bSkillMode = false;
			
			AI_Module.EnemyObject = null;
		}
	}
	#endregion void SetHeroSkill()

	#region bool IsNowMove()
	/// <summary>
	/// False during down, hit, skill or death; IsMoveState also requires IsMove.
	/// </summary>
	public bool IsNowMove()
	{
		if (IsDownMode == true || IsHitMode == true || 
			bSkillMode == true || IsHeroDeath == true)
		{
			return false;
		}

		return true;
	}
	#endregion bool IsNowMove()

	#region bool IsMoveState()
	private bool IsMoveState()
	{
		if (IsNowMove() == false)
		{
			return false;
		}

		if (IsMove == true)
		{
			return true;
		}

		return false;
	}
	#endregion bool IsMoveState()

    #region void CheckAnimationMode(string _name)
	public bool CheckAnimationMode(string _name)
    {
	    // Compares the animation data's object name, not Animation_Name.
	    if (CurrentAnimationData.name.Equals(_name) == true)
	    {
		    return true;
	    }
	    else
	    {
		    return false;
	    }
    }
	#endregion void CheckAnimationMode(string _name)

	#region int getHeroID()
	public int getHeroID()
	{
		return HeroID;
	}
	#endregion int getHeroID()

	#region void LoadAllEffectObject()
	/// <summary>
	/// Loads the hit prefabs once during InitLeaderAction; setHit and Receive_SetAnimation
	/// instantiate them.
	/// </summary>
	private void LoadEffectObject()
	{
	    NormalDamageEffect = Resources.Load("Re_Effect/damage/e_damage_n_01");
	    NormalDamagePetAwakenWeaponChangelingEffect = Resources.Load(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Hit));
	    CriticalDamagePetAwakenWeaponChangelingEffect = Resources.Load(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Critical_Hit));
	    ScreenDamageEffect = Resources.Load("Re_Effect/damage/e_pc_damage_screen");
	}
	#endregion void LoadAllEffectObject()

	#region float GetAnimationLength()
	public float GetAnimationLength()
	{
		Debug.Log("animation = " + CurrentAnimationData.Animation_Name);
		return AnimationObject.animation[CurrentAnimationData.Animation_Name].clip.length;
	}
	#endregion float GetAnimationLength()

	#region void UpdateAttackState()
	/// <summary>
	/// Keeps facing the target while attacking. Once no ATTACK_DATA clip plays, attack mode and the
	/// press latch end. The front ray then decides whether motion movement is locked.
	/// </summary>
	private void UpdateAttackState()
	{
		SetLeaderDirection_AI(false);
		UpdateAttackSpeed(CurrentAnimationData);

		if (IsAttackMotion() == false)
		{
			bAttackMode = false;
			StopAttack();
		}

		SetFrontRayCheck();
	}
	#endregion void UpdateAttackState()

	#region void UpdateMoveState()
	/// <summary>
	/// With an AI move order, the hero runs toward the AI target and sends the destination through
	/// the throttle. Without one, it sends a stop, clears its path and idles.
	/// </summary>
	private void UpdateMoveState()
	{
		if (IsHeroDeath == true)
		{
			return;
		}

		if (AI_Module.IsMove_Mode() == true)
		{
			SetAnimation(RUN_DATA);
			
			Vector3 moveVector = AI_Module.Get_TargetMoveVector();
			Vector3 moveVector2 = new Vector3(moveVector.x, moveVector.y, moveVector.z);
			pNavMesh.SetDestination(moveVector2);
			SetLeaderDirection_AI(false);

			IsMove = true;
			
			float _moveSpeed = SetSpeed(1.0f);
			UpdateRTA_Send_Move(pNavMesh.destination, _moveSpeed);
	
			
			if (AI_Module.IsMoveAccel_Mode() == true)
			{
				SetMoveSpeed(1.0f);
			}
			else
			{
				SetMoveSpeed(1.0f);
			}
		}
		else
		{
			RTA_Send_Stop();
			resetNavMesh();

			SetAnimation(BATTLE_IDLE_DATA);
		}
	}
	#endregion void UpdateMoveState()

    #region void RTA_Send_Stop
    /// <summary>
    /// CheckActiveChange() 맴버 변수 check용 function
    /// </summary>
    public void RTA_Send_Stop()
    {
		// Sends a stop once MaxTicTime has passed, or at once if the clip is not "Battle_Idle" or
		// "Idle". For example, 0.1 s into idle nothing is sent, while the frame a run ends sends
		// immediately.
		if (IsHeroDeath == true)
		{
			return;
		}

        if (CurTicTime >= MaxTicTime)
        {
            CurTicTime = 0.0f;
            RealTimeArenaConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
        }
        else
        {
            if(CurrentAnimationData.Animation_Name.Equals("Battle_Idle") == false &&
                CurrentAnimationData.Animation_Name.Equals("Idle") == false)
            {
                CurTicTime = 0.0f;
                RealTimeArenaConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
            }
        }
    }
	#endregion void RTA_Send_Stop


	#region void SetWaitLeader()
	/// <summary>
	/// hp가 0이 됐을때 함수 call
	/// </summary>
	public void SetWaitLeader()
	{
		// Parks the hero in idle and turns off the per-frame logic.
		resetNavMesh();
		
		SetAnimation(BATTLE_IDLE_DATA);

		IsActionStart = false;
	}
	#endregion void SetWaitLeader()



	//--------------------------------------------------//
	//-
	//--------------------------------------------------//
	#region private void SetAiMode()
	/// <summary>
	/// 현재 메소드는 초기화시에 한번만 사용되는 것이지만 혹 추후에 AI리셋용으로 사용될 수 있음.*
	/// </summary>
	private void SetAiMode()
	{
		resetNavMesh();
	    StopAttack();
	}
	#endregion private void SetAiMode()
	
	/// <summary>
	/// Ignored in the ready phase. During a skill, attacking is allowed only once the skill motion
	/// can be cancelled, and doing so cuts the skill.
	/// </summary>
	public void StartAttack()
	{
		if ( IsGameReady == true )
		{
            return;
		}

		if (bSkillMode == true)
		{
			if ( IsCancelMotion(CurrentAnimationData) == false )
			{
				return;
			}
			
			// 스킬 딜레이 끊인다.
			bSkillMode = false;
		}

        resetNavMesh();

		bPressAttack = true;
	}
	
	public void StopAttack()
	{
		bPressAttack = false;
	}

	/// <summary>
	/// Silence blocks both skills. PRIMARY2 is tried whenever GetPrimary2SkillActivePossible
	/// allows, while PRIMARY1 waits until no skill is pending. The kind is stored for
	/// PvpLeaderActiveSkillCheck. The return value is the pending flag, which can be true from an
	/// earlier request.
	/// </summary>
	public bool SetPvpSkill_AI(SKILL_KIND _SkillKind)
    {
		if ( IsSilenceMode == true )
        {
            return false;
        }
		if(_SkillKind == SKILL_KIND.PRIMARY2)
		{

			if ( GetPrimary2SkillActivePossible() == true )
	        {
	            bPressSkill = StartPvpSkillPrimary2(false);
				if (bPressSkill == true)
				{
					eSkillKind = SKILL_KIND.PRIMARY2;
					if (pLeaderData.PrimarySkillData2 != null)
					{
						pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
					}
				}
	        }
		}
		else if ( _SkillKind == SKILL_KIND.PRIMARY1 )
		{
			if ( bPressSkill == false)
	        {
	            bPressSkill = StartPvpSkill(false);
				if (bPressSkill == true)
				{
					eSkillKind = SKILL_KIND.PRIMARY1;
				}
	        }
		}

        return bPressSkill;
    }

    /// <summary>
    /// Common gates come first: not ready phase, alive, no move lock, cancellable if casting, off
    /// cooldown. With _IsPressButton true on my team it is a check that returns true and falls back
    /// to self as heal target. Otherwise it returns whether a heal or attack target was found.
    /// </summary>
    bool StartPvpSkill(bool _IsPressButton)
    {
		if ( IsGameReady == true )
		{
			return false;
		}
		
		if ( pLeaderData.CurrentHP <= 0 )
        {
            return false;
        }

		if ( GetTroubleMoveLock() == true )
		{
			return false;
		}

		if (bSkillMode == true && IsCancelMotion(CurrentAnimationData) == false)
		{
			Debug.LogError(CurrentAnimationData.name + " leader skill cancel motion!!");
			return false;
		}

        if (pLeaderData.IsSkillCoolTime == true)
        {
            return false;
        }
		// 힐 스킬
        
		// 플레이어일 경우,
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
			bool TemResult = false;
			if ( _IsPressButton == false)
			{
				//공격


				bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
				if (IsHeal == true)
				{
					TemResult = SetHealSkillTargetData();
				}
				// 스킬 Target이 몬스터~~
				else
				{
					TemResult = SetAttackSkillTargetData();
				}
				return TemResult;

			}
			else
			{
				//체크전용

				// 스킬 Target이 플레이어~~
				bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
				if (IsHeal == true)
				{
					TemResult = SetHealSkillTargetData();
					if (HealTargetObject == null)
					{
						HealTargetObject = gameObject;
					}
				}
				return true;
			}
        }
        else
        {
			bool TemResult = false;
			bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
			if (IsHeal == true)
			{
				TemResult = SetHealSkillTargetData();
			}
			// 스킬 Target이 몬스터~~
			else
			{
				TemResult = SetAttackSkillTargetData();
			}
			return TemResult;
        }
    }

    /// <summary>
    /// Same gates as StartPvpSkill. My team succeeds with a self fallback for heals, while the
    /// enemy side needs a valid target.
    /// </summary>
    bool StartPvpSkill_CustomSkillOrder()
    {
        if (IsGameReady == true)
        {
            return false;
        }

        if (pLeaderData.CurrentHP <= 0)
        {
            return false;
        }

        if (GetTroubleMoveLock() == true)
        {
            return false;
        }

        if (bSkillMode == true && IsCancelMotion(CurrentAnimationData) == false)
        {
            Debug.LogError("leader skill cancel motion!!");
            return false;
        }

        if (pLeaderData.IsSkillCoolTime == true)
        {
            return false;
        }

        // 플레이어일 경우,
        if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            bool TemResult = false;
            bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if (IsHeal == true)
            {
                TemResult = SetHealSkillTargetData();
                if (HealTargetObject == null)
                {
                    HealTargetObject = gameObject;
                }
            }
            return true;
        }
        else
        {
            bool TemResult = false;
            bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if (IsHeal == true)
            {
                TemResult = SetHealSkillTargetData();
            }
            // 스킬 Target이 몬스터~~
            else
            {
                TemResult = SetAttackSkillTargetData();
            }
            return TemResult;
        }
    }

 
    /// <summary>
    /// A target beyond SkillTargetDistance puts the AI into normal move mode so the hero closes in,
    /// and the skill is refused this time.
    /// </summary>
    private bool SetAttackSkillTargetData()
    {
        GameObject _AttackTarget = AI_Module.Find_TargetObject(SkillTargetDistance);
        AI_Module.Set_TargetObject(_AttackTarget);
        if (AI_Module.Get_TargetObject() == null)
        {
            return false;
        }

        float TempDistance = AI_Module.GetEnemyDistance(AI_Module.EnemyObject);
        if (TempDistance > SkillTargetDistance)
        {
            AI_Module.IsNormalMoveMode = true;
            return false;
        }

        AI_Module.IsNormalMoveMode = false;
        Debug.LogWarning("스킬 작동 : " + CurrentTransform.name + " : 스킬 : " + SkillTargetDistance + "::: 현재 :" + NowTargetDistance);
        return true;
    }

    /// <summary>
    /// Candidates are living allies whose HP bar is below full and at most 0.7, excluding active
    /// reservations. One candidate wins outright. Otherwise the highest grade is kept, melee before
    /// range, and within a range class attack, defence, all-round and support roles are tried in
    /// that order, picking randomly inside a role.
    /// </summary>
    private bool SetHealSkillTargetData()
    {
		GameObject[] GoObjectArray = pvpType == CREATURE_TYPE.RTA_MYTEAM ? pRTAManager.EnterMy_Team : pRTAManager.EnterEnemy_Team;

		GameObject TemGoObject = null;
		RealTimeArenaAction TemPlayersgar = null;
		HealTargetObject = null;

		// 체력 70% 이하인 회복 후보
		List<GameObject> _CandidateList = new List<GameObject>();
		for (int i = 0; i < GoObjectArray.Length; ++i)
		{
			TemGoObject = GoObjectArray[i];
			if (TemGoObject == null) { continue; }

			TemPlayersgar = TemGoObject.GetComponent<RealTimeArenaAction>();
			if (TemPlayersgar.pLeaderData.CurrentHP <= 0) { continue; }

			// Uses the billboard value rather than CurrentHP, so the bars need to be current.
			if (TemPlayersgar.HP_Gauge.value == 1.0f) { continue; }

			if (TemPlayersgar.HP_Gauge.value > 0.7f) { continue; }

			int _Idx;
			if (TemPlayersgar.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && TemPlayersgar.pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
			{
				continue;
			}

			_CandidateList.Add(TemGoObject);
		}

		if (_CandidateList.Count == 0)
		{
			return false;
		}

		if (_CandidateList.Count == 1)
		{
			HealTargetObject = _CandidateList[0];
			Debug.LogWarning("회복 타겟 1명:" + HealTargetObject.name);
			return true;
		}

		// 가장 높은 등급의 영웅
		int _MaxGrade = 0;
		int _Grade = 0;
		List<GameObject> _TopGradeList = new List<GameObject>();
		for (int i = 0; i < _CandidateList.Count; i++)
		{
			_Grade = _CandidateList[i].GetComponent<RealTimeArenaAction>().pLeaderData.Datas.grade;
			if (_Grade > _MaxGrade)
			{
				_MaxGrade = _Grade;
			}
		}
		for (int i = 0; i < _CandidateList.Count; i++)
		{
			if (_MaxGrade == _CandidateList[i].GetComponent<RealTimeArenaAction>().pLeaderData.Datas.grade)
			{
				_TopGradeList.Add(_CandidateList[i]);
			}
		}

		// 근접형 우선
		List<GameObject> _MeleeList = new List<GameObject>();
		for (int i = 0; i < _TopGradeList.Count; i++)
		{
			if (_TopGradeList[i].GetComponent<RealTimeArenaAction>().pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee)
			{
				_MeleeList.Add(_TopGradeList[i]);
			}
		}

		// A single melee hero among the top grade is taken directly. For example, top grade {A
		// melee, B range} picks A.
		if (_MeleeList.Count == 1)
		{
			HealTargetObject = _MeleeList[0];
			return true;
		}

		List<GameObject> _AtkList = new List<GameObject>();
		List<GameObject> _DefList = new List<GameObject>();
		List<GameObject> _AllList = new List<GameObject>();
		List<GameObject> _SupList = new List<GameObject>();
		for (int i = 0; i < _MeleeList.Count; i++)
		{
			switch (_MeleeList[i].GetComponent<RealTimeArenaAction>().pLeaderData.Datas.heroType)
			{
			case ServerCommon.HeroCombatRoleType.atk:
				_AtkList.Add(_MeleeList[i]);
				break;
			case ServerCommon.HeroCombatRoleType.def:
				_DefList.Add(_MeleeList[i]);
				break;
			case ServerCommon.HeroCombatRoleType.all:
				_AllList.Add(_MeleeList[i]);
				break;
			case ServerCommon.HeroCombatRoleType.sup:
				_SupList.Add(_MeleeList[i]);
				break;
			}
		}

		if (_AtkList.Count > 0)
		{
			HealTargetObject = _AtkList[UnityEngine.Random.Range(0, _AtkList.Count)];
			Debug.LogWarning("회복 타겟 공격형:" + HealTargetObject.name);
			return true;
		}
		if (_DefList.Count > 0)
		{
			HealTargetObject = _DefList[UnityEngine.Random.Range(0, _DefList.Count)];
			Debug.LogWarning("회복 타겟 방어형:" + HealTargetObject.name);
			return true;
		}
		if (_AllList.Count > 0)
		{
			HealTargetObject = _AllList[UnityEngine.Random.Range(0, _AllList.Count)];
			Debug.LogWarning("회복 타겟 만능형:" + HealTargetObject.name);
			return true;
		}
		if (_SupList.Count > 0)
		{
			HealTargetObject = _SupList[UnityEngine.Random.Range(0, _SupList.Count)];
			Debug.LogWarning("회복 타겟 지원형:" + HealTargetObject.name);
			return true;
		}

		// 원거리형
		List<GameObject> _RangeList = new List<GameObject>();
		for (int i = 0; i < _TopGradeList.Count; i++)
		{
			if (_TopGradeList[i].GetComponent<RealTimeArenaAction>().pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.range)
			{
				_RangeList.Add(_TopGradeList[i]);
			}
		}

		if (_RangeList.Count == 1)
		{
			HealTargetObject = _RangeList[0];
			return true;
		}

		_AtkList.Clear();
		_DefList.Clear();
		_AllList.Clear();
		_SupList.Clear();
		for (int i = 0; i < _RangeList.Count; i++)
		{
			switch (_RangeList[i].GetComponent<RealTimeArenaAction>().pLeaderData.Datas.heroType)
			{
			case ServerCommon.HeroCombatRoleType.atk:
				_AtkList.Add(_RangeList[i]);
				break;
			case ServerCommon.HeroCombatRoleType.def:
				_DefList.Add(_RangeList[i]);
				break;
			case ServerCommon.HeroCombatRoleType.all:
				_AllList.Add(_RangeList[i]);
				break;
			case ServerCommon.HeroCombatRoleType.sup:
				_SupList.Add(_RangeList[i]);
				break;
			}
		}

		if (_AtkList.Count > 0)
		{
			HealTargetObject = _AtkList[UnityEngine.Random.Range(0, _AtkList.Count)];
			Debug.LogWarning("회복 타겟 공격형:" + HealTargetObject.name);
			return true;
		}
		if (_DefList.Count > 0)
		{
			HealTargetObject = _DefList[UnityEngine.Random.Range(0, _DefList.Count)];
			Debug.LogWarning("회복 타겟 방어형:" + HealTargetObject.name);
			return true;
		}
		if (_AllList.Count > 0)
		{
			HealTargetObject = _AllList[UnityEngine.Random.Range(0, _AllList.Count)];
			Debug.LogWarning("회복 타겟 만능형:" + HealTargetObject.name);
			return true;
		}
		if (_SupList.Count > 0)
		{
			HealTargetObject = _SupList[UnityEngine.Random.Range(0, _SupList.Count)];
			Debug.LogWarning("회복 타겟 지원형:" + HealTargetObject.name);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Variant that picks the living non-reserved ally with the lowest HP bar. If even that ally is
	/// full, the caster heals itself.
	/// </summary>
	private bool SetHealSkillTargetData_CustomSkillOrder()
	{
		GameObject[] GoObjectArray = pvpType == CREATURE_TYPE.RTA_MYTEAM ? pRTAManager.EnterMy_Team : pRTAManager.EnterEnemy_Team;

		GameObject TemGoObject = null;
		RealTimeArenaAction TemPlayersgar = null;
		HealTargetObject = null;

		List<GameObject> _CandidateList = new List<GameObject>();
		for (int i = 0; i < GoObjectArray.Length; ++i)
		{
			TemGoObject = GoObjectArray[i];
			if (TemGoObject == null) { continue; }

			TemPlayersgar = TemGoObject.GetComponent<RealTimeArenaAction>();
			if (TemPlayersgar.pLeaderData.CurrentHP <= 0) { continue; }

			int _Idx;
			if (TemPlayersgar.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && TemPlayersgar.pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
			{
				continue;
			}

			_CandidateList.Add(TemGoObject);
		}

		if (_CandidateList.Count == 0)
		{
			return false;
		}

		if (_CandidateList.Count == 1)
		{
			HealTargetObject = _CandidateList[0];
			Debug.LogWarning("회복 타겟 1명:" + HealTargetObject.name);
			return true;
		}

		// 체력 비율이 제일 낮은 영웅
		GameObject _MinHpObject = null;
		for (int i = 0; i < _CandidateList.Count; i++)
		{
			if (_MinHpObject == null)
			{
				_MinHpObject = _CandidateList[i];
			}
			else
			{
				float _MinValue = _MinHpObject.GetComponent<RealTimeArenaAction>().HP_Gauge.value;
				float _Value = _CandidateList[i].GetComponent<RealTimeArenaAction>().HP_Gauge.value;
				if (_MinValue > _Value)
				{
					_MinHpObject = _CandidateList[i];
				}
			}
		}

		if (_MinHpObject != null)
		{
			if (_MinHpObject.GetComponent<RealTimeArenaAction>().HP_Gauge.value == 1.0f)
			{
				HealTargetObject = gameObject;
				return true;
			}
			HealTargetObject = _MinHpObject;
			return true;
		}

		return false;
	}

	#region void SetAttackSkill()
	/// <summary>
	/// Takes the nearest target, enters skill mode, starts the cooldown, then plays SKILL_DATA[0],
	/// reports the cast and applies attack and buff data.
	/// </summary>
	void SetAttackSkill()
	{
		IsAttackSpeedUp = false;

		GameObject _AttackTarget = AI_Module.Find_TargetObject(SkillTargetDistance);
        AI_Module.Set_TargetObject(_AttackTarget);

		// 스킬 상태로..
		bSkillMode = true;
		bAttackMode = false;

		// 스킬 쿨 타임으로..
		pLeaderData.IsSkillCoolTime = true;
		pLeaderData.SkillCoolStartTime = 0.0f;

        StartSkillTime = 0;

		int _Idx;
		//총명 Passive
		if (IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out _Idx) == true)
		{
			// Random.Range(1, 101) yields 1..100, so SkillChance 25 succeeds on 25 rolls. On
			// success the cooldown timer starts at skillcool * rate / 100, for example 6 for a 20
			// s cooldown and a rate of 30, instead of 0.
			int RandomRate = UnityEngine.Random.Range(1, 101);
			if (RandomRate <= pLeaderData.PassiveSkillList[_Idx].SkillChance)
			{
				Debug.Log("총명");
				
				if ( pLeaderData.PassiveSkillList[_Idx].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
				{
					float temSkillCool = pLeaderData.Datas.skillcool * (pLeaderData.PassiveSkillList[_Idx].ReductionrRte/100.0f);
					pLeaderData.SkillCoolStartTime = temSkillCool;
					
					GameObject _effectObject = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
				}
			}
		}
		
		SetLeaderAttackDirection();//타겟방향으로 캐릭터를 회전
		
		SetAnimation(SKILL_DATA[0], true);

		Debug.LogWarning("스킬 데이터:" + pLeaderData.SecondarySkillData.BuffIndex + " 수치 :" + pLeaderData.SecondarySkillData.BuffSkillChance);

		RealTimeArenaConnection.instance.UsingSkill(this.cu_id, this.CurrentTransform.position, this.CurrentTransform.rotation.eulerAngles, 1, (int)pLeaderData.PrimarySkillData.SkillType);
		
		// The hit number comes from the combo index left by the last attack.
		SetAttackData(true, curAttNum + 1, ATTACK_KIND.PRIMARY1);
		
		SetBuffData(pLeaderData);
		SetPenetrateType(CurrentAnimationData);
		resetNavMesh();
		SetCameraZoom();
	}
	#endregion void SetAttackSkill()

	#region void SetHealSkill()
	/// <summary>
	/// Healing is refused without cooldown when the target is in an active reservation. A dead
	/// target triggers a fresh search, and if none is found nothing happens. With a null target the
	/// effect, mode and cooldown still apply.
	/// </summary>
	void SetHealSkill()
	{
		if (HealTargetObject != null)
		{
			RealTimeArenaAction TemAction = HealTargetObject.GetComponent<RealTimeArenaAction>();

			for (int i = 0; i < TemAction.pLeaderData.PassiveSkillList.Count; i++)
			{
				if (TemAction.pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE && TemAction.pLeaderData.PassiveSkillList[i].IsPassiveActive == true)
				{
					return;
				}
			}

			if (TemAction.pLeaderData.Datas.curHp <= 0 )
			{
				if (SetHealSkillTargetData() == true)
				{
					//회피 확률 체크 없이 부활스킬을 위해 다시 SetHealSkillTargetData()를 해준다.
					TemAction = HealTargetObject.GetComponent<RealTimeArenaAction>();
				}
				else
				{
					return;
				}
			}

			//회피, 부활 등의 모든 처리를 끝낸 상황에서 SetHealData()를 호출
			TemAction.SetHealData(TemAction.pLeaderData, (int) pLeaderData.Datas.maxHp, pLeaderData, SKILL_KIND.PRIMARY1);
			TemAction.SetBuffData(pLeaderData);
			RealTimeArenaConnection.instance.UsingSkill(this.cu_id, this.CurrentTransform.position, this.CurrentTransform.rotation.eulerAngles, 1, (int)pLeaderData.PrimarySkillData.SkillType, null, TemAction.cu_id);
		}


		IsAttackSpeedUp = false;

		//힐 이펙트
		CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);

		// 스킬 상태로..
		bSkillMode = true;
		bAttackMode = false;

		// 스킬 쿨 타임으로..
		pLeaderData.IsSkillCoolTime = true;
		pLeaderData.SkillCoolStartTime = 0;

		StartSkillTime = 0;

		if ( pLeaderData.IsAwakenPrimary2SkillCoolTime == false )
		{
			UpdateSuperAwakenSkillBattlePoint();//리더 일반 스킬 회수만큼 슈퍼어웨이크 스킬 쿠타임 타이머 초기화 시킴.
		}

		ClearFatalBlow();
		CheckPrimaryPlayPassiveSkill();
		
		int _Idx;
		//총명 Passive
		if (IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out _Idx) == true)
		{

			int RandomRate = UnityEngine.Random.Range(1, 101);
			if (RandomRate <= pLeaderData.PassiveSkillList[_Idx].SkillChance)
			{
				Debug.Log("총명");
				
				if (pLeaderData.PassiveSkillList[_Idx].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
				{
					float temSkillCool = pLeaderData.Datas.skillcool * (pLeaderData.PassiveSkillList[_Idx].ReductionrRte/100.0f);
					pLeaderData.SkillCoolStartTime = temSkillCool;
					
					GameObject _effectObject = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
				}
			}
		}

		SetAnimation(SKILL_DATA[0], true);
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;
		resetNavMesh();
	}
	#endregion void SetHealSkill()

	#region void SetCurrentAttackLook()
	/// <summary>
	/// Faces the AI target's position if there is one.
	/// </summary>
	private void SetLeaderAttackDirection()
	{
		if (AI_Module.Get_TargetObject() == null)
		{
			return;
		}

		Vector3 _TargetPosition = AI_Module.Get_TargetObject().transform.position;
		
		CurrentTransform.LookAt(_TargetPosition);

		AnimationObject.transform.localRotation = Quaternion.identity;
	}
	#endregion void SetCurrentAttackLook()

	#region void InitPvpMode()
	/// <summary>
	/// Sets team and tag, then a return point. For example, spawn x 10 gives x 310 for my team and
	/// -310 for the enemy team.
	/// </summary>
	public void InitPvpMode(bool b_leader, CREATURE_TYPE type)
	{
		pvpType = type;
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{
			tag = "PVP_MYTEAM";
		}
		else
		{
			tag = "PVP_ENEMYTEAM";
		}

		GuildPvpReturnPosition = CurrentTransform.position;
		if(pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{  
			GuildPvpReturnPosition.x = CurrentTransform.position.x + GuildPvpReturnLength;
		}  
		else if(pvpType == CREATURE_TYPE.RTA_ENEMYTEAM)
		{  
			GuildPvpReturnPosition.x = -(CurrentTransform.position.x + GuildPvpReturnLength);
		}  

		SetDataFromLeaderAction();
	}
	#endregion void InitPvpMode()

	/// <summary>
	/// Copies every public field of the LeaderAction component into this component's public field
	/// of the same name through reflection, so a type mismatch makes SetValue throw. The distances
	/// come from MonsterAction; the skill distance is reduced by 2, so 5 becomes 3.
	/// </summary>
	private void SetDataFromLeaderAction()
	{
		//  공격 거리 생성
		LeaderAction temData = GetComponent<LeaderAction>();

		Type _type_data = temData.GetType();

		System.Reflection.FieldInfo[] temFields = _type_data.GetFields();
		_type_data = GetType();

		for (int i = 0; i < temFields.Length; i++)
		{
			System.Reflection.FieldInfo destinationField = _type_data.GetField(temFields[i].Name);

			if (destinationField != null)
			{
				destinationField.SetValue(this, temFields[i].GetValue(temData));
			}
		}
		AttackTargetDistance  = this.gameObject.GetComponent<MonsterAction>().AttackTargetDistance;
		SkillTargetDistance = this.gameObject.GetComponent<MonsterAction>().SkillTargetDistance - 2.0f;
		Debug.LogWarning(CurrentTransform.name + " AttackTargetDistance:" + AttackTargetDistance + " SkillTargetDistance:" + SkillTargetDistance);
	}

	#region void SetCameraZoom()
	private void SetCameraZoom()
	{
		// The zoom runs unless the "GameCameraAction" preference has been set to a value other
		// than "True".
		if (PlayerPrefs.GetString("GameCameraAction", "True").Equals("True"))
		{
			pRTAManager.pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(2.0f, 0.5f, 0.5f, 0.08f);
		}
	}
	#endregion void SetCameraZoom()

	#region void SetFrontRayCheck()
	/// <summary>
	/// Ray from one unit above the feet, of length scale.x * radius / 2 + 1; for example 1.2 * 0.25
	/// + 1 = 1.3. The first PVP-tagged hit in the array decides: an enemy locks motion and clears
	/// the path, and an ally just stops the scan.
	/// </summary>
	private void SetFrontRayCheck()
	{
		IsMotionMoveLock = false;
		float rayDistance = CurrentTransform.localScale.x * (charController.radius / 2.0f) + 1.0f;
		Ray ray = new Ray(CurrentTransform.position + (Vector3.up), CurrentTransform.forward);
		RaycastHit[] hitObjectArray = Physics.RaycastAll(ray, rayDistance);

		for (int i = 0; i < hitObjectArray.Length; i++)
		{
			if (hitObjectArray[i].collider.tag.Equals("PVP_MYTEAM") == true)
			{
				if(pvpType == CREATURE_TYPE.RTA_ENEMYTEAM)
				{
					IsMotionMoveLock = true;//공격중엔 무브 셋팅 못하게 !! 
					resetNavMesh();
				}

				break;
			}
			else if (hitObjectArray[i].collider.tag.Equals("PVP_ENEMYTEAM") == true)
			{
				if(pvpType == CREATURE_TYPE.RTA_MYTEAM)
				{
					IsMotionMoveLock = true;//공격중엔 무브 셋팅 못하게 !! 
					resetNavMesh();
				}

				break;
			}
		}
	}
	#endregion void SetFrontRayCheck()

	#region void SetLifeStealEffect
	/// <summary>
	/// 합성 흡혈에서 call 
	/// </summary>
	/// <param name="_target"></param>
	/// <param name="_absorbValue"></param>
	/// <param name="_giverIdx"></param>
	public void SetLifeStealEffect(GameObject _target, int _absorbValue, int _giverIdx = -1)
	{
		// Heroes in an active reservation or already dead gain nothing. The healing-rate bonus
		// uses integer maths: 200 with addHealingRate 25 gives 250, and the result is capped at
		// maxHp.
		if (_target == null)
		{
			return;
		}
		
		PlayersData pTempData = _target.GetComponent<RealTimeArenaAction>().pLeaderData;

		// 흡혈 당하는 놈이 배틀 필드로 부활 가능 상태여도 permanent!
		for (int i = 0; i < pTempData.PassiveSkillList.Count; i++)
		{
			if (pTempData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE && pTempData.PassiveSkillList[i].IsPassiveActive == true)
			{
				return;
			}
		}
		
		if (pTempData.CurrentHP <= 0)
		{
			return;
		}
		
		_absorbValue += _absorbValue * pTempData.Datas.addHealingRate / 100;
		_target.GetComponent<RealTimeArenaAction>().SetLifeStealCount_Billboard(_absorbValue, _giverIdx);

		if ((pTempData.CurrentHP + _absorbValue) > pTempData.Datas.maxHp)
		{
			pTempData.CurrentHP = pTempData.Datas.maxHp;
		}
		else
		{
			pTempData.CurrentHP += _absorbValue;
		}
		
		Debug.Log("PVP :: CurrentHP : " +  pTempData.PrefabData.name + "__" + pTempData.CurrentHP + "__StealHP : " + _absorbValue);
	}
	#endregion void SetLifeStealEffect

	#region void UpdateElectricArmorMode()
	/// <summary>
	/// Every GetElectricArmorCritTime seconds a chain is built. Enemies are tested in array order
	/// against the distance from the last hero added, so each link extends from the previous one.
	/// It skips dead, shadowed, reservation-ready and agent-less heroes, and is capped at
	/// GetElectricArmorEffectMax.
	/// </summary>
	private void UpdateElectricArmorMode()				// call in Update
	{
		if (IsElectricArmorMode == false)
		{
			return;
		}
		
		ElectricArmorTimer += Time.deltaTime;
		if (ElectricArmorTimer > GetElectricArmorCritTime())
		{
			ElectricArmorTimer = 0;
			
			List<GameObject> pListTemp = new List<GameObject>();
			Transform _LastTransform = CurrentTransform;

			GameObject[] pArrayTemp;
			if (tag == "PVP_MYTEAM")
			{
				pArrayTemp = pRTAManager.EnterEnemy_Team;
			}
			else
			{
				pArrayTemp = pRTAManager.EnterMy_Team;
			}
			
			if (pArrayTemp.Length > 0)
			{
				for (int i = 0; i < pArrayTemp.Length; ++i)
				{
					if (pArrayTemp[i] == null)
					{
						continue;
					}
					if (pListTemp.Contains(pArrayTemp[i]) == true)
					{
						continue;
					}
					RealTimeArenaAction temCC = pArrayTemp[i].GetComponent<RealTimeArenaAction>();
					if (temCC == null)
					{
						continue;
					}
					if (temCC.pLeaderData.CurrentHP <= 0)
					{
						continue;
					}
					if (temCC.GetShadowMode() == true)//은신 대상 예외 처리
					{
						continue;
					}
					if (temCC.GetReservationReady() == true)//변사또 대상 예외 처리
					{
						continue;
					}
					NavMeshAgent temCC2 = pArrayTemp[i].GetComponent<NavMeshAgent>();
					if (temCC2 == null)
					{
						continue;
					}
					if (temCC2.enabled == false)
					{
						continue;
					}
					float temDis = Vector3.Distance(_LastTransform.position, pArrayTemp[i].transform.position);
					if (temDis <= GetElectricArmorDistance())
					{
						pListTemp.Add(pArrayTemp[i]);
						_LastTransform = pArrayTemp[i].transform;
					}
				}
			}
			
			if (pListTemp.Count == 0)
			{
				return;
			}
			
			int ApplyerMaxCount = GetElectricArmorEffectMax();
			if (pListTemp.Count < GetElectricArmorEffectMax())
			{ 
				ApplyerMaxCount = pListTemp.Count; 
			}
			GameObject _ElectricEffectResource = Resources.Load("Re_Effect/buff/Electric_armor_monster_e") as GameObject;
			GameObject _ElectricChainResource = (Resources.Load("Re_Effect/buff/Electric_armor_monster")) as GameObject;
			Transform temLeader = CurrentTransform;
			
			for (int i = 0; i < ApplyerMaxCount; ++i)
			{
				GameObject _ChainObject = Instantiate(_ElectricEffectResource, pListTemp[i].transform.position, pListTemp[i].transform.rotation) as GameObject;
				_ChainObject.transform.parent = pListTemp[i].transform;// 파티클 보정

				// Link endpoints sit at agent height times scale minus 1.3; the link particle is
				// stretched by -distance * 0.35 and aimed at the next hero.
				Vector3 _LastEffectPosition = temLeader.position 
											+ Vector3.up * (temLeader.GetComponent<NavMeshAgent>().height * temLeader.localScale.x - 1.3f);
				Vector3 _EnemyPosition = pListTemp[i].transform.position 
											+ Vector3.up * (pListTemp[i].GetComponent<NavMeshAgent>().height * pListTemp[i].transform.localScale.x - 1.3f);
				float _Distance = Vector3.Distance(_LastEffectPosition, _EnemyPosition);
				
				GameObject _ElectricEffectLinkObject = Instantiate(_ElectricChainResource, _LastEffectPosition, temLeader.rotation) as GameObject;
				RealTimeArenaAction _pData = pListTemp[i].GetComponent<RealTimeArenaAction>();
                if (_pData != null)
                {
                    RealTimeArenaConnection.instance.DamageEffectSetting(_pData.cu_id, "Re_Effect/buff/Electric_armor_monster_e", EFFECT_ROOT_TYPE.GROUND_TYPE);
                    RealTimeArenaConnection.instance.DamageEffectSetting(_pData.cu_id, "Re_Effect/buff/Electric_armor_monster", EFFECT_ROOT_TYPE.HEIGHT_1, true, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 32, cu_id);
                }
				_ElectricEffectLinkObject.transform.parent = temLeader.transform;
				_ElectricEffectLinkObject.GetComponent<ParticleSystemRenderer>().lengthScale = -_Distance * 0.35f;
				_ElectricEffectLinkObject.transform.LookAt(_EnemyPosition);

				// 데미지(전격 갑옷)
				float _DamageNumber = pLeaderData.Datas.atkPW * GetElectricArmorDamagePercent() / 100.0f;

				if (pListTemp[i].GetComponent<RealTimeArenaAction>() == null)
				{
					continue;
				}
				else
				{
					pListTemp[i].GetComponent<RealTimeArenaAction>() .SetElectricDamageCount(pListTemp[i].GetComponent<RealTimeArenaAction>() , PlayCombatData, (int)_DamageNumber, CurrentTransform);
						
					_ChainObject.GetComponent<EffectAction>().setEffectAction(_ChainObject.GetComponent<EffectAction>().ParticleDestroyTime, true);
					_ElectricEffectLinkObject.GetComponent<EffectAction>().setEffectAction(_ElectricEffectLinkObject.GetComponent<EffectAction>().ParticleDestroyTime, true);
			
					temLeader = pListTemp[i].transform;
				}
			}	
		}
	}
	#endregion void UpdateElectricArmorMode()

	#region SYNASTRY getters
    public SYNASTRY_HERO GetSynastry_HeroType()
    {
        return SynastryHeroType;
    }

    public SYNASTRY_KIND GetSynastry_Kind()
    {
        return SynastryKind;
    }
	#endregion SYNASTRY getters

	#region void AreaEffectUpdate()
	/// <summary>
	/// 자버스 이팩트
	/// </summary>
	private void AreaEffectUpdate()
	{
		// Burning area and thunder fury each fire once when HP drops to StandardHp percent of max,
		// for example at or below 3000 of 10000 for 30. An unmet threshold returns, so later
		// passives in the list wait for a later frame.
		if (bAreaActive == true)
		{
			return;
		}

		for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
		{
			if (pLeaderData.PassiveSkillList[i].IsOnceActive == true)
			{
				continue;
			}
			if (pLeaderData.PassiveSkillList[i].IsPassiveActive == true)
			{
				continue;
			}
			
			if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE)
			{
				if (pLeaderData.CurrentHP <= 0)
				{
					return;
				}
				if (pRTAManager.IsGameEndState() == true)
				{
					return;
				}
				
				if (pLeaderData.CurrentHP > pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[i].StandardHp / 100.0f))
				{
					return;
				}
				
				pLeaderData.PassiveSkillList[i].IsPassiveActive = true;
				pLeaderData.PassiveSkillList[i].IsOnceActive = true;
				
				SetAreaEffectActive(pLeaderData.PassiveSkillList[i].PassiveType);
			}
		}
	}
	#endregion void AreaEffectUpdate()

	#region void UpdateDivineShieldGauge()
	/// <summary>
	/// 신성한 보호막 빌보드.
	/// </summary>
	private void UpdateDivineShieldGauge()
	{
		// An emptied shield passes its overflow to HP: fShieldHP -120.5 floors to -121 and
		// subtracts 121. Ending the passive timer and dropping bDivineShield stop further
		// absorption.
		if (bDivineShield == false)
		{
			
			return;
		}
		

	
		for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
		{
			if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE)
			{
				if (pLeaderData.PassiveSkillList[i].IsPassiveActive == false)
				{
					continue;
				}
				if (pLeaderData.PassiveSkillList[i].fShieldHP <= 0)
				{
					pLeaderData.CurrentHP += Mathf.FloorToInt(pLeaderData.PassiveSkillList[i].fShieldHP);
					pLeaderData.PassiveSkillList[i].PassiveStartTime = pLeaderData.PassiveSkillList[i].SkillTime;
					bDivineShield = false;
				}
				else
				{
					int MaxHp = (int)pLeaderData.Datas.maxHp;
					// The gauge shows HP plus shield as a share of max. If the sum goes past 1,
					// both parts are rescaled to fit. For example, 0.8 plus 400 of 1000 gives 1.2,
					// and the parts become 800/1200 + 400/1200 = 1.0.
					fDivineShieldCalc = HP_Gauge.value +(pLeaderData.PassiveSkillList[i].fShieldHP /(int) pLeaderData.Datas.maxHp);
					if (fDivineShieldCalc > 1.0f)
					{
						float t1 = (int)pLeaderData.CurrentHP / ((int)pLeaderData.Datas.maxHp * fDivineShieldCalc);
						float t2 = pLeaderData.PassiveSkillList[i].fShieldHP / ((int)pLeaderData.Datas.maxHp * fDivineShieldCalc);
						Shield_Gauge.value = t1 + t2;
					}
					else
					{
						Shield_Gauge.value = fDivineShieldCalc;
					}

				}
			}
		}
	}
	#endregion void UpdateDivineShieldGauge()

	/// <summary>
	/// Scans the attacker's type-1 options and writes a converted buff into the attacker's
	/// SecondSkillData for each limit state this hero can still receive, so the last accepted state
	/// wins.
	/// </summary>
	void SetAwEquipOptType01(CombatData _AttackCombatData)
	{
		if(_AttackCombatData.AwOptData == null)
		{
			return;
		}

		List<AwakenEquipData> _AwOptDataList = _AttackCombatData.AwOptData.FindAll(row => row.skilltype == 1);
		
		if (_AwOptDataList.Count <= 0)
		{
			return;
		}
		
		
		for (int i = 0; i < _AwOptDataList.Count; i++)
		{
			// get Data
			AwakenEquipData _AwOptData = _AwOptDataList[i];
			
			for (int j = 0; j < _AwOptData.limitstates.Count; j++)
			{
				BUFF_TYPE _Type = (BUFF_TYPE)_AwOptData.limitstates[j];
				
				if (GetAwEquipOptTroublePossibility (_Type) == true)
				{
					Debug.Log("--------AwEquipOptType01 :: Type =" + _Type + "=");
					_AttackCombatData.SecondSkillData = CvrtAwEquipOptToSecondSkillData(_Type, _AwOptData);
				}
			}
		}
	}

	/// <summary>
	/// Type-2 options roll their chance (0 is skipped) and hand the resulting buff to the
	/// attacker's component through its BuffData overload.
	/// </summary>
	void SetAwEquipOptType02(CombatData _AttackCombatData, Transform _AttackTransform)
	{
		if(_AttackCombatData.AwOptData == null)
		{
			return;
		}
		List<AwakenEquipData> _AwOptDataList = _AttackCombatData.AwOptData.FindAll(row => row.skilltype == 2);
		
		if (_AwOptDataList.Count <= 0)
		{
			return;
		}
		
		for (int i = 0; i < _AwOptDataList.Count; i++)
		{
			// get Data
			AwakenEquipData _AwOptData = _AwOptDataList[i];
			
			if (_AwOptData.chance == 0)
			{
				continue;
			}

			if (UnityEngine.Random.Range(0.0f, 100.0f) > _AwOptData.chance)		// PERCENTAGE 확률 체크
			{
				continue;
			}				
			
			for (int j = 0; j < _AwOptData.limitstates.Count; j++)
			{
				BUFF_TYPE _Type = (BUFF_TYPE)_AwOptData.limitstates[j];
				BuffData _BuffdataTemp = new BuffData();
				
				_BuffdataTemp.BuffIndex = _Type;
				_BuffdataTemp.BuffType1 = _Type;
				_BuffdataTemp.BuffSkillChance = _AwOptData.chance;
				_BuffdataTemp.BuffSkillPower1 = _AwOptData.values;
				_BuffdataTemp.BuffSkillTime = _AwOptData.duration;
				_BuffdataTemp.IsAwEquipOpt = true;

				Debug.Log("--------AwEquipOptType02 :: Type =" + _Type + "=");

				RealTimeArenaAction temData = _AttackTransform.GetComponent<RealTimeArenaAction>();
				
				if (temData != null)
				{
					temData.SetAwEquipOptType02(_BuffdataTemp);
				}
			}
		}
	}

	/// <summary>
	/// Type-3 options roll their chance; the first one whose limit states match a trouble already
	/// on this hero raises damage by values percent, for example 1000 to 1200 at 20, and ends the
	/// scan.
	/// </summary>
	int SetAwEquipOptType03(CombatData _AttackCombatData, int _DamageNumber)
	{
		if(_AttackCombatData.AwOptData == null)
		{
			return _DamageNumber;
		}

		List<AwakenEquipData> _AwOptDataList = _AttackCombatData.AwOptData.FindAll(row => row.skilltype == 3);
		
		if (_AwOptDataList.Count <= 0)
		{
			return _DamageNumber;
		}
		
		for (int i = 0; i < _AwOptDataList.Count; i++)
		{
			bool _TransferLock = false;
			
			// get Data
			AwakenEquipData _AwOptData = _AwOptDataList[i];
			
			if (_AwOptData.chance == 0)
			{
				continue;
			}
			
			
			if (UnityEngine.Random.Range(0.0f, 100.0f) > _AwOptData.chance)		// PERCENTAGE 확률 체크
			{
				continue;
			}
			
			
			for (int j = 0; j < _AwOptData.limitstates.Count; j++)
			{
				BUFF_TYPE _Type = (BUFF_TYPE)_AwOptData.limitstates[j];
				
				if (pLeaderData.TroubleDataList.Count > 0)
				{
					// TroubleData에 타입 있는지 확인
					
					for (int k = 0; k < pLeaderData.TroubleDataList.Count; k++)
					{
						if (pLeaderData.TroubleDataList[k].BuffIndex == _Type)
						{
							_TransferLock = true;
							break;
						}
					}
					if (_TransferLock == true)
					{
						break;
					}
				}
			}

			if (_TransferLock == true)
			{
				int temDam = _DamageNumber + (int)(0.01f * (_AwOptData.values * _DamageNumber));//values는 % 값임
				Debug.Log("--------AwEquipOptType03 :: DealAtk : " + _DamageNumber + " ::  addAtk : " + temDam + ")");
				return temDam;
			}
		}
		
		return _DamageNumber;
	}

	/// <summary>
	/// Control effects are refused while the hero has a control trouble that did not come from an
	/// equipment option. Debuffs are refused while the same type exists from another source, and
	/// speed debuffs are also refused under frost. Other types pass.
	/// </summary>
	bool GetAwEquipOptTroublePossibility(BUFF_TYPE _Type)
	{
		if (_Type == BUFF_TYPE.STUN_TYPE ||			// 기절
			_Type == BUFF_TYPE.CONFUSION_TYPE			// 혼란
			)
		{
			// 기절 성공
			for (int k = 0; k < pLeaderData.TroubleDataList.Count; k++)
			{
				// 중복 부여는 막아야겟죠? 내꺼 보다 우선순위 있는효과가 있는 놈은 보류
				if (pLeaderData.TroubleDataList[k].BuffType1 == BUFF_TYPE.STUN_TYPE ||			// 기절
				    pLeaderData.TroubleDataList[k].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||		// 혼란
				    pLeaderData.TroubleDataList[k].BuffType1 == BUFF_TYPE.SILENCE_TYPE ||		// 실명
				    pLeaderData.TroubleDataList[k].BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE||
				    pLeaderData.TroubleDataList[k].BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
				    pLeaderData.TroubleDataList[k].BuffType1 == BUFF_TYPE.HORROR_TYPE ||
				    
				    pLeaderData.TroubleDataList[k].BuffType2 == BUFF_TYPE.STUN_TYPE ||			// 기절
				    pLeaderData.TroubleDataList[k].BuffType2 == BUFF_TYPE.CONFUSION_TYPE ||		// 혼란
				    pLeaderData.TroubleDataList[k].BuffType2 == BUFF_TYPE.SILENCE_TYPE ||			// 실명
				    pLeaderData.TroubleDataList[k].BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE||
				    pLeaderData.TroubleDataList[k].BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[k].BuffType2 == BUFF_TYPE.HORROR_TYPE)
				{
					if (pLeaderData.TroubleDataList[k].IsAwEquipOpt == false)
					{
						return false;
					}
				}
			}
		}
		else if (_Type == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
		         _Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
		         _Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
		         _Type == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
		         _Type == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
		{
			
			
			for (int k = 0; k < pLeaderData.TroubleDataList.Count; k++)
			{
				if (_Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE || _Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
				{
					// 서리는 다운계열의 부하계열
					if (pLeaderData.TroubleDataList[k].BuffIndex == BUFF_TYPE.FROST_TYPE)
					{
						return false;
					}
					
					// 중복 부여는 막아야겟죠? 내꺼 보다 우선순위 있는효과가 있는 놈은 보류
					if (pLeaderData.TroubleDataList[k].BuffIndex == _Type)
					{
						if (pLeaderData.TroubleDataList[k].IsAwEquipOpt == false)
						{
							return false;
						}
					}
				}
				else
				{
					// 중복 부여는 막아야겟죠? 내꺼 보다 우선순위 있는효과가 있는 놈은 보류
					if (pLeaderData.TroubleDataList[k].BuffIndex == _Type)
					{
						if (pLeaderData.TroubleDataList[k].IsAwEquipOpt == false)
						{
							return false;
						}
					}
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// The option's chance, value and duration become a BuffData flagged IsAwEquipOpt, which
	/// GetAwEquipOptTroublePossibility later uses to let option effects be stacked again.
	/// </summary>
	BuffData CvrtAwEquipOptToSecondSkillData(BUFF_TYPE _Type, AwakenEquipData _Data)
	{
		BuffData _BuffDataTemp = new BuffData();
		_BuffDataTemp.BuffIndex = _Type;
		_BuffDataTemp.BuffType1 = _Type;
		_BuffDataTemp.BuffSkillChance = _Data.chance;
		_BuffDataTemp.BuffSkillPower1 = _Data.values;
		_BuffDataTemp.BuffSkillTime = _Data.duration;
		_BuffDataTemp.IsAwEquipOpt = true;
		
		return _BuffDataTemp;
	}

	#region RTA_AI GetAiModule()
	/// <summary>
	/// Logs when the AI is missing but still returns it, so callers get null before
	/// InitLeaderAction.
	/// </summary>
	public RTA_AI GetAiModule()
	{
		if (AI_Module == null)
		{
			Debug.LogError("-- RTA_AI Null Error !! --");
		}
		return AI_Module;
	}
	#endregion RTA_AI GetAiModule()

	#region bool GetbSkillMode()
	public bool GetbSkillMode()
	{
		return bSkillMode;
	}
	#endregion bool GetbSkillMode()

	#region UIProgressBar GetHPGauge()
	public UIProgressBar GetHPGauge() 
	{ 
		return HP_Gauge; 
	}
	#endregion UIProgressBar GetHPGauge()

	#region bool GetSilenceMode() / bool GetPressAttack()
	public bool GetSilenceMode()
	{
        return IsSilenceMode;
	}

	public bool GetPressAttack()
    {
        return bPressAttack;
    }
	#endregion bool GetSilenceMode() / bool GetPressAttack()

	#region void HelingHandActive()
	/// <summary>
	/// Revival caused by another hero's helping hand. The skill is announced only on the
	/// controlling client. The hero is revived, gets the helper's SkillPower2 heal, has its
	/// passives marked spent and its cooldowns reset, and the normal HP bar replaces the
	/// reservation bar.
	/// </summary>
	public void HelpingHandActive(PlayersData playerData)
	{
        if (pRTAManager.Receiver == false)
		{
			RealTimeArenaConnection.instance.UsingSkill(playerData.cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles, 3, 21, null, cu_id);
		}
        AI_Module.EnemyObject = null;
		pNavMesh.enabled = true;
		resetNavMesh();
		LeaderResurrection();
		int _Idx = -1;
		for (int i = 0; i < playerData.PassiveSkillList.Count; i++)
		{
			if (playerData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE)
			{
				_Idx = i;
				CreateOtherHeroPassiveEffect(playerData.PassiveSkillList[i].PassiveType);
			}
		}
		
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{
			HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
		}
		else
		{
			HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
		}
		// 회복 체력
		if (_Idx > -1)
		{
			// The heal and the spending of passives happen only when the helper actually has the
			// helping-hand passive; marking them IsOnceActive stops them from firing again after
			// the revive.
			SetHealPercent(pLeaderData, (int)pLeaderData.Datas.maxHp, playerData.PassiveSkillList[_Idx].SkillPower2, playerData.Index);

			for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
			{
				pLeaderData.PassiveSkillList[i].SkillChance = 0;
				pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;
				pLeaderData.PassiveSkillList[i].IsPassiveActive = false;
				pLeaderData.PassiveSkillList[i].IsOnceActive = true;
			}
		}
		
		pLeaderData.IsSkillCoolTime = false;
		pLeaderData.IsAwakenPrimary2SkillCoolTime = false;
		
		// 실시간대전 HP - UI_BillboardObject -> L_HP_Gauge	#일반
		// 실시간대전 HP - UI_BillboardObject -> E_HP_Gauge	#기믹
		UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
		UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
		UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(false);
		if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
		{
			UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(true);
		}
		else
		{
			UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(true);
		}

		bAttackMode = true;
        pRTAManager.WaitTeamCountUpdate(tag);
	}
	#endregion void HelingHandActive()

	#region void LeaderResurrection()
	/// <summary>
	/// Revival clears death, forced movement and every buff, trouble, heal and passive state, and
	/// returns the object to Character_Layer. It does nothing for a living hero.
	/// </summary>
	public void LeaderResurrection()
	{
		if (IsHeroDeath == false)
		{
			return;
		}

		IsHeroDeath = false;
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;

		gameObject.layer = LayerMask.NameToLayer("Character_Layer");
		
		ResetTroubleData();
		ResetBuffData();
		ResetHealData();
		ResetPassiveData();
		bDivineShield = false;
	}
	#endregion void LeaderResurrection()
	
	#region void ResetAll_BuffAndTroubleData()
	/// <summary>
	/// 변신 또는 부활 스킬 모두 해제
	/// </summary>
	public void ResetAll_BuffAndTroubleData()
	{
		ResetTroubleData();
		ResetBuffData();
		ResetHealData();
		ResetPassiveData();
		bDivineShield = false;
	}
	#endregion void ResetAll_BuffAndTroubleData()

	#region void RestOnlyTroubleData()
    /// <summary>
    /// 부활후 부활 관련 buff data 만 해제
    /// </summary>
    public void RestOnlyTroubleData()
    {
        ResetTroubleData();
    }
	#endregion void RestOnlyTroubleData()

	#region void PvpLeaderActiveSkillCheck()
	/// <summary>
	/// Runs the skill chosen by SetPvpSkill_AI, deciding heal or attack from that skill's own type,
	/// then clears the kind so it fires once.
	/// </summary>
	private void PvpLeaderActiveSkillCheck()
	{
		if(eSkillKind == SKILL_KIND.PRIMARY2)
		{
			bool IsHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
			if (IsHeal == true)
			{
				SetAwakenPrimary2HealSkill();
			}
			// 스킬 Target이 몬스터~~
			else
			{
				SetAwakenPrimary2AttackSkill();
			}
			eSkillKind = SKILL_KIND.NONE;
		}
		else if ( eSkillKind == SKILL_KIND.PRIMARY1 )
        {
            bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if (IsHeal == true)
            {
                SetHealSkill();
            }
            // 스킬 Target이 몬스터~~
            else
            {
                SetAttackSkill();
            }
            eSkillKind = SKILL_KIND.NONE;
        }
	}
	#endregion void PvpLeaderActiveSkillCheck()

	#region void SetHealSkillUser()
    /// <summary>
    /// Awakened counterpart of SetHealSkill: same target rules, but it uses the second skill's
    /// cooldown and SKILL_DATA[1] and has no sagacity roll.
    /// </summary>
    void SetAwakenPrimary2HealSkill()
    {
        if (HealTargetObject != null)
        {
            RealTimeArenaAction TemAction = HealTargetObject.GetComponent<RealTimeArenaAction>();
            
            for (int i = 0; i < TemAction.pLeaderData.PassiveSkillList.Count; i++)
            {
                if (TemAction.pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE && TemAction.pLeaderData.PassiveSkillList[i].IsPassiveActive == true)
                {
                    return;
                }
            }

			if (TemAction.pLeaderData.Datas.curHp <= 0)
			{
				if (SetHealSkillTargetData() == true)
				{
					//회피 확률 체크 없이 부활스킬을 위해 다시 SetHealSkillTargetData()를 해준다.
					
					TemAction = HealTargetObject.GetComponent<RealTimeArenaAction>();
				}
				else
				{
					return;
				}
			}
			
			//회피, 부활 등의 모든 처리를 끝낸 상황에서 SetHealData()를 호출
			TemAction.SetHealData(TemAction.pLeaderData, (int)pLeaderData.Datas.maxHp, pLeaderData, SKILL_KIND.PRIMARY2);
			TemAction.SetBuffData(pLeaderData);
			
			
            // 리더 어웨이크 회복 스킬에 적용...
			RealTimeArenaConnection.instance.UsingSkill(this.cu_id, this.CurrentTransform.position, this.CurrentTransform.rotation.eulerAngles, 2, (int)pLeaderData.PrimarySkillData2.SkillType, null, TemAction.cu_id);
        }
        IsAttackSpeedUp = false;

        // 힐 이펙트
        CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);

        // 스킬 상태로..
        bSkillMode = true;
        bAttackMode = false;

        // 스킬 쿨 타임으로..
        pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
        pLeaderData.AwakenPrimary2SkillCoolStartTime = 0;

        StartSkillTime = 0;

		SetAnimation( SKILL_DATA[1], true );
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;
		resetNavMesh();
    }
	#endregion void SetHealSkillUser()

    //--------------------------------------------//
    // Func				: void SetAwakenPrimary2AttackSkill		# pressSkill() #								
    // brief			: void StartActionScript()
    //--------------------------------------------//
	#region void SetAwakenPrimary2AttackSkill()
    void SetAwakenPrimary2AttackSkill()
    {
        // Awakened counterpart of SetAttackSkill, on the second cooldown and SKILL_DATA[1].
        IsAttackSpeedUp = false;

        GameObject _AttackTarget = AI_Module.Find_TargetObject(SkillTargetDistance);
        AI_Module.Set_TargetObject(_AttackTarget);

        // 스킬 상태로..
        bSkillMode = true;
        bAttackMode = false;

        // 스킬 쿨 타임으로..
        pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
        pLeaderData.AwakenPrimary2SkillCoolStartTime = 0;

        StartSkillTime = 0;
        
        SetLeaderAttackDirection();
        
		SetAnimation(SKILL_DATA[1], true);

        RealTimeArenaConnection.instance.UsingSkill(this.cu_id, this.CurrentTransform.position, this.CurrentTransform.rotation.eulerAngles, 2, (int)pLeaderData.PrimarySkillData2.SkillType);
        Debug.LogWarning("스킬 데이터:" + pLeaderData.SecondarySkillData.BuffIndex + " 수치 :" + pLeaderData.SecondarySkillData.BuffSkillChance);
		SetAttackData(true, curAttNum + 1, ATTACK_KIND.PRIMARY2);
        SetBuffData(pLeaderData);
        

		SetPenetrateType(CurrentAnimationData);
        
		resetNavMesh();
        SetCameraZoom();
    }
	#endregion void SetAwakenPrimary2AttackSkill()

	#region bool StartPvpSkillPrimary2()
    //--------------------------------------------//
    // Func				: void SetAwakenPrimary2AttackSkill		# 주력스킬(pressSkill 2nd) #								
    // brief			: void StartActionScript()
    //--------------------------------------------//
    bool StartPvpSkillPrimary2_CustomSkillOrder()
    {
        // Same gate sequence as StartPvpSkill_CustomSkillOrder, checked against the awakened
        // cooldown.
        if (IsGameReady == true)
        {
            return false;
        }

        if (pLeaderData.CurrentHP <= 0)
        {
            return false;
        }

        if (GetTroubleMoveLock() == true)
        {
            return false;
        }

        if (bSkillMode == true && IsCancelMotion(CurrentAnimationData) == false)
        {
            Debug.LogError("leader skill cancel motion!!");
            return false;
        }

        if (pLeaderData.IsAwakenPrimary2SkillCoolTime == true)
        {
            return false;
        }
        // 힐 스킬

        // 플레이어일 경우,
        if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            bool TemResult = false;
            bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if (IsHeal == true)
            {
                TemResult = SetHealSkillTargetData();
                if (HealTargetObject == null)
                {
                    HealTargetObject = gameObject;
                }
            }
            return true;
        }
        else
        {
            bool TemResult = false;
            bool IsHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if (IsHeal == true)
            {
                TemResult = SetHealSkillTargetData();
            }
            // 스킬 Target이 몬스터~~
            else
            {
                TemResult = SetAttackSkillTargetData();
            }
            return TemResult;
        }
    }
	#endregion bool StartPvpSkillPrimary2()

    /// <summary>
    /// Same shape as StartPvpSkill, using PrimarySkillData2 to decide heal or attack and the
    /// awakened cooldown.
    /// </summary>
    bool StartPvpSkillPrimary2(bool _IsPressButton)
	{
		if ( IsGameReady == true )
        {
            return false;
        }

		if ( pLeaderData.CurrentHP <= 0 )
        {
            return false;
        }

		if ( GetTroubleMoveLock() == true )
        {
            return false;
        }

        if (bSkillMode == true && IsCancelMotion(CurrentAnimationData) == false)
        {
			Debug.LogError( "leader skill cancel motion!!" );
            return false;
        }

		if ( pLeaderData.IsAwakenPrimary2SkillCoolTime == true )
        {
            return false;
        }
        // 힐 스킬
		
		// 플레이어일 경우,
        if ( pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            bool TemResult = false;
			if ( _IsPressButton == false)
			{
                bool IsHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
				if (IsHeal == true)
                {
					TemResult = SetHealSkillTargetData();
				}
                // 스킬 Target이 몬스터~~
                else
                {
                    TemResult = SetAttackSkillTargetData();
                }
                return TemResult;
			}
			else
			{
                bool IsHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
				if (IsHeal == true)
				{
					TemResult = SetHealSkillTargetData();
					// 힐 대상이 없어도 자신을 대상으로
					if (HealTargetObject == null)
					{
						HealTargetObject = gameObject;
					}
				}
				return true;
			}
        }
        else
        {
            bool TemResult = false;
            bool IsHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
            if (IsHeal == true)
            {
                TemResult = SetHealSkillTargetData();
            }
            // 스킬 Target이 몬스터~~
            else
            {
                TemResult = SetAttackSkillTargetData();
            }
            return TemResult;
        }
	}

	#region void CheckPassiveHelpingHand()
	/// <summary>	
	///	부활의 지팡이.
	///	UpdateData()에서 사용하지 않는 이유는  캐릭이 DEATH일때 데미지를 입으면 HitAction()으로 인해 UpdateData()로 들어오질 못함.
	///	CheckPassiveHelpingHand()는 Update()에서 위치함.(P.s. Update()에서 Control 불가 상태인 것이 디버그 됨.) 
	/// 부활의 지팡이
	/// </summary>	
	private void CheckPassiveHelpingHand()
	{
		// Fires once when CurrentHP falls to StandardHp, compared as an absolute value rather than
		// a percentage. It marks the passive spent and asks the manager to revive from the death
		// list.
		int _Idx;
		if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsOnceActive == false)
		{
			if (pLeaderData.CurrentHP <= pLeaderData.PassiveSkillList[_Idx].StandardHp)
			{
				SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE);
				
				// 시체폭발 발사 (이곳에서 시체 폭발 이펙트 발생 )
				CreateEffectObject("Re_Effect/buff/e_Rebirth_Shoot", EFFECT_ROOT_TYPE.GROUND_TYPE);
				
				// Once Active 수행여부 활성화
				pLeaderData.PassiveSkillList[_Idx].IsOnceActive = true;
				
				pRTAManager.DeathListRevival(pvpType, pLeaderData, _Idx);
			}
		}
	}
	#endregion void CheckPassiveHelpingHand()

	#region void SetStartEffect()
	/// <summary>
	/// 부활 스킬 스파크 effect 
	/// </summary>
	/// <param name="_Active"></param>
	public void SetStartEffect(bool _Active)
	{
		// Shows or hides the spawn effect built in InitLeaderAction.
		StartEffect.SetActive(_Active);
	}
	#endregion void SetStartEffect()

	#region void UpdateRTA_Send_Move()
	/// <summary>
	/// Moves are not sent for dead, stunned, petrified or knocked-back heroes. Otherwise the same
	/// 0.3 s throttle as RTA_Send_Stop applies, bypassed when the clip is not "Run".
	/// </summary>
	public void UpdateRTA_Send_Move(Vector3 _Offset, float _Speed)
	{
		if (IsHeroDeath == true)
		{
			return;
		}

		if (IsStunMode == true || IsStoneMode == true || IsKnockBack == true)
		{
			return;
		}

		if (CurTicTime >= MaxTicTime)
		{
			CurTicTime = 0.0f;
			RealTimeArenaConnection.instance.MoveForward(cu_id, CurrentTransform.position, _Offset, _Speed);
		}
		else
		{
			if (CurrentAnimationData.Animation_Name.Equals("Run") == false)
			{
				CurTicTime = 0.0f;
				RealTimeArenaConnection.instance.MoveForward(cu_id, CurrentTransform.position, _Offset, _Speed);
			}
		}
	}
	#endregion void UpdateRTA_Send_Move()

	#region void GetTagRecovery()
	/// <summary>
	/// Starts tracking tag recovery with a zero total; AddRecoverCurHp accumulates it until
	/// RecoveryEnd.
	/// </summary>
	public void RecoveryDataSetting()
	{
		bTagRecovery = true;
		TagRecoveryCurHP = 0;
	}

	public bool GetStartRecovery()
	{
		return bTagRecovery;
	}

	public void RecoveryEnd()
	{
		bTagRecovery = false;

		TagRecoveryCurHP = 0;
	}

	public int GetRecoveryCurHp()
	{
		return TagRecoveryCurHP;
	}

	/// <summary>
	/// HP is capped at maxHp after adding; the running total keeps the full requested amount.
	/// </summary>
	public void AddRecoverCurHp(int _Hp)
	{
		TagRecoveryCurHP += _Hp;
		pLeaderData.CurrentHP += _Hp;

		if (pLeaderData.Datas.maxHp < pLeaderData.CurrentHP)
		{
			pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
		}
	}
	#endregion void GetTagRecovery()

	#region void SetInvensible
	/// <summary>
	/// Invincibility takes effect at once through the flag. The buff entry, with a 100% chance and
	/// zeroed timers, carries the shield effect and duration.
	/// </summary>
	public void SetInvensible(float BuffTime)
	{
		BuffObjectData _BuffObjectData = new BuffObjectData();
		
		IsInvensible = true;
		_BuffObjectData.BuffObjectList.BuffEffectList.Add(CreateEffectObject("Re_Effect/buff/shild_invincible", EFFECT_ROOT_TYPE.GROUND_TYPE));
		CreateEffectText("Re_Effect/re_condition/new_text/Invincible_text");

		_BuffObjectData.BuffObjectList.BuffColor = Color.clear;
		_BuffObjectData.BuffIndex = BUFF_TYPE.INVINSIBLE_TYPE;
		_BuffObjectData.BuffType1 = BUFF_TYPE.INVINSIBLE_TYPE;
		_BuffObjectData.BuffType2 = BUFF_TYPE.INVINSIBLE_TYPE;
		_BuffObjectData.BuffSkillTime = BuffTime;
		_BuffObjectData.BuffSkillChance = 100;
		_BuffObjectData.BuffStartTime = 0.0f;
		_BuffObjectData.BuffTicStartTime = 0.0f;
		pLeaderData.BuffDataList.Add(_BuffObjectData);		
	}
	#endregion void SetInvensible

	#region void SetResurrection()
	/// <summary>
	/// Revival by skill index. It is announced only on the controlling client, heals by
	/// _HealPercent of this hero's max HP, marks every passive spent and resets both cooldowns.
	/// </summary>
	public void SetResurrection(int _HealPercent, int _SkillIdx)
    {
        if (pRTAManager.Receiver == false)
        {
            RealTimeArenaConnection.instance.UsingSkill(0, CurrentTransform.position, CurrentTransform.rotation.eulerAngles, 5, _SkillIdx, null, cu_id);
        }
        AI_Module.EnemyObject = null;
        pNavMesh.enabled = true;
        resetNavMesh();
        LeaderResurrection();
        CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE);

        if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
        }
        else
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
        }
        // 회복 체력
        SetHealPercent(pLeaderData, (int)pLeaderData.Datas.maxHp, _HealPercent, pLeaderData.Index);

        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
        {
            pLeaderData.PassiveSkillList[i].SkillChance = 0;
            pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;
            pLeaderData.PassiveSkillList[i].IsPassiveActive = false;
            pLeaderData.PassiveSkillList[i].IsOnceActive = true;
        }

        pLeaderData.IsSkillCoolTime = false;
        pLeaderData.IsAwakenPrimary2SkillCoolTime = false;

        // 실시간대전 HP - UI_BillboardObject -> L_HP_Gauge	#일반
        // 실시간대전 HP - UI_BillboardObject -> E_HP_Gauge	#기믹
        UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(false);
        if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(true);
        }
        else
        {
            UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(true);
        }

        bAttackMode = true;
        pRTAManager.WaitTeamCountUpdate(tag);
	}
	#endregion void SetResurrection()

	//--------------------------------------------------//
	// 함수명			: SetTagBanEffect()					//
	// 전달인자			:			    	     			//
	//--------------------------------------------------//
	#region	void SetTagBanEffect()
	public void SetTagBanEffect()
	{
		// The ban icon's lifetime comes from the skill table row with midx 10006. The coroutine
		// removes the icon by its clone name.
		CreateEffectObject("Re_Effect/buff/e_debuff_ban", EFFECT_ROOT_TYPE.GROUND_TYPE);
		GameObject _Effect = CreateEffectObject("Re_Effect/buff/e_debuff_ban_icon", EFFECT_ROOT_TYPE.GROUND_TYPE);
		float _DestroyTime = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.Find(row => row.midx == 10006).time;
		_Effect.GetComponent<EffectDestroy>().DestroyTime = _DestroyTime;
		RTA_SpecialSkillEffList.Add(_Effect);
		StartCoroutine(RemoveTagBanEffect(_DestroyTime, "e_debuff_ban_icon(Clone)"));
	}
	#endregion

	#region void SetMeteorDamage(int _Damage)
	/// <summary>
	/// Meteor damage goes to the divine shield when it is up, otherwise to HP.
	/// </summary>
	public void SetMeteorDamage(int _Damage)
	{
		int _Idx;		
		if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
		{
			if (bDivineShield == true)
			{
				pLeaderData.PassiveSkillList[_Idx].fShieldHP -= _Damage;
			}
			else
			{
				pLeaderData.CurrentHP -= _Damage;
			}
		}
		else
		{
			pLeaderData.CurrentHP -= _Damage;
		}
		
		SetDamageCount_Billboard(_Damage);
	}
	#endregion void SetMeteorDamage(int _Damage)

	#region void UpdateHollyField_Electric()
	/// <summary>
	/// Same chain rule as the electric armor, every HollyField_Electric_StandardTime seconds, with
	/// no cap on the chain length. Each hero takes atkPW * HollyField_AtkPW percent, and the
	/// lightning prefab is cached after the first load.
	/// </summary>
	private void UpdateHollyField_Electric()
	{
		if (IsHollyField == false)
		{
			return;
		}
		
		HollyField_ElectricTimer += Time.deltaTime;
		if (HollyField_ElectricTimer > HollyField_Electric_StandardTime)
		{
			HollyField_ElectricTimer = 0;
			
			List<GameObject> pListTemp = new List<GameObject>();
			Transform _LastTransform = CurrentTransform;

			GameObject[] pArrayTemp;
			if (tag == "PVP_MYTEAM")
			{
				pArrayTemp = pRTAManager.EnterEnemy_Team;
			}
			else
			{
				pArrayTemp = pRTAManager.EnterMy_Team;
			}
			
			if (pArrayTemp.Length > 0)
			{
				for (int i = 0; i < pArrayTemp.Length; ++i)
				{
					if (pArrayTemp[i] == null)
					{
						continue;
					}
					if (pListTemp.Contains(pArrayTemp[i]) == true)
					{
						continue;
					}
					RealTimeArenaAction temCC = pArrayTemp[i].GetComponent<RealTimeArenaAction>();
					if (temCC == null)
					{
						continue;
					}
					if (temCC.pLeaderData.CurrentHP <= 0)
					{
						continue;
					}
					if (temCC.GetShadowMode() == true)//은신 대상 예외 처리
					{
						continue;
					}
					if (temCC.GetReservationReady() == true)//변사또 대상 예외 처리
					{
						continue;
					}
					RealTimeArenaAction temCC2 = pArrayTemp[i].GetComponent<RealTimeArenaAction>();
					if (temCC2 == null)
					{
						continue;
					}
					if (temCC2.enabled == false)
					{
						continue;
					}

					float temDis = Vector3.Distance(_LastTransform.position, pArrayTemp[i].transform.position);
					if (temDis <= HollyField_ElectricDistance)
					{
						pListTemp.Add(pArrayTemp[i]);
						_LastTransform = pArrayTemp[i].transform;
					}
				}
			}
			
			if (pListTemp.Count == 0)
			{
				return;
			}
			
			int ApplyerMaxCount = pListTemp.Count;
			if (HollyField_ElectricResource == null)
			{
				HollyField_ElectricResource = (Resources.Load("Re_Effect/buff/e_Holyfield_Lightning")) as GameObject;
			}
			Transform temLeader = CurrentTransform;
			
			for (int i = 0; i < ApplyerMaxCount; ++i)
			{
				GameObject _ElectricEffect = Instantiate(HollyField_ElectricResource, pListTemp[i].transform.position, HollyField_ElectricResource.transform.rotation) as GameObject;
				RealTimeArenaAction _pData = pListTemp[i].GetComponent<RealTimeArenaAction>();
                if (_pData != null) RealTimeArenaConnection.instance.DamageEffectSetting(_pData.cu_id, "Re_Effect/buff/e_Holyfield_Lightning", EFFECT_ROOT_TYPE.GROUND_TYPE);
				_ElectricEffect.transform.parent = pListTemp[i].transform;// 파티클 보정
				
				// 데미지(성역 번개)
				float _DamageNumber = pLeaderData.Datas.atkPW * (HollyField_AtkPW * 0.01f);
				
				if (pListTemp[i].GetComponent<RealTimeArenaAction>() == null)
				{
					continue;
				}
				else
				{
					pListTemp[i].GetComponent<RealTimeArenaAction>().SetElectricDamageCount(pListTemp[i].GetComponent<RealTimeArenaAction>(), PlayCombatData, (int)_DamageNumber, CurrentTransform);
					
					_ElectricEffect.GetComponent<EffectAction>().setEffectAction(_ElectricEffect.GetComponent<EffectAction>().ParticleDestroyTime, true);
					
					temLeader = pListTemp[i].transform;
				}
			}	
		}
	}
	#endregion void UpdateHollyField_Electric()

	#region void ReceiveUpdate()
	/// <summary>
	/// pvp 게임에 들어와서 받아보는 영웅에 대한 애니메이션 처리
	/// </summary>
	private void ReceiveUpdate()
	{
		// Receiver frame: bar, troubles and passives update, then one state runs, with attack
		// taking priority over skill, raid skill and move.
		UpdateHpGauge();
		
		UpdateTroubleData();
		UpdateAwakenSkill();
						
	    if (bAttackMode == true) { UpdateRTA_Hero_Attack(); return; }
		if (bSkillMode == true) { UpdateSetHeroSkill(); UpdateRTA_Hero_Skill(); return; }
		if (bRaidSkillMode == true) { UpdateRTA_Skill(); return; }
	    UpdateRTA_Move();
	}
	#endregion void ReceiveUpdate()

	#region  void UpdateRTA_Move()
	/// <summary>
	///  업데이트 모션 중 기본 update
	/// </summary>
	/// 
	public void UpdateRTA_Move()
	{
		// Re-applies RUN_DATA while the current clip is named "Run".
		if (CurrentAnimationData.Animation_Name.Equals("Run") == true)
        {
            SetAnimation(RUN_DATA);
        }
	}
	#endregion void UpdateRTA_Move()

	#region void UpdateRTA_Hero_Attack()
	/// <summary>
	/// 어텍 스킬일때 update
	/// </summary>
	public void UpdateRTA_Hero_Attack()
    {
		// Plays the attack's effects and sounds. Attack mode ends when the current clip name
		// contains no ATTACK_DATA name, or when the clip stops.
		UpdateAttackSpeed(CurrentAnimationData);

		UpdateMotionEffect(CurrentAnimationData);
		
		UpdateMotionSound(CurrentAnimationData);
		
		UpdateMotionSendMethod(CurrentAnimationData);
		
		
		bool temPlayerAnimation = false;
		for (int i = 0; i < ATTACK_DATA.Length; ++i)
        {
			if(CurrentAnimationData.Animation_Name.Contains(ATTACK_DATA[i].Animation_Name))
            {
				temPlayerAnimation = true;

			}

		}
		if (temPlayerAnimation == false)
        {
			bAttackMode = false;
            return;
		}

		if (AnimationObject.animation.IsPlaying(CurrentAnimationData.Animation_Name) == false)
		{
			bAttackMode = false;
		}
	}
	#endregion void UpdateRTA_Hero_Attack()

	#region void UpdateRTA_Hero_Skill()
	/// <summary>
	///  서폿 스킬일때 update 
	/// </summary>
    public void UpdateRTA_Hero_Skill()
    {
		UpdateMotionEffect(CurrentAnimationData);
		
		UpdateMotionSound(CurrentAnimationData);
		
		UpdateMotionSendMethod(CurrentAnimationData);
    }
	#endregion void UpdateRTA_Hero_Skill()

	#region void UpdateRTA_Skill()
	/// <summary>
	/// 특수 스킬 발동중일때 update
	/// </summary>
	public void UpdateRTA_Skill()
	{
	}
	#endregion void UpdateRTA_Skill()

	#region void ReceiveRTA_Move(Vector3 _destPos)
	/// <summary>
	/// Dead heroes are ignored; a repeated destination only refreshes the run animation. Clip and
	/// agent speed scale together: a scalar of 1.5 runs at 1.5 times MoveSpeed.
	/// </summary>
	public void ReceiveRTA_Move(Vector3 _curPos, Vector3 _destPos, float _speedScalar)
	{
		if (IsHeroDeath == true)
		{
			return;
		}

		SetAnimation(RUN_DATA);
		if (_destPos == pNavMesh.destination)
		{
			return;
		}

		AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = _speedScalar;
		pNavMesh.speed = MoveSpeed * _speedScalar;
		pNavMesh.SetDestination(_destPos);
        Receive_DestPos = _destPos;
	}
	#endregion void ReceiveRTA_Move(Vector3 _destPos)

	#region void void ReceiveRTA_Stop()
	/// <summary>
	/// A stop with both vectors zero just idles. Otherwise the hero walks to the reported position,
	/// and within one unit it also takes the reported Euler rotation. It finishes in
	/// BATTLE_IDLE_DATA once past the guards.
	/// </summary>
	public void ReceiveRTA_Stop(Vector3 _curPos, Vector3 _dirPos)
	{
		if (IsHeroDeath == true)
		{
			return;
		}

		if (IsStunMode == true || IsStoneMode == true || IsKnockBack == true)
		{
			return;
		}

		if (_curPos == Vector3.zero && _dirPos == Vector3.zero)
		{
			SetAnimation(BATTLE_IDLE_DATA);
		}
		else
		{
			pNavMesh.SetDestination(_curPos);
			float tem_dis = Vector3.Distance(CurrentTransform.position, _curPos);
			if (tem_dis > 1.0f)
			{
				SetAnimation(RUN_DATA);
			}
			else
			{
				CurrentTransform.rotation = Quaternion.Euler(_dirPos);
				SetAnimation(BATTLE_IDLE_DATA);
			}
            Receive_DestPos = _curPos;
		}
		SetAnimation(BATTLE_IDLE_DATA);
	}
	#endregion void ReceiveRTA_Stop()

	#region bool IsPlayingSkillMotion()
	private bool IsPlayingSkillMotion()
	{
		// Heroes above DefineClass.AwakenGrade use the awakened clip SKILL_DATA[1].
		if (pLeaderData.Grade > DefineClass.AwakenGrade)
			return AnimationObject.animation.IsPlaying(SKILL_DATA[1].Animation_Name);
		else
			return AnimationObject.animation.IsPlaying(SKILL_DATA[0].Animation_Name);
	}
	#endregion bool IsPlayingSkillMotion()

	#region void ReceiveRTA_UpdatePosition()
	/// <summary>
	/// Warp teleports without pathing, re-enabling the agent first so the call can move it.
	/// </summary>
	public void ReceiveRTA_UpdatePosition(Vector3 _curPos, Vector3 _destPos, float _speedScalar)
	{
		if (IsHeroDeath == true)
		{
			return;
		}
		pNavMesh.enabled = true;
		pNavMesh.ResetPath();
		pNavMesh.Warp(_destPos);
        Receive_DestPos = _destPos;
	}
	#endregion void ReceiveRTA_UpdatePosition()

	#region void ReceiveRTA_Attack()
	/// <summary>
	/// Corrections over five units teleport and smaller ones walk, so large desyncs snap while
	/// small ones blend. Only the opening hit gets the speed-up, as in the local combo.
	/// </summary>
	public void ReceiveRTA_Attack(int _AtkNum, Vector3 _curPos, Vector3 _dirPos)
	{
		if (IsHeroDeath == true)
		{
			return;
		}

		if (IsStunMode == true || IsStoneMode == true || IsKnockBack == true)
		{
			return;
		}

		resetNavMesh();

		float tem_dis = Vector3.Distance(CurrentTransform.position, _curPos);
		if (tem_dis > 5.0f)
		{
			pNavMesh.Warp(_curPos);
		}
		else
		{
			pNavMesh.SetDestination(_curPos);
		}
		
		CurrentTransform.rotation = Quaternion.Euler(_dirPos);

		SetAnimation(ATTACK_DATA[_AtkNum], true);

		if (_AtkNum == 0)
		{
			IsAttackSpeedUp = true;
		}
		else
		{
			IsAttackSpeedUp = false;
		}
		bAttackMode = true;
		bSkillMode = false;
	}
	#endregion void ReceiveRTA_Attack()

    #region void ReceiveRTA_Awaken_Skill
    /// <summary>
    /// 특수 스킬 사용시, 받는 입장 효과
    /// </summary>
    /// <param name="_skillType"></param>
    public void ReceiveRTA_Awaken_Skill(AWAKENING_SKILL_TYPE _skillType, RealTimeArenaAction _action = null)
    {
        // Replays a remote passive trigger locally, using the same reservation and shield set-up
        // as the controlling side.
        switch (_skillType)
        {
            case AWAKENING_SKILL_TYPE.RESERVATION_TYPE:
            {
				int _Idx;
				if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsOnceActive == false)
                {
                    SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.RESERVATION_TYPE);
					pRTAManager.TagBanSpriteActive(cu_id, true);
					if (pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
                    {
                        bReservation = true;
                        bAttackMode = false;
                    }
                }
            }
            break;

            case AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE:
            {
				int _Idx;
				if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsOnceActive == false)
                {
                    // 보호막
					float _Sheild = (int)pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[_Idx].SkillPower / 100.0f);
                    bDivineShield = true;
					pLeaderData.PassiveSkillList[_Idx].IsOnceActive = true;
					pLeaderData.PassiveSkillList[_Idx].IsPassiveActive = true;
					pLeaderData.PassiveSkillList[_Idx].fShieldHP = _Sheild;
					UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(true);
                }
            }
            break;

            case AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE:
            {
                // 부활
                ReceiveRTA_Resurrection();
            }
            break;
        }
    }
    #endregion void ReceiveRTA_Awaken_Skill(AWAKENING_SKILL_TYPE _skillType)

	#region void ReceiveRTA_Atk_Skill()
	/// <summary>
	/// 패시브스킬 or 슈퍼 어웨이크 스킬로 attack effect 발동 시 받는 입장
	/// </summary>
	/// <param name="_curPos"></param>
	/// <param name="_dirPos"></param>
	public void ReceiveRTA_Atk_Skill(Vector3 _curPos, Vector3 _dirPos)
	{
		// Turns to the reported direction and switches from attack to skill mode.
		if (IsHeroDeath == true)
		{
			return;
		}

		if (IsStunMode == true || IsStoneMode == true || IsKnockBack == true)
		{
			return;
		}

		CurrentTransform.rotation = Quaternion.Euler(_dirPos);
		bAttackMode = false;
		bSkillMode = true;
	}
	#endregion void ReceiveRTA_Atk_Skill()

	#region void ReceiveRTA_Heal_Skill()
	/// <summary>
	/// 리더의 회복 스킬 사용시 받는 입장
	/// </summary>
	public void ReceiveRTA_Heal_Skill(RealTimeArenaAction _GiveAction)
	{
		// A hero in an active reservation shows a resist effect instead of the heal. Otherwise the
		// heal visual is loaded from the caster's SkillMaxTime.
		if (IsHeroDeath == true)
		{
			return;
		}

		int _Idx;
		if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
		{
			CreateEffectObject("Re_Effect/buff/defence_03", CurrentTransform, true);
			CreateEffectText("Re_Effect/re_condition/new_text/Resist_text");
            return;
        }

        bool temYB2 = false;
        if (_GiveAction.pLeaderData.PrimarySkillData.SkillMaxTime == 0 || _GiveAction.pLeaderData.PrimarySkillData.SkillMaxTime == 1)
        {
            temYB2 = true;
        }
        LoadHealObject(_GiveAction.pLeaderData.PrimarySkillData.SkillMaxTime, temYB2);
	}
	#endregion void ReceiveRTA_Heal_Skill()

	#region void ReceiveRTA_Skill_Motion()
	/// <summary>
	/// 리더 혹은 다른 영웅이 스킬시 다른 리더에게 스킬 모션을 전달
	/// </summary>
	/// <param name="_ActType"></param>
	public void ReceiveRTA_Skill_Motion(ServerCommon.RealTimeArena.ActType _ActType)
	{
		// Replays the skill clip for the reported skill; other act types are ignored.
		switch (_ActType)
		{
		case ServerCommon.RealTimeArena.ActType.PrimarySkill1:
			SetAnimation(SKILL_DATA[0], true);
			break;
		case ServerCommon.RealTimeArena.ActType.PrimarySkill2:
			SetAnimation(SKILL_DATA[1], true);
			break;
		}
	}
	#endregion void ReceiveRTA_Skill_Motion()

	#region void ReceiveRTA_DamageCount()
	/// <summary>
	/// 데미지 숫자 갱신
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="damage_type"></param>
	public void ReceiveRTA_DamageCount(int damage, ServerCommon.RealTimeArena.DamageType damage_type)
	{
		// Damage and trouble numbers take the same shield-or-HP route as local hits. Heal adds
		// straight to HP, and its billboard is shown only while the object is active.
		if (IsHeroDeath == true)
		{
			return;
		}
        switch (damage_type)
        {
            case ServerCommon.RealTimeArena.DamageType.Damage:
                {
					int _Idx;
					if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
                    {
                        if (bDivineShield == true)
                        {
							pLeaderData.PassiveSkillList[_Idx].fShieldHP -= damage;
                        }
                        else
                        {
                            pLeaderData.CurrentHP -= damage;
                        }
                    }
                    else
                    {
                        pLeaderData.CurrentHP -= damage;
                    }
					SetDamageCount_Billboard(damage);
                }
                break;
            case ServerCommon.RealTimeArena.DamageType.Trouble:
                {
					int _Idx;
					if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out _Idx) == true)
                    {
                        if (bDivineShield == true)
                        {
							pLeaderData.PassiveSkillList[_Idx].fShieldHP -= damage;
                        }
                        else
                        {
                            pLeaderData.CurrentHP -= damage;
                        }
                    }
                    else
                    {
                        pLeaderData.CurrentHP -= damage;
                    }
					SetDamageCount_Billboard(damage, true);
                }
                break;
            case ServerCommon.RealTimeArena.DamageType.Heal:
                {
					if (gameObject.activeSelf)
					{
						SetHealCount_Billboard(damage);
					}
					pLeaderData.CurrentHP += damage;
                }
                break;
        }
	}
	#endregion void ReceiveRTA_DamageCount()

	#region void Receive_Death()
	/// <summary>
	/// 리더 사망의 경우 부활 스택 여부 따라 받는 입장
	/// </summary>
	public void Receive_Death()
	{
		// Mirror of local death: HP is zeroed, shaders and effects are cleared, the agent is
		// disabled and the team count updates. StopAllCoroutines also cancels a pending tag-ban
		// icon removal.
		pLeaderData.CurrentHP = 0;

        SetDeath();
        SetShadowShaderChange(false);
        SetStoneTextureChange(false);
		HP_Gauge.value = 0;
        if (tag == "PVP_MYTEAM")
        {
            pRTAManager.ResetHeroTagTimer(CREATURE_TYPE.RTA_MYTEAM);
        }
        else
        {
            pRTAManager.ResetHeroTagTimer(CREATURE_TYPE.RTA_ENEMYTEAM);
        }
        RTA_Send_Stop();

        RemoveTargetPassiveEffect();
        AllDestroyEffect();

        HP_Gauge.gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
        pNavMesh.enabled = false;
        pRTAManager.WaitTeamCountUpdate(tag);
        StopAllCoroutines();
        pRTAManager.TagBanSpriteActive(cu_id, false);
	}
	#endregion void Receive_Death()

	#region void Receive_SetAnimation()
	/// <summary>
	/// 브로드캐스트에서받은 애니메이션 state에 대한 실시간 대전 모션 처리
	/// </summary>
	/// <param name="_State"></param>
	public void Receive_SetAnimation(RTA_Animation_State _State)
	{
		// Replays a reported animation state; the hit case also spawns the normal hit effect at
		// half agent height.
		if (IsHeroDeath == true)
		{
			return;
		}

		switch (_State)
		{
		case RTA_Animation_State.Death_Ani:
			Receive_Death();
			break;
		
		case RTA_Animation_State.Hit_Ani:
			Vector3 effectPosition = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + pNavMesh.height / 2.0f, CurrentTransform.position.z);
			GameObject temEffectObject = Instantiate(NormalDamageEffect, effectPosition, Quaternion.identity) as GameObject;
			temEffectObject.transform.parent = CurrentTransform;
			SetAnimation(HIT_DATA);
			break;

		case RTA_Animation_State.Stun_Ani:
			SetAnimation(STUN_DATA);
			break;
		}
	}
	#endregion void Receive_SetAnimation()

	#region void Receive_CreateEffect()
	/// <summary>
	/// 생성해야할 이펙트 리스트를 보냄..
	/// </summary>
	/// <param name="_loadname"></param>
	/// <param name="_RootType"></param>
	public void Receive_CreateEffect(string _loadname, EFFECT_ROOT_TYPE _RootType, AWAKENING_SKILL_TYPE _AwakenType, int _PassiveCount, BUFF_TYPE _BuffType, Vector3 _GiverPos)
	{
		// Root type NONE_TYPE means a text effect. Shadow and stone buffs also switch shaders.
		// Other root types spawn an object that is kept in Receive_EffectList for later removal.
		if (_RootType == EFFECT_ROOT_TYPE.NONE_TYPE)
		{
			if (_AwakenType != AWAKENING_SKILL_TYPE.NONE_TYPE)
			{
				CreateWillePassiveEffectText(_loadname, _AwakenType, _PassiveCount);
			}
			else
			{
				CreateEffectText(_loadname);
				
				switch (_BuffType)
				{
				case BUFF_TYPE.SHADOW_TYPE:
					Debug.LogError(TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).heroname + " 은신");
					SetShadowShaderChange(true);
					break;
					                                        
				case BUFF_TYPE.STONE_DAMAGE_TYPE:
					Debug.LogError(TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).heroname + " 석화");
					SetStoneTextureChange(true);
					break;
				}
			}
		}
		else
		{
			GameObject _effectObject = CreateEffectObject(_loadname, _RootType);
			if (_effectObject.name == "e_protection_vow_s(Clone)")
			{
				// The vow effect's lifetime comes from the third-skill table row with uidx 10.
				EffectDestroy2 _EffectDestroy2 = _effectObject.GetComponent<EffectDestroy2>();
				if (_EffectDestroy2 == null)
				{
					_EffectDestroy2 = _effectObject.AddComponent<EffectDestroy2>();
				}


				SkillThirdDesc skillThirdTemp = TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == 10);

				if (skillThirdTemp != null)
				{
					float destroyTime = (float)skillThirdTemp.SkillTime;
					_EffectDestroy2.SetDestroyTime(destroyTime);
				}
			}
			
			
			// An electric armor link is stretched toward the giver by -distance * 0.35, as in the
			// local chain.
			if (_BuffType == BUFF_TYPE.ELECTRIC_ARMOR_TYPE && _GiverPos != Vector3.zero)
			{
				float _Distance = Vector3.Distance(transform.position, _GiverPos);
				_effectObject.GetComponent<ParticleSystemRenderer>().lengthScale = -_Distance * 0.35f;
				_effectObject.transform.LookAt(_GiverPos);
			}

			Receive_EffectList.Add(_effectObject);
		}
	}
	#endregion void Receive_CreateEffect()

	#region void Receive_DestroyEffect()
	/// <summary>
	/// 삭제해야할 이펙트 리스트를 보냄..
	/// </summary>
	/// <param name="_loadname"></param>
	/// <param name="_RootType"></param>
	public void Receive_DestroyEffect(string _loadname, EFFECT_ROOT_TYPE _RootType, BUFF_TYPE _BuffType)
	{
		// Undoes shader changes, then walks the list backwards so removals do not shift unvisited
		// entries, dropping null entries and destroying the first match by name.
		switch (_BuffType)
		{
		case BUFF_TYPE.SHADOW_TYPE:
			Debug.LogError(TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).heroname + " 은신 해제");
			SetShadowShaderChange(false);
			break;
			
		case BUFF_TYPE.STONE_DAMAGE_TYPE:
			Debug.LogError(TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).heroname + " 석화 해제");
			SetStoneTextureChange(false);
			break;
		}
		
		for (int i = Receive_EffectList.Count - 1; i >= 0; --i)
		{
			if (Receive_EffectList[i] == null)
			{
				Receive_EffectList.Remove(Receive_EffectList[i]);
			}
			else if (Receive_EffectList[i].name == _loadname)
			{
				DestroyImmediate(Receive_EffectList[i]);
				Receive_EffectList.Remove(Receive_EffectList[i]);
				break;
			}
		}
	}
	#endregion void Receive_DestroyEffect()

	#region void AllDestroyEffect()
	/// <summary>
	/// 버프 이펙트 모두 삭제
	/// </summary>
	public void AllDestroyEffect()
	{
		// Destroys every tracked effect and empties the list, also dropping entries that were
		// already destroyed.
		for (int i = Receive_EffectList.Count - 1; i >= 0; --i)
		{
			if (Receive_EffectList[i] == null)
			{
				Receive_EffectList.Remove(Receive_EffectList[i]);
			}
			else
			{
				DestroyImmediate(Receive_EffectList[i]);
				Receive_EffectList.Remove(Receive_EffectList[i]);
			}
		}
	}
	#endregion void AllDestroyEffect()

	#region void UpdateHpGauge()
    /// <summary>
    /// 리더 체력 게이지 갱신
    /// </summary>
	private void UpdateHpGauge()
    {
        // Recomputes the bar from HP for receivers; dead heroes keep their last value.
        if (IsHeroDeath == true)
        {
            return;
        }
        HP_Gauge.value = 1.0f * pLeaderData.CurrentHP / pLeaderData.Datas.maxHp;

        // 부활의지 발동후
		int _Idx;
		if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsPassiveActive == true)
        {
        }
        else if (pLeaderData.CurrentHP <= 0)
        {
			if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true && pLeaderData.PassiveSkillList[_Idx].IsOnceActive == false)
			{
                return;
            }
            else
            {
                if (GetReservationActive() == true)
                {
                    return;
                }
            }
        }
	}
	#endregion void UpdateHpGauge()

	#region void UpdateAwakenSkill()
    /// <summary>
    /// 리더의 어웨이크 스킬(패시브) 갱신
    /// </summary>
	private void UpdateAwakenSkill()
    {
		UpdatePassiveData();
        Update_Reservation();
		UpdateDivineShieldGauge();
    }
	#endregion void UpdateAwakenSkill()

    #region void Update_Reservation()
    /// <summary>
    /// Receiver copy of the reservation countdown start in Update.
    /// </summary>
    private void Update_Reservation()
    {
        // Reservation 메모리 소비
        if (bReservation == true && GetReservationActive() == true)
        {
            int SkillTime = 0;
            int _Idx;

            if ( IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _Idx) == true)
            {
                SkillTime = pLeaderData.PassiveSkillList[_Idx].SkillTime;
            }
            UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
            UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
            UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(true);
            HP_Gauge = UI_BillboardObject.transform.FindChild("D_HP_Gauge").GetComponent<UIProgressBar>();
            // HP 게이지 1 -> 0 으로 시간에 맞춰 감
            iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0, "time", SkillTime, "onupdate", "UpdatePVPReservationBillBoardGauge"));
            bReservation = false;
            bAttackMode = true;
        }
    }
    #endregion void Update_Reservation()

    #region void ReceiveRTA_Special_Skill
    /// <summary>
    /// 스킬 effect 발동효과
    /// </summary>
    /// <param name="_skillType"></param>
    public void ReceiveRTA_Special_Skill(RTA_SpecialSkill _skillType)
    {
        // Only resurrection is handled; it proceeds when its table row exists.
        ServerCommon.DataTables.RealTimeArenaSkillTable.SkillOpt opt_array;
        switch (_skillType)
        {
            case RTA_SpecialSkill.RESURRECTION_MIRACLE:	// 부활의 기적(베네폿)
                {
					opt_array = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.Find(row => row.midx == (int)_skillType);
                    if (opt_array != null)
                    {
                        ReceiveRTA_Resurrection();
                    }
                }
                break;
        }
    }
    #endregion void ReceiveRTA_Special_Skill(RTA_SpecialSkill _skillType)

    #region void ReceiveRTA_Resurrection()
    /// <summary>
    /// 리더 부활 스킬 받기(string)
    /// </summary>
    public void ReceiveRTA_Resurrection()
    {
        // Revives through LeaderResurrection, clears passive and mirrored effects, marks passives
        // spent, restores the team's normal HP bar and updates the team count.
        AI_Module.EnemyObject = null;
        pNavMesh.enabled = true;
        resetNavMesh();
        LeaderResurrection();

        RemoveTargetPassiveEffect();
        AllDestroyEffect();

        if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
        }
        else
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
        }

        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
        {
            pLeaderData.PassiveSkillList[i].SkillChance = 0;
            pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;
            pLeaderData.PassiveSkillList[i].IsPassiveActive = false;
            pLeaderData.PassiveSkillList[i].IsOnceActive = true;
        }
        
        // 실시간대전 HP - UI_BillboardObject -> L_HP_Gauge	#일반
        // 실시간대전 HP - UI_BillboardObject -> E_HP_Gauge	#기믹
        UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(false);
        if (pvpType == CREATURE_TYPE.RTA_MYTEAM)
        {
            UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(true);
        }
        else
        {
            UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(true);
        }

        bAttackMode = true;
        pRTAManager.WaitTeamCountUpdate(tag);
    }
    #endregion void ReceiveRTA_Resurrection()

	/// <summary>
	/// States replayed by Receive_SetAnimation; None has no case there.
	/// </summary>
	public enum RTA_Animation_State
	{
		None,
		Stun_Ani,
		Death_Ani,
		Hit_Ani,
	}
}
