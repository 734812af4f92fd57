/*
 * Drives one monster each frame as a Unity component that holds its tuning values, animation data,
 * status-effect flags and buff lists. Awake resets the status flags and allocates the per-run
 * lists. Update does nothing until IsActionStart is set. It then runs a one-second spawn phase and
 * an optional boss intro. After that, frames either go to the MO dungeon system or pass a tutorial
 * gate, a death path, a ready/pause hold and enemy selection before reaching a per-ActionState
 * dispatch. The tutorial helpers play a special boss animation and, on a one-second coroutine
 * delay, hide the model behind two effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.SpecialDungeon;
using ServerCommon.TowerRush;
using ServerCommon.Tutorials;
using Soccer;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class MonsterAction : MonoBehaviour
{
	public float MoveSpeed;
	public float AttackTargetDistance;
	public float SkillTargetDistance;
	public float BattleWaitTime;
	public AnimationData BATTLE_IDLE_DATA;
	public AnimationData IDLE_DATA;
	public AnimationData SPAWN_DATA;
	public AnimationData WALK_DATA;
	public AnimationData[] ATTACK_DATA;
	public AnimationData[] SKILL_DATA;
	public AnimationData DOWN_S_DATA;
	public AnimationData DOWN_L_DATA;
	/// <summary>
	/// Constructor default is 0.5; it is private, so it cannot be set from the Inspector.
	/// </summary>
	private float MaxDownTime;
	public AnimationData DOWN_E_DATA;
	public AnimationData HIT_DATA;
	public AnimationData DIE_DATA;
	public AnimationData STUN_DATA;
	public AnimationData[] BOSS_ATTACK_DATA;
	public AnimationData[] BOSS_SKILL_DATA;
	public bool IsTestMode;
	public bool IsKnockBack;
	/// <summary>
	/// Update reads this as an int each frame, and any value at or below zero sends the monster
	/// down the death path. The constructor starts it at 0.
	/// </summary>
	public Inzaghi MonsterHP;
	public GameObject EnemyObject;
	public AnimationData CurrentAnimationData;
	public ActionState CurrentActionState;
	public CombatUnitAbilities_InGame Datas;
	public List<BossSkillDesc> SkillDataList;
	public MONSTER_TYPE MonsterType;
	public CREATURE_TYPE CreatureType;
	[HideInInspector]
	public bool IsActionStart;
	[HideInInspector]
	public bool IsSpawnType;
	[HideInInspector]
	public bool IsGameReady;
	[HideInInspector]
	public bool IsTutorialPause;
	[HideInInspector]
	public AI_Monster AI_Module;
	[HideInInspector]
	public CombatData PlayCombatData;
	[HideInInspector]
	public GameObject AnimationObject;
	[HideInInspector]
	public Transform CurrentTransform;
	/// <summary>
	/// Awake fills this with exactly two null slots, so indices 0 and 1 can be assigned directly
	/// rather than added.
	/// </summary>
	private List<GameObject> AnimationResourceList;
	private HeroAnimationResourceType _AnimtaionResourceType;
	[HideInInspector]
	public UIProgressBar HP_Gauge;
	[HideInInspector]
	public GameObject MonsterIcon;
	[HideInInspector]
	public CharacterController charController;
	private BattleManager pBattleManager;
	private GameObject UI_BillboardObject;
	private NavMeshAgent pNavMesh;
	private Color ObjectColor;
	private Dictionary<string, Texture> MonsterTextureDic;
	private DieMonsterInfo DieMonster_Data;
	private List<BossHPTacticDesc> bossHPTacticList;
	private List<BuffObjectData> TroubleDataList;
	private List<BuffObjectData> BuffDataList;
	private List<HealObjectData> HealDataList;
	private Vector3 KnockBack_StartPosition;
	private Vector3 KnockBack_EndPosition;
	private EaseType KnockBack_EaseCurve;
	private bool IsMotionMoveLock;
	private bool IsStunMode;
	private bool IsPetAwakenStunMode;
	private float PetAwakenStunAddDamage_Damage;
	private bool IsHorrorMode;
	private bool IsFreezeMode;
	private bool IsPetAwakenFreezeMode;
	private float PetAwakenFreezeAddDamage_Damage;
	private bool IsStoneMode;
	private bool IsPetAwakenGoldenStatueMode;
	private bool IsConfusionMode;
	private bool IsPetAwakenConfusionMode;
	private float PetAwakenConfusionAddDamage_Damage;
	private bool IsSilenceMode;
	private bool IsBlindMode;
	private bool IsInvensible;
	private bool IsHide;
	private bool IsMagicShieldMode;
	private bool IsLifeSteal;
	private bool IsShadowMode;
	private bool IsColorChange;
	private bool IsCurseAddDamageMode;
	private bool IsPetAwakenDestroySoul;
	private bool IsHitDelay;
	private bool IsAnimationPause;
	private bool IsMonsterDeath;
	private bool IsBossIntro;
	private bool IsFirstAttack;
	private bool IsSpawnObject;
	private bool IsReservationReady;
	private bool IsReservationActive;
	private bool IsSeeWeekness;
	private bool IsVampireArea;
	private bool IsPetAwakenWeaponChangeling;
	private int MonsterID;
	private int curAttackNumber;
	private int DropGold;
	private int BossHpRateCount;
	private int ConfusionMoveState;
	private int DefenseAiType;
	private float KnockBack_PlayStartTime;
	private float KnockBack_MoveStartTime;
	private float KnockBack_MoveEndTime;
	private float TicStartTime;
	private float HitDelayTime;
	private float HitDelayStartTime;
	private float HpGaugeStartTime;
	private float StartColorChangeTime;
	/// <summary>
	/// Update adds Time.deltaTime to this while IsSpawnType is set. CalcSpawnTime can push it below
	/// zero, which delays the spawn effect.
	/// </summary>
	private float SpawnStartTime;
	private float MonsterScale;
	private float DefenseTermTime;
	public float OriginalAttackSpeedPersent;
	public float IncreaseAttackSpeedPersent;
	public float DecreaseAttackSpeedPersent;
	public float OriginalMoveSpeedPersent;
	public float IncreaseMoveSpeedPersent;
	public float DecreaseMoveSpeedPersent;
	private float IncreaseAttackPowerPersent;
	private float DecreaseAttackPowerPersent;
	private float IncreaseDefensePersent;
	private float DecreaseDefensePersent;
	private float CriticalPersent;
	private float DodgeChanceData;
	private float SeeWeeknessDamagePower;
	private float SeeWeeknessLifeStealPower;
	private float SeeWeeknessChance;
	private float VampireAreaDamagePower;
	private float VampireAreaLifeStealPower;
	private List<Hit_ID_SaveCalss> HitLeaderIDList;
	/// <summary>
	/// While freeze or stone mode is active, Update resets the nav path every frame and sends the
	/// agent back to this point.
	/// </summary>
	private Vector3 FreezePosition;
	private int SaveConfusionDirection;
	private bool IsCorrectionDamage;
	private float TextStartTime;
	private float NumberStartTime;
	private int TextDepth;
	private int NumberTextDepth;
	private GameObject AnimationResource;
	private GameObject CostumeResource;
	private int StoneCount;
	private int StoneMaxCount;
	private float StoneDamege;
	private float CurseAddDamage_Damage;
	private float LifeStealPower;
	private Material ShadowColorMat;
	private Color ShadowColor;
	private RaceType MonsterRace;
	private bool IsElectricArmorMode;
	private float ElectricArmorDistance;
	private float ElectricArmorCritTime;
	private float ElectricArmorDamagePercent;
	private float ElectricArmorTimer;
	private float ElectricArmorColorTimer;
	private float NormalScaleSize;
	private float ScaleSize;
	private int avoidancePriority;
	private bool IsContinent;
	private bool IsBossAngry;
	private bool IsBossKnock;
	private GameObject TutorialEndHideEffect;
	private GameObject TutorialEndGenocideEffect;
	private List<RewardValueDesc> TwistDropInfo;
	private int TwistMonsterDropIdx;
	private TwistDungeonSlayMonsterInfo TwistDropMonsterInfo;
	private bool bTwistGoblinAI;
	private List<GameObject> DamageCountObjectList;
	private GameObject NormalDamageObject;
	private GameObject CriticalDamageObject;
	private GameObject NormalDamagePetAwakenWeaponChangelingObject;
	private GameObject CriticalDamagePetAwakenWeaponChangelingObject;
	private float MonsterHeight;
	private bool IsMonsterTrasformation;
	private DungeonBossTransInfo BossTransInfo;
	private GameObject MonsterTrasformationObject;
	private bool bEyeCatchingActive;
	private float AwakenDecreaseAttackPowerPersent;
	private float AwakenDecreaseAttackSpeedPersent;
	private float AwakenDecreaseDefensePowerPersent;
	private float AwakenDecreaseMoveSpeedPersent;
	public List<GameObject> TargetPassiveEffectObjectList;
	private Coroutine CoroutineType;
	private PlayersData BeforeLeaderData;
	private TowerBossBuffManager TowerBuffManager;
	private GuildTowerBossSpecialBuffManager GuildTowerSpecialBuffManager;
	private MonsterSynastryData MonSynastryData;
	private SpecialDungeonBuffManager _SpecialDungeonBuffManager;
	private SYNASTRY_HERO SynastryHeroType;
	private SYNASTRY_KIND SynastryKind;
	public bool changingExMode;
	private Vector3 startPos;
	private bool IsExBossMonster;
	private GameObject fadeEffect;
	public BossRaidSkill[] BOSS_RAID_SKILL_LIST;
	private int boss_Idx;
	private int cu_id;
	private UnitCategory unitType;
	private float char_height;
	private float char_radius;
	private int CurrentBossSkill;
	private float BossSkillStartTime;
	private float BossSkillEndTime;
	private float BossSkillDelayTime;
	private Vector3 BossMovingStartPosition;
	private Vector3 BossMovingEndPostion;
	private AnimationData BossCastingLoopAnimation;
	private bool bBossRaidInvisible;
	private List<GetBuffData> GetBuffList;
	private GameObject MoBossShadowObj;
	[SerializeField]
	public BossMoveStyle BossMoveStyle;
	private bool bMoBossDashHeadUp;
	private float fBossMoveSpeed;
	private bool bBossSkillCastingNow;
	private bool BossSkillActivatingStart;
	private float BossSkillActivatingEndTime;
	private float BossSkillActivatingStartTime;
	private List<MoSpecialEffect> MoSpecialEffectObjectList;
	/// <summary>
	/// Sets tuning defaults: move speed 1, attack and skill distances 2, battle wait 1, max down
	/// time 0.5. It also sets HP to 0 and no creature type, and allocates collections and the
	/// tower, guild tower, synastry and special dungeon buff helpers, so these exist before Awake
	/// runs.
	/// </summary>
	public MonsterAction()
	{
		BossMovingStartPosition = Vector3.one;
		BossMovingEndPostion = Vector3.one;
		GetBuffList = new List<GetBuffData>();
		MoSpecialEffectObjectList = new List<MoSpecialEffect>();
		MoveSpeed = 1f;
		AttackTargetDistance = 2f;
		SkillTargetDistance = 2f;
		BattleWaitTime = 1f;
		MaxDownTime = 0.5f;
		MonsterHP = (Inzaghi)0;
		CreatureType = CREATURE_TYPE.NONE;
		AnimationResourceList = new List<GameObject>();
		MonsterTextureDic = new Dictionary<string, Texture>();
		HitLeaderIDList = new List<Hit_ID_SaveCalss>();
		ShadowColor = new Color(0f, 0f, 0f, 1f);
		DamageCountObjectList = new List<GameObject>();
		TowerBuffManager = new TowerBossBuffManager();
		GuildTowerSpecialBuffManager = new GuildTowerBossSpecialBuffManager();
		MonSynastryData = new MonsterSynastryData();
		_SpecialDungeonBuffManager = new SpecialDungeonBuffManager();
	}

	/// <summary>
	/// Caches the transform and CharacterController and clears every status flag listed here to
	/// false. It allocates fresh buff, trouble and heal lists, a new CombatData and boss skill
	/// lists, and replaces the hit-leader list created by the constructor.
	/// </summary>
	private void Awake()
	{
		CurrentTransform = base.transform;
		charController = CurrentTransform.GetComponent<CharacterController>();
		IsActionStart = false;
		TicStartTime = Time.time;
		TroubleDataList = new List<BuffObjectData>();
		BuffDataList = new List<BuffObjectData>();
		HealDataList = new List<HealObjectData>();
		PlayCombatData = new CombatData();
		IsGameReady = false;
		IsTutorialPause = false;
		IsBossIntro = false;
		IsStunMode = false;
		IsPetAwakenStunMode = false;
		IsHorrorMode = false;
		IsFreezeMode = false;
		IsPetAwakenFreezeMode = false;
		IsStoneMode = false;
		IsPetAwakenGoldenStatueMode = false;
		IsCurseAddDamageMode = false;
		IsPetAwakenDestroySoul = false;
		IsConfusionMode = false;
		IsPetAwakenConfusionMode = false;
		IsSilenceMode = false;
		IsLifeSteal = false;
		IsElectricArmorMode = false;
		IsAnimationPause = false;
		IsTestMode = false;
		IsMonsterDeath = false;
		IsPetAwakenWeaponChangeling = false;
		SkillDataList = new List<BossSkillDesc>();
		bossHPTacticList = new List<BossHPTacticDesc>();
		DefenseTermTime = 0f;
		HitLeaderIDList = new List<Hit_ID_SaveCalss>();
		TextStartTime = 0f;
		NumberStartTime = 0f;
		TextDepth = 30;
		NumberTextDepth = 5;
		StoneCount = 0;
		// A stone counter limit of 3 and a stone damage of 100 are the starting values for stone
		// mode.
		StoneMaxCount = 3;
		StoneDamege = 100f;
		LifeStealPower = 0f;
		ElectricArmorCritTime = 1f;
		// Electric armor starts with distance 11, a crit time of 1 and all timers and the damage
		// percent at zero.
		ElectricArmorDistance = 11f;
		ElectricArmorTimer = 0f;
		ElectricArmorDamagePercent = 0f;
		ElectricArmorColorTimer = 0f;
		IsContinent = false;
		TutorialEndHideEffect = null;
		TutorialEndGenocideEffect = null;
		IsMonsterTrasformation = false;
		AnimationResourceList.Clear();
		// Two null placeholders, matching the two slots described on the field.
		for (int i = 0; i < 2; i++)
		{
			GameObject item = null;
			AnimationResourceList.Add(item);
		}
	}

	/// <summary>
	/// Each early return below ends the frame's logic, so their order sets priority: start gate,
	/// spawn phase, boss intro, MO dungeon, tutorial gate, death, ready/pause, then combat.
	/// </summary>
	private void Update()
	{
		// A monster does nothing until IsActionStart is set, or while IsEndChangeExRaidBoss
		// reports true.
		if (!IsActionStart || IsEndChangeExRaidBoss())
		{
			return;
		}
		if (pBattleManager == null)
		{
			// The BattleManager is looked up by object name only once and then reused.
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		}
		UpdateTwistTimeOut();
		// Spawn phase timeline, for example at 60 fps. From 0 s to just under 0.5 s,
		// CreateSpawnEffect is called on every frame (about 30 calls). From 0.5 s, the model is
		// built once, guarded by AnimationObject being null. After 1 s, IsSpawnType clears and
		// normal updates begin on the next frame. A negative timer matches neither branch, so the
		// monster simply waits.
		if (IsSpawnType)
		{
			SpawnStartTime += Time.deltaTime;
			if (SpawnStartTime > 1f)
			{
				IsSpawnType = false;
				return;
			}
			if (SpawnStartTime >= 0.5f)
			{
				// The null check makes this setup run once, even though the 0.5–1 s window spans
				// many frames.
				if (AnimationObject == null)
				{
					InitMonsterAnimationObject();
					InitMonsterShader();
					// Navigation and the shadow stay off until the model exists, so the monster
					// neither moves nor casts a shadow during the spawn effect.
					pNavMesh.enabled = true;
					Transform transform = ManagerCS.instance.FindTransform(CurrentTransform, "Shadow");
					if (transform != null)
					{
						transform.renderer.enabled = true;
					}
					// Defense mode only: monsters with DefenseAiType 1 get an extra shadow effect.
					// It is parented to the monster, raised 0.008 above its origin, and keeps the
					// prefab's rotation as its local rotation.
					if (ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE && DefenseAiType == 1)
					{
						Object original = ManagerCS.instance.LoadInGameResource("Re_Effect/shadow/e_defence_shadow");
						GameObject gameObject = Object.Instantiate(original) as GameObject;
						Quaternion rotation = gameObject.transform.rotation;
						gameObject.transform.parent = CurrentTransform;
						gameObject.transform.localPosition = new Vector3(0f, 0.008f, 0f);
						gameObject.transform.localRotation = rotation;
					}
					if (ManagerCS.instance.LeaderObject != null)
					{
						// The new model turns to face the leader, if one exists.
						SetMonsterDirection(ManagerCS.instance.LeaderObject.transform.position, 0f);
					}
				}
			}
			else if (SpawnStartTime >= 0f)
			{
				CreateSpawnEffect();
			}
			return;
		}
		// The current animation's elapsed time is advanced here, before the intro and state logic
		// run this frame.
		if (CurrentAnimationData != null)
		{
			CurrentAnimationData.AnimationStartTime += Time.deltaTime;
		}
		// Boss intro: if CheckAdventureBeAboveSeal returns true, the intro is skipped. Otherwise
		// SPAWN is forced, matched by the animation data's object name. When it stops playing, the
		// boss switches to battle idle and the intro ends. Every intro frame returns early.
		if (IsBossIntro)
		{
			if (CheckAdventureBeAboveSeal())
			{
				IsBossIntro = false;
				return;
			}
			if (!((Object)CurrentAnimationData).name.Equals("SPAWN"))
			{
				SetAnimation(SPAWN_DATA, ActionState.SPAWN);
				return;
			}
			if (!IsPlayAnimation(CurrentAnimationData))
			{
				SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
				IsBossIntro = false;
				// In a twist dungeon whose boss map tower type is 4 or lower, the round UI
				// coroutine starts 0.2 s after the intro ends.
				if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.towertype <= 4)
				{
					StartCoroutine(pBattleManager.StartTwistRoundUI(0.2f));
				}
			}
			return;
		}
		// The HP gauge and color change update on every post-spawn frame, in MO dungeons as well.
		UpdateHP_Gauge();
		UpdateColorChange();
		// MO dungeon frames take the separate MO path only. The tutorial gate, death handling and
		// state dispatch below do not run there.
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			UpdateMOSystem();
		}
		else
		{
			// A false result pauses the rest of the frame while the tutorial boss animation is
			// still playing.
			if (!UpdateTutorial())
			{
				return;
			}
			// Death: navigation is reset, SetDeath and passive-effect removal run every frame
			// while HP is at or below zero, and only down and die states keep updating so their
			// animations can finish.
			if ((int)MonsterHP <= 0)
			{
				resetNavMesh();
				SetDeath();
				RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.NONE_TYPE);
				switch (CurrentActionState)
				{
				case ActionState.DOWN_S:
					UpdateDownS_State();
					break;
				case ActionState.DOWN_L:
					UpdateDownL_State();
					break;
				case ActionState.DOWN_E:
					UpdateDownE_State();
					break;
				case ActionState.DIE:
					UpdateDieState();
					break;
				}
			}
			else
			{
				// While the game is not ready or the tutorial is paused, the monster returns to
				// battle idle once its current animation ends and never navigates.
				if (IsGameReady || IsTutorialPause)
				{
					if (!IsPlayAnimation(CurrentAnimationData))
					{
						SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
					}
					resetNavMesh();
					return;
				}
				// In defense mode the target is chosen only when none is set: the leader for
				// DefenseAiType 0, otherwise the object tagged CRYSTAL. Every other mode re-reads
				// the leader each frame.
				if (ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
				{
					if (EnemyObject == null)
					{
						if (DefenseAiType == 0)
						{
							EnemyObject = ManagerCS.instance.LeaderObject;
						}
						else
						{
							EnemyObject = GameObject.FindGameObjectWithTag("CRYSTAL");
						}
					}
				}
				else
				{
					EnemyObject = ManagerCS.instance.LeaderObject;
				}
				// Combat is skipped when there is no target, or when UpdateMonsterTransformation
				// returns true for this frame.
				if (!(EnemyObject == null) && !UpdateMonsterTransformation())
				{
					if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
					{
						UpdateGuildTowerBossStat();
					}
					else
					{
						UpdateBossStat();
					}
					updateMotionEffect(CurrentAnimationData);
					// Motion-driven movement is suppressed during knockback so it does not fight
					// the knockback move that UpdateKnockBack applies.
					if (!IsKnockBack)
					{
						updateMotionMove(CurrentAnimationData);
					}
					UpdateMotionSendMethod(CurrentAnimationData);
					UpdateKnockBack();
					UpdateBuffData();
					UpdateTroubleData();
					UpdateHealData();
					UpdateElectricArmorMode();
					// Control-loss priority: knockback, stun or horror only progress hit, down and
					// stun states. Freeze or stone pins the agent to FreezePosition. Confusion
					// uses its own movement. Only an unaffected monster reaches the normal
					// dispatch.
					if (IsKnockBack || IsStunMode || IsHorrorMode)
					{
						switch (CurrentActionState)
						{
						case ActionState.HIT:
							UpdateHitState();
							break;
						case ActionState.DOWN_S:
							UpdateDownS_State();
							break;
						case ActionState.DOWN_L:
							UpdateDownL_State();
							break;
						case ActionState.DOWN_E:
							UpdateDownE_State();
							break;
						case ActionState.STUN:
							UpdateStunState();
							break;
						}
					}
					else if (IsFreezeMode || IsStoneMode)
					{
						pNavMesh.ResetPath();
						pNavMesh.SetDestination(FreezePosition);
					}
					else if (IsConfusionMode)
					{
						UpdateConfusionMode();
					}
					else
					{
						LeaderAction component = EnemyObject.GetComponent<LeaderAction>();
						// When the leader is in shadow mode, the monster stops navigating. Unless
						// it is in hit, down or stun, it is set straight to idle by assigning the
						// fields rather than calling SetAnimation.
						if ((bool)component && component.GetShadowMode())
						{
							resetNavMesh();
							if (CurrentActionState != ActionState.HIT && CurrentActionState != ActionState.DOWN_S && CurrentActionState != ActionState.DOWN_L && CurrentActionState != ActionState.DOWN_E && CurrentActionState != ActionState.STUN)
							{
								CurrentAnimationData = IDLE_DATA;
								CurrentActionState = ActionState.IDLE;
							}
						}
						// States not listed here, such as STUN, DIE or SPAWN, get no per-frame
						// update on this path.
						switch (CurrentActionState)
						{
						case ActionState.IDLE:
							UpdateIdleState();
							break;
						case ActionState.BATTLE_IDLE:
							UpdateBattleIdleState();
							break;
						case ActionState.WALK:
							UpdateWalkState();
							break;
						case ActionState.DOWN_S:
							UpdateDownS_State();
							break;
						case ActionState.DOWN_L:
							UpdateDownL_State();
							break;
						case ActionState.DOWN_E:
							UpdateDownE_State();
							break;
						case ActionState.HIT:
							UpdateHitState();
							break;
						case ActionState.ATTACK_1:
						case ActionState.ATTACK_2:
						case ActionState.ATTACK_3:
						case ActionState.ATTACK_4:
							UpdateAttackState();
							break;
						case ActionState.SKILL_01:
						case ActionState.SKILL_02:
						case ActionState.SKILL_03:
						case ActionState.SKILL_04:
							UpdateSkillState();
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends a boss intro early and enters battle idle, provided battle idle data is assigned.
	/// </summary>
	public void SetBossIdle()
	{
		IsBossIntro = false;
		if (BATTLE_IDLE_DATA != null)
		{
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}

	/// <summary>
	/// Adds t and clamps the result so it is never above zero. From 0 with t = -0.3, the timer
	/// becomes -0.3, so Update waits 0.3 s before spawn effects begin. Any result of zero or more,
	/// for example from a positive t, becomes 0, which starts the effects immediately.
	/// </summary>
	public void CalcSpawnTime(float t)
	{
		SpawnStartTime += t;
		if (SpawnStartTime >= 0f)
		{
			SpawnStartTime = 0f;
		}
	}

	/// <summary>
	/// Gates Update only during the InGameBasicPlay tutorial after the boss-death flag is set, and
	/// only once the camera close-up is active. A devil-type monster then plays the tutorial spawn
	/// animation once, guarded by IsBossAngry. The method returns false while that animation plays,
	/// and sets battle idle on each later close-up frame. In every other case it returns true.
	/// </summary>
	private bool UpdateTutorial()
	{
		if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay && TutorialManager.instance.BossDeath)
		{
			if (pBattleManager.GetCameraClossUp())
			{
				if (!IsBossAngry && MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
				{
					resetNavMesh();
					ActiveTutorialBossAnimation();
					IsBossAngry = true;
				}
				if (AnimationObject.animation.isPlaying)
				{
					return false;
				}
				SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			}
			return true;
		}
		return true;
	}

	public void TutorialActiveBossEffect()
	{
		// b is the unit direction from the main camera toward this monster.
		Vector3 b = Vector3.Normalize(base.transform.position - pBattleManager.pMainCamera.transform.position);
		GameObject gameObject = ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_tuto_FX") as GameObject;
		Vector3 vector = gameObject.transform.position;
		Quaternion rotation = gameObject.transform.rotation;
		Vector3 localScale = gameObject.transform.localScale;
		// The effect is created at the monster's position and rotation. It is then moved by the
		// prefab's own position plus b, placing it one unit further from the camera than the
		// prefab offset alone. The prefab's scale is kept and its rotation is used as the local
		// rotation.
		GameObject gameObject2 = Object.Instantiate(gameObject, CurrentTransform.position, CurrentTransform.rotation) as GameObject;
		vector += b;
		gameObject2.transform.position += vector;
		gameObject2.transform.localScale = localScale;
		gameObject2.transform.localRotation = rotation;
	}

	/// <summary>
	/// Plays the Spawn_Tuto clip on the model once, replacing whatever was playing.
	/// </summary>
	public void ActiveTutorialBossAnimation()
	{
		AnimationObject.animation.Stop();
		AnimationObject.animation.Play("Spawn_Tuto");
		AnimationObject.animation.wrapMode = WrapMode.Once;
	}

	/// <summary>
	/// Both tutorial end effects are null after Awake, so they must be assigned before this is
	/// called. The hide effect appears at the monster's position plus the prefab's offset, and the
	/// coroutine finishes the hide one second later.
	/// </summary>
	public void TutorialHide()
	{
		GameObject gameObject = Object.Instantiate(TutorialEndHideEffect, CurrentTransform.position + TutorialEndHideEffect.transform.position, TutorialEndHideEffect.transform.rotation) as GameObject;
		StartCoroutine(CoroutineTutorialHide(1f));
	}

	/// <summary>
	/// After the delay, the genocide effect spawns the same way, then the model and its Shadow
	/// child are deactivated. The component itself stays active.
	/// </summary>
	private IEnumerator CoroutineTutorialHide(float _time)
	{
		yield return new WaitForSeconds(_time);
		GameObject gameObject = Object.Instantiate(TutorialEndGenocideEffect, CurrentTransform.position + TutorialEndGenocideEffect.transform.position, TutorialEndGenocideEffect.transform.rotation) as GameObject;
		AnimationObject.SetActive(false);
		CurrentTransform.FindChild("Shadow").gameObject.SetActive(false);
	}
}
