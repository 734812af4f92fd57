/*
 * Holds the combat state of one battle creature and provides the setup and damage helpers that use
 * it. The state covers status-effect flags, stat-percentage modifiers, shield and skill counters
 * and per-source PvP damage and heal logs. Setup runs in a set order. initNavMesh configures the
 * agent from MoveSpeed, and LoadBillboardObject then places UI at fractions of the agent's height
 * and resets the text and effect counters. InitLeaderAnimationObject creates the model slots that
 * SetLeaderAnimationObject later fills and switches between. GetNormalDamage turns an attacker's
 * CombatData into damage against pLeaderData's defense, the defense modifiers held here and melee
 * or ranged resistance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

using ServerCommon;
using ServerCommon.DataTables;

public partial class ObjectActionManager  : MonoBehaviour
{
	public AnimationData BATTLE_IDLE_DATA;
	public AnimationData IDLE_DATA;
	public AnimationData RUN_DATA;

	// 스턴 로직
	public AnimationData STUN_DATA;
	public AnimationData DIE_DATA;

	public AnimationData CurrentAnimationData;

	[HideInInspector]
	public CombatData PlayCombatData = null;
	
	public PlayersData pLeaderData;

	public NavMeshAgent pNavMesh;

	public GameObject AnimationObject;
	public GameObject CostumeResource;
	public GameObject AnimationResource;

	[HideInInspector]
	public Transform CurrentTransform;

	public float MoveSpeed = 1.0f;

	[HideInInspector]
	public bool IsHeroDeath = false;

	protected GameObject UI_BillboardObject = null;
	protected GameObject UI_Billboard_NickName = null;

	protected Color ObjectColor;

	protected CREATURE_TYPE CreatureType = CREATURE_TYPE.NONE;

	protected Vector3 KnockBack_StartPosition;
	protected Vector3 KnockBack_EndPosition;
	protected float KnockBack_PlayStartTime = 0;
	protected float KnockBack_MoveStartTime = 0; 
	protected float KnockBack_MoveEndTime = 0;
	protected EaseType KnockBack_EaseCurve;
	[HideInInspector]
	public bool IsKnockBack = false;
	[HideInInspector]
	public bool IsAtkKindAnimationForcedMovement = false;
	protected bool IsAttackSpeedUp = false;
	protected bool IsMotionMoveLock = false;

	/// <summary>
	/// Stored as an ObscuredBool from the Anti-Cheat Toolkit, so the value is not held in memory as
	/// a plain bool.
	/// </summary>
	protected ObscuredBool IsTestMode = false;
	
	// 여기서 부터 비공개 속성 체크 : 보안 필요 
	protected List<BaseSkillThird> skillThirdList = new List<BaseSkillThird>();

	protected List<Hit_ID_SaveCalss> HitIDList = new List<Hit_ID_SaveCalss>();
	
	// 스턴 필요 데이타
	protected bool IsStunMode = false;
	protected bool IsPetAwakenStunMode = false;
	protected float PetAwakenStunAddDamage_Damage;

	protected Vector3 FreezePosition;
	// 프리즈 필요 데이타
	protected bool IsHorrorMode = false;
	protected bool IsFreezeMode = false;
	protected bool IsPetAwakenFreezeMode = false;
	protected float PetAwakenFreezeAddDamage_Damage;

	// 골드스타트 모드 
	protected bool IsStoneMode = false;
	protected bool IsPetAwakenGoldenStatueMode = false;

	// 매혹 모드
	protected bool IsConfusionMode = false;
	protected bool IsPetAwakenConfusionMode = false;
	protected float PetAwakenConfusionAddDamage_Damage;
	
	// 침묵 모드
	protected bool IsSilenceMode = false;
	protected bool IsBlindMode = false;
	
	// 무적 모드
	protected bool IsInvensible = false;
	protected bool IsHide = false;

	protected bool IsMagicShieldMode = false;
	protected bool IsLifeSteal = false;
	protected bool IsCurseAddDamageMode = false;

	protected bool IsPetAwakenDestroySoul = false;

	protected bool IsElectricArmorMode = false;
	protected bool IsSeeWeekness = false;
	protected bool IsVampireArea = false;
	protected bool IsPetAwakenWeaponChangeling = false;
	
	protected int ObjectHeroID = 0;
	protected ObjectActionManagerType _ObjectActionManagerType;

	protected bool IsShadowMode = false;
	protected Color ShadowColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);  // 기본 0,0,0,1 

	protected int ConfusionMoveState = 0;  // 0 무빙 불가   1   .... 
	protected float BattleIdleStartTime = 0.0f;
	protected float OriginalMoveSpeedPersent = 0.0f;
	protected float DecreaseMoveSpeedPersent = 0.0f;
	protected float IncreaseMoveSpeedPersent = 0.0f;
	protected float IncreaseMoMoveSpeedPersent = 0.0f;
	
	protected LeaderSynastryData _LeaderSynastryData = new LeaderSynastryData();
	
	protected List<GameObject> RTA_SpecialSkillEffList = new List<GameObject>();
	
	GameObject DamageNumberObject = null;
	
	GameObject CharactorTalkBallon = null;

	GameObject NickNameObject = null;

	List<GameObject> AnimationResourceList = new List<GameObject>();

	Dictionary<string, Texture> TextureDic = new Dictionary<string, Texture>();


	float OriginalAttackSpeedPersent = 0.0f;
	float IncreaseAttackSpeedPersent = 0.0f;
	float DecreaseAttackSpeedPersent = 0.0f;
	float IncreaseAttackPowerPersent = 0.0f;
	float DecreaseAttackPowerPersent = 0.0f;
	float IncreaseDefensePowerPersent = 0.0f;
	float DecreaseDefensePowerPersent = 0.0f;
	
	float CriticalPersent = 0.0f;
	
	float CCResistPlus = 0.0f;
	
	float ResistAllPlus = 0.0f;

	float DodgeChanceData = 0.0f;
	
	bool IsFirstAttack = false;


	int SaveConfusionDirection = 0;

	protected bool IsCorrectionDamage = false;

#region --------------------------------各種データ----------------------------
	/// <summary>
	/// These four display counters are reset by LoadBillboardObject, with TextDepth starting at 30.
	/// </summary>
	float TextStartTime = 0.0f;
	float NumberStartTime = 0.0f;
	int TextDepth;
	int NumberTextDepth = 0;
#endregion

	//저주받은 보석 저항키우기
	int StoneCount = 0;
	/// <summary>
	/// StoneMaxCount and StoneDamege get their values (3 and 100) only in LoadBillboardObject, so
	/// they stay zero until it runs.
	/// </summary>
	int StoneMaxCount;
	float StoneDamege;

	//매혹 공증키우기
	float CurseAddDamage_Damage = 0.0f;

	//RTA 100초버서커스킬시 데미지 생명력흡수 제한을 풀어줌
	float SeeWeeknessDamagePower = 0.0f;
	float SeeWeeknessLifeStealPower = 0.0f;
	float SeeWeeknessChance = 0.0f;

	//RTA 50초 버서커스킬시 데미지 생명력흡수 제한을 풀어줌
	float VampireAreaDamagePower = 0.0f;
	float VampireAreaLifeStealPower = 0.0f;

	//총생명력흡수
	float LifeStealPower = 0.0f;

	// 욘의 전격의 방패
	int ElectricArmorEffectMax;
	float ElectricArmorDistance;
	
	// 전격의 방패 공격 무조건 치명타
	float ElectricArmorCritTime;

	// 전격의방패 추가 데미지
	float ElectricArmorDamagePercent = 0;

	// 전격의 방패 머티리얼 컬러 변경 시작 시간
	float StartElectricArmorColorChangeTime = 0;
	// 전격의 방패 시간 컬러 변경
	bool IsElectricArmorColorChange = false;

	// 그림자 운영을 위한 변수들
	Material ShadowColorMat = null;
	// 정상적인 배율
	float NormalScaleSize;
	// 특정 상황에만 변경하는 배율
	float ScaleSize;
	
	// 예약 처리
	bool IsReservationReady = false;
	bool IsReservationActive = false;

	protected bool bAreaActive = false;

	// 시간 흐름에 따른 머티리얼 컬러를 체크해서 컬러를 변경하기 위해 필요한 파라메터
	float StartAreaEffectColorChangeTime = 0;
	bool IsAreaEffectColorChange = false;

	protected bool bDivineShield = false;
	protected float Shield_HP = 0.0f;
	[HideInInspector]
	public bool IsGameReady = false;

	int A11_TYPE_Step = 0;
	float A11_TYPE_IncPowRate = 0.0f;
	GameObject A11_TYPE_Eff = null;
	
	// EGG 스킬 발동에 부수하는 패시브 스킬
	bool bWillePassiveActive = false;

	protected int avoidancePriority = 0;

	protected bool bEyeCatchingActive = false;
	protected bool bEyeCatchingActiveEnd = false;
	protected bool bPassiveEffectStart = false;
	protected bool bGravityAreaActive = false;

	public List<GameObject> TargetPassiveEffectObjectList;

	Coroutine CoroutineType = null;
	PlayersData BeforeLeaderData = null;

	protected bool bHeroReceiveEffectPetCheerUp = false;
	bool IsAwakenPrimarySkillStart = false;

	// 각성 스킬 물리 타입
	protected SKILL_KIND eSkillKind;

	protected bool bAttackMode = false;

	[HideInInspector]
	public bool bActiveFatalBlow = false;
	
	protected COLLISION_AFTER_SPECIAL_SKILL CollisionAfterStartSkillType;
	
	// 기절관련
	[HideInInspector]
	public bool bStopPrimary1Timer = false;
	
	// 타파드 세트 스킬 발동
	[HideInInspector]
	public bool bSetDepravedArea = false;

	protected bool bRaidSkillAttack = false;
	protected bool bRaidSkillMode = false;

	// 로비 모드 - 강제로 고정 모드 처리를 위해서 추가함
	protected bool IsLobbyMode = false;

	protected bool IsTutorialTalk = false;
	protected bool IsTutorialKnock = false;

	protected int TroubleMonsterID = 0;
#region ----------------------------------각성 스킬 관련---------------------------
	bool bSynastryDamageReinforce = false;
	bool bSynastryDamageWeakening = false;
	float ReinforceDamagePercent = 0;
	float WeakeningDamagePercent = 0;
	
	protected float ReceiveDamage = 0.0f;
	/// <summary>
	/// Read-only view of ReceiveDamage for other components.
	/// </summary>
	public float _ReceiveDamage
	{
		get { return ReceiveDamage; }
	}

	/// <summary>
	/// Each entry pairs a source Idx with a value. The same Idx may appear many times, and the
	/// getters below add them up.
	/// </summary>
	protected List<PvpReceiveInfo> PvpReceiveDamages = new List<PvpReceiveInfo>();
	protected List<PvpReceiveInfo> PvpReceiveHeals = new List<PvpReceiveInfo>();
	
	/// <summary>
	/// FindAll gathers every entry whose Idx matches, and their ReceiveValue amounts are summed.
	/// For example, entries (2, 30), (5, 10) and (2, 15) give 45 for Idx 2, and an Idx with no
	/// entries gives 0.
	/// </summary>
	public float GetReceiveDamageFromIdx(int Idx)
	{
		List<PvpReceiveInfo> findInfos = PvpReceiveDamages.FindAll(row => row.Idx == Idx);
		float ResultDamage = 0;
		for(int i = 0; i < findInfos.Count; ++i)
			ResultDamage += findInfos[i].ReceiveValue;
		return ResultDamage;
	}
	/// <summary>
	/// Same summing as the damage lookup, applied to the heal log. The local is named ResultDamage,
	/// but it holds heal totals.
	/// </summary>
	public float GetReceiveHealFromIdx(int Idx)
	{
		List<PvpReceiveInfo> findInfos = PvpReceiveHeals.FindAll(row => row.Idx == Idx);
		float ResultDamage = 0;
		for(int i = 0; i < findInfos.Count; ++i)
			ResultDamage += findInfos[i].ReceiveValue;
		return ResultDamage;
	}
	/// <summary>
	/// Returns the sum of every heal value from all sources, not the number of entries. With no
	/// entries it returns 0.
	/// </summary>
	public float GetReceiveHealCount()
	{
		float ResultHeal = 0;
		for(int i = 0; i < PvpReceiveHeals.Count; ++i)
			ResultHeal += PvpReceiveHeals[i].ReceiveValue;
		return ResultHeal;
	}
#endregion


	// ======================== 여기서 부터는 RTA 스킬 전용 처리 
#region ----------------------------전투망각 스킬 관련 --------------
	protected bool IsShieldOfRevenge = false;
	protected float ShieldOfRevenge_DamageReductionPW = 0.0f;	
	protected float ShieldOfRevenge_AtkPW = 0.0f;
	
#endregion
	
#region --------------------------------신성장 스킬 관련 -----------------------
	protected bool IsHollyField = false;
	protected float HollyField_RecoveryPW = 0.0f;
	protected float HollyField_AtkPW = 0.0f;
	protected float HollyField_ElectricTimer = 0.0f;
	protected float HollyField_Electric_StandardTime = 1.0f;
	protected float HollyField_ElectricDistance = 11.0f;
	protected GameObject HollyField_ElectricResource;
#endregion

#region --------------------------애니메이션 체인지 관련 ------------------

	protected WHO_AM_I WhoAmI;
	
	public WHO_AM_I _WhoAmI
	{
		get{
			return WhoAmI;
		}
	}
	
	protected void LoadDamageNumberObject()
	{
		// The `as` cast leaves the field null if the loaded resource is not a GameObject.
		DamageNumberObject = ManagerCS.instance.LoadInGameResource("Prefab/Etc/NumberText") as GameObject;
	}
	
	protected void LoadTalkBallonObject()
	{
		CharactorTalkBallon = ManagerCS.instance.LoadInGameResource("Prefab/Etc/ActorTalkBallon") as GameObject;
	}
	
	protected void LoadNickNameObject()
	{
		NickNameObject = ManagerCS.instance.LoadInGameResource("Prefab/Etc/NickNameText") as GameObject;
	}
	/// <summary>
	/// Builds the overhead billboard and parents it to CurrentTransform, so CurrentTransform and
	/// pNavMesh must already be set. It also resets the text counters and the stone and
	/// electric-armor constants, so calling it again sets StoneCount back to 0.
	/// </summary>
	protected void LoadBillboardObject()
	{
		GameObject IconObject = ManagerCS.instance.LoadInGameResource("Prefab/Etc/UI_Billboard") as GameObject;

		InitObjectColor();

		UI_BillboardObject = (GameObject)Instantiate(IconObject);
		// The layer change is recursive for the main billboard. The nickname billboard below only
		// has its root object's layer set.
		ManagerCS.instance.ChangeLayersRecursively(UI_BillboardObject.transform,"SubCamera_Layer");
		
		// All three HP gauges start hidden.
		UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
		UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
		UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);

		UI_BillboardObject.transform.parent = CurrentTransform;
		// With an agent height of 2 the billboard sits 1.8 units above the pivot. In the MODUNGEON
		// game type it moves up to 2.6, and the nickname billboard takes the 2.0 spot.
		UI_BillboardObject.transform.localPosition = Vector3.up * (pNavMesh.height * 0.9f);
		UI_BillboardObject.transform.localRotation = Quaternion.identity;

		if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			UI_BillboardObject.transform.localPosition = Vector3.up * (pNavMesh.height * 1.3f);
			
			
			IconObject = ManagerCS.instance.LoadInGameResource("Prefab/Etc/UI_Billboard_NickName") as GameObject;

			UI_Billboard_NickName = (GameObject)Instantiate(IconObject);
			UI_Billboard_NickName.transform.parent = CurrentTransform;
			UI_Billboard_NickName.transform.localPosition = Vector3.up * (pNavMesh.height * 1f);
			UI_Billboard_NickName.transform.localRotation = Quaternion.identity;
			
			UI_Billboard_NickName.layer = LayerMask.NameToLayer("SubCamera_Layer");

			
		}

		TextStartTime = 0.0f;
		NumberStartTime = 0.0f;
		TextDepth = 30;
		NumberTextDepth = 0;
		StoneCount = 0;
		StoneMaxCount = 3;
		StoneDamege = 100.0f;
		ElectricArmorEffectMax = 5;
		ElectricArmorDistance = 11.0f;
		ElectricArmorCritTime = 1.0f;
	}
	
	/// <summary>
	/// Creates two empty slots. SetLeaderAnimationObject indexes them with (int)type - 1, so they
	/// serve the enum values 1 and 2, and it must not be called before this method.
	/// </summary>
	protected void InitLeaderAnimationObject()
	{
		AnimationResourceList.Clear();
				
		for(int i = 0 ; i < 2   ; ++i)
		{
			GameObject ResObj = null;
			AnimationResourceList.Add(ResObj);
		}
	}
	
	/// <summary>
	/// Type of the model currently shown. It is compared with the requested type so that a repeated
	/// switch does nothing.
	/// </summary>
	HeroAnimationResourceType _AnimtaionResourceType;
	
	/// <summary>
	/// Creates the model for the requested type on first use and keeps it for later switches.
	/// Returns false without changes when a model is already shown for that type. Otherwise it
	/// activates only the requested slot, attaches it at the creature's origin with the resource's
	/// scale, and returns true.
	/// </summary>
	protected bool SetLeaderAnimationObject(HeroAnimationResourceType _type)
	{	
		// The default scale is one, and the scale is read from the matching resource before any
		// instance exists.
		Vector3 ChiickenAniScale = Vector3.one;
		if(_type == HeroAnimationResourceType.Main)
			ChiickenAniScale = AnimationResource.transform.localScale;
		else if(_type == HeroAnimationResourceType.Chicken)
			ChiickenAniScale = ManagerCS.instance.PetAwakenHexChickenAnimationResource.transform.localScale;
		
		// Once created, an instance stays in its slot and is only hidden or shown afterwards.
		if(AnimationResourceList[(int)_type - 1] == null)
		{	
			GameObject NewObject = null;
			switch ( _type)
			{
				case HeroAnimationResourceType.Main:
					NewObject = Instantiate(AnimationResource) as GameObject;
					// The scale is also read before creation, so a later switch to an existing
					// instance keeps the resource's scale.
					ChiickenAniScale = AnimationResource.transform.localScale;
					break;
				case HeroAnimationResourceType.Chicken:
					NewObject = Instantiate(ManagerCS.instance.PetAwakenHexChickenAnimationResource) as GameObject;
					ChiickenAniScale = ManagerCS.instance.PetAwakenHexChickenAnimationResource.transform.localScale;
					break;
			}

			AnimationResourceList[(int)_type - 1] = NewObject;
		}
		
		// The check needs AnimationObject to be non-null, so the first call always goes through,
		// even if the default value of _AnimtaionResourceType equals _type. The new instance is
		// already created at this point, even when the method returns false.
		if(AnimationObject != null)
		{
			if(_AnimtaionResourceType == _type)
			{
				return false;
			}
		}
		
		_AnimtaionResourceType = _type;
		
		// Null slots are skipped, so a type that has never been used stays absent instead of being
		// toggled.
		for( int i = 0 ; i < AnimationResourceList.Count; ++ i)
		{
			if(AnimationResourceList[i] == null)
			{
				continue;
			}
			
			if(i + 1 == (int)_AnimtaionResourceType)
			{
				AnimationResourceList[i].SetActive(true);
			}
			else
			{
				AnimationResourceList[i].SetActive(false);
			}
		}
		
		AnimationObject = AnimationResourceList[(int)_AnimtaionResourceType - 1];
		// Instantiate adds "(Clone)" to the name. Removing it lets the costume child, which copies
		// this name, match the resource name.
		AnimationObject.name = AnimationResourceList[(int)_AnimtaionResourceType - 1].name.Replace("(Clone)", string.Empty);
		AnimationObject.transform.parent = CurrentTransform;
		AnimationObject.transform.localPosition = Vector3.zero;
		AnimationObject.transform.localRotation = Quaternion.identity;
		AnimationObject.transform.localScale = ChiickenAniScale;
		// AlwaysAnimate keeps the animation playing even when no camera sees the renderer.
		AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		
		switch ( _AnimtaionResourceType)
		{
			case HeroAnimationResourceType.Main:
				// The coroutine does all its work before its first yield, so the costume and
				// cubemaps are applied during this StartCoroutine call.
				StartCoroutine(CorutineCostumeObject());
				
				break;
				
			case HeroAnimationResourceType.Chicken:
				{
					// The chicken model gets no costume, only cubemaps on its renderers and a
					// color reset.
					Transform[] childs = AnimationObject.transform.GetComponentsInChildren<Transform>();
					
					for( int i = 0 ; i < childs.Length ; ++ i)
					{
						if(childs[i].renderer != null)
						{
							ManagerCS.instance.ChangeCubemap(childs[i].gameObject);
						}
					}
					
					InitObjectColor();
				}
				
				break;
				
		}
		return true;
	}
	
	/// <summary>
	/// Reuses a ClothChangeCS found under the model, or creates a child GameObject that carries
	/// one, names it after the model and applies CostumeResource. When CostumeResource is missing,
	/// it logs an error and still applies cubemaps and InitObjectColor.
	/// </summary>
	IEnumerator CorutineCostumeObject()
	{

		if (CostumeResource != null)
		{
			ClothChangeCS _ClothChange = AnimationObject.GetComponentInChildren<ClothChangeCS>();
			
			if (_ClothChange ==  null)
			{
				GameObject ClothChangeObj = new GameObject();
				ClothChangeObj.transform.parent = AnimationObject.transform;
				ClothChangeObj.name = AnimationObject.name;
				_ClothChange = ClothChangeObj.AddComponent<ClothChangeCS>();
			}
			else
			{
				_ClothChange.transform.name = AnimationObject.name;
			}

			_ClothChange.SetHeroCostume(AnimationObject, CostumeResource);
		}
		else
		{
			Debug.LogError(CurrentTransform.name + " : 코스튬 데이터 없음!");
		}

		Transform[] transforms = AnimationObject.transform.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < transforms.Length; ++i)
		{
			if (transforms[i].renderer != null)
			{
				ManagerCS.instance.ChangeCubemap(transforms[i].gameObject);
			}
		}
		
		InitObjectColor();

		yield return null;
	}
	
	// Creature Navmesh 설정
	protected void initNavMesh(float _Radius, float _Height)
	{
		// The agent is looked up on CurrentTransform but added to this component's GameObject when
		// missing.
		pNavMesh = CurrentTransform.GetComponent<NavMeshAgent>();
		if (pNavMesh == null)
			pNavMesh = gameObject.AddComponent<NavMeshAgent>();

		pNavMesh.enabled = true;
		pNavMesh.radius = _Radius;
		pNavMesh.height = _Height;
		// Speed comes from MoveSpeed, so MoveSpeed has to be set before this call.
		pNavMesh.speed = MoveSpeed;
		// An acceleration of 100 and an angular speed of 360 make the agent reach full speed and
		// turn almost at once.
		pNavMesh.acceleration = 100.0f;
		pNavMesh.angularSpeed = 360.0f;
		
		pNavMesh.stoppingDistance = 0;
		// The priority of 40 is copied to avoidancePriority below, so code that changes the
		// agent's priority can restore this value.
		pNavMesh.avoidancePriority = 40;
		pNavMesh.ResetPath();
		// Clearing the path and aiming at the current position keeps a newly set up agent standing
		// still.
		pNavMesh.SetDestination(CurrentTransform.position);
		
		avoidancePriority = pNavMesh.avoidancePriority;
	}

#endregion




#region ----------------------------PVP 모드 관련 --------------

	// PVP 모드 3각 상성 결정 인덱스 : 이거는 각각 클리어닝 진행
	[HideInInspector]
	public int cu_id;
	public long accidx;

	/// <summary>
	/// When any of the three passives applies, ManagerCS.InitSkillThird fills skillThirdList from
	/// playerInfo using the offset _HeroID - ObjectHeroID. Each entry is then cleared and bound to
	/// playerInfo instead of pLeaderData.
	/// </summary>
	protected void PVPInit(PlayersData playerInfo, int _HeroID)                            // 3각 상성 관련 초기화 ( 외각에서 호출해주는거 )
	{
		int select_aw;
		int select2_aw;
		int select3_aw;
		
		// The || stops at the first passive that matches, so the later out values may stay
		// unassigned. They are never read.
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out select_aw) ||
			IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out select2_aw) ||
			IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out select3_aw))
		{
			ManagerCS.instance.InitSkillThird(playerInfo, _HeroID - ObjectHeroID, skillThirdList);
			for(int i = 0 ; i <  skillThirdList.Count ; ++i)
			{
				skillThirdList[i].Clear();
				skillThirdList[i].InitTargetData(playerInfo, this.gameObject);
			}
		}
	}
	
	protected int SuperAwakenBattlePoint = 0;


#endregion

	/// <summary>
	/// Sets up third skills first, then the gravity area.
	/// </summary>
	protected void Init()
	{
		InitSkillThird();
		InitGravityArea();
	}

	/// <summary>
	/// Picks from ManagerCS.liSkillThird the entries whose hero id equals ObjectHeroID - 1000 (for
	/// example, ObjectHeroID 1012 matches 12). It then clears each one and binds it to pLeaderData.
	/// Entries are appended without clearing skillThirdList first.
	/// </summary>
	private void InitSkillThird()
	{
		int select;
		int select2;
		int select3;
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out select) ||
		   IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out select2) ||
		   IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out select3))
		{
			for(int i = 0; i < ManagerCS.instance.liSkillThird.Count; ++i )
			{
				if(ManagerCS.instance.liSkillThird[i].GetHeroID() == ObjectHeroID - 1000)
				{
					skillThirdList.Add(ManagerCS.instance.liSkillThird[i]);
				}
			}
			for(int i = 0 ; i <  skillThirdList.Count ; ++i)
			{
				skillThirdList[i].Clear();
				skillThirdList[i].InitTargetData(pLeaderData, this.gameObject);
			}
		}
			
		// 키리엔 팀이 살아있으면 중단했던 타이머를 다시 시작한다.
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out select3))
		{
			for(int i = 0 ; i <  skillThirdList.Count ; ++i)
			{
				if(skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A13_TYPE)
				{
					// A stopped A13 timer is not restarted when the recall type is FRIEND_TYPE.
					if(skillThirdList[i].GetParent13().bIsStop && ManagerCS.instance.RecallType != HERO_RECALL_TYPE.FRIEND_TYPE)
					{
						skillThirdList[i].GetParent13().ReStart();
					}
				}
			}
		}
	}

	protected SYNASTRY_HERO SynastryHeroType;
	protected SYNASTRY_KIND SynastryKind;

	public float NaturalRecoveryBP = 0;

	/// <summary>
	/// Works in integers and truncates at each step. For example, atkPW 1000 without randomness
	/// stays 1000. Subtracting defPW 200 scaled by (1 + (10 + 20 − 5) × 0.01) = 250 leaves 750. A
	/// 150 critical roll gives 1125. Melee resist 100 − (20 + 500 × 0.01) = 75 gives 843. With
	/// AttackNum 2 and RevisionAtk2 80 the result is 674.
	/// </summary>
	protected int GetNormalDamage(bool _IsDefenceIgnore, bool _IsCritical, CombatData _AttackCombatData, bool ImPet, int _AddAtkPW = 0, Transform _AttackerTransform = null)
	{
		int returnPoint = 0;
		if(SceneStarter.bInGameNotRandomDamage == false)
		{
			// Random variation of ±5%, so 1000 attack becomes a value from 950 to 1050 before
			// defense.
			returnPoint = (int)((_AttackCombatData.atkPW + _AddAtkPW) * Random.Range(0.95f, 1.05f));
		}
		else
		{
			returnPoint = _AttackCombatData.atkPW + _AddAtkPW;
		}



		if(_IsDefenceIgnore == false)
		{
			// The base defense is scaled by the adapter percentage plus the increase and decrease
			// modifiers. Decreases are added, so they must be stored as negative values to lower
			// defense.
			returnPoint -= (int)(pLeaderData.Datas.defPW * (1.0f 
				+ ((pLeaderData.ObjectAdapterData.defPW + IncreaseDefensePowerPersent + DecreaseDefensePowerPersent) * 0.01f)));
			// Damage is clamped at 0 so that high defense cannot turn a hit into healing.
			if(returnPoint < 0)
				returnPoint = 0;
		}
		else
		{
			// When defense is ignored, nothing is subtracted and only visual feedback follows. In
			// stone mode, even the feedback is skipped.
			if(IsStoneMode == false)
			{
				bool isEndGame = false;
				if(_AttackerTransform != null)
				{
					MonsterAction _nMonsterAction = _AttackerTransform.GetComponent<MonsterAction>();
					// Devil-type attackers count as end-game in TOWERRUSH, or when their name
					// contains one of the four boss names. They show a damage effect instead of
					// the Ignore DEF text.
					if(_nMonsterAction != null && _nMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
					{
						if(ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
						{
							isEndGame = true;
						}
						else if(_AttackerTransform.name.Contains("7412_Tyrant_boss") == true ||
						        _AttackerTransform.name.Contains("7413_Despair_boss") == true ||
						        _AttackerTransform.name.Contains("7414_Chaos_boss") == true ||
						        _AttackerTransform.name.Contains("7415_Demolish_boss") == true)
						{
							isEndGame = true;
						}
					}
				}
				if(isEndGame == false)
				{
					// Pets get no Ignore DEF text.
					if(ImPet == false)
						CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text", BUFF_TYPE.NONE_TYPE);
				}
				else
				{
					GameObject DefenceObject = ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_damage_c_hero") as GameObject;
					Vector3 StartPos = CurrentTransform.position;
					// The prefab's own position acts as an offset from the creature, and its
					// rotation is applied on top of the creature's.
					StartPos = (StartPos + DefenceObject.transform.position);
					GameObject NewObject = Instantiate(DefenceObject, StartPos, CurrentTransform.rotation) as GameObject;

					NewObject.transform.Rotate(DefenceObject.transform.rotation.eulerAngles, Space.Self);
				}
			}
		}
		
		if(_IsCritical == true)
		{
			// minCriD and maxCriD are percentages, so a roll of 150 multiplies damage by 1.5.
			returnPoint = (int)(returnPoint * Random.Range(_AttackCombatData.minCriD, _AttackCombatData.maxCriD) * 0.01f);
		}
		
		if(_AttackCombatData.atkType == HeroAttackType.melee)
		{
			// Only a4 is scaled by 0.01 here. The clamp at 0 makes resistance above 100 give zero
			// damage instead of a negative value.
			float Resistpercent = 100.0f - (pLeaderData.Datas.resMelee + pLeaderData.Datas.a4 * 0.01f);
			if(Resistpercent < 0.0f)
				Resistpercent = 0.0f;
			returnPoint = (int)(returnPoint * Resistpercent * 0.01f);
		}
		else
		{
			float Resistpercent = 100.0f - (pLeaderData.Datas.resRanged + pLeaderData.Datas.a4 * 0.01f);
			if(Resistpercent < 0.0f)
				Resistpercent = 0.0f;
			returnPoint = (int)(returnPoint * Resistpercent * 0.01f);
		}
		
		// AttackNum values other than 1 to 3 leave the damage unchanged. Each revision value is a
		// percentage of the damage.
		switch(_AttackCombatData.AttackNum)
		{
		case 1: returnPoint = (int)(returnPoint * (_AttackCombatData.RevisionAtk1 * 0.01f)); break;
		case 2: returnPoint = (int)(returnPoint * (_AttackCombatData.RevisionAtk2 * 0.01f)); break;
		case 3: returnPoint = (int)(returnPoint * (_AttackCombatData.RevisionAtk3 * 0.01f)); break;
		}
		return returnPoint;
	}
}
