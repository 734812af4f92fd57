/*
 * Drives a companion unit, either a supporter or a pet, that follows a leader hero, fights nearby
 * enemies and is summoned onto the field by active skills. InitSupporterAction or InitPetAction
 * builds the animation clone, shadows, NavMeshAgent and leader link, then sets IsActionStart so
 * Update starts running. Each frame Update advances timers and buffs, handles tutorial scripting
 * and summon expiry, fires the timed effects, sounds, messages and moves of the current
 * AnimationData, and then picks one of skill, attack, move or idle behaviour. Skill buttons and AI
 * only queue a request through IsSkillStart and eSkillKind, and the next Update places the unit
 * and applies the heal or attack. In the multiplayer dungeon mode the same state is mirrored
 * through MOConnection Order and Receive methods.
 */
using UnityEngine;
using System.Collections;
using ServerCommon;
using ServerCommon.DataTables;
using System.Collections.Generic;
using System.Linq;
using Soccer;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Object = UnityEngine.Object;
using Random = System.Random;

using System.Runtime.InteropServices;
using ServerCommon.RoomContents;

/// <summary>
/// One record in HitMonsterIDList, pairing an attack kind with an id. SetHitID adds a pair only
/// when that pair is not already present, GetHitID reports whether it is, and SetAttackData empties
/// the list whenever a skill attack begins.
/// </summary>
public struct Hit_ID_SaveCalss
{
    public ATTACK_KIND AttackKind;
    public int HeroIdx; // 어떤 영웅이 공격했는지 
}

/// <summary>
/// Companion unit that acts as a supporter (tag SUPPORTER) or a pet (tag PET); the tag set during
/// init decides many branches below. It reads LeaderAction and MonsterAction from its own
/// GameObject, so both must sit on the same object as this component, and it caches its leader,
/// target and battle manager as references.
/// </summary>
[System.Reflection.Obfuscation(Feature = "Apply to member * when method or constructor: virtualization")]
public class SupporterAction : MonoBehaviour
{
    /// <summary>
    /// Reset to 6 in Awake, so any inspector value is replaced. It is the base NavMeshAgent speed
    /// that resetNavMesh restores and that SetMoveSpeed and ReceiveMoMove multiply by a speed
    /// ratio.
    /// </summary>
    public float MoveSpeed;                 // 기본 이동속도
    /// <summary>
    /// Overwritten by InitData from the MonsterAction on this object. Update and UpdatePetState
    /// start an attack once the surface distance from GetEnemyDistance is at or below this value,
    /// and UpdateSupporterAttackMove walks until it is reached.
    /// </summary>
    public float AttackTargetDistance;     // 공격할 때 유지하는 거리 제한치  
    /// <summary>
    /// Refreshed from GetSkillTargetDistance before most skill searches; ReceiveMoSummon,
    /// receiveUsingSkillAck_MoAttack and GetStartPosition type 4 reuse whatever value was stored
    /// last.
    /// </summary>
    public float SkillTargetDistance;       // 스킬사용 시 타겟 인식 제한치 

    // 전투대기 모션
    public AnimationData BATTLE_IDLE_DATA;
    // 기본모드 대기 모션
    public AnimationData IDLE_DATA;
    // 기본모드 달리기 모션
    public AnimationData RUN_DATA;
    // 공격모드 공격 모션
    public AnimationData[] ATTACK_DATA;
    // 스킬모드 스킬 모션 
    public AnimationData SKILL_DATA;

    /// <summary>
    /// Copied from the LeaderAction skill array in Start. Index 0 is the primary skill motion and
    /// index 1 the super-awaken motion; the array length decides in Update whether the super-awaken
    /// expiry rules apply. A pet gets a one-entry array holding null, so skill-motion checks take
    /// their no-animation branches.
    /// </summary>
    private AnimationData[] SKILL_DATA_ARR;  // 각 캐릭터 스킬 공격을 해줄 애니메이션 데이터   skill_data_arr[0] = SKILL_DATA 상태이다.

    /// <summary>
    /// Set to PET_TYPE or SUPPORTER_TYPE by the matching init method and passed into every
    /// PlayCombatData.SetAttackData call.
    /// </summary>
    public CREATURE_TYPE CreatureType = CREATURE_TYPE.NONE;

    /// <summary>
    /// Current target shared by attack mode, skill facing and the SetDestination fallback.
    /// Find_TargetObject results are written here, and UpdateAttackMode clears it when the target
    /// dies, enters shadow mode, is reserved, or is an opened box.
    /// </summary>
    public GameObject EnemyObject;          // 공격할 타겟 대상 오브젝트
    /// <summary>
    /// The motion last started through SetAnimation. Update adds Time.deltaTime to its
    /// AnimationStartTime each frame, and every timed effect, sound, message and move of that
    /// motion is compared against this clock.
    /// </summary>
    public AnimationData CurrentAnimationData;  // 현재 재생되고 있는 애니메이션 타입 
    /// <summary>
    /// Filled by SetAttackData whenever an attack or skill motion starts and handed to effect
    /// collisions in UpdateMotionEffect; in the dungeon mode it also carries the MoTryDealtDamage
    /// request built by SetMoDealtDamageData.
    /// </summary>
    [HideInInspector]
    public CombatData PlayCombatData;     // 내가 저장한 정보로 넘어와서 PlayCombatData.
    /// <summary>
    /// Clone of the animation prefab made by the init methods and parented under this transform.
    /// Hiding it through setSupporterView is how the unit leaves the field, several passive checks
    /// skip work while it is inactive, and OnDestroy removes it.
    /// </summary>
    [HideInInspector]
    public GameObject AnimationObject;  // 실제 애니메이션이 동작하는 오브젝트 

    /// <summary>
    /// Found by the object name BattleManager, both in the init methods and lazily at the top of
    /// Update while still null.
    /// </summary>
    private BattleManager pBattleManager;   // 배틀매니져

    /// <summary>
    /// Existing child named Shadow in the unit prefab; shown and hidden together with
    /// AnimationObject.
    /// </summary>
    private GameObject ShadowObject;
    /// <summary>
    /// Extra shadow effect instanced during init; toggled together with ShadowObject.
    /// </summary>
    private GameObject ShadowObject_S;

    /// <summary>
    /// Loaded prefab, not an instance: DrawStartEffect instantiates a fresh copy at each summon,
    /// offset by the prefab's own position.
    /// </summary>
    private GameObject StartEffect;
    /// <summary>
    /// Loaded prefab that DrawEndEffect instantiates the same way when the unit is dismissed.
    /// </summary>
    private GameObject EndEffect;

    /// <summary>
    /// Outside the dungeon mode Update copies ManagerCS.LeaderObject into this every frame; in the
    /// dungeon mode it is found through the MoLeaderDataList entry whose accidx equals acc_id.
    /// </summary>
    private GameObject pLeaderObject;       // 리더 오브젝트 
    private Transform CurrentTransform;    // 현재 내 오브젝트 Transform
    /// <summary>
    /// Agent configured by initNavMesh; follow, approach and knockback movement go through it,
    /// while skill placement uses Warp.
    /// </summary>
    private NavMeshAgent pNavMesh;
    /// <summary>
    /// Cached in Awake; its height sizes the agent and its radius feeds GetEnemyDistance and
    /// SetFrontRayCheck.
    /// </summary>
    private CharacterController charController;

    /// <summary>
    /// LeaderAction of pLeaderObject, taken at init and taken again in the skill start checks; it
    /// supplies leader data, the leader's agent speed, the AI target and the buff and heal entry
    /// points.
    /// </summary>
    private LeaderAction pLeaderAction;     // 리더의 스크립트

    /// <summary>
    /// Unit data for this supporter or pet. Null from Awake until an init method assigns it, and
    /// Update returns early while it is null. Cooldowns, summon clocks, passives, buffs and stat
    /// adjustments all live on this object.
    /// </summary>
    public PlayersData pSupporterData;      // 백서버 원본 플레이어 데이터 

    /// <summary>
    /// Start point recorded by SetKnockBack; interpolation runs from here toward
    /// KnockBack_EndPosition.
    /// </summary>
    private Vector3 KnockBack_StartPosition;
    /// <summary>
    /// Start point plus forward times the move distance, so a negative distance lies behind the
    /// unit. UpdateKnockBack pulls it back while IsMotionMoveLock blocks a step.
    /// </summary>
    private Vector3 KnockBack_EndPosition;
    private EaseType KnockBack_EaseCurve;

    /// <summary>
    /// Set by SetMoveSpeed and cleared when UpdateMoveMode falls back to idle; IsMoveState returns
    /// it.
    /// </summary>
    private bool IsMove;
    /// <summary>
    /// Master gate for Update: false until the end of an init method, cleared by SetStop and set
    /// again by SetStopCancel or SetPetMoveResetData.
    /// </summary>
    private bool IsActionStart;          
    /// <summary>
    /// While true Update holds the battle idle motion and a still agent instead of running any
    /// behaviour; set by SetGameReady.
    /// </summary>
    private bool IsGameReady;               // 다른 캐릭터 로딩 완료가 되었는지
    /// <summary>
    /// Same freeze as IsGameReady, set through SetTutorial.
    /// </summary>
    private bool IsTutorialPause;           // 튜토리얼에 서포터 정지 모드(자동 이동정지)

    /// <summary>
    /// Set when a target comes within AttackTargetDistance; UpdateAttackMode then runs the combo
    /// until ResetAttackMode clears it.
    /// </summary>
    private bool IsAttackMode;              // 공격 모드
    /// <summary>
    /// Set by every skill start; UpdateSkillMode runs each frame until the primary skill motion
    /// stops playing.
    /// </summary>
    private bool IsSkillMode;               // 스킬 모션 모드 
    /// <summary>
    /// Marks a summon made only to cast the super-awaken skill from an unsummoned state; Update
    /// dismisses the unit as soon as the super-awaken motion is no longer playing.
    /// </summary>
    private bool IsShotTimeSummon;          // 샷타임  (서폿 소환 하자마자 빠지는 경우)
    private bool IsIdleMode;                // 대기 모드
    /// <summary>
    /// Short pause after an attack sequence: ResetAttackMode sets it with ThinkStartTime and Update
    /// waits 0.2 seconds before normal logic resumes.
    /// </summary>
    private bool IsThinkMode;               // 대기 몇초동안
    /// <summary>
    /// Set by SetFrontRayCheck when a live monster, treasure box or goblin stands directly ahead.
    /// While set, knockback steps are not applied and the end point is pulled back instead.
    /// SetAnimation clears it.
    /// </summary>
    private bool IsMotionMoveLock;          // 모션중 이동 막음 

    /// <summary>
    /// Skill request flag. Buttons, AI and pet spawn paths set it, and the next Update performs the
    /// skill and clears it; while it is set new requests are refused. GetActive returns it.
    /// </summary>
    private bool IsSkillStart;              // 스킬 사용 다른 유닛 명령 못하도록 
    private bool IsAwakenPrimarySkillStart;              // 초각성 액티브 스킬 사용 다른 유닛 명령 못하도록
    /// <summary>
    /// True while a motion move or knockback runs; Update then skips new move triggers and all mode
    /// logic until UpdateKnockBack finishes the move.
    /// </summary>
    private bool IsKnockBack;              // 넉백

    /// <summary>
    /// Cleared by every SetAnimation and set from outside through SetFirstAttack; while true,
    /// UpdateMotionEffect calls SetEffectCollisionTroubleData on every effect of the current motion
    /// each frame.
    /// </summary>
    private bool IsFirstAttack;             //맨처음 공격하나? 

    /// <summary>
    /// Index into ATTACK_DATA of the combo step being played; SetAttackData receives it plus one,
    /// so attack numbers start at 1.
    /// </summary>
    private int CurAttackNumber;            // 현재 공격 콤보 번호
    /// <summary>
    /// Slot number from InitSupporterAction; it picks the formation slot in GetSupporterPosition,
    /// and SupporterNumber + 1 indexes the BattleManager skill indicators and UI fills.
    /// </summary>
    private int SupporterNumber;            // 서포터 번호
    /// <summary>
    /// Pet slot from InitPetAction; only pet number 0 gets a formation offset in
    /// GetSupporterPosition, and it also indexes ManagerCS.IsPetStart.
    /// </summary>
    private int PetNumber;                  // 펫 번호
    private float ThinkStartTime;           // 대기 시작 시간

    /// <summary>
    /// Running knockback clock; it starts at the motion time at which the move was triggered and
    /// grows by Time.deltaTime.
    /// </summary>
    private float KnockBack_PlayStartTime;
    /// <summary>
    /// Move window start and end, already divided by the attack-speed ratio when they come from a
    /// motion's MoveSetting.
    /// </summary>
    private float KnockBack_MoveStartTime;
    private float KnockBack_MoveEndTime;

    /// <summary>
    /// Time since the current skill started; during its first 0.2 seconds UpdateSkillMode keeps the
    /// unit facing or searching for a target.
    /// </summary>
    private float SkillStartTime;           // 스킬 시작 시간

    // 공속 버프
    private float OriginalAttackSpeedPersent;
    /// <summary>
    /// Attack-speed terms are percentages where 100 means normal speed. InitBuffPersent rebuilds
    /// the Original values from fixed bases plus stat adjustments every frame, and UpdateBuffData
    /// then writes the Increase values from active buffs.
    /// </summary>
    private float IncreaseAttackSpeedPersent;
    // 이속 버프
    private float OriginalMoveSpeedPersent;
    /// <summary>
    /// Move-speed pair, rebuilt the same way; SetMoveSpeed adds both to the converted base move
    /// stat.
    /// </summary>
    private float IncreaseMoveSpeedPersent;
    // 공청 버프
    private float OriginalAttackPowerPersent;
    /// <summary>
    /// Attack-power pair; SetAttackData adds both, together with the stat adjustment, as a percent
    /// bonus on atkPW.
    /// </summary>
    private float IncreaseAttackPowerPersent;

    /// <summary>
    /// Summon duration in seconds, recomputed each frame in InitBuffPersent from the base summon
    /// time plus passive extensions. The unit is dismissed once SummonStartTime exceeds it.
    /// </summary>
    private float SummonTime;                        // 서폿 지속 시간
    /// <summary>
    /// The pet's own scale, captured at the end of InitPetAction.
    /// </summary>
    private float NormalScaleSize;
    /// <summary>
    /// Uniform scale to restore after a scale-up motion; IsCancelMotion writes it back when a
    /// cancel window is reached.
    /// </summary>
    private float ScaleSize;

    //<<<<Condition Effect> Start...
    private bool bGoblinTarget;
    /// <summary>
    /// Clocks of passive list entries 0 and 1 run only while these flags are set; setPassiveSkill
    /// sets them for entries with a positive SkillTime and destoryPassiveEffect clears both.
    /// </summary>
    private bool IsLimitedPassive; //기간 제한이 있는 (시간,적 처치) 각성기술 
    private bool IsLimitedPassive2; //기간 제한이 있는 (시간,적 처치) 각성기술 
    private int AddSummonTime;
    //<<<<Condition Effect> End...

    //Tutorial
    private bool IsTutorialEventStart; //튜토리얼 셋팅 여부
    /// <summary>
    /// IsTutorialKnock plays a scripted pushback and IsTutorialTalk a scripted walk; both run only
    /// while IsTutorialEventStart is set and clear themselves when finished.
    /// </summary>
    private bool IsTutorialTalk,IsTutorialKnock; //대화, 밀리기
    /// <summary>
    /// Loaded only during the InGameBasicPlay tutorial; TutorialHide instantiates it.
    /// </summary>
    private GameObject TutorialEndEffect;
    /// <summary>
    /// Prefab instanced by TutorialSetKnock as a pushback effect parented to the unit.
    /// </summary>
    private GameObject BackEffectObject;

    //<<<<Billboard>>>->LeaderAction Copy
    private GameObject UI_BillboardObject;
    /// <summary>
    /// Number billboard above the unit; CreateEffectText parents floating buff texts to it.
    /// </summary>
    private GameObject UI_BillboardNumberObject;

    // Billboard Text
    private float TextStartTime;
    /// <summary>
    /// TextStartTime and TextDepth order floating buff texts: a text within 1.5 seconds of the
    /// previous one gets the next depth so it draws on top, otherwise the depth returns to 30.
    /// </summary>
    private int   TextDepth;

    // MODungeon Pet CharacterDeath
    private bool MO_DungeonCharacterDeath;
    // MODungeon Boss Disappear
    private bool MO_DungeonBossDisappear;

    /// <summary>
    /// Category of the last object Find_TargetObject returned; GetPetMaxDistance does not pull a
    /// pet back while it targets a goblin or treasure box.
    /// </summary>
    private PET_TARGET_TYPE PetTargetType;

    //펫 애니메이션
    private bool bPetCheerUpState;
    /// <summary>
    /// bPetCheerUpStart makes the cheer-up check run once, bPetCheerUpState is true during the
    /// cheer-up wait, and bPetCheerUpAnimation makes the looping cheer animation start only once.
    /// </summary>
    private bool bPetCheerUpStart;
    private bool bPetCheerUpAnimation;

    //펙터액티브 하기전에. 캐릭터 타입을 알아야함. 
    private SKILL_KIND eSkillKind;

    //궁합관련 멤버변수 
    private SupporterSynastryData _SupporterSynastryData = new SupporterSynastryData();
    /// <summary>
    /// Synastry group and kind read from _SupporterSynastryData in InitSupporterAction and
    /// forwarded with every attack's combat data.
    /// </summary>
    private SYNASTRY_HERO SynastryHeroType;
    private SYNASTRY_KIND SynastryKind;


    /// <summary>
    /// Minimum interval in seconds between throttled dungeon movement messages, measured by
    /// Mo_TicTimer.
    /// </summary>
    private float MaxTicTime = 0.5f;

    /// <summary>
    /// Accumulates Time.deltaTime for UpdateNaturalRecoveryChargeBP; each time it passes one second
    /// a charge point is added and it returns to zero.
    /// </summary>
    public float NaturalRecoveryBP; // 자연 회복 BP 타이머

    #region >>>>Multi-ForHeal<<<
    /// <summary>
    /// bActiveFatalBlow is set when the fatal-blow passive fires in CheckPlayPassiveFatalBlow.
    /// </summary>
    [HideInInspector]
    public bool bActiveFatalBlow; //치명타 발동 상태이면... 특정 액티브가 다르게 움직여짐. 

    // 궁합들때문에... 
    COLLISION_AFTER_SPECIAL_SKILL CollisionAfterStartSkillType;
    #endregion
    /// <summary>
    /// cu_id and acc_id come from InitCuID. In the dungeon mode the init methods look up the leader
    /// by acc_id, so InitCuID must run before them; cu_id identifies this unit in every
    /// MOConnection message.
    /// </summary>
    public int cu_id;
    private long acc_id;

    /// <summary>
    /// Read from the leader's GetMMO_Player; a dungeon pet with this set is driven locally by
    /// UpdatePetState, otherwise it mirrors server messages through UpdateNpcPetState.
    /// </summary>
    private bool IsMOSupporter;
    /// <summary>
    /// Set when a dungeon skill acknowledgment is processed; the Order skill methods refuse to send
    /// while it is set, and SetSupporterDisappear clears it.
    /// </summary>
    private bool IsMoSupporterUse;
    /// <summary>
    /// Set by the dungeon attack acknowledgment and cleared by the heal one; ReceiveMoSummon turns
    /// the unit toward a target only when it is set.
    /// </summary>
    private bool IsAttackSkill;
    /// <summary>
    /// Advanced only in the dungeon mode at the top of Update; throttled senders reset it to zero
    /// whenever they send.
    /// </summary>
    private float Mo_TicTimer;
    /// <summary>
    /// Destination and facing from the last server move or stop message, used by UpdateMoMove for
    /// mirrored pets.
    /// </summary>
    private Vector3 Mo_DestPosition;
    private Vector3 Mo_DestRotation;
    private bool bAIUnit;

    /// <summary>
    /// Runs on instantiation, before either init method, so CurrentTransform and charController are
    /// ready when init uses them. Flags are reset and fresh combat data and hit list are created;
    /// pSupporterData stays null so Update idles until init completes. bGoblinTarget becomes true
    /// only when the stored preference string is exactly True, and a missing key falls back to
    /// False.
    /// </summary>
    void Awake()
    {
        CurrentTransform = transform;
        charController = gameObject.GetComponent<CharacterController>();
        pSupporterData = null;

        IsAttackMode = false;
        IsSkillMode = false;
        IsShotTimeSummon = false;
        IsActionStart = false;
        IsGameReady = false;
        IsTutorialPause = false;

        IsSkillStart = false;
        IsAwakenPrimarySkillStart = false;

        IsTutorialEventStart = false;
        IsTutorialKnock = false;
        IsTutorialTalk = false;

        bPetCheerUpState = false;

        PlayCombatData = new CombatData();
        HitMonsterIDList = new List<Hit_ID_SaveCalss>();

        MoveSpeed = 6.0f;

        //각성 조건 효과 기본 초기화
        bGoblinTarget = PlayerPrefs.GetString("InGameGoblinTarget", "False").Equals("True"); // "True"가 저장되어 있으면 true 리턴
    }

    /// <summary>
    /// Copies the skill motion list from the LeaderAction on this GameObject so SKILL_DATA_ARR is a
    /// separate array owned by this component; a pet replaces it with a single null entry.
    /// </summary>
    void Start()
    {
        // Assumes a LeaderAction component sits on this same GameObject.
        AnimationData[] tmp = (gameObject.GetComponent<LeaderAction>()).SKILL_DATA;

        //스킬데이터 배열을 리더것에서 복사해 놓는다.
        if (tmp != null) {
            SKILL_DATA_ARR = new AnimationData[tmp.Length];
            tmp.CopyTo(SKILL_DATA_ARR, 0);
        }
        // The PET tag comes from InitPetAction; if that has not run before Start, the copied
        // leader array is kept.
        if (CurrentTransform.tag.Equals("PET")) {
            SKILL_DATA_ARR = new AnimationData[1];
            SKILL_DATA_ARR[0] = null;
        }
    }

    /// <summary>
    /// AnimationObject is a separate clone, so it is destroyed explicitly together with the unit.
    /// </summary>
    void OnDestroy()
    {
        if (AnimationObject != null) {
            Debug.LogWarning("supporteraction animationobject 삭제 : " + AnimationObject.name);
            Destroy(AnimationObject);
        }
    }
    /// <summary>
    /// Per-frame state machine. Order matters: leader refresh and gates, animation clock, dungeon
    /// pet hand-off, buffs, tutorial scripting, pending skill start, summon expiry, ready or
    /// tutorial freeze, timed motion events and knockback, and finally one of skill mode, think
    /// pause, attack mode, pet leash, attack start, approach or follow. Any earlier return skips
    /// everything after it for this frame.
    /// </summary>
    void Update()
    {
        // Outside the dungeon the leader is read again every frame, so a change of
        // ManagerCS.LeaderObject is followed at once.
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
            pLeaderObject = ManagerCS.instance.LeaderObject;
        }
        else {
            // Mo_TicTimer runs only here, before the IsActionStart gate, so message throttling
            // keeps counting even while the unit is stopped.
            Mo_TicTimer += Time.deltaTime;

            // SetPetScenarioAppear(false) sets this flag in the dungeon mode, so a dismissed
            // dungeon pet does no processing at all until it appears again.
            if (MO_DungeonCharacterDeath) {
                if (CurrentTransform.tag == "PET") {
                    return;
                }
            }
        }

        if (!IsActionStart) return;

        // The battle manager is looked up by name until it exists; Update does nothing while it is
        // missing.
        if (pBattleManager == null) {
            GameObject temGameObject = GameObject.Find("BattleManager");
            if (temGameObject == null) return;
            pBattleManager = temGameObject.GetComponent<BattleManager>();
        }

        if (pSupporterData == null) return;

        // The animation clock advances before any timed check below; SetAnimation sets it back to
        // zero whenever a motion starts.
        if (CurrentAnimationData != null) {
            CurrentAnimationData.AnimationStartTime += Time.deltaTime;
        }

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            // In the dungeon mode nothing below runs until the battle manager reports GAME_STATE.
            if (pBattleManager.Mostate != MO_STATE.GAME_STATE) {
                return;
            }
            // The dungeon leader lookup is retried each frame until the MoSaveData entry for
            // acc_id has a play object; then IsMOSupporter is read from that leader.
            if (pLeaderObject == null) {
                List<MoSaveData> moleaderdatalist = pBattleManager.GetMoLeaderDataList();
                MoSaveData savedata = moleaderdatalist.Find(row => row.accidx == acc_id);

                GameObject playobject = null;

                if (savedata != null) {
                    if (savedata.MoPlayObject != null) {
                        playobject = savedata.MoPlayObject;
                    }
                }

                if (playobject == null) {
                    return;
                }
                pLeaderObject = playobject;
                IsMOSupporter = pLeaderObject.GetComponent<LeaderAction>().GetMMO_Player();
            }

            // Dungeon pets with a leader action leave Update here, locally owned ones through
            // their own loop and others by mirroring server messages, so the rest of Update
            // applies to supporters and to pets outside the dungeon.
            if (CurrentTransform.tag.Equals("PET")) {
                if (!MO_DungeonCharacterDeath) {
                    if (pLeaderAction != null) {
                        if (IsMOSupporter) {
                            UpdatePetState();
                        }
                        else {
                            UpdateNpcPetState();
                        }
                        return;
                    }
                }
            }
        }

        // Expires and reapplies buffs; through InitBuffPersent this also recomputes SummonTime
        // every frame.
        UpdateBuffData();

        //튜토리얼 특별처리
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) //인게임 튜토리얼일 경우
        {
            // During the basic-play tutorial a scripted event replaces all normal behaviour, and
            // Update returns after it.
            if (IsTutorialEventStart) {
                if (IsTutorialKnock) //이동
                {
                    // Same interpolation as UpdateKnockBack. TutorialSetKnock uses a window from 0
                    // to 0.2 seconds, so at 0.1 seconds the progress is 0.5; once the clock
                    // reaches 0.2 the progress clamps to 1 and the knock ends.
                    KnockBack_PlayStartTime += Time.deltaTime;
                    if (KnockBack_PlayStartTime >= KnockBack_MoveStartTime) {
                        float tmpTime = KnockBack_MoveEndTime - KnockBack_MoveStartTime;
                        float tmpCurrentTime = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / tmpTime;
                        if (tmpCurrentTime > 1.0f) tmpCurrentTime = 1.0f;
                        if (tmpCurrentTime == 1.0f) IsTutorialKnock = false;
                        Vector3 nextpos = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, tmpCurrentTime, KnockBack_EaseCurve);

                        // The path is cleared and the step applied with Move so the unit stays on
                        // the nav mesh; while something blocks the front, the end point moves back
                        // by the step instead, shortening the rest of the slide.
                        pNavMesh.ResetPath();
                        if (IsMotionMoveLock) {
                            KnockBack_EndPosition -= nextpos - CurrentTransform.position;
                        }
                        else {
                            pNavMesh.Move(nextpos - CurrentTransform.position);
                        }
                    }
                }
                else if (IsTutorialTalk) //이동
                {
                    // Walks to the TutorialSetTalkMove destination while more than 0.1 units
                    // remain, then stops the agent, anchors it on the current position and
                    // switches to battle idle.
                    if (pNavMesh.remainingDistance > 0.1f) {
                        SetAnimation(RUN_DATA, false);
                        Vector3 pos = pNavMesh.nextPosition;
                        CurrentTransform.LookAt(pos);
                        AnimationObject.transform.localRotation = Quaternion.identity;
                    }
                    else {
                        IsTutorialTalk = false;
                        pNavMesh.Stop();
                        pNavMesh.ResetPath();
                        pNavMesh.SetDestination(CurrentTransform.position);
                        SetAnimation(BATTLE_IDLE_DATA, false);
                    }
                }
                else {
                    // No scripted action runs, so the path is cleared and the agent does not
                    // drift.
                    pNavMesh.ResetPath();
                }

                return;
            }
        }

        if (CurrentTransform.tag.Equals("PET"))
        {
            // A pet's pending skill always uses the primary skill and chooses heal or attack from
            // that skill's type.
            if (IsSkillStart) {
                bool bHealFlag = IsHealData(SKILL_KIND.PRIMARY1);
                if (bHealFlag == true) {
                    SetHealSkill();
                }
                else {
                    SetAttackSkill();
                }
                // The ManagerCS leader-move flag is set back to true once the skill has been
                // applied, and the request is consumed.
                ManagerCS.instance.IsLeaderMove = true;
                IsSkillStart = false;
            }
            else if (!pSupporterData.IsSummonMode) {
                // An unsummoned pet stays hidden but keeps its agent heading for the
                // leader-relative start point, so it is close when summoned; nothing else runs for
                // it this frame.
                if (pNavMesh.enabled) {
                    pNavMesh.SetDestination(GetStartPosition(0));
                }
                return;
            }
        }
        else
        {
            if (IsSkillStart) {
                // Supporters run whichever skill kind the button or AI path recorded in
                // eSkillKind.
                SupporterActiveSkillCheck();

                ManagerCS.instance.IsLeaderMove = true;
                IsSkillStart = false;
            } else if (!pSupporterData.IsSummonMode) {
                // The same hidden follow as for pets, for an unsummoned supporter.
                if (pNavMesh.enabled) {
                    pNavMesh.SetDestination(GetStartPosition(0));
                }
                return;
            }
        }

        //펫이 있고, 아직 게임이 시작하지 않았을 경우에는 제외한다.
        if (this.gameObject.tag.Equals("PET") && !IsGameReady && ManagerCS.instance.CurrentSceneNumber <= 0) {
            // Before the first scene starts, a pet that is not ready waits here while its cheer-up
            // plays.
            if (!activePetStartSection()) {
                return;
            }
        }

        if (pSupporterData != null) {
            // SummonStartTime counts time since the summon began and is compared with SummonTime
            // below; the timed passive clocks advance only while their flags are set.
            pSupporterData.SummonStartTime += Time.deltaTime;

            //<<Condition Effect> Start....
            if (IsLimitedPassive)
                pSupporterData.PassiveSkillList[0].PassiveStartTime += Time.deltaTime;
            if (IsLimitedPassive2)
                pSupporterData.PassiveSkillList[1].PassiveStartTime += Time.deltaTime;
        }

        // A timed passive in list slot 0 or 1 ends once its clock passes SkillTime;
        // destoryPassiveEffect undoes its stat changes and removes its effects.
        if (IsLimitedPassive &&
            pSupporterData.PassiveSkillList[0] != null &&
            pSupporterData.PassiveSkillList[0].PassiveStartTime > pSupporterData.PassiveSkillList[0].SkillTime) {
            destoryPassiveEffect(0);
        }
        if (IsLimitedPassive2 &&
            pSupporterData.PassiveSkillList[1] != null &&
            pSupporterData.PassiveSkillList[1].PassiveStartTime > pSupporterData.PassiveSkillList[1].SkillTime) {
            destoryPassiveEffect(1);
        }
        //<<Condition Effect> End....
        
        //모던전에서는 이펙트 진행동안에 서포터 소환이 끝나예는 경우 처리
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            // In the dungeon mode a supporter stays only while its primary skill motion plays:
            // once it stops, the summon clock is pushed just past SummonTime so the expiry check
            // below dismisses it. With SummonTime 10 the clock becomes 10.00001, which is greater
            // than 10.
            if (SKILL_DATA_ARR[0] != null) {
                if (!IsPlayAnimation(SKILL_DATA_ARR[0])) {
                    pSupporterData.SummonStartTime = SummonTime + 0.00001f;
                }
            }
            else {
                if (this.gameObject.tag == "PET") {
                    pSupporterData.SummonStartTime = SummonTime + 0.00001f;
                }
            }
        }

        if (!this.gameObject.tag.Equals("PET"))
        {
            // Units without a super-awaken motion are dismissed purely by time; the end effect and
            // hiding happen once, because AnimationObject is inactive afterwards.
            if (SKILL_DATA_ARR.Length < 2) { // 두번째 스킬 애니메이션이 없는경우

                if (pSupporterData.SummonStartTime > SummonTime) {

                    if (AnimationObject.activeInHierarchy) {
                        DrawEndEffect();
                        SetSupporterDisappear();
                    }
                    return;
                }
            }
            else //아니면 초각성 스킬이 있는 놈들
            {
                // While the super-awaken motion plays the unit is never dismissed, even past
                // SummonTime.
                if (IsPlayAnimation(SKILL_DATA_ARR[1])) {
                    //초각성 스킬 애니메이션 플레이 중에는 사라지지 않는다.
                }
                else {
                    //초각성 스킬로 잠깐 소환되었다면, 서폿이 사라짐. 
                    if (IsShotTimeSummon) {
                        // A summon made just for the super-awaken cast ends as soon as its motion
                        // stops, and its skill indicator is turned off right away instead of
                        // waiting for the SkillEff3Off coroutine.
                        if (AnimationObject.activeInHierarchy) {
                            DrawEndEffect();
                            SetSupporterDisappear();
                        }
                        NowSkillEff3Off();
                        IsShotTimeSummon = false;
                    }

                    //지속시간이 흘러서 사라짐. 
                    else {
                        // Otherwise the normal duration applies.
                        if (pSupporterData.SummonStartTime > SummonTime) {
                            if (AnimationObject.activeInHierarchy) {
                                DrawEndEffect();
                                SetSupporterDisappear();
                            }
                            return;
                        }
                    }
                }//end IsShotTimeSummon..
            }
        }

        // 튜토리얼과 게임시작전 대기 
        if (IsGameReady || IsTutorialPause) {
            // Ready or tutorial freeze: keep battle idle playing, hold the agent still and skip
            // everything below.
            if (!IsPlayAnimation(CurrentAnimationData)) {
                SetAnimation(BATTLE_IDLE_DATA, false);
            }
            if (pNavMesh.enabled)
                resetNavMesh();

            return;
        }

        //<<<<Condition Effect>> 액티브 스킬 효과(액티브 발동 버프)... 
        UpdateMotionEffect(CurrentAnimationData);

        // Timed events of the current motion run in this order each frame; each fires once per
        // SetAnimation call because its flag stays set until the motion restarts.
        UpdateMotionSound(CurrentAnimationData);
        UpdateMotionSendMethod(CurrentAnimationData);

        UpdateKillEnemyAwakenSkill();

        //넉백중일때는 제외
        if (!IsKnockBack) {
            // A running move is not interrupted by a new move trigger; triggers that come due
            // meanwhile wait until it ends.
            UpdateMotionMoveCharacter(CurrentAnimationData);
        }
        UpdateKnockBack();

        #region ImitationSkill> Update
        //궁합 임시스킬 6번.
        int skillNum2;
        // A6 third-skill objects collected in InitSupporterAction get their per-frame update and
        // effect visibility here outside the dungeon mode.
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out skillNum2))
            {
                for (int i = 0; i < this.skillThirdList.Count; i++) {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE) {
                        skillThirdList[i].GetParent6().Update();
                        skillThirdList[i].GetParent6().GetEffectActive(skillThirdList[i].GetParent6().IsShowEffect());
                    }
                }
            }
        }
        #endregion

        //넉백중일때는 제외
        if (IsKnockBack) {
            // Mode logic waits until a move or knockback finishes.
            return;
        }

        // 스킬 공격 모드
        if (IsSkillMode) {
            // Skill mode takes priority over the think pause and attack mode.
            UpdateSkillMode();
            return;
        }

        // 대기 모드
        if (IsThinkMode) {
            // If an attack sequence ended at Time.time 12.0, normal logic resumes at 12.2.
            if (Time.time - ThinkStartTime < 0.2f)
                return;
            IsThinkMode = false;
        }

        // 일반 공격 모드
        if (IsAttackMode) {
            UpdateAttackMode();
            return;
        }

        // 일반 모드
        if (this.gameObject.tag.Equals("PET")) {
            // A pet too far from its formation slot walks back instead of picking a target.
            float tmpMaxPetTargetDistance = ServerCommon.GameConstraints.Scenario_Pet_Search;
            if (GetPetMaxDistance(tmpMaxPetTargetDistance)) {
                return;
            }
        }

        // Targets are searched from this unit, not from the leader, within 15 units.
        EnemyObject = Find_TargetObject(CurrentTransform, 15.0f, false); // 캐릭터 기준 15m 반경에서 몹이 있는지 판단 여부
        if (EnemyObject != null) // 몹이 있으면 
        {
            float temDistance = GetEnemyDistance(gameObject, EnemyObject); // 몹과의 거리 
            // Starting an attack: face the target, begin the combo at step 0, stop the agent, play
            // the first motion, fill combat data with attack number 1, check for blockers ahead
            // and clear any pending knockback.
            if (temDistance <= AttackTargetDistance) // 적과의 거리
            {
                IsAttackMode = true; // 공격모드
                SetSupporterDirection(EnemyObject.transform.position);
                CurAttackNumber = 0;
                resetNavMesh();
                SetAnimation(ATTACK_DATA[CurAttackNumber], true);
                SetAttackData(false, (CurAttackNumber + 1), ATTACK_KIND.NORMAL);
                SetFrontRayCheck();
                IsKnockBack = false;
            }
            else {
                // Out of range: walk toward the target.
                UpdateSupporterAttackMove(AttackTargetDistance);
            }
        }
        else // 타겟이 없으면 
        {
            // No target: return to the formation slot or idle there.
            UpdateMoveMode(); // 이동모드로 감
        }
    }

    /// <summary>
    /// Stored for UpdatePetState: while true the pet returns to its slot instead of fighting.
    /// </summary>
    public void Pet_MO_DungeonBoss_NonTarget(bool targetBoss) {
        MO_DungeonBossDisappear = targetBoss;
    }

    /// <summary>
    /// Returns false while a pet should not act yet because of the cheer-up presentation. The first
    /// call starts CoroutinePetCheerUp only for awaken-grade pets outside the dungeon;
    /// StartCoroutine runs up to the first yield at once, so bPetCheerUpState is already true when
    /// checked below and the Cheer_up loop starts in the same frame.
    /// </summary>
    private bool activePetStartSection() {
        //펫은 초재각성부터 응원 연출을 시작함.
        if (!bPetCheerUpStart) {
            bPetCheerUpStart = true;

            if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
                if (this.pSupporterData.Grade == ServerCommon.GameConstraints.Pet_AwakenGrade) {
                    StartCoroutine(this.CoroutinePetCheerUp());
                }
            }
        }

        if (bPetCheerUpState) {
            if (!bPetCheerUpAnimation) {
                bPetCheerUpAnimation = true;

                CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CheerUpPet_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);

                // Cheer_up is played directly on the Animation component, bypassing SetAnimation,
                // so CurrentAnimationData and its event clock stay untouched; CoroutinePetCheerUp
                // switches back to battle idle when it ends.
                AnimationObject.animation.Stop();
                AnimationObject.animation.Play("Cheer_up");
                AnimationObject.animation.wrapMode = WrapMode.Loop;
            }
            return false;
        }

        return true;
    }

    // 펫 애니메이션 초기화
    public void InitPetAction(int _PetNumber,GameObject _AnimationObject,GameObject _CostumeObject,PlayersData _PetData, bool IsMO = false, bool IsTest = false) 
    {
        // Sets up a pet. Order matters: tag and layer before initNavMesh and GetSupporterPosition,
        // which branch on the PET tag; animation clone and shadows before setSupporterView; leader
        // before positioning; unit data before summon-time and passive work; IsActionStart last so
        // Update only sees a finished unit. In the dungeon mode acc_id must already be set through
        // InitCuID.
        pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();

        PetNumber = _PetNumber;

        // Unity appends (Clone) to instantiated names; it is stripped so lookups by name match.
        transform.name = transform.name.Replace("(Clone)", string.Empty);
        transform.name = transform.name.Trim();

        // 종종 "Character"로 되어 있어 보임.
        gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
        CurrentTransform.tag = "PET";
        CreatureType = CREATURE_TYPE.PET_TYPE;

        // Looks up a per-pet scale by index; a zero vector means no entry and leaves scale 1. Test
        // units keep their scale.
        if (!IsTest) {
            Vector3 LocalScale = ManagerCS.instance.FindPetLocalScale(_PetData.Index);
            if (LocalScale == Vector3.zero) {
                transform.localScale = Vector3.one;
            }
            else {
                transform.localScale = LocalScale;
            }
        }

        // 애니메이션 인스턴스 & 코스튬 적용, 그림자 인스턴스
        AnimationObject = Instantiate(_AnimationObject) as GameObject;
        // The clone is parented with zero local offset and rotation, then given the prefab's own
        // local scale, so its final size also includes this object's scale.
        AnimationObject.name = _AnimationObject.name.Replace("(Clone)", string.Empty);
        AnimationObject.transform.parent = CurrentTransform;
        AnimationObject.transform.localPosition = Vector3.zero;
        AnimationObject.transform.localRotation = Quaternion.identity;
        //리소스에 있는 애니메이션 크기를 로컬스케일값으로 적용.
        AnimationObject.transform.localScale = _AnimationObject.transform.localScale;

        // AlwaysAnimate keeps the clip running while the model is off screen.
        AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        SetCostumeObject(_CostumeObject);

        // The unit prefab must contain a child named Shadow.
        ShadowObject = CurrentTransform.FindChild("Shadow").gameObject;
        var shadowObject = ManagerCS.instance.LoadInGameResource("Re_Effect/shadow/e_shadow_supporter");
        ShadowObject_S = Instantiate(shadowObject) as GameObject;

        // 쿼터니온 때문에 쉐도우의 회전은 기존의 회전을 재생성에 사용한다.
        var tempQuaternion = ShadowObject_S.transform.rotation;
        // The prefab rotation is reapplied as a local rotation after parenting, and the shadow
        // sits 0.008 above the unit's origin.
        ShadowObject_S.transform.parent = CurrentTransform;
        ShadowObject_S.transform.localPosition = new Vector3(0.0f, 0.008f, 0.0f);
        ShadowObject_S.transform.localRotation = tempQuaternion;

        // 데이터 설정 및 NavMesh 설정 후 준비 완료
        InitData();
        // InitData needs the MonsterAction and initNavMesh the CharacterController cached in
        // Awake.
        initNavMesh();
        EnemyObject = null;

        // Dungeon leader lookup through acc_id, the same lookup Update retries while it fails.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            List<MoSaveData> moleaderdatalist = pBattleManager.GetMoLeaderDataList();
            MoSaveData savedata = moleaderdatalist.Find(row => row.accidx == acc_id);

            GameObject playobject = null;

            if (savedata != null) {
                if (savedata.MoPlayObject != null) {
                    playobject = savedata.MoPlayObject;
                }
            }
            pLeaderObject = playobject;
            IsMOSupporter = pLeaderObject.GetComponent<LeaderAction>().GetMMO_Player();
        }
        else {
            pLeaderObject = ManagerCS.instance.LeaderObject;
        }
        pLeaderAction = pLeaderObject.GetComponent<LeaderAction>();

        // May leave the current motion alone so an awaken pet's cheer-up can play first.
        SetStartPetAnimation(PetNumber,_PetData.Grade, IsMO);

        //출현 위치 선정.
        Vector3 pos = GetSupporterPosition();
        // Warp moves the agent without pathing; the transform is set as well so both agree.
        pNavMesh.Warp(pos);
        CurrentTransform.position = pos;

        //펫 초기 정지 
        OrderMoPetStop();

        // A stop message goes out beforehand, only in the dungeon mode. pSupporterData is first
        // available here; SummonTime starts at the base value and InitBuffPersent adjusts it every
        // frame.
        pSupporterData = _PetData;
        SummonTime = pSupporterData.Datas.summontime;

        setSupporterView(pSupporterData.IsSummonMode);

        // A pet that starts unsummoned outside event mode queues its skill, so the next Update
        // summons it; during the tutorial before story step 17 the request is ignored.
        if (!pBattleManager.IsEventMode && pSupporterData.IsSummonMode == false) {
            SetPetScenarioSpawn();
        }

        // A pet already summoned gets its passive effects recreated without one-shot extras.
        if (pSupporterData.IsSummonMode) {
            ReloadPassiveObject();
        }

        // 소환, 퇴장 이펙트 미리 생성
        StartEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_in") as GameObject;
        EndEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_out") as GameObject;

        //튜토리얼
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) {
            TutorialEndEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_defense_warp") as GameObject;
            TutorialEndEffect.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        BackEffectObject = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_back_effect") as GameObject;

        //펫 고유 스케일
        NormalScaleSize = CurrentTransform.localScale.x;
        // The pet's own scale serves both as its normal size and as the restore size for scale-up
        // motions.
        ScaleSize = NormalScaleSize;

        // From here on Update runs for this unit.
        IsActionStart = true;

        Debug.LogWarning("로딩 완료 ::: " + transform.name + " 펫 hp=" + pSupporterData.CurrentHP + "공속:" + pSupporterData.Datas.atkSPD + " 이속:" + pSupporterData.Datas.movSPD);

        Debug.LogWarning("리더위치:" + pLeaderObject.transform.position + "  펫 위치:" + this.CurrentTransform.position);

        //Billboard object add
        LoadBillboardObject();

        // Marks this pet slot as started, so a later init for the same slot goes straight to
        // battle idle in SetStartPetAnimation.
        if (ManagerCS.instance.IsPetStart[PetNumber] == false) {
            ManagerCS.instance.IsPetStart[PetNumber] = true;
        }
    }

    /// <summary>
    /// Sets up a supporter in the same order as InitPetAction, with the SUPPORTER tag and the hero
    /// scale table. Extra steps: a unit already summoned turns on its skill indicator with a timed
    /// switch-off, A6 third-skill objects belonging to this slot are collected and bound, and
    /// synastry data is read for combat.
    /// </summary>
    public void InitSupporterAction(int _SupportNumber, GameObject _AnimationObject, GameObject _CostumeObject, PlayersData _SupporterData, bool IsMO = false, bool IsTest = false)
    {
        pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();

        SupporterNumber = _SupportNumber;  

        transform.name = this.transform.name.Replace("(Clone)", string.Empty);
        transform.name = transform.name.Trim();

        // 종종 "Character"로 되어 있어 보임.
        gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
        CurrentTransform.tag = "SUPPORTER";
        CreatureType = CREATURE_TYPE.SUPPORTER_TYPE;

        if (!IsTest) {
            Vector3 LocalScale = ManagerCS.instance.FindHeroLocalScale(_SupporterData.Index);
            if (LocalScale == Vector3.zero) {
                transform.localScale = Vector3.one;
            }
            else {
                transform.localScale = LocalScale;
            }
        }

        // 애니메이션 인스턴스 & 코스튬 적용, 그림자 인스턴스
        AnimationObject = Instantiate(_AnimationObject) as GameObject;
        AnimationObject.name = _AnimationObject.name.Replace("(Clone)", string.Empty);
        AnimationObject.transform.parent = CurrentTransform;
        AnimationObject.transform.localPosition = Vector3.zero;
        AnimationObject.transform.localRotation = Quaternion.identity;

        //리소스에 있는 애니메이션 크기를 로컬스케일값으로 적용.
        AnimationObject.transform.localScale = _AnimationObject.transform.localScale;

        AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        SetCostumeObject(_CostumeObject);

        ShadowObject = CurrentTransform.FindChild("Shadow").gameObject;
        var shadowObject = ManagerCS.instance.LoadInGameResource("Re_Effect/shadow/e_shadow_supporter");
        ShadowObject_S = Instantiate(shadowObject) as GameObject;

        // 쿼터니온 때문에 쉐도우의 회전은 기존의 회전을 재생성에 사용한다.
        var tempQuaternion = ShadowObject_S.transform.rotation;
        ShadowObject_S.transform.parent = CurrentTransform;
        ShadowObject_S.transform.localPosition = new Vector3(0.0f, 0.008f, 0.0f);
        ShadowObject_S.transform.localRotation = tempQuaternion;

        // 데이터 설정 및 NavMesh 설정 후 준비 완료
        InitData();
        initNavMesh();
        EnemyObject = null;

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            List<MoSaveData> moleaderdatalist = pBattleManager.GetMoLeaderDataList();
            MoSaveData savedata = moleaderdatalist.Find(row => row.accidx == acc_id);

            GameObject playobject = null;

            if (savedata != null) {
                if (savedata.MoPlayObject != null) {
                    playobject = savedata.MoPlayObject;
                }
            }

            pLeaderObject = playobject;
            IsMOSupporter = pLeaderObject.GetComponent<LeaderAction>().GetMMO_Player();
        }
        else {
            pLeaderObject = ManagerCS.instance.LeaderObject;
        }
        pLeaderAction = pLeaderObject.GetComponent<LeaderAction>();

        SetStartAnimation();

        //출현 위치 선정.
        Vector3 pos = GetSupporterPosition();
        pNavMesh.Warp(pos);
        CurrentTransform.position = pos;

        pSupporterData = _SupporterData;
        SummonTime = pSupporterData.Datas.summontime;

        setSupporterView(pSupporterData.IsSummonMode);

        if (pSupporterData.IsSummonMode)
        {
            ReloadPassiveObject();
            // The indicator at SupporterNumber + 1 is switched off after the remaining summon
            // time; with SummonTime 20 and 8 seconds already elapsed it turns off after 12
            // seconds.
            pBattleManager.SkillEff3[SupporterNumber + 1].SetActive(true);
            StartCoroutine(SkillEff3Off(SummonTime - pSupporterData.SummonStartTime));
        }

        // 소환, 퇴장 이펙트 미리 생성
        StartEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_in") as GameObject;
        EndEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_out") as GameObject;

        //튜토리얼
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) {
            TutorialEndEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_defense_warp") as GameObject;
            TutorialEndEffect.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        BackEffectObject = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_back_effect") as GameObject;

        // Restore size for scale-up motions.
        ScaleSize = CurrentTransform.localScale.x;

        IsActionStart = true;

        Debug.LogWarning(transform.name + " 서포터hp=" + pSupporterData.CurrentHP + "공속:" + pSupporterData.Datas.atkSPD + " 이속:" + pSupporterData.Datas.movSPD);

        // Collects third-skill objects of type A6 whose hero id equals the slot number plus two,
        // so slot 0 matches hero id 2; each is cleared and bound to this unit's data. Pets never
        // fill this list.
        int idx;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out idx))  
        {
            for (int i = 0; i < ManagerCS.instance.liSkillThird.Count; i++) {
                if (ManagerCS.instance.liSkillThird[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE && _SupportNumber + 2 == ManagerCS.instance.liSkillThird[i].GetHeroID()) {
                    skillThirdList.Add(ManagerCS.instance.liSkillThird[i]);
                }
            }

            foreach (var skill in skillThirdList) {
                skill.Clear();
                skill.InitTargetData(pSupporterData, gameObject);
            }
        }

        //Billboard object add
        LoadBillboardObject();

        // 서포터 궁합
        _SupporterSynastryData.Init(_SupporterData.Index);
        // The synastry lookup uses the unit index and must run before the first attack, because
        // SetAttackData forwards the group and kind.
        SynastryHeroType = _SupporterSynastryData.GetSynastryGroup();
        SynastryKind = _SupporterSynastryData.GetSynastryType();
    }

    /// <summary>
    /// Replaces, rather than merges, the pet buff list; ignored before init.
    /// </summary>
    public void AddPetBuffSkill(List<PetBuffData> _buffdata) 
    {
        if(pSupporterData != null)
            pSupporterData.PetBuffSkillData = _buffdata;
    }

    /// <summary>
    /// Replaces the awaken pet skill list; ignored before init.
    /// </summary>
    public void AddPetAwakenSkill(List<AwakenPetSkillData> _dataList)
    {
        if (pSupporterData != null)
            pSupporterData.AwakenPetSkillDataList = _dataList;
    }

    //튜토리얼
    public void TutorialSetKnock()
    {
        // Scripted tutorial pushback. Random.Range with int bounds 0 and 3 yields 0, 1 or 2, so
        // one of the three negative distances is picked and the unit slides backward along its
        // facing over 0.2 seconds. It first faces the point one unit from the world origin in the
        // direction of its own position.
        float[] rtPos = new float[] { -1.5f, -2.0f, -3.5f };

        IsTutorialKnock = true;
        CurrentTransform.LookAt(Vector3.Normalize(transform.position) * 1);
        AnimationObject.transform.localRotation = Quaternion.identity;
        SetKnockBack(0.0f, 0.0f, 0.20f, rtPos[UnityEngine.Random.Range(0, 3)], EaseType.linear);
        resetNavMesh();

        // The back effect is parented so it follows the sliding unit.
        GameObject effect = Instantiate(BackEffectObject) as GameObject;
        effect.transform.position = CurrentTransform.position;
        effect.transform.parent = CurrentTransform;
    }

    /// <summary>
    /// Applies the costume through a ClothChangeCS found in the animation clone or added on a new
    /// child, renaming it to the clone's name. Cubemaps are then swapped on every renderer, whether
    /// or not a costume was given.
    /// </summary>
    private void SetCostumeObject(GameObject _CostumeResource) 
    {
        if(_CostumeResource != null) 
        {
            // 코스튬 데이터 설정 후 출력
            ClothChangeCS tempCS = AnimationObject.GetComponentInChildren<ClothChangeCS>();
            if(tempCS == null) 
            {
                GameObject NewObject = new GameObject();
                NewObject.transform.parent = AnimationObject.transform;
                NewObject.name = AnimationObject.name;
                tempCS = NewObject.AddComponent<ClothChangeCS>();
            }
            else
            {
                tempCS.transform.name = AnimationObject.name;
            }
            tempCS.SetHeroCostume(AnimationObject, _CostumeResource);
        }
        else { Debug.LogError(CurrentTransform.name + " : 코스튬 데이터 없음!"); }

        Transform[] temp = AnimationObject.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < temp.Length; i++) {
            if (temp[i].renderer != null) {
                ManagerCS.instance.ChangeCubemap(temp[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Copies the attack range from the MonsterAction on this object; UpdatePetState calls it again
    /// each time it evaluates a target.
    /// </summary>
    private void InitData()
    {
        var tempMonsterAction = CurrentTransform.GetComponent<MonsterAction>();

        AttackTargetDistance = tempMonsterAction.AttackTargetDistance;
    }

    /// <summary>
    /// Adds an agent if missing and tunes it: near-zero radius, height from the
    /// CharacterController, acceleration 100 and 360 degrees per second so starts and turns are
    /// almost immediate, and no stopping distance. Unity treats lower avoidance priority numbers as
    /// more important, so pets at 60 give way to supporters at 50.
    /// </summary>
    private void initNavMesh()
    {
        pNavMesh = CurrentTransform.GetComponent<NavMeshAgent>();
        if(pNavMesh == null) { pNavMesh = gameObject.AddComponent<NavMeshAgent>(); }

        pNavMesh.enabled = true;
        pNavMesh.radius = 0.001f;
        pNavMesh.height = charController.height;
        pNavMesh.speed = MoveSpeed;
        pNavMesh.acceleration = 100.0f;
        pNavMesh.angularSpeed = 360;
        pNavMesh.stoppingDistance = 0;

        if (this.CurrentTransform.tag.Equals("PET")) {
            pNavMesh.avoidancePriority = 60;
        }
        else {
            pNavMesh.avoidancePriority = 50;
        }

        // Anchoring the destination on the current position leaves the agent idle.
        pNavMesh.ResetPath();
        pNavMesh.SetDestination(CurrentTransform.position);
    }

    /// <summary>
    /// Stops the agent in place and restores MoveSpeed, undoing the speed scaling of SetMoveSpeed
    /// and the zero speed of SetStop. Called before most motion changes that should not move the
    /// unit.
    /// </summary>
    private void resetNavMesh()
    {
        pNavMesh.ResetPath();
        pNavMesh.speed = MoveSpeed;
        pNavMesh.SetDestination(CurrentTransform.position);
    }

    /// <summary>
    /// 네비게이션 체크를 사용하지 않을때 호출한다.
    /// </summary>
    public void EndNavMesh()
    {
        // The skill setup methods set enabled back to true before they place the unit.
        pNavMesh.enabled = false;
    }


    public NavMeshAgent GetNaviMesh()
    {
        return pNavMesh;
    }

    /// <summary>
    /// Rebuilds buff percentages from scratch each frame, called from UpdateBuffData before buffs
    /// are applied. Bases are 30 for attack speed and 10 for move speed, plus stat adjustments.
    /// SummonTime restarts from the base value and is extended for each active OVER_HEAT or
    /// DOGGED_CHASER passive.
    /// </summary>
    protected void InitBuffPersent()
    {
        OriginalAttackPowerPersent = 0.0f;
        IncreaseAttackPowerPersent = 0.0f;

        // With atkSPD 70 the attack-speed total is 70 + 30 = 100, a ratio of 1.0 in
        // UpdateAttackSpeed.
        OriginalAttackSpeedPersent = 30; // 공속 기본값
        IncreaseAttackSpeedPersent = 0.0f;

        OriginalMoveSpeedPersent = 10; //이속 기본값
        IncreaseMoveSpeedPersent = 0.0f;
        SummonTime = pSupporterData.Datas.summontime;

        OriginalAttackSpeedPersent += pSupporterData.ObjectAdapterData.atkSPD;
        OriginalMoveSpeedPersent   += pSupporterData.ObjectAdapterData.movSPD;

        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE || pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DOGGED_CHASER_TYPE)
            {
                // The extension is the adjustment percent of the current SummonTime, truncated to
                // whole seconds: SummonTime 20 with an adjustment of 50 adds 10, and an adjustment
                // of 0 adds nothing. A second matching passive works from the already extended
                // value.
                SummonTime += (int)(pSupporterData.PassiveSkillList[i].IsPassiveActive == true ? (pSupporterData.ObjectAdapterData.summontime == 0 ? 0 : ((pSupporterData.ObjectAdapterData.summontime) * SummonTime) * 0.01f) : 0); //시간 0일때는 초기값 그대로를 쓰고, 아니면 비율만큼 더한다.
            }
        }
    }

    /// <summary>
    /// 서포터 대기 상태 시작(전투대기모션)
    /// </summary>
    private void SetStartAnimation()
    {
        SetAnimation(BATTLE_IDLE_DATA, false);
    }

    /// <summary>
    /// Plays battle idle when the pet slot has started before, when the pet is not awaken grade, or
    /// in the dungeon mode; otherwise the current motion is left for the cheer-up.
    /// </summary>
    private void SetStartPetAnimation(int _petNumber,int _grade,bool _isMo)
    {
        if (ManagerCS.instance.IsPetStart[_petNumber] == true)
        {
            SetStartAnimation();
        }
        else
        {
            if (_grade != GameConstraints.Pet_AwakenGrade || _isMo)
            {
                SetStartAnimation();
            }
        }
    }

    /// <summary>
    /// Holds bPetCheerUpState for AwakenPetCheerUpTime times 0.1 seconds, so a value of 30 gives 3
    /// seconds, then returns to battle idle. IsPlayAnimation reports false for pets during this
    /// time.
    /// </summary>
    private IEnumerator CoroutinePetCheerUp()
    {
        bPetCheerUpState = true;
        yield return new WaitForSeconds(ServerCommon.GameConstraints.AwakenPetCheerUpTime * 0.1f);
        bPetCheerUpState = false;
        SetStartAnimation();
    }

    /// <summary>
    /// 모션 시작
    /// </summary>
    private void SetAnimation(AnimationData motion, bool _IsAttackType)
    {
		// A null motion is ignored and CurrentAnimationData stays as it was.
		if(motion == null)
			return;
        
        // CrossFade blends over 0.2 seconds; otherwise the clip is stopped and restarted from its
        // beginning.
        if (motion.CrossFade_Mode) {
            AnimationObject.animation.CrossFade(motion.Animation_Name, 0.2f);
        }
        else {
            AnimationObject.animation.Stop();
            AnimationObject.animation.Play(motion.Animation_Name);
        }

        if (motion.ActionInfo != null)
        {
            // Scale-up motions enlarge the unit at once and leave restoring to a timed reset
            // started through ManagerCS; IsCancelMotion also restores ScaleSize.
            if (motion.ActionInfo.IsScaleUp)
            {
                ManagerCS.instance.StartCoroutineScaleReset(ref ScaleSize, CurrentTransform, motion.ActionInfo.ScaleUpTime);
                CurrentTransform.localScale *= motion.ActionInfo.ScaleUpSize;
            }
        }

        AnimationObject.animation.wrapMode = motion.Animation_Wrap;
        // Speed is reset to 1 here; attack and skill modes apply attack speed afterwards through
        // UpdateAttackSpeed.
        AnimationObject.animation[motion.Animation_Name].speed = 1.0f;
        // Resetting the clock restarts every timed event of the motion. Callers that start the
        // same motion each frame, such as the move and approach paths with RUN_DATA, keep that
        // motion's clock at zero.
        motion.AnimationStartTime = 0.0f;
        motion.MoveStartPosition = CurrentTransform.position;
        // IsAttackType decides whether the motion's event times are divided by the attack-speed
        // ratio.
        motion.IsAttackType = _IsAttackType;
        CurrentAnimationData = motion;

        // IsMotionMoveLock is cleared, so SetFrontRayCheck only takes effect when it runs after
        // SetAnimation, which is the order the attack paths use.
        IsMotionMoveLock = false;
        IsFirstAttack = false;
        // One-shot flags of all messages, effects, sounds and moves are cleared so they fire again
        // in this playthrough.
        for (int i = 0; i < motion.SendMsgList.Length; i++)
            motion.SendMsgList[i].AlreadyCall = false;
        for (int i = 0; i < motion.EffectSetting.Length; i++)
            motion.EffectSetting[i].isEffect = false;
        for (int i = 0; i < motion.SoundSetting.Length; i++)
            motion.SoundSetting[i].isSoundOn = false;
        for (int i = 0; i < motion.MoveSetting.Length; i++)
            motion.MoveSetting[i].IsMoveStart = false;
    }

    /// <summary>
    /// Captures the current uniform scale, waits the given time, then restores it.
    /// </summary>
    IEnumerator CorutineScaleReset(float _Time)
    {
        ScaleSize = CurrentTransform.localScale.x;

        yield return new WaitForSeconds(_Time);

        CurrentTransform.localScale = Vector3.one * ScaleSize;
    }

    /// <summary>
    /// Pets report nothing playing during the cheer-up, and a null motion is never playing;
    /// otherwise the Animation component is asked about the clip name.
    /// </summary>
    private bool IsPlayAnimation(AnimationData motion)
    {
        if (CurrentTransform.tag.Equals("PET")) {
            if (bPetCheerUpState) {
                return false;
            }
        }

        if (motion == null)
        {
            return false;
        }

        return AnimationObject.animation.IsPlaying(motion.Animation_Name);
    }

    /// <summary>
    /// 유닛의 패시브 또는 각성기술을 가지고 있는가. 
    /// 반환이 True라면 out값에 해당 리스트 인덱스 번호를 반환.  
    /// </summary>
    protected bool IsCorrectPassive(AWAKENING_SKILL_TYPE passiveType, out int Idx)
    {
        // Returns the index of the first non-null entry whose type matches, skipping
        // NOT_PASSIVE_TYPE; gives -1 and false when the list is null or nothing matches.
        if (pSupporterData.PassiveSkillList == null) {
            Idx = -1;
            return false;
        }

        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) //지속형
        {
            if (pSupporterData.PassiveSkillList[i] == null) {
                continue;
            }

            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.NOT_PASSIVE_TYPE) continue;

            if (passiveType == pSupporterData.PassiveSkillList[i].PassiveType) {
                Idx = i;
                return true;
            }
        }

        Idx = -1;
        return false;
    }

    /// <summary>
    /// 모션의 캔슬 시간이 지났다면 다음 모션으로 넘어갈 수 있도록 한다.
    /// </summary>
    private bool IsCancelMotion(AnimationData _motion)
    {
        // True once the motion has run past its cancel time divided by the attack-speed ratio; a
        // motion without info or with a cancel time of zero or less never cancels. With cancel
        // time 0.6 and an attack-speed total of 150 the window opens at 0.6 / 1.5 = 0.4 seconds.
        // Reaching it also restores the uniform scale.
        if (_motion == null || _motion.ActionInfo == null)
        {
            return false;
        }

        if (_motion.ActionInfo.AttackCancelTime <= 0.0f)
        {
            return false;
        }

        float tmpAttackSpeed = pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent;
        if (_motion.AnimationStartTime >= _motion.ActionInfo.AttackCancelTime / (tmpAttackSpeed / 100.0f))
        {
            CurrentTransform.localScale = Vector3.one * ScaleSize;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 서포트가 이동상태인지 체크(그림자 및 이펙트 관련 부분)
    /// </summary>
    private bool IsMoveState()
    {
        if (IsMove)
            return true;

        return false;
    }

    
    /// <summary>
    /// Variant of UpdateMotionEffect for mirrored units: effects are shown on time but are not
    /// registered through SetEffectCollision with this unit and PlayCombatData.
    /// </summary>
    private void UpdateNPCMotionEffect(AnimationData _Motion)
    {
        float tmpAttackSpeed = 100.0f;
        if (_Motion.IsAttackType)
            tmpAttackSpeed = pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent;

        float tmpEffect_StartTime = 0.0f;
        for (int i = 0; i < _Motion.EffectSetting.Length; i++)
        {
            if (_Motion.EffectSetting[i].isEffect) continue;

            // With Effect_StartTime 0.5 and an attack-speed total of 200 the effect fires at 0.25
            // seconds; non-attack motions use 100, so their times are unscaled.
            tmpEffect_StartTime = _Motion.EffectSetting[i].Effect_StartTime / (tmpAttackSpeed / 100.0f);
            if (_Motion.AnimationStartTime >= tmpEffect_StartTime)
            {
                if (_Motion.EffectSetting[i].Effect_Data != null) {
                    _Motion.EffectSetting[i].Effect_Data.setNormalEffect();
                    _Motion.EffectSetting[i].isEffect = true;
                }
                else {
                    Debug.Log(CurrentTransform.name + " Effect Object NULL!! Once");
                }
            }
        }
        if (IsFirstAttack)
        {
            for (int i = 0; i < _Motion.EffectSetting.Length; i++)
            {
                if (_Motion.EffectSetting[i].Effect_Data != null)
                    _Motion.EffectSetting[i].Effect_Data.SetEffectCollisionTroubleData();
            }
        }
    }

    /// <summary>
    /// 모션에 필요한 effect 정보 출력
    /// </summary>
    private void UpdateMotionEffect(AnimationData _Motion)
    {
        // 기준치 초기화
        float tmpAttackSpeed = 100.0f;
        // Fires each effect once its scaled start time has passed. setNormalEffect runs before
        // SetEffectCollision registers the effect with this unit and PlayCombatData, so hits use
        // whatever SetAttackData stored when the motion began.
        if (_Motion.IsAttackType)
            tmpAttackSpeed = pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent;

        float tmpEffect_StartTime = 0.0f;
        for (int i = 0; i < _Motion.EffectSetting.Length; i++)
        {
            if (_Motion.EffectSetting[i].isEffect) continue;

            tmpEffect_StartTime = _Motion.EffectSetting[i].Effect_StartTime / (tmpAttackSpeed / 100.0f);
            if (_Motion.AnimationStartTime >= tmpEffect_StartTime)
            {
                if (_Motion.EffectSetting[i].Effect_Data != null) {
                    //이펙트 데이터를 먼저 설정 후 CollisionEffect_Data에 이펙트를 등록함.
                    _Motion.EffectSetting[i].Effect_Data.setNormalEffect();
                    _Motion.EffectSetting[i].Effect_Data.SetEffectCollision(CurrentTransform, PlayCombatData);
                    _Motion.EffectSetting[i].isEffect = true;
                }
                else {
                    Debug.Log(CurrentTransform.name + " Effect Object NULL!! Once");
                }
            }
        }

        if (IsFirstAttack)
        {
            for (int i = 0; i < _Motion.EffectSetting.Length; i++)
            {
                if (_Motion.EffectSetting[i].Effect_Data != null)
                    _Motion.EffectSetting[i].Effect_Data.SetEffectCollisionTroubleData();
            }
        }
    }

    /// <summary>
    /// 모션에 필요한 MoveStart 및 정보 출력
    /// </summary>
    private void UpdateMotionMoveCharacter(AnimationData _Motion)
    {
        // 기준치 초기화
        float tmpAttackSpeed = 100.0f;
        // Starts each move segment with nonzero length once its scaled start time is reached.
        // Update skips this while a move runs, so a segment due meanwhile starts late with its
        // original window, and UpdateKnockBack computes progress from the current clock: a window
        // of 0.3 to 0.7 triggered at 0.5 begins at progress 0.5.
        if (_Motion.IsAttackType)
            tmpAttackSpeed = pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent;

        AnimationMoveData tmpAnimationMoveData = null;
        float tmpMove_StartTime = 0.0f;
        float tmpMove_EndTime = 0.0f;
        for (int i = 0; i < _Motion.MoveSetting.Length; i++)
        {
            tmpAnimationMoveData = _Motion.MoveSetting[i];
            if (tmpAnimationMoveData.IsMoveStart) continue;
            if (tmpAnimationMoveData.Move_Length == 0.0f) continue;

            tmpMove_StartTime = tmpAnimationMoveData.Move_StartTime / (tmpAttackSpeed / 100.0f);
            tmpMove_EndTime = tmpAnimationMoveData.Move_EndTime / (tmpAttackSpeed / 100.0f);

            if (_Motion.AnimationStartTime >= tmpMove_StartTime)
            {
                tmpAnimationMoveData.IsMoveStart = true;
                SetKnockBack(_Motion.AnimationStartTime, tmpMove_StartTime, tmpMove_EndTime, tmpAnimationMoveData.Move_Length, tmpAnimationMoveData.Move_EaseCurve);
            }
        }
    }

    /// <summary>
    /// 모션에 필요한 사운드 출력
    /// </summary>
    private void UpdateMotionSound(AnimationData _Motion)
    {
        // 기준치 초기화
        float tmpAttackSpeed = 100.0f;
        // Plays each sound once when its scaled start time is reached, with its loop time.
        if (_Motion.IsAttackType)
            tmpAttackSpeed = pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent;

        SoundData temSoundData = null;
        float tmpSound_StartTime = 0.0f;
        for (int i = 0; i < _Motion.SoundSetting.Length; i++)
        {
            temSoundData = _Motion.SoundSetting[i];
            if (temSoundData.isSoundOn) continue;

            tmpSound_StartTime = temSoundData.Sound_StartTime / (tmpAttackSpeed / 100.0f);
            if (_Motion.AnimationStartTime >= tmpSound_StartTime)
            {
                temSoundData.isSoundOn = true;
                SoundPlay.instance.Play(temSoundData.Sound_Number, SOUND_TYPE.EFFECT_TYPE, temSoundData.Sound_LoopTime);
            }
        }
    }

    /// <summary>
    /// 모션에 필요한 함수 출력
    /// </summary>
    private void UpdateMotionSendMethod(AnimationData _Motion)
    {
        // 기준치 초기화
        float tmpAttackSpeed = 100.0f;
        // Calls the named method on the configured object through SendMessage once, after the
        // scaled delay.
        if (_Motion.IsAttackType)
            tmpAttackSpeed = pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent;

        float tmpSendMsg_DelayTime = 0.0f;
        for (int i = 0; i < _Motion.SendMsgList.Length; i++)
        {
            if (_Motion.SendMsgList[i].AlreadyCall) continue;

            tmpSendMsg_DelayTime = _Motion.SendMsgList[i].DelayTime / (tmpAttackSpeed / 100.0f);
            if (_Motion.AnimationStartTime >= tmpSendMsg_DelayTime)
            {
                _Motion.SendMsgList[i].MethodObject.SendMessage(_Motion.SendMsgList[i].FunctionName);
                _Motion.SendMsgList[i].AlreadyCall = true;
            }
        }
    }

    /// <summary>
    /// 현재 스킬의 사용이 쿨타임에 있는지 체크.
    /// <param name="_IsTestMode">쿨타임을 무시하는 테스트 모드인지 여부</param>
    /// <param name="TimerCount">남은 서포터 지속 시간 출력</param>
    /// <param name="TimerPersent">타이머 퍼센트값 출력</param>
    /// <returns>쿨타임이 이번에 종료되었는지의 여부</returns>
    /// </summary>
    public bool UpdatePrimarySkillCoolTimeNumber(bool _IsTestMode, out int TimerCount, out float TimerPersent)
    {
        // Runs the primary skill cooldown while IsSkillCoolTime is set. Outputs the whole seconds
        // left in the current summon (0 when not summoned) and cooldown progress as elapsed over
        // skillcool; with skillcool 30 and 15 seconds elapsed the fill is 0.5. Returns true only
        // in the call that ends the cooldown. Test mode clears the cooldown at once and returns
        // false.
        TimerCount = 0;
        TimerPersent = 0.0f;

        if (pSupporterData == null) return false;

        if (!pSupporterData.IsSkillCoolTime) return false;

        if (_IsTestMode)
        {
            pSupporterData.IsSkillCoolTime = false;
            return false;
        }

        //스킬 쿨타임 카운트
        pSupporterData.SkillCoolStartTime += Time.deltaTime;

        //서포터 지속 시간(쿨타임과 별개)
        if (pSupporterData.IsSummonMode) {
            TimerCount = (int)(SummonTime - pSupporterData.SummonStartTime);
        }
        else {
            TimerCount = 0;
        }

        TimerPersent = pSupporterData.SkillCoolStartTime / pSupporterData.Datas.skillcool;
        if (pSupporterData.SkillCoolStartTime >= pSupporterData.Datas.skillcool) {
            pSupporterData.IsSkillCoolTime = false;
            return true;
        }

        return false;
    }

    // 초각성 서포터 스킬 쿨타임. ==> UI - TimeLabel.
    public bool UpdatePrimary2SkillCoolTimeNumber(bool _IsTestMode, out int TimerCount, out float TimerPersent)
    {
        // Super-awaken cooldown tick, where BPTime serves as both duration and cooldown. Outputs
        // remaining whole seconds and progress; it returns false in every case, including the call
        // that ends the cooldown, and does nothing when PrimarySkillData2 is null or its optionidx
        // is 0 or less.
        TimerCount = 0;
        TimerPersent = 0.0f;

        if (pSupporterData.PrimarySkillData2 == null) return false;

        if (pSupporterData.PrimarySkillData2.optionidx <= 0) return false;

        if (!pSupporterData.IsAwakenPrimary2SkillCoolTime) return false;


        if (_IsTestMode) {
            pSupporterData.IsAwakenPrimary2SkillCoolTime = false;
            return false;
        }

        //스킬 쿨타임 카운트
        pSupporterData.AwakenPrimary2SkillCoolStartTime += Time.deltaTime;

        // 초각성 스킬은 쿨타임과 지속시간이 한가지 시간으로 사용되는 부분.
        if (pSupporterData.AwakenPrimary2SkillCoolStartTime >= pSupporterData.PrimarySkillData2.BPTime) {
            pSupporterData.IsAwakenPrimary2SkillCoolTime = false;
            return false;
        }

        TimerCount = (int)(pSupporterData.PrimarySkillData2.BPTime - pSupporterData.AwakenPrimary2SkillCoolStartTime);
        TimerPersent = (pSupporterData.AwakenPrimary2SkillCoolStartTime / pSupporterData.PrimarySkillData2.BPTime);

        return false;
    }

    /// <summary>
    /// 일반 공격 모션 상태
    /// </summary>
    private void UpdateAttackMode()
    {
        //적이 있을 경우
        if (EnemyObject != null) {
            // Attack mode first drops the target and ends the sequence if it is a dead, shadowed
            // or reserved monster, an opened box or a dead goblin; otherwise the unit keeps facing
            // it. Then attack speed is applied, blockers ahead are checked and the combo advances.
            MonsterAction tempMonsterAction = EnemyObject.GetComponent<MonsterAction>();
            if (tempMonsterAction != null) {
                if (tempMonsterAction.MonsterHP <= 0) {
                    EnemyObject = null;
                    ResetAttackMode();
                    return;
                }
                //그림자 모드
                if (tempMonsterAction.GetShadowMode()) //<<Barrier
                {
                    EnemyObject = null;
                    ResetAttackMode();
                    return;
                }

                //앞에 장애물 존재
                if (tempMonsterAction.GetReservationReady()) {
                    EnemyObject = null;
                    ResetAttackMode();
                    return;
                }
            }

            BoxAction tempBoxAction = EnemyObject.GetComponent<BoxAction>();
            if (tempBoxAction != null) {
                if (tempBoxAction.IsBoxOpen) {
                    EnemyObject = null;
                    ResetAttackMode();
                    return;
                }
            }

            GoblinAction tempGoblinAction = EnemyObject.GetComponent<GoblinAction>();
            if (tempGoblinAction != null) {
                if (tempGoblinAction.GoblinHP <= 0) {
                    EnemyObject = null;
                    ResetAttackMode();
                    return;
                }
            }

            SetSupporterDirection(EnemyObject.transform.position);
        }
        else {
            ResetAttackMode();
            return;
        }

        //별도의 로직으로 공격 속도 계산
        UpdateAttackSpeed(CurrentAnimationData);

        SetFrontRayCheck();

        // Last combo step: with three attack motions, index 2 plus one equals the length, so the
        // sequence just waits for that motion to stop and then ends; attack mode does not wrap
        // back to step 0 itself.
        if ((CurAttackNumber + 1) >= ATTACK_DATA.Length) {
            if (!IsPlayAnimation(ATTACK_DATA[CurAttackNumber])) {
                ResetAttackMode();
            }
            return;
        }
        //모션을 캔슬 할 상황이라면
        if (IsCancelMotion(ATTACK_DATA[CurAttackNumber])) {
            // Reaching the cancel window advances the combo before the motion finishes; otherwise
            // the next step starts when the motion stops. Each step refills attack data with the
            // new attack number and, for dungeon pets, sends an attack message.
            if (EnemyObject != null) {
                CurAttackNumber++;
                resetNavMesh();
                SetAnimation(ATTACK_DATA[CurAttackNumber], true);
                SetAttackData(false, (CurAttackNumber + 1), ATTACK_KIND.NORMAL);
                OrderMoPetAttack();
            }
            else {
                ResetAttackMode();
            }
        }
        //애니메이션이 끝났으면 다음 콤보를 실행합니다
        else if (!IsPlayAnimation(ATTACK_DATA[CurAttackNumber])) {
            if (EnemyObject != null) {
                CurAttackNumber++;
                resetNavMesh();
                SetAnimation(ATTACK_DATA[CurAttackNumber], true);
                SetAttackData(false, (CurAttackNumber + 1), ATTACK_KIND.NORMAL);
                OrderMoPetAttack();
            }
            else {
                ResetAttackMode();
            }
        }
    }

    /// <summary>
    /// 스킬 공격 모션 상태
    /// </summary>
    private void UpdateSkillMode()
    {
        //별도의 로직으로 공격 속도 계산
        UpdateAttackSpeed(CurrentAnimationData);

        // During the first 0.2 seconds of a skill the unit keeps facing its target, or searches
        // for one from the leader's position.
        SkillStartTime += Time.deltaTime;
        if (SkillStartTime <= 0.2f)
        {
            if (EnemyObject != null)
            {
                SetSupporterDirection(EnemyObject.transform.position);
            }
            else
            {
                EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
            }
        }

        // 스킬사용 모션이 끝났으면 대기모션을 실행합니다
        if (SKILL_DATA_ARR[0] != null)
        {
            // The skill ends once the primary skill motion is not playing; a pet, whose entry is
            // null, leaves skill mode on the next frame. Ending returns to battle idle with attack
            // mode off.
            if (!IsPlayAnimation(SKILL_DATA_ARR[0])) {
                IsSkillMode = false;
                IsAttackMode = false;
                resetNavMesh();
                SetAnimation(BATTLE_IDLE_DATA, false);
            }
        } else {
            IsSkillMode = false;
            IsAttackMode = false;
            resetNavMesh();
            SetAnimation(BATTLE_IDLE_DATA, false);
        }
    }

    /// <summary>
    /// 별도의 로직으로 공격 속도 계산(이 함수는 빈번하게 호출되면 재조정해야됨)
    /// </summary>
    private void UpdateAttackSpeed(AnimationData _motion)
    {
        // Clip speed is the attack-speed total over 100: atkSPD 70 plus base 30 plus a 20 buff
        // gives 1.2.
        float tmpAttackSpeed = ((pSupporterData.Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent) / 100.0f);
        AnimationObject.animation[(_motion.Animation_Name)].speed = tmpAttackSpeed;
    }

    /// <summary>
    /// Builds the combat snapshot used by the motion's hits. Skill calls clear the hit list, drop
    /// an active fatal blow and, for PRIMARY1, add super-awaken BP and roll a new fatal blow; they
    /// also add the spPW adjustment to BP. CollisionAfterStartSkillType is reset first, so only a
    /// fatal blow rolled in this call is forwarded.
    /// </summary>
    private void SetAttackData(bool _IsSkill, int _AttackNum, ATTACK_KIND _Atk_Kind)
    {
        int tmpBP = pSupporterData.Datas.spPW;

        if (HitMonsterIDList == null) HitMonsterIDList = new List<Hit_ID_SaveCalss>();

        CollisionAfterStartSkillType = COLLISION_AFTER_SPECIAL_SKILL.NONE;

        if (_IsSkill) {
            IsKnockBack = false;
            HitMonsterIDList.Clear();
            ClearFatalBlow();

            if (_Atk_Kind == ATTACK_KIND.PRIMARY1) {
                UpdateSuperAwakenSkillBattlePoint(); //(초각성 스킬) BP 누적

                CheckPrimaryPlayPassiveSkill();
            }

            tmpBP += (int)pSupporterData.ObjectAdapterData.spPW;
        }

        // Attack is atkPW raised by the sum of buff and adjustment percents, truncated: atkPW 1000
        // with a 20 buff and a 10 adjustment gives 1000 * 1.3 = 1300. Crit damage bounds use only
        // their own adjustment percents.
        int tmpAtk = (int)((int)pSupporterData.Datas.atkPW * (1 + (OriginalAttackPowerPersent + IncreaseAttackPowerPersent + pSupporterData.ObjectAdapterData.atkPW) * 0.01f));
        int tmpDef = pSupporterData.Datas.defPW;
        int tmpCriRate = pSupporterData.Datas.criC;
        int tmpMinCriDmg = (int)(pSupporterData.Datas.minCriD * (1 + (pSupporterData.ObjectAdapterData.minCriD) * 0.01f));
        int tmpMaxCriDmg = (int)(pSupporterData.Datas.maxCriD * (1 + (pSupporterData.ObjectAdapterData.maxCriD) * 0.01f));
        int tmpCriAvoid = pSupporterData.Datas.ccres;
        int tmpDecEnemyDmg = pSupporterData.Datas.resAll;
        int tmpIgnoreEnemyArmor = pSupporterData.Datas.ignoreEnArmor;

        PlayCombatData.SetAttackData(pSupporterData.Index, _Atk_Kind, CreatureType, SynastryHeroType, SynastryKind, CollisionAfterStartSkillType, tmpAtk, tmpDef, tmpCriRate, tmpMinCriDmg, tmpMaxCriDmg, tmpCriAvoid, tmpDecEnemyDmg, tmpIgnoreEnemyArmor, tmpBP, pSupporterData.RevisionAtk1, pSupporterData.RevisionAtk2, pSupporterData.RevisionAtk3, _AttackNum, pSupporterData.Datas, pSupporterData.PrimarySkillData, pSupporterData.PrimarySkillData2, pSupporterData.SecondarySkillData, pSupporterData.PassiveSkillData, pSupporterData.PassiveSkillData2, pSupporterData.AwakenPetSkillDataList, pSupporterData.PetBuffSkillData);
    }

    /// <summary>
    /// Primary-skill passive hook; it only runs the fatal-blow roll.
    /// </summary>
    public void CheckPrimaryPlayPassiveSkill()
    {
        CheckPlayPassiveFatalBlow();
    }

    /// <summary>
    /// Rolls the fatal-blow passive's chance; on success it marks the next collisions as
    /// AWAKEN_FATAL_BLOW, sets the passive active, shows its effect and adds its stats in capped
    /// additive mode.
    /// </summary>
    protected void CheckPlayPassiveFatalBlow()
    {
        if (pSupporterData.PassiveSkillList == null)
            return;
        if (pSupporterData.PassiveSkillList.Count <= 0)
            return;

        int idx;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, out idx) && IsBuffChance(idx)) {
            CollisionAfterStartSkillType = COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW;
            bActiveFatalBlow = true;

            pSupporterData.PassiveSkillList[idx].IsPassiveActive = true;
            CreateEffectObject("Re_Effect/re_condition/e_transcendence_power", EFFECT_ROOT_TYPE.GROUND_TYPE);
            ChangePassiveStat(pSupporterData.PassiveSkillList[idx], true, true);
        }
    }

    /// <summary>
    /// Clears only the active flag of the fatal-blow passive; stat changes made when it fired are
    /// not reverted here.
    /// </summary>
    protected void ClearFatalBlow()
    {
        int idx;
        if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, out idx) && //치명타 조건이 있는가
            pSupporterData.PassiveSkillList[idx].IsPassiveActive) { // 치명타 발동중이면 
        	pSupporterData.PassiveSkillList[idx].IsPassiveActive = false;    	
        }
    }

    /// <summary>
    /// 공격 모션 종료
    /// </summary>
    private void ResetAttackMode()
    {
        // Stop in place, battle idle, leave attack mode and start the 0.2 second think pause;
        // dungeon pets also report a stop.
        resetNavMesh();
        SetAnimation(BATTLE_IDLE_DATA, false);
        IsAttackMode = false;
        IsThinkMode = true;
        ThinkStartTime = Time.time;

        OrderMoPetStop();
    }

    /// <summary>
    /// Heal skills are the instant and tick types; kinds other than PRIMARY1 and PRIMARY2 are never
    /// heals.
    /// </summary>
    public bool IsHealData(SKILL_KIND _SKILL_KIND)
    {
        SKILL_TYPE temSKILL_TYPE = SKILL_TYPE.NONE_TYPE;
        if (_SKILL_KIND == SKILL_KIND.PRIMARY1)
            temSKILL_TYPE = pSupporterData.PrimarySkillData.SkillType;
        else if (_SKILL_KIND == SKILL_KIND.PRIMARY2)
            temSKILL_TYPE = pSupporterData.PrimarySkillData2.SkillType;

        if (temSKILL_TYPE == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
            return true;
        else if (temSKILL_TYPE == SKILL_TYPE.TICK_HEAL_TYPE)
            return true;

        return false;
    }

    /// <summary>
    /// The same test applied directly to the super-awaken skill; expects PrimarySkillData2 to be
    /// present.
    /// </summary>
    public bool IsSuperAwakenPrimaryHealData()  // 초각성 액티브가 회복형인가
    {
        SKILL_TYPE temSKILL_TYPE = pSupporterData.PrimarySkillData2.SkillType;

        if (temSKILL_TYPE == SKILL_TYPE.INSTANTLY_HEAL_TYPE) // 초각성 회복형.
            return true;
        else if (temSKILL_TYPE == SKILL_TYPE.TICK_HEAL_TYPE) // 도트힐.
            return true;

        return false;
    }


    #region Dungeon Pet Move
    /// <summary>
    /// 소환수가 리더 뒤쪽으로 순간이동 한다.
    /// </summary>
    public void SetPetTwistDungeonRespawn(Transform LeaderTrans)
    {
        //튜토리얼
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) {
            // Before story step 17 of the basic-play tutorial the request is ignored.
            if (StoryBoard.instance.storyIdx < 17) {
                return;
            }
        }
        // Places the pet 2 units behind and 1 to the right of the leader and queues its skill;
        // that skill places the pet again at its own start position on the next Update.
        float min = 2.0f;
        IsSkillStart = true;

        gameObject.transform.position = LeaderTrans.position + LeaderTrans.forward * -min+ LeaderTrans.right * min * 0.5f;
    }

    /// <summary>
    /// 소환수 등장 스킬 시작(Storyboard 부분, 캐릭터 소환 시)
    /// </summary>
    public void SetPetScenarioSpawn()
    {
        //튜토리얼
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) {
            if (StoryBoard.instance.storyIdx < 17) {
                return;
            }
        }
        // Queues the pet skill so the next Update summons the pet.
        IsSkillStart = true;
    }

    /// <summary>
    /// 소환수가 대화 후 등장하는 부분(Storyboard)
    /// </summary>
    /// <param name="_appear"></param>
    public void SetPetScenarioAppear(bool _appear)
    {
        // Appearing marks the pet summoned, puts it 0.5 behind and 1 right of the leader, plays
        // the summon effect, queues its skill and shows it; disappearing reverses this. In the
        // dungeon mode the death flag follows, which stops or resumes all pet processing in
        // Update.
        if (_appear)
        {
            float min = 2.0f;
            pSupporterData.IsSummonMode = true;
            Vector3 pos = pLeaderAction.transform.position + pLeaderAction.transform.forward * -min * 0.25f + pLeaderAction.transform.right * min * 0.5f;
            transform.position = pos;
            
            DrawStartEffect();
            IsSkillStart = true;

            setSupporterView(true);

            if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
                MO_DungeonCharacterDeath = false;
        }
        else
        {
            pSupporterData.IsSummonMode = false;
            DrawEndEffect();
            IsSkillStart = false;
            setSupporterView(false);

            if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
                MO_DungeonCharacterDeath = true;
        }
    }
    #endregion

    public bool GetSuppoterSkillCoolTime()
    {
        return pSupporterData.IsSkillCoolTime;
    }

    #region 서포터 스킬 사용
    /// <summary>
    /// 서포터 스킬 사용 버튼을 누르면 실행
    /// </summary>
    public void SetSupporterSkill_btn()
    {
        //튜토리얼
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) {
            // Same tutorial gate as the pet spawn methods.
            if (StoryBoard.instance.storyIdx < 17) {
                return;
            }
        }

        // A request already waiting for Update is not replaced.
        if (IsSkillStart) return;

        // StartSupporterSkill validates the request, records PRIMARY1 and, if the unit is
        // currently summoned, dismisses it first.
        bool tempflag = StartSupporterSkill(true);

        if (tempflag) {
            IsSkillStart = true;
            eSkillKind = SKILL_KIND.PRIMARY1;

            //모던전 코드 추가
            if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
                // Outside the dungeon the shared cooldown, indicator, passive roll and A6 reset
                // happen at press time; in the dungeon mode ReceiveMoSummon sets the shared
                // cooldown once the server answers.
                pBattleManager.SetTotalCoolTime();
                pBattleManager.SkillEff3[SupporterNumber + 1].SetActive(true);
                setPassiveSkill(true);
                int idx1;
                if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out idx1)) {
                    for (int i = 0; i < skillThirdList.Count; i++) {
                        if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE && skillThirdList[i] != null) {
                            skillThirdList[i].Clear();
                            skillThirdList[i].GetEffectActive(false);
                        }
                    }
                }
            }

            //BP Bar reset
            if (UIButton.current != null) {
                // Maps the pressed button names skillbtn1 to skillbtn5 onto fill slots 0 to 4; any
                // other sender leaves the fill untouched.
                int targetPosition = -1;
                switch (UIButton.current.name) {
                    case "skillbtn1": targetPosition = 0; break;
                    case "skillbtn2": targetPosition = 1; break;
                    case "skillbtn3": targetPosition = 2; break;
                    case "skillbtn4": targetPosition = 3; break;
                    case "skillbtn5": targetPosition = 4; break;
                }

                if (targetPosition >= 0)
                {
                    pBattleManager.ResetPrimarySkillFillAmount(targetPosition);
                }
            }
            //Sound Effect
            SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE, 0.0f); 
        }
    }

    /// <summary>
    /// ActiveSkill 작동 여부. 발동하면 액티브 패시브 버프 유지시간 셋팅 
    /// </summary>
    private void setPassiveSkill(bool _isActive)
    {
        // With true, each passive's chance is rolled. Winners get their effect unless their type
        // is handled elsewhere, mark slot 0 or 1 as timed when SkillTime is positive, then change
        // stats: most types overwrite adjustments through ChangePassiveStat, while DOGGED_CHASER,
        // OVER_HEAT and STRAIGHT_RAZOR add uncapped stats and their effect only when the unit is
        // not yet summoned. Types in the skip list change no stats here. With false the
        // adjustments are cleared.
        if (pSupporterData.PassiveSkillList == null) return;


        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) //지속형
        {
            if (pSupporterData.PassiveSkillList[i] == null) {
                Debug.LogWarning("pSupporterData.suppoterSummonBuffList is null");
                continue;
            }

            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.NOT_PASSIVE_TYPE) continue;

            if (_isActive) {
                if (IsBuffChance(i)) {
                    if (pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A3_TYPE &&
                        pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A4_TYPE &&
                        pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A5_TYPE &&
                        pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A14_TYPE &&
                        //궁합에서는 해당 타입이 놓여저 있어도 효과처리가 아래에서 이루어진다.
                        pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.DOGGED_CHASER_TYPE && //펫-추격자
                        pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE &&
                        pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.STRAIGHT_RAZOR_TYPE)  //정밀조준
                    {
                        CreatePassiveEffect(pSupporterData.PassiveSkillList[i].PassiveType, false, i);
                    }
                    // Only list slots 0 and 1 have timers in Update; this marks them.
                    if (pSupporterData.PassiveSkillList[i].SkillTime > 0) //액티브의 경우 시간제한이 있는 것들
                    {
                        if (i == 0) {
                            IsLimitedPassive = true;
                        }
                        else if (i == 1)
                        {
                            IsLimitedPassive2 = true;
                        }
                    }

                    if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE || //의지: 쓸개
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE ||  //의지: 강철
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE ||//의지: 균형
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE || // 펫초 각성
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE ||  //펫초 각성.
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE ||  //펫초각성
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A3_TYPE ||            //궁합
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A4_TYPE ||            //궁합
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A5_TYPE ||            //궁합
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A14_TYPE ||           //궁합
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
                        continue;

                    
                    if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DOGGED_CHASER_TYPE || 
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE ||   
                        pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.STRAIGHT_RAZOR_TYPE)  
                    {
                        if (!pSupporterData.IsSummonMode) {
                            //최대력 보정을 타지 않도록 원본데이터를 조정한다.
                            ChangePassiveStatNotMaxCorrection(pSupporterData.PassiveSkillList[i]);
                            CreatePassiveEffect(pSupporterData.PassiveSkillList[i].PassiveType, false, i);
                        }
                    }
                    else {
                        ChangePassiveStat(pSupporterData.PassiveSkillList[i], false, false);
                    }
                }
            }
            else {
                // Deactivation replaces the adjustment stats with a fresh object, once per real
                // passive entry.
                pSupporterData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
            }
        }

        // After activation the adjusted stats are snapshotted for passives that need restoring.
        if (_isActive) {
            SetReverseData();
        }
    }

    /// <summary>
    /// When any chaser, overheat, deception or razor passive is present, a new ObjectReverseData is
    /// created and BagicStatCopyTo is called between it and the current adjustments;
    /// UpdateKillEnemyAwakenSkill puts this snapshot back when an A3 or A14 effect ends.
    /// </summary>
    private void SetReverseData()
    {
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            if (pSupporterData.PassiveSkillList[i] == null) {
                continue;
            }
            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.NOT_PASSIVE_TYPE) {
                continue;
            }

            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DOGGED_CHASER_TYPE ||
                pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE ||
                pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DECEPTION_MOVING_TYPE ||
                pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.STRAIGHT_RAZOR_TYPE) {
                pSupporterData.ObjectReverseData = new CombatUnitFloatAbilities_InGame();
                if (pSupporterData.ObjectAdapterData != null) {
                    pSupporterData.ObjectReverseData.BagicStatCopyTo(pSupporterData.ObjectAdapterData);
                }
            }
        }
    }
    /// <summary>
    /// 서포터 스킬이 켜질 때 각성 기술 타입에 맞는 이펙트를 붙혀준다.  
    /// </summary>
    /// <param name="_type">패시브 및 각성 스킬 타입</param>
    private void CreatePassiveEffect(AWAKENING_SKILL_TYPE _type, bool _IsReload, int PassiveID)
    {
        // Adds the ground effect for the passive type to that passive's effect list and marks the
        // passive active only for the handled types; any other type leaves IsPassiveActive false.
        // A3 and A14 show one of three stages by how far the adjustment has reached RateMax,
        // replacing the other stage objects when the stage changes. Reloads skip one-shot extras.
        bool tempActiveVaild = false;

        if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList == null)
        {
            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList = new List<GameObject>();
        }

        switch (_type)
        {
            case AWAKENING_SKILL_TYPE.DOGGED_CHASER_TYPE:
                // Ground effect
                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_chase", EFFECT_ROOT_TYPE.GROUND_TYPE));

                //Head Effect
                if (_IsReload == false) // 한번만  생성.
                    CreateEffectObject("Re_Effect/passive/e_chase_head", EFFECT_ROOT_TYPE.HEAD_TYPE);

                tempActiveVaild = true;
                break;

            case AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE:
                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_overheat", EFFECT_ROOT_TYPE.GROUND_TYPE));
                tempActiveVaild = true;
                break;

            case AWAKENING_SKILL_TYPE.DECEPTION_MOVING_TYPE:
                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_swift", EFFECT_ROOT_TYPE.GROUND_TYPE));
                tempActiveVaild = true;
                break;


            case AWAKENING_SKILL_TYPE.STRAIGHT_RAZOR_TYPE:
                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_sharp_blade", EFFECT_ROOT_TYPE.GROUND_TYPE));
                tempActiveVaild = true;
                break;

            #region 시간써서 지속되는것들
            case AWAKENING_SKILL_TYPE.A3_TYPE: // 공격력. 단계형식

                // Stage percent is the attack adjustment over RateMax, truncated: atkPW 25 with
                // RateMax 50 gives 50, which is stage 2; up to 30 is stage 1 and above 60 stage 3.
                int tmppersent = (int)((float)(pSupporterData.ObjectAdapterData.atkPW * 100.0f / (float)pSupporterData.PassiveSkillList[PassiveID].RateMax));

                // The first call creates the base rampage effect plus the current stage; later
                // calls only swap the stage object when the stage differs.
                if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage")) == null) {
                    pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage", EFFECT_ROOT_TYPE.GROUND_TYPE));
                    //1단계 이펙트
                    if (tmppersent <= 30) {
                        pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
                    }
                    //2단계 이펙트
                    else if (tmppersent <= 60) {
                        pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
                    }
                    //3단계
                    else {
                        pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
                    }
                }
                else { // 바닥 이펙트가 이미 존재하면, 단계가 바뀐 경우 이펙트 끄고 재생성.
                    //1단계일때
                    if (tmppersent <= 30) {
                        if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_1st")) == null) {
                            GameObject obj1 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_2nd"));
                            GameObject obj2 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_3rd"));

                            if (obj1 != null) {
                                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj1);
                                Destroy(obj1);
                            }
                            if (obj2 != null) {
                                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj2);
                                Destroy(obj2);
                            }

                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
                        }
                    }
                    //2단계일때
                    else if (tmppersent <= 60) {
                        if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_2nd")) == null) {
                            GameObject obj1 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_1st"));
                            GameObject obj2 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_3rd"));

                            if (obj1 != null) {
                                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj1);
                                Destroy(obj1);
                            }
                            if (obj2 != null) {
                                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj2);
                                Destroy(obj2);
                            }

                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
                        }
                    }
                    //3단계일때
                    else {
                        if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_3rd")) == null) {
                            GameObject obj1 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_1st"));
                            GameObject obj2 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_2nd"));

                            if (obj1 != null) {
                                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj1);
                                Destroy(obj1);
                            }
                            if (obj2 != null) {
                                pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj2);
                                Destroy(obj2);
                            }

                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_rampage_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
                        }
                    }
                }
                tempActiveVaild = true;
                break;

            case AWAKENING_SKILL_TYPE.A14_TYPE: // 치명타 대미지. 단계형식

                // Same staging for crit damage using minCriD; stage objects are swapped without a
                // base effect, and the extra effect appears with each swap unless reloading.
                int tmppersent1 = (int)((float)(pSupporterData.ObjectAdapterData.minCriD * 100.0f / (float)pSupporterData.PassiveSkillList[PassiveID].RateMax));
                //1단계 이펙트
                if (tmppersent1 <= 30) {
                    if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_1st")) == null) {
                        GameObject obj1 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_2nd"));
                        GameObject obj2 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_3rd"));

                        if (obj1 != null) {
                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj1);
                            Destroy(obj1);
                        }
                        if (obj2 != null) {
                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj2);
                            Destroy(obj2);
                        }

                        pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_inexorable_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));

                        if (_IsReload == false) // 한번만  생성.
                            CreateEffectObject("Re_Effect/passive/e_inexorable_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                }
                //2단계 이펙트
                else if (tmppersent1 <= 60) {
                    if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_2nd")) == null) {
                        GameObject obj1 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_1st"));
                        GameObject obj2 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_3rd"));

                        if (obj1 != null) {
                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj1);
                            Destroy(obj1);
                        }
                        if (obj2 != null) {
                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj2);
                            Destroy(obj2);
                        }

                        pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_inexorable_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));

                        if (_IsReload == false) // 한번만  생성.
                            CreateEffectObject("Re_Effect/passive/e_inexorable_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                }
                //3단계
                else {
                    if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_3rd")) == null) {
                        GameObject obj1 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_1st"));
                        GameObject obj2 = pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_2nd"));

                        if (obj1 != null) {
                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj1);
                            Destroy(obj1);
                        }
                        if (obj2 != null) {
                            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Remove(obj2);
                            Destroy(obj2);
                        }

                        pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_inexorable_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));

                        if (_IsReload == false) // 한번만  생성.
                            CreateEffectObject("Re_Effect/passive/e_inexorable_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
                }
                tempActiveVaild = true;
                break;
            #endregion
        }

        pSupporterData.PassiveSkillList[PassiveID].IsPassiveActive = tempActiveVaild;
    }

    /// <summary>
    /// 스킬 지속시간 완료시 이펙트를 제거합니다.
    /// </summary>
    private void destoryPassiveEffect(int PassiveID)
    {
        // An inactive passive is ignored. Otherwise deactivation resets all adjustments through
        // setPassiveSkill(false), clears both timed flags whichever slot ended, and destroys that
        // passive's effects.
        if (pSupporterData.PassiveSkillList[PassiveID].IsPassiveActive == false) return;

        if (pSupporterData.PassiveSkillList[PassiveID].IsPassiveActive) {
            pSupporterData.PassiveSkillList[PassiveID].IsPassiveActive = false;
            setPassiveSkill(false); //각성스킬 해제상태로 돌아감.
        }

        if (IsLimitedPassive) //기간제 제한
            IsLimitedPassive = false;
        if (IsLimitedPassive2) //기간제 제한
            IsLimitedPassive2 = false;

        if (pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList != null) {
            for (int i = 0; i < pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Count; i++) {
                Destroy(pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList[i]);
            }
            pSupporterData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Clear();
        }
    }

    /// <summary>
    /// buffProbability에 저장되어 있는 발동 확률을 꺼내어 사용합니다
    /// </summary>
    private bool IsBuffChance(int PassiveID)
    {
        // Random.Range with int bounds 1 and 101 returns 1 to 100, so a SkillChance of 30 succeeds
        // for 30 of the 100 values, 100 or more always succeeds and 0 or less never. A null entry
        // logs and fails.
        if (pSupporterData.PassiveSkillList[PassiveID] == null)
        {
            Debug.LogError("pSupporterData.suppoterSummonBuffList is null");
            return false;
        }

        return (UnityEngine.Random.Range(1, 101) <= pSupporterData.PassiveSkillList[PassiveID].SkillChance);
    }

    /// <summary>
    /// 버프 능력치 / 궁합 능력치 같이 반영.
    /// 각성기술에 의해, 캐릭터의 Stat(ObjectAdapterData)값을 변경.
    /// </summary>
    /// <param name="data">대상 스킬 데이터</param>
    /// <param name="isAddType">궁합에 의해 강화 기술이 추가되는지, 일반 서포터 각성기술인지 여부</param>
    /// <param name="isPlus">궁합에 의해 강화 기술이 추가될 때 추가인지 회수인지 여부</param>
    private void ChangePassiveStat(PassiveData data, bool isAddType = false, bool isPlus = false)
    {
        // Normal mode overwrites each listed adjustment with the skill value, writing a reduction
        // negated. Additive mode, used by synastry effects, adds or removes the value and caps the
        // result at RateMax plus a bonus from active STRAIGHT_RAZOR and OVER_HEAT passives.
        // Options of NONE or less are skipped.
        float tmpRate = 0.0f;

        //궁합 스킬
        switch (data.PassiveType)
        {
            case AWAKENING_SKILL_TYPE.A14_TYPE:
                {
                    tmpRate += GetIsActiveStraight_Razor(data.OptionIdx);
                    break;
                }
            case AWAKENING_SKILL_TYPE.A3_TYPE:
                {
                    tmpRate += GetIsActiveOver_Heat();
                    tmpRate += GetIsActiveStraight_Razor(data.OptionIdx);
                    break;
                }
        }

        //일반 스킬
        if (!isAddType)
        {
            if (data.OptionIdx > AWAKENING_STAT_OPTION.NONE)
            {
                ChangeStat(data.OptionIdx, data.SkillPower);
            }

            if (data.OptionIdx2 > AWAKENING_STAT_OPTION.NONE)
            {
                ChangeStat(data.OptionIdx2, data.SkillPower2);
            }

            if (data.ReductionIdx > AWAKENING_STAT_OPTION.NONE)
            {
                ChangeStat(data.ReductionIdx, data.ReductionrRte * -1.0f);
            }
        }
        else
        {
            // 궁합 스킬

            if (isPlus) {
                if (data.OptionIdx > AWAKENING_STAT_OPTION.NONE) {
                    ChangeStat(data.OptionIdx, data.SkillPower, data.RateMax + tmpRate);
                }

                if (data.OptionIdx2 > AWAKENING_STAT_OPTION.NONE) {
                    ChangeStat(data.OptionIdx2, data.SkillPower2, data.RateMax + tmpRate);
                }

                if (data.ReductionIdx > AWAKENING_STAT_OPTION.NONE) {
                    ChangeStat(data.ReductionIdx, data.ReductionrRte * -1.0f, data.RateMax + tmpRate);
                }
            }
            else {
                if (data.OptionIdx > AWAKENING_STAT_OPTION.NONE) {
                    ChangeStat(data.OptionIdx, -data.SkillPower, data.RateMax + tmpRate);
                }

                if (data.OptionIdx2 > AWAKENING_STAT_OPTION.NONE) {
                    ChangeStat(data.OptionIdx2, -data.SkillPower2, data.RateMax + tmpRate);
                }

                if (data.ReductionIdx > AWAKENING_STAT_OPTION.NONE) {
                    // In the removal branch the reduction is passed as +ReductionrRte, the
                    // opposite sign of the normal reduction.
                    ChangeStat(data.ReductionIdx, -data.ReductionrRte * -1.0f, data.RateMax + tmpRate);
                }
            }
        }
    }

    /// <summary>
    /// Cap bonus from the first active STRAIGHT_RAZOR passive: reads SkillPower or SkillPower2 from
    /// the third-skill table row whose uidx equals that passive type, depending on which of its two
    /// options matches, and converts it with IntToFloat. Returns 0 when none is active; while the
    /// model is hidden every entry is skipped.
    /// </summary>
    private float GetIsActiveStraight_Razor(AWAKENING_STAT_OPTION OptIdx)
    {
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++)
        {
            if (AnimationObject.activeInHierarchy == false) continue;

            if (pSupporterData.PassiveSkillList[i].IsPassiveActive && pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.STRAIGHT_RAZOR_TYPE)
            {
                int temAtkPer=0;
                if (OptIdx == pSupporterData.PassiveSkillList[i].OptionIdx)
                { 
                    temAtkPer = TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == (int)pSupporterData.PassiveSkillList[i].PassiveType).SkillPower;
                }
                else if (OptIdx == pSupporterData.PassiveSkillList[i].OptionIdx2)
                {
                    temAtkPer = TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == (int)pSupporterData.PassiveSkillList[i].PassiveType).SkillPower2;
                }

                return IntToFloat(temAtkPer);
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// The same lookup for the first active OVER_HEAT passive, always reading SkillPower.
    /// </summary>
    private float GetIsActiveOver_Heat()  // 단독으로!
    {
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++)
        {
            if (AnimationObject.activeInHierarchy == false) continue;

            if (pSupporterData.PassiveSkillList[i].IsPassiveActive && pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE)
            {
                int temAtkPer = TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == (int)pSupporterData.PassiveSkillList[i].PassiveType).SkillPower;

                return IntToFloat(temAtkPer);
            }
        }
        return 0.0f;
    }



    /// <summary>
    /// Reads the integer as a value with one decimal place: 125 becomes 12 + 0.5 = 12.5. For
    /// negatives both parts keep the sign, so -125 becomes -12.5.
    /// </summary>
    private float IntToFloat(int oriValue)
    {
        return (oriValue / 10) + (float)((float)((int)(oriValue % 10)) * 0.1f);
    }

    /// <summary>
    /// 값 변경
    /// </summary>
    /// <param name="idx">변경 되어야하는 스탯</param>
    /// <param name="skillpower">변경 값</param>
    private void ChangeStat(AWAKENING_STAT_OPTION idx, float skillpower)
    {
        // Overwrites one adjustment; crit damage sets both bounds. Options not listed change
        // nothing.
        switch (idx)
        {
            case AWAKENING_STAT_OPTION.ATK_POWER:
                {
                    pSupporterData.ObjectAdapterData.atkPW = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.DEF_POWER:
                {
                    pSupporterData.ObjectAdapterData.defPW = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.CURRENT_HP:
                {
                    pSupporterData.ObjectAdapterData.curHpPersent = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.MAX_HP:
                {
                    pSupporterData.ObjectAdapterData.maxHp = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.ATK_SPEED:
                {
                    pSupporterData.ObjectAdapterData.atkSPD = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.MOVE_SPEED:
                {
                    pSupporterData.ObjectAdapterData.movSPD = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.CRI_DAMAGE: //치명타 대미지 
                {
                    pSupporterData.ObjectAdapterData.minCriD = skillpower;
                    pSupporterData.ObjectAdapterData.maxCriD = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.SKILL_COOLDOWN:
                {
                    pSupporterData.ObjectAdapterData.decSkillCool = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.SUPPORT_LIFETIME: //서포트 지속 시간/ 서포트의 summontime 를 조정해준다...
                {
                    pSupporterData.ObjectAdapterData.summontime = skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.SP_POWER: // SP 게이지 보너스
                {
                    pSupporterData.ObjectAdapterData.spPW = skillpower;
                    break;
                }
        }
    }
    /// <summary>
    /// 값 변경
    /// </summary>
    /// <param name="idx">변경 되어야하는 스탯</param>
    /// <param name="skillpower">변경 값</param>
    /// <param name="maxpower">최대값</param>
    private void ChangeStat(AWAKENING_STAT_OPTION idx, float skillpower, float maxpower)
    {
        // Adds to one adjustment and caps it from above only: atkPW 40 plus 15 with cap 50 ends at
        // 50, while large negative changes are not limited. For SP_POWER the cap applies only when
        // maxpower is positive.
        switch (idx)
        {
            case AWAKENING_STAT_OPTION.ATK_POWER:
                {
                    pSupporterData.ObjectAdapterData.atkPW += skillpower;
                    if (pSupporterData.ObjectAdapterData.atkPW > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.atkPW = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.DEF_POWER:
                {
                    pSupporterData.ObjectAdapterData.defPW += skillpower;
                    if (pSupporterData.ObjectAdapterData.defPW > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.defPW = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.CURRENT_HP:
                {
                    pSupporterData.ObjectAdapterData.curHpPersent += skillpower;
                    if (pSupporterData.ObjectAdapterData.curHpPersent > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.curHpPersent = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.MAX_HP:
                {
                    pSupporterData.ObjectAdapterData.maxHp += skillpower;
                    if (pSupporterData.ObjectAdapterData.maxHp > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.maxHp = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.ATK_SPEED:
                {
                    pSupporterData.ObjectAdapterData.atkSPD += skillpower;
                    if (pSupporterData.ObjectAdapterData.atkSPD > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.atkSPD = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.MOVE_SPEED:
                {
                    pSupporterData.ObjectAdapterData.movSPD += skillpower;
                    if (pSupporterData.ObjectAdapterData.movSPD > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.movSPD = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.CRI_DAMAGE: //치명타 대미지 
                {
                    pSupporterData.ObjectAdapterData.minCriD += skillpower;
                    if (pSupporterData.ObjectAdapterData.minCriD > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.minCriD = maxpower;
                    }
                    pSupporterData.ObjectAdapterData.maxCriD += skillpower;
                    if (pSupporterData.ObjectAdapterData.maxCriD > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.maxCriD = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.SKILL_COOLDOWN:
                {
                    pSupporterData.ObjectAdapterData.decSkillCool += skillpower;
                    if (pSupporterData.ObjectAdapterData.decSkillCool > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.decSkillCool = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.SUPPORT_LIFETIME: //서포트 지속 시간/ 서포트의 summontime 를 조정해준다...
                {
                    pSupporterData.ObjectAdapterData.summontime += skillpower;
                    if (pSupporterData.ObjectAdapterData.summontime > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.summontime = maxpower;
                    }
                    break;
                }
            case AWAKENING_STAT_OPTION.SP_POWER: // SP 게이지 보너스
                {
                    pSupporterData.ObjectAdapterData.spPW += skillpower;
                    if (maxpower > 0.0f && pSupporterData.ObjectAdapterData.spPW > maxpower)
                    {
                        pSupporterData.ObjectAdapterData.spPW = maxpower;
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Adds the passive's values with no cap; options of NONE or less are skipped.
    /// </summary>
    private void ChangePassiveStatNotMaxCorrection(PassiveData data)
    {
        if (data.OptionIdx > AWAKENING_STAT_OPTION.NONE)
        {
            ChangeStatNotMaxCorrection(data.OptionIdx, data.SkillPower);
        }

        if (data.OptionIdx2 > AWAKENING_STAT_OPTION.NONE)
        {
            ChangeStatNotMaxCorrection(data.OptionIdx2, data.SkillPower2);
        }

        if (data.ReductionIdx > AWAKENING_STAT_OPTION.NONE)
        {
            ChangeStatNotMaxCorrection(data.ReductionIdx, data.ReductionrRte * -1.0f);
        }
    }
    /// <summary>
    /// Uncapped addition; SP_POWER has no case here, so it is ignored.
    /// </summary>
    private void ChangeStatNotMaxCorrection(AWAKENING_STAT_OPTION idx, float skillpower)
    {
        switch (idx)
        {
            case AWAKENING_STAT_OPTION.ATK_POWER:
                {
                    pSupporterData.ObjectAdapterData.atkPW += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.DEF_POWER:
                {
                    pSupporterData.ObjectAdapterData.defPW += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.CURRENT_HP:
                {
                    pSupporterData.ObjectAdapterData.curHpPersent += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.MAX_HP:
                {
                    pSupporterData.ObjectAdapterData.maxHp += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.ATK_SPEED:
                {
                    pSupporterData.ObjectAdapterData.atkSPD += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.MOVE_SPEED:
                {
                    pSupporterData.ObjectAdapterData.movSPD += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.CRI_DAMAGE: //치명타 대미지 
                {
                    pSupporterData.ObjectAdapterData.minCriD += skillpower;
                    pSupporterData.ObjectAdapterData.maxCriD += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.SKILL_COOLDOWN:
                {
                    pSupporterData.ObjectAdapterData.decSkillCool += skillpower;
                    break;
                }
            case AWAKENING_STAT_OPTION.SUPPORT_LIFETIME: //서포트 지속 시간/ 서포트의 summontime 를 조정해준다...
                {
                    pSupporterData.ObjectAdapterData.summontime += skillpower;
                    break;
                }
        }
    }
    /// <summary>
    /// AI 서포터 스킬
    /// </summary>
    /// <returns>스킬 사용시 True 반환, 사용 불가시 False 반환</returns>
    public bool SetSupportSkill_AI(SKILL_KIND _SKILL_KIND)
    {
        // AI skill request. Returns whether a skill was queued by this call, and false while
        // another request is pending. Unlike the buttons it sets the shared cooldown and rolls
        // passives in every mode; only the indicator is limited to non-dungeon games.
        if (IsSkillStart) return false;

        bool tempflag = false;
        if (_SKILL_KIND == SKILL_KIND.PRIMARY2)
            tempflag = StartSupporterPrimary2Skill(false);
        else if (_SKILL_KIND == SKILL_KIND.PRIMARY1)
            tempflag = StartSupporterSkill(false);


        if (tempflag)
        {
            IsSkillStart = true;
            pBattleManager.SetTotalCoolTime();


            if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
                pBattleManager.SkillEff3[SupporterNumber + 1].SetActive(true);
            }

            //Sound Effect
            SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE, 0.0f);
            //액티브 버프
			setPassiveSkill(true);
      
            int idx1;
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out idx1)) {
                for (int i = 0; i < skillThirdList.Count; i++) {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE && skillThirdList[i] != null) {
                        skillThirdList[i].Clear();
                        skillThirdList[i].GetEffectActive(false);
                    }
                }
            }            
        }
        return IsSkillStart;
    }

    /// <summary>
    /// Delayed switch-off of this slot's skill indicator.
    /// </summary>
    IEnumerator SkillEff3Off(float sec)
    {
        yield return new WaitForSeconds(sec);

        pBattleManager.SkillEff3[SupporterNumber + 1].SetActive(false);
    }

    /// <summary>
    /// Immediate switch-off, used when a short super-awaken summon ends.
    /// </summary>
    void NowSkillEff3Off()
    {
        pBattleManager.SkillEff3[SupporterNumber + 1].SetActive(false);
    }

    /// <summary>
    /// 스킬 - 스킬 사용 가능 여부를 확인합니다.
    /// </summary>
    private bool StartSupporterSkill(bool _IsPressButton)
    {
        // Refuses while the unit is not running, the game has ended, this skill or the shared
        // cooldown is active, or the leader is reserved. In auto play it also needs a reason: a
        // heal only when the leader's HP is at most 70 percent of max (750 of 1000 is refused), an
        // attack only with a non-box target within skill range of the leader.
        if (!IsActionStart) return false; //게임 중인지.
        if (pBattleManager.IsGameEndState()) return false;
        if (pSupporterData.IsSkillCoolTime) return false;
        if (pBattleManager.IsTotalCoolTime) return false;

        pLeaderAction = pLeaderObject.GetComponent<LeaderAction>();
        if (pLeaderAction != null)
        {
            if (pLeaderAction.GetReservationReady())
                return false;
        }

        //스킬 자동사용일 시 조건 체크 후 사용
        if (!_IsPressButton && (ManagerCS.instance.IsAutoMoveMode && ManagerCS.instance.IsAutoSkillMode))
        {
            bool bHealFlag = IsHealData(SKILL_KIND.PRIMARY1);
            if (bHealFlag)
            {
                if (pLeaderAction.pLeaderData.CurrentHP > pLeaderAction.pLeaderData.Datas.maxHp * 0.7f) { return false; }
            }
            else
            {

                SkillTargetDistance = GetSkillTargetDistance();
                EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
                if (EnemyObject == null) { return false; }

                if (ManagerCS.instance.IsAutoSkillMode)
                {
                    if (EnemyObject.tag.Equals("TREASUREBOX")) { return false; }
                }

                float temDistance = GetEnemyDistance(pLeaderObject, EnemyObject);
                if (temDistance > SkillTargetDistance) return false;
            }
        }

        //모던전 코드 추가
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            // Dungeon checks: game state, a living leader, and for heals a living heal target. In
            // auto play the battle manager's HealTarget must be set; otherwise an unset HealTarget
            // falls back to this leader's position in RaidUserInfoIdx.
            if (pBattleManager.Mostate != MO_STATE.GAME_STATE) {
                return false;
            }

            if (pLeaderAction.IsHeroDeath) {
                return false;
            }

            bool bHealFlag = IsHealData(SKILL_KIND.PRIMARY1);

            if (!_IsPressButton && (ManagerCS.instance.IsMO_AutoMoveMode && ManagerCS.instance.IsMO_AutoSkillMode)) {
                if (bHealFlag) {
                    int target = pBattleManager.HealTarget;
                    if (target == -1) {
                        return false;
                    }

                    MoSaveData movedata = pBattleManager.GetMoSaveDataList().Find(row => row.cu_id == pBattleManager.RaidUserInfoIdx[target]);

                    if (movedata == null) {
                        return false;
                    }

                    GameObject getleadergameobject = movedata.MoPlayObject;
                    if (getleadergameobject == null) {
                        return false;
                    }

                    LeaderAction templeader = getleadergameobject.GetComponent<LeaderAction>();
                    if (templeader == null) {
                        return false;
                    }

                    //사망여부 체크
                    if (templeader.IsHeroDeath) {
                        return false;
                    }
                }
            }
            else {
                if (bHealFlag) {
                    int target = pBattleManager.HealTarget;
                    if (target == -1) {
                        for (int i = 0; i < pBattleManager.RaidUserInfoIdx.Count; i++) {
                            if (pBattleManager.RaidUserInfoIdx[i] == pLeaderAction.cu_id) {
                                target = i;
                                break;
                            }
                        }
                    }

                    if (target == -1) {
                        return false;
                    }

                    MoSaveData movedata = pBattleManager.GetMoSaveDataList().Find(row => row.cu_id == pBattleManager.RaidUserInfoIdx[target]);

                    if (movedata == null) {
                        return false;
                    }

                    GameObject getleadergameobject = movedata.MoPlayObject;
                    if (getleadergameobject == null) {
                        return false;
                    }

                    LeaderAction templeader = getleadergameobject.GetComponent<LeaderAction>();
                    if (templeader == null) {
                        return false;
                    }



                    //사망여부 체크
                    if (templeader.IsHeroDeath) {
                        return false;
                    }
                }
            }
        }

        // A summoned unit is dismissed first, so the new skill begins a fresh summon; its passives
        // and buffs are cleared on the way.
        if (pSupporterData.IsSummonMode) {
            DrawEndEffect();
            SetSupporterDisappear();
        }

        eSkillKind = SKILL_KIND.PRIMARY1;
        return true;
    }

    /// <summary>
    /// 스킬 - 스킬 효과에 따른 세팅을 합니다.
    /// </summary>
    private void SetAttackSkill()
    {
        // Faces the nearest target found from the leader, then picks a start position by attack
        // types: melee leader with melee supporter uses 1, with ranged 2; ranged leader with melee
        // 0, with ranged 1. Positions 0 to 2 share one offset in GetStartPosition, 1 ahead and 2
        // right of the leader. In the dungeon mode only the request is sent.
        pNavMesh.enabled = true;

        Vector3 tmpPosition = Vector3.zero;

        // 가장 가까운 타겟의 방향으로 시전
        SkillTargetDistance = GetSkillTargetDistance();
        EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
        if (EnemyObject != null && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
            pLeaderObject.transform.LookAt(EnemyObject.transform.position);
            SetSupporterDirection(EnemyObject.transform.position);

            Debug.Log("--- 서포터 선택 타겟 : " + EnemyObject.name);
        }

        // The dungeon summon itself happens in ReceiveMoSummon once the server answers.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            OrderMoAttackSkill();
            return;
        }

        // 서포터 시작 위치
        if (pLeaderAction.pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee)
        {
            if (pSupporterData.Datas.atkType == ServerCommon.HeroAttackType.melee)
            {
                tmpPosition = GetStartPosition(1);
            }
            else
            {
                tmpPosition = GetStartPosition(2);
            }
        }
        else
        {
            if (pSupporterData.Datas.atkType == ServerCommon.HeroAttackType.melee)
            {
                tmpPosition = GetStartPosition(0);
            }
            else
            {
                tmpPosition = GetStartPosition(1);
            }
        }

        // Awaken pets before the first scene are pushed further forward.
        tmpPosition = getPetStartPostion(tmpPosition);

        pNavMesh.Warp(tmpPosition);
        CurrentTransform.position = tmpPosition;
        CurrentTransform.rotation = pLeaderObject.transform.rotation;
        setSupporterView(true);

        // 버프 조정
        pLeaderAction.SetBuffData(pSupporterData);
        // The leader receives buffs and a movement lock; then summon, passive and cooldown clocks
        // restart from zero.
        pLeaderAction.SetLeaderMoveLock_On();
        IsSkillMode = true;
        pSupporterData.IsSummonMode = true;
        pSupporterData.SummonStartTime = 0.0f;

        // Passive Skill
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++)
        {
            pSupporterData.PassiveSkillList[i].PassiveStartTime = 0.0f;
        }

        pSupporterData.IsSkillCoolTime = true;
        pSupporterData.SkillCoolStartTime = 0.0f;
        SkillStartTime = 0.0f;


        #region 총명
        int idx1;
        // SAGACITY rolls its chance and, when its reduction targets skill cooldown, advances the
        // cooldown clock: skillcool 30 with rate 20 starts it at 6 seconds, so the cooldown ends 6
        // seconds early.
        if(IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out idx1))
        {
            int Rate = UnityEngine.Random.Range(1, 101);
            if(Rate <= pSupporterData.PassiveSkillList[idx1].SkillChance)
            {
                Debug.Log("총명");
                if(pSupporterData.PassiveSkillList[idx1].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
                {
                    float MulRequestTime = pSupporterData.Datas.skillcool * (pSupporterData.PassiveSkillList[idx1].ReductionrRte / 100.0f);
                    pSupporterData.SkillCoolStartTime += MulRequestTime;

                    //Skill Back Time 관련 추가
                    GameObject MulRequestEffect = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
                }
            }          
        }
        #endregion


        // 스킬 사용 이펙트 생성
        DrawStartEffect();
        // The indicator is switched off after the full summon time.
        StartCoroutine(SkillEff3Off(SummonTime));

        // Combat data must be in place before the skill motion's effects fire; pets play no skill
        // motion.
        SetAttackData(true, (CurAttackNumber + 1), ATTACK_KIND.PRIMARY1);

        if (!CurrentTransform.tag.Equals("PET")) {
            //스킬 사용 모션 시작
            SetAnimation(SKILL_DATA_ARR[0], true);
        }
                
        // Camera zoom runs only when the stored preference is exactly True, which is also the
        // default.
        if (PlayerPrefs.GetString("GameCameraAction", "True").Equals("True"))
        {
            pBattleManager.pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(4, 0.5f, .5f, 0.05f);
        }
    }

    /// <summary>
    /// Heals the leader based on this unit's max HP and buffs it, adds super-awaken BP only while
    /// that skill is off cooldown, rerolls the fatal blow, restarts summon and cooldown clocks,
    /// applies SAGACITY, and places the unit 2 behind and 1 right of the leader. Passive timers are
    /// not reset and SetAttackData is not called on this path.
    /// </summary>
    private void SetHealSkill()
    {
        pNavMesh.enabled = true;


        Vector3 tmpPosition = Vector3.zero;

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            OrderMoHealSkill();
            return;
        }
        // 리더 회복
        pLeaderAction.SetHealData(pLeaderAction.pLeaderData, (int)pSupporterData.Datas.maxHp, pSupporterData, SKILL_KIND.PRIMARY1);

        // 리더 버프
        pLeaderAction.SetBuffData(pSupporterData);
        pLeaderAction.SetLeaderMoveLock_On();
        IsSkillMode = true;
        pSupporterData.IsSummonMode = true;

        //초각성 스킬 BP 누적
        if (!pSupporterData.IsAwakenPrimary2SkillCoolTime)
            UpdateSuperAwakenSkillBattlePoint();

        //Fatal Blow 관련 버프 리셋 및 시작.
        ClearFatalBlow();
        CheckPrimaryPlayPassiveSkill();

        pSupporterData.SummonStartTime = 0.0f;
        pSupporterData.IsSkillCoolTime = true;
        pSupporterData.SkillCoolStartTime = 0.0f;
        SkillStartTime = 0.0f;

        #region 총명
        int idx1;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out idx1))
        {
            int Rate = UnityEngine.Random.Range(1, 101);
            if (Rate <= pSupporterData.PassiveSkillList[idx1].SkillChance)
            {
                Debug.Log("총명");
                if (pSupporterData.PassiveSkillList[idx1].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
                {
                    float MulRequestTime = pSupporterData.Datas.skillcool * (pSupporterData.PassiveSkillList[idx1].ReductionrRte / 100.0f);
                    pSupporterData.SkillCoolStartTime += MulRequestTime;

                    //Skill Back Time 관련 추가
                    GameObject MulRequestEffect = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
                }
            }
        }
        #endregion
        tmpPosition = GetStartPosition(3);
        tmpPosition = getPetStartPostion(tmpPosition);

        pNavMesh.Warp(tmpPosition);
        CurrentTransform.position = tmpPosition;
        CurrentTransform.rotation = pLeaderObject.transform.rotation;

        setSupporterView(true);

        // 스킬 사용 이펙트 생성
        DrawStartEffect();
        DrawHerlStartEffect();
        StartCoroutine(SkillEff3Off(SummonTime));

        if (!CurrentTransform.tag.Equals("PET"))
        {
            //스킬 사용 모션 시작
            SetAnimation(SKILL_DATA_ARR[0], true);
        }

        IsKnockBack = false;
    }

    /// <summary>
    /// Before the first scene, awaken-grade pets outside the dungeon, tower rush and guild tower
    /// modes start AwakenPetSummonPosLength times 0.1 units further along the leader's facing.
    /// </summary>
    private Vector3 getPetStartPostion(Vector3 _pos)
    {
        if (ManagerCS.instance.CurrentSceneNumber <= 0)
        {
            if (CurrentTransform.tag.Equals("PET"))
            {
                if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE ||
                    ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE ||
                    ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE) { }
                else {
                    //각성 펫 위치는 따로 보정해준다. 
                    if (pSupporterData.Grade == ServerCommon.GameConstraints.Pet_AwakenGrade) {
                        _pos += pLeaderAction.transform.forward * (ServerCommon.GameConstraints.AwakenPetSummonPosLength * 0.1f);
                    }
                }
            }
        }

        return _pos;
    }
    #endregion

    #region 초각성 스킬 사용
    /// <summary>
    /// 초각성 스킬 BP 누적
    /// </summary>
    private void UpdateSuperAwakenSkillBattlePoint()
    {
        // Adds a super-awaken battle point only when the unit has that skill and it is off
        // cooldown.
        if (pSupporterData.PrimarySkillData2 == null) return;
        if (pSupporterData.PrimarySkillData2.optionidx <= 0) return;

        if (!pSupporterData.IsAwakenPrimary2SkillCoolTime)
            pSupporterData.PrimarySkillData2.AddSupporterSkillBattlePoint();
    }

    /// <summary>
    /// 초각성 스킬 - 스킬 사용 가능 여부를 확인합니다.
    /// </summary>
    private bool StartSupporterPrimary2Skill(bool _IsPressButton)
    {
        // The same checks as the primary skill, using the super-awaken cooldown and requiring a
        // full BP gauge. It does not dismiss a summoned unit, which then casts in place. On
        // success it records PRIMARY2, empties the BP gauge and resets its UI.
        if (!IsActionStart) return false;
        if (pBattleManager.IsGameEndState()) return false;
        if (pSupporterData.IsAwakenPrimary2SkillCoolTime) return false;
        if (pBattleManager.IsTotalCoolTime) return false;
        if (!GetPrimary2SkillActivePossible()) return false;

        pLeaderAction = pLeaderObject.GetComponent<LeaderAction>();
        if (pLeaderAction != null)
        {
            if (pLeaderAction.GetReservationReady())
                return false;
        }

        //스킬 자동사용일 시 조건 체크 후 사용
        if (!_IsPressButton && (ManagerCS.instance.IsAutoMoveMode && ManagerCS.instance.IsAutoSkillMode))
        {
            bool bHealFlag = IsHealData(SKILL_KIND.PRIMARY2);
            if (bHealFlag)
            {
                if (pLeaderAction.pLeaderData.CurrentHP > pLeaderAction.pLeaderData.Datas.maxHp * 0.7f) { return false; }
            }
            else
            {
                SkillTargetDistance = GetSkillTargetDistance();
                EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
                if (EnemyObject == null) { return false; }

                if (ManagerCS.instance.IsAutoSkillMode)
                {
                    if (EnemyObject.tag.Equals("TREASUREBOX")) { return false; }
                }

                float enemyDistance = GetEnemyDistance(pLeaderObject, EnemyObject);
                if (enemyDistance > SkillTargetDistance) return false;
            }
        }

        //모던전 코드 추가
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            if (pBattleManager.Mostate != MO_STATE.GAME_STATE) {
                return false;
            }

            if (pLeaderAction.IsHeroDeath) {
                return false;
            }

            bool bHealFlag = IsHealData(SKILL_KIND.PRIMARY2);

            if (!_IsPressButton && (ManagerCS.instance.IsMO_AutoMoveMode && ManagerCS.instance.IsMO_AutoSkillMode)) {
                if (bHealFlag) {
                    int target = pBattleManager.HealTarget;
                    if (target == -1) {
                        return false;
                    }

                    MoSaveData healTargetData = pBattleManager.GetMoSaveDataList().Find(row => row.cu_id == pBattleManager.RaidUserInfoIdx[target]);
                    if (healTargetData == null) {
                        return false;
                    }

                    GameObject healTargetObject = healTargetData.MoPlayObject;
                    if (healTargetObject == null) {
                        return false;
                    }

                    LeaderAction healTargetLeader = healTargetObject.GetComponent<LeaderAction>();
                    if (healTargetLeader == null) {
                        return false;
                    }

                    //사망여부 체크
                    if (healTargetLeader.IsHeroDeath) {
                        return false;
                    }
                }
            }
            else {
                if (bHealFlag) {
                    int target = pBattleManager.HealTarget;
                    if (target == -1) {
                        for (int i = 0; i < pBattleManager.RaidUserInfoIdx.Count; i++) {
                            if (pBattleManager.RaidUserInfoIdx[i] == pLeaderAction.cu_id) {
                                target = i;
                                break;
                            }
                        }
                    }

                    if (target == -1) {
                        return false;
                    }

                    MoSaveData healTargetData = pBattleManager.GetMoSaveDataList().Find(row => row.cu_id == pBattleManager.RaidUserInfoIdx[target]);
                    if (healTargetData == null) {
                        return false;
                    }

                    GameObject healTargetObject = healTargetData.MoPlayObject;
                    if (healTargetObject == null) {
                        return false;
                    }

                    LeaderAction healTargetLeader = healTargetObject.GetComponent<LeaderAction>();
                    if (healTargetLeader == null) {
                        return false;
                    }

                    //사망여부 체크
                    if (healTargetLeader.IsHeroDeath) {
                        return false;
                    }
                }
            }
        }

        eSkillKind = SKILL_KIND.PRIMARY2;
        pSupporterData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
        pBattleManager.ResetPrimarySkill2FillAmount(SupporterNumber + 1);
        pBattleManager.DeActiveAwakenPrimary2SkillBtnEff(SupporterNumber + 1);
        return true;
    }

    /// <summary>
    /// 서포터 초각성 스킬 사용 버튼을 누르면 실행
    /// </summary>
    public void SetSupporterSuperAwakenSkill_btn()
    {
        //튜토리얼
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay) {
            if (StoryBoard.instance.storyIdx < 17) {
                return;
            }
        }

        // Checked before IsSkillStart, so an unavailable skill never touches other state.
        if (!GetPrimary2SkillActivePossible()) return;

        if (IsSkillStart) return;

        bool tempflag = StartSupporterPrimary2Skill(true);

        if (tempflag) {
            IsSkillStart = true;
            eSkillKind = SKILL_KIND.PRIMARY2;

            if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
                pBattleManager.SetTotalCoolTime();
                pBattleManager.SkillEff3[SupporterNumber + 1].SetActive(true);
                setPassiveSkill(true);
                int idx1;
                if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out idx1)) {
                    for (int i = 0; i < skillThirdList.Count; i++) {
                        if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE && skillThirdList[i] != null) {
                            skillThirdList[i].Clear();
                            skillThirdList[i].GetEffectActive(false);
                        }
                    }
                }
            }

            //초각성 스킬을 쓸 수 있는 서포터가 없으면 스왑 버튼을 돌려놓는다.
            if (!pBattleManager.IsAutoMode() && !pBattleManager.EvenOneAwakenSkillPossible() && pBattleManager.AwakenSkillSwapBtnObj != null) {
                // Outside auto mode, when no supporter can cast a super-awaken any more, the swap
                // button is flipped back and hidden.
                pBattleManager.AwakenSkillSwapBtn();
                pBattleManager.AwakenSkillSwapBtnObj.SetActive(false);
            }

            //Sound Effect
            SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE, 0.0f);
        }
    }

    /// <summary>
    /// 초각성 스킬 사용 가능 여부(BP가 가득 차고 쿨타임이 아닐 때)
    /// </summary>
    public bool GetPrimary2SkillActivePossible()
    {
        // True only with a super-awaken skill, a BP scale of at least 1 and no active super-awaken
        // cooldown.
        if (pSupporterData.PrimarySkillData2 == null) return false;
        if (pSupporterData.PrimarySkillData2.optionidx <= 0) return false;

        if (pSupporterData.PrimarySkillData2.GetBPScale() >= 1.0f && !pSupporterData.IsAwakenPrimary2SkillCoolTime)
            return true;

        return false;
    }

    /// <summary>
    /// 사용할 스킬 종류에 맞게 스킬을 실행한다.
    /// </summary>
    private void SupporterActiveSkillCheck()
    {
        // Runs the recorded skill kind as heal or attack and resets eSkillKind to NONE; a NONE
        // kind does nothing.
        if (eSkillKind == SKILL_KIND.PRIMARY2) {
            if (IsHealData(eSkillKind)) {
                SetAwakenPrimary2HealSkill();
            }
            else {
                SetAwakenPrimary2AttackSkill();
            }
            eSkillKind = SKILL_KIND.NONE;
            return;
        }

        if (eSkillKind == SKILL_KIND.PRIMARY1) {
            if (IsHealData(eSkillKind)) {
                SetHealSkill();
            }
            else {
                SetAttackSkill();
            }
        }
        eSkillKind = SKILL_KIND.NONE;
    }

    /// <summary>
    /// 초각성 회복 스킬 세팅
    /// </summary>
    private void SetAwakenPrimary2HealSkill()
    {
        // A summoned unit casts where it stands; an unsummoned one is summoned 2 behind and 1
        // right of the leader as a short summon that ends with the super-awaken motion. The leader
        // is healed and buffed and the super-awaken cooldown starts.
        pNavMesh.enabled = true;

        Vector3 tmpPosition = Vector3.zero;

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            OrderMoHealSkillPrimary2();
            return;
        }

        if (pSupporterData.IsSummonMode) {
            // 이미 소환중이면 현재 위치에서 시전
            tmpPosition = transform.position;
            // Warping to its own position resets the agent without moving the unit, and the
            // current rotation is kept.
            pNavMesh.Warp(tmpPosition);
            CurrentTransform.position = tmpPosition;
            CurrentTransform.rotation = transform.rotation;
        }
        else {
            pSupporterData.IsSummonMode = true;
            tmpPosition = GetStartPosition(3);
            pNavMesh.Warp(tmpPosition);
            CurrentTransform.position = tmpPosition;
            CurrentTransform.rotation = pLeaderObject.transform.rotation;
            IsShotTimeSummon = true;
        }

        // 리더 회복
        pLeaderAction.SetHealData(pLeaderAction.pLeaderData, (int)pSupporterData.Datas.maxHp, pSupporterData, SKILL_KIND.PRIMARY2);
        pLeaderAction.SetBuffData(pSupporterData);
        pLeaderAction.SetLeaderMoveLock_On();
        IsSkillMode = true;

        pSupporterData.IsAwakenPrimary2SkillCoolTime = true;
        pSupporterData.AwakenPrimary2SkillCoolStartTime = 0.0f;
        SkillStartTime = 0.0f;

        setSupporterView(true);

        // 스킬 사용 이펙트 생성
        DrawStartEffect();
        DrawHerlStartEffect();

        if (!CurrentTransform.tag.Equals("PET")) {
            //초각성 스킬 모션 시작
            SetAnimation(SKILL_DATA_ARR[1], true);
        }

        IsKnockBack = false;
    }

    /// <summary>
    /// 초각성 공격 스킬 세팅
    /// </summary>
    private void SetAwakenPrimary2AttackSkill()
    {
        // Like SetAttackSkill, but casts in place when already summoned, marks a fresh summon as
        // short, uses the super-awaken cooldown and motion, and does not restart the summon clock.
        pNavMesh.enabled = true;

        Vector3 tmpPosition = Vector3.zero;

        // 가장 가까운 타겟의 방향으로 시전
        SkillTargetDistance = GetSkillTargetDistance();
        EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
        if (EnemyObject != null && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
            pLeaderObject.transform.LookAt(EnemyObject.transform.position);
            SetSupporterDirection(EnemyObject.transform.position);

            Debug.Log("--- 서포터 선택 타겟 : " + EnemyObject.name);
        }

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            OrderMoAttackSkillPrimary2();
            return;
        }

        if (pSupporterData.IsSummonMode) {
            // 이미 소환중이면 현재 위치에서 시전
            tmpPosition = transform.position;
            pNavMesh.Warp(tmpPosition);
            CurrentTransform.position = tmpPosition;
            CurrentTransform.rotation = transform.rotation;
        }
        else {
            // 서포터 시작 위치
            if (pLeaderAction.pLeaderData.Datas.atkType == ServerCommon.HeroAttackType.melee) {
                if (pSupporterData.Datas.atkType == ServerCommon.HeroAttackType.melee) {
                    tmpPosition = GetStartPosition(1);
                }
                else {
                    tmpPosition = GetStartPosition(2);
                }
            }
            else {
                if (pSupporterData.Datas.atkType == ServerCommon.HeroAttackType.melee) {
                    tmpPosition = GetStartPosition(0);
                }
                else {
                    tmpPosition = GetStartPosition(1);
                }
            }

            pNavMesh.Warp(tmpPosition);
            CurrentTransform.position = tmpPosition;
            CurrentTransform.rotation = pLeaderObject.transform.rotation;
            pSupporterData.IsSummonMode = true;
            IsShotTimeSummon = true;
        }

        // 버프 조정
        pLeaderAction.SetBuffData(pSupporterData);
        pLeaderAction.SetLeaderMoveLock_On();
        IsSkillMode = true;

        // Passive Skill
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            pSupporterData.PassiveSkillList[i].PassiveStartTime = 0.0f;
        }

        pSupporterData.IsAwakenPrimary2SkillCoolTime = true;
        pSupporterData.AwakenPrimary2SkillCoolStartTime = 0.0f;
        SkillStartTime = 0.0f;

        setSupporterView(true);

        // 스킬 사용 이펙트 생성
        DrawStartEffect();

        SetAttackData(true, (CurAttackNumber + 1), ATTACK_KIND.PRIMARY2);

        if (!CurrentTransform.tag.Equals("PET")) {
            //초각성 스킬 모션 시작
            SetAnimation(SKILL_DATA_ARR[1], true);
        }

        if (PlayerPrefs.GetString("GameCameraAction", "True").Equals("True")) {
            pBattleManager.pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(4, 0.5f, .5f, 0.05f);
        }
    }

    /// <summary>
    /// 초각성 스킬 BP 자연 회복 (1초마다 충전)
    /// </summary>
    public void UpdateNaturalRecoveryChargeBP()
    {
        // Adds one charge point whenever more than one second has gathered while the super-awaken
        // skill is off cooldown. The timer returns to zero rather than subtracting one, so the
        // part over one second is dropped. During the cooldown the gauge is emptied on every call.
        if (pSupporterData.PrimarySkillData2 == null) return;
        if (pSupporterData.PrimarySkillData2.optionidx <= 0) return;

        if (!pSupporterData.IsAwakenPrimary2SkillCoolTime) {
            NaturalRecoveryBP += Time.deltaTime;
            if (NaturalRecoveryBP > 1.0f) {
                pSupporterData.PrimarySkillData2.AddSupporterChargeBattlePoint();
                NaturalRecoveryBP = 0.0f;
            }
        }
        else {
            pSupporterData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
            NaturalRecoveryBP = 0.0f;
        }
    }
    #endregion

    /// <summary>
    /// 서포터/펫 특수기를 사용할 경우 적을 향해 이동하도록 속도와 타겟을 정합니다.
    /// </summary>
    /// <param name="_SkillMoveSpeed">서포터 최종 속도</param>
    public void UpdateTargetSkillMove(float _SkillMoveSpeed)
    {
        // 타겟방향
        SkillTargetDistance = GetSkillTargetDistance();
        // Moves toward the nearest target found from this unit; GetEnemyDistance subtracts both
        // radii, so the destination stops short of the target's centre by that amount. Run clip
        // speed is fixed at 1 and agent speed set to the given value.
        EnemyObject = Find_TargetObject(CurrentTransform, SkillTargetDistance, true);
        if (EnemyObject == null)
            return;

        Vector3 tmpDistanceNormalize = (EnemyObject.transform.position - CurrentTransform.position).normalized;
        float tmpDistance = GetEnemyDistance(gameObject, EnemyObject);

        if (tmpDistance <= 0.0f)
            return;

        Vector3 targetPosition = CurrentTransform.position + tmpDistanceNormalize * tmpDistance;
        
        SetDestination(targetPosition);
        AnimationObject.animation[RUN_DATA.Animation_Name].speed = 1.0f;
        pNavMesh.speed = _SkillMoveSpeed;

        //펫 온라인 정보 이동 변경
        OrderMoUpdatePosition(targetPosition, _SkillMoveSpeed);
    }

    /// <summary>
    /// 서포터 이동 모드
    /// </summary>
    private void UpdateMoveMode()
    {
        // Beyond 5 units from the formation slot the unit runs there at factor 2.5; between 1 and
        // 5 it runs at factor 1 only if map collision lies below the slot; otherwise it idles
        // facing the leader's direction.
        Vector3 tmpStartPosition = GetSupporterPosition();

        float temDistance = Vector3.Distance(CurrentTransform.position, tmpStartPosition);

        if (temDistance > 5.0f) // 리더와 서폿과의 거리가 5 이상
        {
            SetAnimation(RUN_DATA, false);
            pNavMesh.SetDestination(tmpStartPosition);
            SetSupporterDirection(pNavMesh.nextPosition);

            //거리에 따른 가속도
            float tmpAcc = 0.0f;
            if (temDistance > 4.0f)
                tmpAcc = 2.5f;
            else
                tmpAcc = 1.0f;

            SetMoveSpeed(tmpAcc);

            //펫 온라인 정보 이동 변경
            OrderMoPetMove(tmpStartPosition, tmpAcc);
        }
        else if (temDistance > 1.0f)
        {
            // A ray cast downward from one unit above the slot confirms there is map under it.
            RaycastHit[] hit = Physics.RaycastAll(tmpStartPosition + Vector3.up, Vector3.down * 2.0f);
            bool IsEnableNavmesh = false;
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].transform.tag.Equals("MAP_COLLIDER"))
                {
                    IsEnableNavmesh = true;
                    break;
                }
            }

            if (IsEnableNavmesh)
            {
                SetAnimation(RUN_DATA, false);
                pNavMesh.SetDestination(tmpStartPosition);
                SetSupporterDirection(pNavMesh.nextPosition);
                SetMoveSpeed(1.0f);

                //펫 온라인 정보 이동 변경
                OrderMoPetMove(tmpStartPosition, 1.0f);
            }
            else
            {
                IsMove = false;
                UpdateIdleMode();
            }
        }
        else
        {
            IsMove = false;
            UpdateIdleMode();
        }
    }

    /// <summary>
    /// 서포터 대기 모드
    /// </summary>
    private void UpdateIdleMode()
    {
        // Stops the agent, copies the leader's rotation and plays battle idle; dungeon pets report
        // a stop.
        resetNavMesh();
        if (pLeaderObject != null) {
            CurrentTransform.rotation = pLeaderObject.transform.rotation;
        }
        SetAnimation(BATTLE_IDLE_DATA, false);

        OrderMoPetStop();
    }

    /// <summary>
    /// 서포터 공격 모드(타겟 공격 위치로 이동)
    /// </summary>
    /// <param name="_TargetDistance">타겟 공격시 제한 거리</param>
    private void UpdateSupporterAttackMove(float _TargetDistance)
    {
        // The destination lies along the line to the target at the surface distance minus the
        // range plus 0.1, so the unit stops just inside range: surface distance 6 with range 2
        // moves it 4.1. It runs at factor 2.5 within 4 units beyond the range and at 1 farther
        // away.
        Vector3 temDistanceNormalize = (EnemyObject.transform.position - CurrentTransform.position).normalized;
        float temDistance = GetEnemyDistance(gameObject, EnemyObject) - _TargetDistance + 0.1f;

        if (temDistance <= 0.0f)
            temDistance = 0.0f;

        Vector3 targetPosition = CurrentTransform.position + temDistanceNormalize * temDistance;

        SetDestination(targetPosition);
        SetAnimation(RUN_DATA, false);
        SetSupporterDirection(pNavMesh.nextPosition);

        temDistance = GetEnemyDistance(gameObject, EnemyObject);

        float tmpAcc = 0.0f;

        if (temDistance <= _TargetDistance + 4.0f)
            tmpAcc = 2.5f;
        else
            tmpAcc = 1.0f;

        SetMoveSpeed(tmpAcc);

        //펫 온라인 정보 이동 변경
        OrderMoPetMove(targetPosition,tmpAcc);
    }

    /// <summary>
    /// 이동속도는  atkSPL / 공속과 동일 계산
    /// </summary>
    /// <param name="_Acceleration">가속값</param>
    private void SetMoveSpeed(float _Acceleration)
    {
        // The base move stat is compressed toward 100 (movSPD 160 gives 120), A6 speeds are added,
        // then move buffs; the ratio over 100 times the factor scales both clip and agent. For 120
        // + 10 and factor 2.5: 1.3 * 2.5 = 3.25, agent speed 6 * 3.25 = 19.5. Without a target the
        // unit never moves faster than its leader's agent.
        float tmpAcceleration = 100.0f + ((pSupporterData.Datas.movSPD - 100.0f) / 3.0f);

        int idx1;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out idx1)) {
            for (int i = 0; i < this.skillThirdList.Count; i++) {
                if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE) {
                    tmpAcceleration += skillThirdList[i].GetParent6().GetSkillThird6Speed();
                }
            }
        }



        float tmpMoveSpeed = ((tmpAcceleration) + OriginalMoveSpeedPersent + IncreaseMoveSpeedPersent) / 100.0f * _Acceleration;
        AnimationObject.animation[(CurrentAnimationData.Animation_Name)].speed = tmpMoveSpeed;
        pNavMesh.speed = MoveSpeed * tmpMoveSpeed;

        if (EnemyObject == null && pLeaderAction.GetNavMesh().speed < pNavMesh.speed)
        {
            AnimationObject.animation[(CurrentAnimationData.Animation_Name)].speed = 1.0f;
            pNavMesh.speed = pLeaderAction.GetNavMesh().speed;
        }
        IsMove = true;
    }

    private Vector3 GetTargetPosition()
    {
        if (EnemyObject == null)
        {
            return pLeaderObject.transform.position;
        }

        return EnemyObject.transform.position;
    }

    /// <summary>
    /// 서포터가 지정한 위치를 바라보게 한다.
    /// </summary>
    public void SetSupporterDirection(Vector3 _temPosition)
    {
        // LookAt turns the root toward the point; the model's local rotation is zeroed so it
        // follows the root.
        CurrentTransform.LookAt(_temPosition);
        AnimationObject.transform.localRotation = Quaternion.identity;
    }

    // 타겟 오브젝트를 찾는 함수
    public GameObject Find_TargetObject(Transform _Transform, float _MaxDistance, bool _IsSkill)
    {
        // Target priority: the goblin when goblin targeting is forced; otherwise the nearest valid
        // monster within range, then the battle manager's goblin at any distance, then the nearest
        // closed treasure box within range. In auto move with auto skill nothing else is tried;
        // otherwise the leader's AI target is returned without a range check. PetTargetType
        // records which case applied, and equal distances keep the later entry.
        GameObject tempReturnObject = null;
        MonsterAction temMonsterAction = null;

        float temDistance = 0.0f;
        float temClosestDistance = 10000.0f;
        int tmpClosestIndex = -1;

        // 고블린 강제 타기팅
        if (bGoblinTarget && pBattleManager.GoblinObject != null)
        {
            PetTargetType = PET_TARGET_TYPE.GOBLIN_TYPE;
            return pBattleManager.GoblinObject;
        }

        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
        {
            tempReturnObject = ManagerCS.instance.EnemyList[i];

            if (tempReturnObject == null)
                continue;

            temMonsterAction = tempReturnObject.GetComponent<MonsterAction>();
            if (temMonsterAction == null)
            {
                // A goblin in the enemy list ends the scan at once: if in range and no closer
                // monster has been seen it is returned, otherwise the nearest monster so far.
                GoblinAction goblinAction = tempReturnObject.GetComponent<GoblinAction>();
                if (goblinAction != null)
                {
                    temDistance = GetEnemyDistance(_Transform.gameObject, tempReturnObject);
                    if (temDistance > _MaxDistance)
                        continue;

                    if (temDistance <= temClosestDistance)
                    {
                        temClosestDistance = temDistance;
                        tmpClosestIndex = i;
                    }

                    if (tmpClosestIndex > -1)
                    {
                        PetTargetType = PET_TARGET_TYPE.MONSTER_TYPE;
                        return ManagerCS.instance.EnemyList[tmpClosestIndex];
                    }
                }
                continue;
            }

            if (temMonsterAction.MonsterHP <= 0) continue;
            if (temMonsterAction.AnimationObject == null) continue;
            if (temMonsterAction.GetShadowMode()) continue;
            if (temMonsterAction.GetReservationReady()) continue;

            temDistance = GetEnemyDistance(_Transform.gameObject, tempReturnObject);
            if (temDistance > _MaxDistance)
                continue;

            if (temDistance <= temClosestDistance)
            {
                temClosestDistance = temDistance;
                tmpClosestIndex = i;
            }
        }
        //등록된 몬스터가 있다면 반환
        if (tmpClosestIndex > -1)
        {
            PetTargetType = PET_TARGET_TYPE.MONSTER_TYPE;
            return ManagerCS.instance.EnemyList[tmpClosestIndex];
        }

        if (pBattleManager.GoblinObject != null)
        {
            PetTargetType = PET_TARGET_TYPE.GOBLIN_TYPE;
            return pBattleManager.GoblinObject;
        }


        // 보물상자를 찾음
        temClosestDistance = 10000.0f;
        tmpClosestIndex = -1;
        for (int i = 0; i < pBattleManager.TresureBoxList.Count; i++)
        {
            if (pBattleManager.TresureBoxList[i] == null)
                continue;

            if (pBattleManager.TresureBoxList[i].GetComponent<BoxAction>().IsBoxOpen)
                continue;

            temDistance = Vector3.Distance(_Transform.position, pBattleManager.TresureBoxList[i].transform.position);
            if (temDistance > _MaxDistance)
                continue;

            if (temDistance <= temClosestDistance)
            {
                temClosestDistance = temDistance;
                tmpClosestIndex = i;
            }
        }

        if (tmpClosestIndex > -1)
        {
            PetTargetType = PET_TARGET_TYPE.TRESUREBOX_TYPE;
            return pBattleManager.TresureBoxList[tmpClosestIndex];
        }

        if (ManagerCS.instance.IsAutoMoveMode && ManagerCS.instance.IsAutoSkillMode)
        {
            PetTargetType = PET_TARGET_TYPE.NONE_TYPE;
            return null;
        }

        // 리더 타겟 찾기 리턴
        AI_Leader tempAIModule = pLeaderAction.GetAiModule();
        if (tempAIModule == null)
        {
            PetTargetType = PET_TARGET_TYPE.NONE_TYPE;
            return null;
        }
        
        PetTargetType = PET_TARGET_TYPE.MONSTER_TYPE;
        return tempAIModule.Get_TargetObject();
    }

    /// <summary>
    /// 베르세르크 같은 MultiTargetting을 위해서 하나의 타겟오브젝트가 아닌 모든 타겟을 체크함
    /// </summary>
    public List<MultiTargetData> Find_AllTargetObjects(float _MaxDistance)
    {
        // Collects every valid enemy within range of the leader, plus the battle manager's goblin
        // (at distance 0 when goblin targeting is forced), sorted nearest first; an empty list is
        // returned as is.
        List<MultiTargetData> tempReturnData = new List<MultiTargetData>();
        float temDistance = 0.0f;
        GameObject tempReturnObject = null;
        MonsterAction temMonsterAction = null;

        for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
        {
            tempReturnObject = ManagerCS.instance.EnemyList[i];

            if (tempReturnObject == null)
                continue;

            temMonsterAction = tempReturnObject.GetComponent<MonsterAction>();
            if (temMonsterAction == null)
            {
                GoblinAction goblinAction = tempReturnObject.GetComponent<GoblinAction>();
                if (goblinAction != null)
                {
                    temDistance = GetEnemyDistance(pLeaderObject, tempReturnObject);
                    if (temDistance <= _MaxDistance)
                    {
                        MultiTargetData tempMultiData = new MultiTargetData();
                        tempMultiData.Distance = temDistance;
                        tempMultiData.TargetObject = tempReturnObject;

                        tempReturnData.Add(tempMultiData);
                    }
                }
                continue;
            }

            if (temMonsterAction.MonsterHP <= 0) continue;
            if (temMonsterAction.AnimationObject == null) continue;
            if (temMonsterAction.GetShadowMode()) continue;
            if (temMonsterAction.GetReservationReady()) continue;

            temDistance = GetEnemyDistance(pLeaderObject, tempReturnObject);
            if (temDistance <= _MaxDistance)
            {
                MultiTargetData tempMultiData = new MultiTargetData();

                tempMultiData.Distance = temDistance;
                tempMultiData.TargetObject = tempReturnObject;

                tempReturnData.Add(tempMultiData);
            }
        }

        if (pBattleManager.GoblinObject != null)
        {
            MultiTargetData tempMultiData = new MultiTargetData();
            if (bGoblinTarget)
            {
                temDistance = 0.0f;
            }
            else
            {
                temDistance = Vector3.Distance(pLeaderAction.transform.position, pBattleManager.GoblinObject.transform.position);
            }
            if (temDistance <= _MaxDistance)
            {

                tempMultiData.Distance = temDistance;
                tempMultiData.TargetObject = pBattleManager.GoblinObject;

                tempReturnData.Add(tempMultiData);
            }
        }

        if (tempReturnData.Count == 0)
            return tempReturnData;

        // 등록된 몬스터가 있다면 반환
        tempReturnData.Sort(
            delegate(MultiTargetData m1, MultiTargetData m2)
            {
                return m1.Distance.CompareTo(m2.Distance);
            }
            );

        return tempReturnData;
    }

    /// <summary>
    /// Refreshes the target from this unit's position and faces it when one is found.
    /// </summary>
    public void SetDirection_OutOrder()
    {
        //타겟방향
        SkillTargetDistance = GetSkillTargetDistance();
        EnemyObject = Find_TargetObject(CurrentTransform, SkillTargetDistance, true);

        if (EnemyObject != null)
        {
            SetSupporterDirection(EnemyObject.transform.position);
        }
    }

    /// <summary>
    /// 서포터와 그림자를 보이거나 숨긴다.
    /// </summary>
    /// <param name="_isView">서포터 입장/퇴장 여부</param>
    public void setSupporterView(bool _isView)
    {
        // Shows or hides the model and both shadows together.
        AnimationObject.SetActive(_isView);
        ShadowObject.SetActive(_isView);
        ShadowObject_S.SetActive(_isView);
    }

    /// <summary>
    /// 튜토리얼 용 - 서포터 보이기
    /// </summary>
    public void showTutorialSupporter()
    {
        // Shows only the model in battle idle; the shadows keep their state.
        AnimationObject.SetActive(true);
        SetAnimation(BATTLE_IDLE_DATA, false);
    }

    /// <summary>
    /// 서포터 등장 모션 이펙트를 발생 시킵니다.
    /// </summary>
    private void DrawStartEffect()
    {
        // Instanced at the unit's position plus the prefab's own offset and rotation.
        GameObject tmEffectObject = Instantiate(StartEffect, CurrentTransform.position + StartEffect.transform.position, StartEffect.transform.rotation) as GameObject;
        EffectAction tmpActEffect = tmEffectObject.GetComponent<EffectAction>();
        tmpActEffect.setEffectAction(3, false);
    }

    /// <summary>
    /// 서포터 퇴장 모션 이펙트를 발생 시킵니다.
    /// </summary>
    private void DrawEndEffect()
    {
        GameObject tmEffectObject = Instantiate(EndEffect, CurrentTransform.position + EndEffect.transform.position, EndEffect.transform.rotation) as GameObject;
        EffectAction tmpActEffect = tmEffectObject.GetComponent<EffectAction>();
        tmpActEffect.setEffectAction(3, false);
    }

    private void DrawHerlStartEffect()
    {
        // The heal effect is loaded on each call and placed at the unit, offset by the prefab's
        // position and given the prefab's scale and rotation; it is not parented.
        GameObject HelpObject = ManagerCS.instance.LoadInGameResource("Re_Effect/hp/e_healer") as GameObject;
        GameObject tmpObject = null;

        if (HelpObject == null) {
            Debug.Log("Effect Load ERROR!!! = " + "Re_Effect/hp/e_healer");
            return;
        }

        Vector3 HelpPosition = HelpObject.transform.position;
        Quaternion HelpRoatation = HelpObject.transform.rotation;
        Vector3 HelpLocalScale = HelpObject.transform.localScale;

        tmpObject = Instantiate(HelpObject, CurrentTransform.position, CurrentTransform.rotation) as GameObject;
        tmpObject.transform.position += HelpPosition;
        tmpObject.transform.localScale = HelpLocalScale;
        tmpObject.transform.rotation = HelpRoatation;

    }

    /// <summary>
    /// 스킬 사용 시 등장 위치 판단
    /// </summary>
    /// <param name="_Type">등장 위치 타입</param>
    private Vector3 GetStartPosition(int _Type)
    {
        // Types 0 to 2 give 1 ahead and 2 right of the leader, type 3 gives 2 behind and 1 right.
        // The dungeon mode forces type 4: 2.5 units from the leader toward the nearest target on
        // the ground plane, or 2.5 ahead without one, which also updates EnemyObject. If no map
        // collision is found below, a point 1 to 2 units behind the leader is used.
        if (pLeaderObject == null)
            return CurrentTransform.position;

        Vector3 LeaderPosition = Vector3.zero;

        Transform temTransform = pLeaderObject.transform;
        bool temIsEnable = false;

        RaycastHit[] temHitObject = null;

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            _Type = 4;
        }

        switch (_Type)
        {
            case 0:
            case 1:
            case 2:// 리더 앞 오른쪽 등장
                LeaderPosition = temTransform.position + temTransform.forward * 1 + temTransform.right * 2;
                break;
            case 3:// 리더 뒤 오른쪽 등장
                LeaderPosition = temTransform.position + temTransform.forward * -2 + temTransform.right * 1;
                break;

            //!Dungeon Pet Move
            case 4:// 대상을 바라보는 곳에서 등장
                EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
                if (EnemyObject != null)
                {
                    // Leader position minus the unit vector from target to leader points toward
                    // the target: a target 10 units east gives a point 2.5 east.
                    Vector3 tmpDistanceVector = temTransform.position - EnemyObject.transform.position;
                    tmpDistanceVector.y = 0.0f;

                    float tmpDistance = tmpDistanceVector.magnitude;
                    Vector3 tmpDistanceNormalize = tmpDistanceVector / tmpDistance;

                    LeaderPosition = temTransform.position - tmpDistanceNormalize * 2.5f;
                }
                else
                {
                    LeaderPosition = temTransform.position + temTransform.forward * 2.5f;
                }
                break;
        }

        temHitObject = Physics.RaycastAll(LeaderPosition + Vector3.up, Vector3.down * 2.0f);
        for (int i = 0; i < temHitObject.Length; i++)
        {
            if (temHitObject[i].transform.tag.Equals("MAP_COLLIDER"))
            {
                temIsEnable = true;
                break;
            }
        }

        //맵 위가 아니면 위치 조정
        if (!temIsEnable)
        {
            LeaderPosition = temTransform.position - temTransform.forward * UnityEngine.Random.Range(1.0f, 2.0f);
        }

        return LeaderPosition;
    }
    /// <summary>
    /// 서포터 시작 위치 설정
    /// </summary>
    private Vector3 GetSupporterPosition()
    {
        // Formation slot behind the leader: supporter 0 is 2 back and 1 left, 1 is 2 back and 1
        // right, 2 is 1 back and 2 left, others 1 back and 2 right; pet 0 is 0.5 back and 1.8
        // right. Without a leader the current position is kept, except in the dungeon mode, where
        // the leader is looked up again or, while the phantom's model is visible, the slot is
        // taken relative to the phantom.
        Vector3 tmpStartPosition = Vector3.zero;
        float tmp_pos = 2.0f;
        if (pLeaderObject == null)
        {
            if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
                if (ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>().AnimationObject.activeSelf == false) {
                    List<MoSaveData> moleaderdatalist = pBattleManager.GetMoLeaderDataList();
                    MoSaveData savedata = moleaderdatalist.Find(row => row.accidx == acc_id);

                    GameObject playobject = null;

                    if (savedata != null) {
                        if (savedata.MoPlayObject != null) {
                            playobject = savedata.MoPlayObject;
                        }
                    }

                    if (playobject == null) {
                        return CurrentTransform.position;
                    }

                    pLeaderObject = playobject;                                    
                }
                else {
                    tmpStartPosition = ManagerCS.instance.PhantomObject.transform.position
                        + ManagerCS.instance.PhantomObject.transform.forward * (-tmp_pos * 0.25f)
                        + ManagerCS.instance.PhantomObject.transform.right * tmp_pos * 0.5f;
                    return tmpStartPosition;
                }                
            }
            else {
                return CurrentTransform.position;
            }
        }

        Transform temTransform = pLeaderObject.transform;


        if (transform.tag == "SUPPORTER")
        {
            if (SupporterNumber == 0)
            {
                tmpStartPosition = temTransform.position + temTransform.forward * -tmp_pos + temTransform.right * -tmp_pos * 0.5f;
            }
            else if (SupporterNumber == 1)
            {
                tmpStartPosition = temTransform.position + temTransform.forward * -tmp_pos + temTransform.right * tmp_pos * 0.5f;
            }
            else if (SupporterNumber == 2)
            {
                tmpStartPosition = temTransform.position + temTransform.forward * -tmp_pos * 0.5f + temTransform.right * -tmp_pos;
            }
            else
            {
                tmpStartPosition = temTransform.position + temTransform.forward * -tmp_pos * 0.5f + temTransform.right * tmp_pos;
            }
        }

        if (CurrentTransform.tag.Equals("PET"))
        {
            if (PetNumber == 0)
            {
                tmpStartPosition = temTransform.position + temTransform.forward * (-tmp_pos * 0.25f) + temTransform.right * tmp_pos * 0.9f;
            }
        }

        return tmpStartPosition;
    }

    /// <summary>
    /// 모션에 의한 이동(넉백) 설정
    /// </summary>
    /// <param name="_Startime">판정 처리 시작 시간</param>
    /// <param name="_MoveStartTime">이동 시작 시간</param>
    /// <param name="_MoveEndTime">이동 끝나는 시간</param>
    /// <param name="_MoveDistance">이동 거리</param>
    /// <param name="_EaseCurve">이징 모션</param>
    private void SetKnockBack(float _StartTime, float _MoveStartTime, float _MoveEndTime, float _MoveDistance, EaseType _EaseCurve)
    {
        // Records the move: the end point is the unit's forward times the distance, and the clock
        // starts at the given motion time.
        IsKnockBack = true;

        KnockBack_StartPosition = CurrentTransform.position;
        KnockBack_EndPosition = CurrentTransform.position + CurrentTransform.forward * _MoveDistance;

        KnockBack_PlayStartTime = _StartTime;
        KnockBack_MoveStartTime = _MoveStartTime;
        KnockBack_MoveEndTime = _MoveEndTime;
        KnockBack_EaseCurve = _EaseCurve;
    }

    //IsKnockBack 처리
    private void UpdateKnockBack()
    {
        // Advances the move clock; once past the start, progress is elapsed over window length,
        // clamped to 1 and eased through ManagerCS.GetEaseCurve. With window 0.2 to 0.6 and clock
        // 0.4 the progress is 0.5. Reaching 1 ends the move.
        if (!IsKnockBack) return;

        KnockBack_PlayStartTime += Time.deltaTime;
        if (KnockBack_PlayStartTime >= KnockBack_MoveStartTime)
        {
            float tmpTime = KnockBack_MoveEndTime - KnockBack_MoveStartTime;

            if (tmpTime > 0.0f)
            {
                float tmpCurrentTime = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / tmpTime;
                if (tmpCurrentTime > 1.0f)
                    tmpCurrentTime = 1.0f;
                if (tmpCurrentTime == 1.0f)
                    IsKnockBack = false;

                Vector3 nextpos = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, tmpCurrentTime, KnockBack_EaseCurve);
                
                pNavMesh.ResetPath();
                if (IsMotionMoveLock)
                {
                    KnockBack_EndPosition -= nextpos - CurrentTransform.position;
                }
                else
                {
                    pNavMesh.Move(nextpos - CurrentTransform.position);

                    // 펫 이동 온라인 정보(Position)
                    if(CurrentTransform.tag.Equals("PET"))
                    {
                        // Dungeon pets report each step; OrderMoUpdatePosition throttles the
                        // messages.
                        OrderMoUpdatePosition(nextpos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarts behaviour and clears both freeze flags.
    /// </summary>
    public void SetPetMoveResetData()
    {
        IsActionStart = true;
        IsGameReady = false;
        IsTutorialPause = false;
    }

    public void SetGameReady(bool _isReady)
    {
        IsGameReady = _isReady;
    }

    public void SetTutorial(bool _IsTutorial)
    {
        IsTutorialPause = _IsTutorial;
    }

    /// <summary>
    /// 현재 애니메이션의 길이를 구합니다.
    /// </summary>
    public float GetAnimationLength()
    {
        // Length of the current clip in seconds, independent of its playback speed.
        return AnimationObject.animation[(CurrentAnimationData.Animation_Name)].clip.length;
    }

    /// <summary>
    /// 몸에 레이를 그려서 앞에 몬스터가 있을시 이동을 막는다. 
    /// </summary>
    private void SetFrontRayCheck()
    {
        // Casts a ray from one unit up along the facing, of length scale times half the controller
        // radius plus 1 (scale 1.5 and radius 0.8 give 1.6). A living non-cage monster, a treasure
        // box or a goblin stops the agent and sets the move lock; nothing found leaves it clear.
        IsMotionMoveLock = false;

        float tmpCheckPos = (CurrentTransform.localScale.x * (charController.radius / 2.0f)) + 1.0f;

        Ray ray = new Ray(CurrentTransform.position + Vector3.up, CurrentTransform.forward);
        RaycastHit[] hit = Physics.RaycastAll(ray, tmpCheckPos);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider.tag.Equals("MONSTER"))
            {
                MonsterAction tmpMonsterAction = hit[i].collider.GetComponent<MonsterAction>();
                if (tmpMonsterAction.MonsterType == MONSTER_TYPE.CAGE) continue;
                if (tmpMonsterAction.MonsterHP > 0)
                {
                    IsMotionMoveLock = true;
                    resetNavMesh();
                    return;
                }
            }
            else if (hit[i].collider.tag.Equals("TREASUREBOX"))
            {
                IsMotionMoveLock = true;
                resetNavMesh();
                return;
            }
            else if (hit[i].collider.tag.Equals("GOBLIN"))
            {
                IsMotionMoveLock = true;
                resetNavMesh();
                return;
            }
        }
    }

    /// <summary>
    /// 스킬에서 타겟팅할 거리를 구합니다.
    /// </summary>
    public float GetSkillTargetDistance()
    {
        // Skill range: in the dungeon a fixed melee or ranged constant; otherwise the LeaderAction
        // on this object supplies its auto range when both auto move and auto skill are on, else
        // its normal range.
        float distance = 0.0f;
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            if (pSupporterData.Datas.atkType == ServerCommon.HeroAttackType.melee)
            {
                distance = ServerCommon.GameConstraints.BossRaid_Skill_Melee_Distance;
            }
            else
            {
                distance = ServerCommon.GameConstraints.BossRaid_Skill_Range_Distance;
            }
            return distance;
        }

        LeaderAction tempLeaderAction = CurrentTransform.GetComponent<LeaderAction>();
        if (ManagerCS.instance.IsAutoMoveMode)
        {
            if (ManagerCS.instance.IsAutoSkillMode)
            {
                distance = tempLeaderAction.AutoSkillTargetDistance;
            }
            else
                distance = tempLeaderAction.SkillTargetDistance;
        }
        else
        {
            distance = tempLeaderAction.SkillTargetDistance;
        }
        return distance;
    }

    /// <summary>
    /// 캐릭터 좌표의 상, 하 방향에 레이를 쏴서 네비게이션 체크후 네비게이션에 없으면 적의 위치를 사용
    /// </summary>
    private void SetDestination(Vector3 _TargetPosition)
    {
        // Uses the target point only when map collision lies below it, otherwise the enemy's own
        // position. This fallback needs EnemyObject set, which both callers ensure before calling.
        RaycastHit[] hit = Physics.RaycastAll(_TargetPosition + Vector3.up, Vector3.down * 2.0f);
        bool IsEnableNavmesh = false;
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].transform.tag.Equals("MAP_COLLIDER"))
            {
                IsEnableNavmesh = true;
                break;
            }
        }

        if (!IsEnableNavmesh)
        {
            _TargetPosition = EnemyObject.transform.position;
        }

        pNavMesh.SetDestination(_TargetPosition);
    }

    /// <summary>
    /// 지속 시간에 도달했을 경우 사라지는 연출 부분
    /// </summary>
    public void SetSupporterDisappear()
    {
        // Leaves summon, clears a pending skill, hides the unit, expires passives and A6 effects,
        // then for every passive deactivates it, resets adjustments and the snapshot and destroys
        // its effects, and finally clears buffs. OVER_HEAT and DOGGED_CHASER passives set the
        // summon clock to the base summon time.
        pSupporterData.IsSummonMode = false;
        IsSkillStart = false;
        SetAnimation(BATTLE_IDLE_DATA, false);
        setSupporterView(false);

        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            destoryPassiveEffect(i);
        }
        int idx;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out idx)) {
            for (int i = 0; i < skillThirdList.Count; i++) {
                if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE) {
                    skillThirdList[i].Clear();
                    skillThirdList[i].GetEffectActive(false);
                }
            }
        }
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.OVER_HEAT_TYPE || pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DOGGED_CHASER_TYPE) { 
				//배속 각성기술은 서폿 기존 시간값을 원복 시킨다.
                pSupporterData.SummonStartTime = pSupporterData.Datas.summontime;
            }
            pSupporterData.PassiveSkillList[i].IsPassiveActive = false; //비활성.
            pSupporterData.ObjectAdapterData = null;//++ 초기화 ..
            pSupporterData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
            pSupporterData.ObjectReverseData = null;

            //연결되어있는 이펙트 삭제
            if (pSupporterData.PassiveSkillList[i].PassiveEffectObjectList != null) {
                for (int j = 0; j < pSupporterData.PassiveSkillList[i].PassiveEffectObjectList.Count; j++) {
                    Destroy(pSupporterData.PassiveSkillList[i].PassiveEffectObjectList[j]);
                    pSupporterData.PassiveSkillList[i].PassiveEffectObjectList[j] = null;
                }
                pSupporterData.PassiveSkillList[i].PassiveEffectObjectList.Clear();
            }
        }

        ResetBuffData();

        // In the dungeon mode the summon clock restarts and the unit may request a skill again.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
            pSupporterData.SummonStartTime = 0.0f;
            IsMoSupporterUse = false;
        }
    }
    /// <summary>
    /// Tutorial exit: plays the warp effect and hides the unit, without the passive and buff
    /// cleanup done by SetSupporterDisappear.
    /// </summary>
    public void TutorialHide()
    {
        IsTutorialEventStart = false;

        GameObject tmEffectObject = Instantiate(TutorialEndEffect, CurrentTransform.position + TutorialEndEffect.transform.position, TutorialEndEffect.transform.rotation) as GameObject;
        EffectAction tmpActEffect = tmEffectObject.GetComponent<EffectAction>();
        tmpActEffect.setEffectAction(3, false);

        pSupporterData.IsSummonMode = false;
        IsSkillStart = false;
        SetAnimation(BATTLE_IDLE_DATA, false);
        setSupporterView(false);
    }
    /// <summary>
    /// 상태 및 애니메이션 리셋
    /// </summary>
    public void SetSkilTimelReset()
    {
        // Clears cooldowns and modes and returns to idle; the twist dungeon keeps the super-awaken
        // cooldown.
        pSupporterData.IsSkillCoolTime = false;

        if(ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
            pSupporterData.IsAwakenPrimary2SkillCoolTime = false;

        IsSkillMode = false;
        IsAttackMode = false;
        resetNavMesh();
        SetAnimation(BATTLE_IDLE_DATA, false);
    }
    public void SetSupporterEventOff()
    {
        // Visibility follows the summon flag.
        setSupporterView(pSupporterData.IsSummonMode);
    }

    public void SetGoblinTarget(bool value)
    {
        bGoblinTarget = value;
    }

    /// <summary>
    /// 몬스터와의 거리를 구합니다.
    /// </summary>
    /// <param name="_AllyObject">아군</param>
    /// <param name="_EnemyObject">적</param>
    private float GetEnemyDistance(GameObject _AllyObject, GameObject _EnemyObject)
    {

        // Surface distance: centre distance minus 70 percent of each radius times its x scale,
        // only when the enemy has a CharacterController. Centres 5 apart, enemy radius 1 at scale
        // 2 and own radius 0.5 at scale 1 give 5 - 1.4 - 0.35 = 3.25. With bObjectCreation the
        // enemy radius is used in full and unscaled. Overlapping units give negative values.
        float temDistance = Vector3.Distance(_AllyObject.transform.position, _EnemyObject.transform.position);
        CharacterController tmpEnemyCharaCon = _EnemyObject.GetComponent<CharacterController>();

        if (tmpEnemyCharaCon != null)
        {
            float tmpEnemyRadius = (tmpEnemyCharaCon.radius * 0.7f) * _EnemyObject.transform.localScale.x + (charController.radius * 0.7f) * CurrentTransform.localScale.x;
            if (bObjectCreation) {
                tmpEnemyRadius = (tmpEnemyCharaCon.radius) + (charController.radius * 0.7f) * CurrentTransform.localScale.x;
            }
            temDistance -= (tmpEnemyRadius);
        }
        return temDistance;
    }

    /// <summary>
    /// 첫 공격 여부 설정
    /// </summary>
    public void SetFirstAttack()
    {
        IsFirstAttack = true;
    }

    public bool GetFirstAttack()
    {
        return IsFirstAttack;
    }

    /// <summary>
    /// 이미 맞은 몬스터 인지 확인
    /// </summary>
    public bool GetHitID(ATTACK_KIND _Attack_Kind, int _ID)
    {
        // Linear scan for the pair; a null list means not hit.
        if (HitMonsterIDList == null) return false;

        bool tmpExist = false;
        for (int i = 0; i < HitMonsterIDList.Count; i++)
        {
            if (HitMonsterIDList[i].AttackKind == _Attack_Kind && HitMonsterIDList[i].HeroIdx == _ID)
            {
                tmpExist = true;
            }
        }
        return tmpExist;
    }

    /// <summary>
    /// 스킬 사용시 맞은 몬스터를 등록합니다.
    /// </summary>
    public void SetHitID(ATTACK_KIND _Attack_Kind, int _ID)
    {
        // Adds the pair only if absent, so repeated hits by one skill on the same id are recorded
        // once.
        if (HitMonsterIDList != null)
        {
            bool temFlag = false;
            for (int i = 0; i < HitMonsterIDList.Count; i++)
            {
                if (HitMonsterIDList[i].AttackKind == _Attack_Kind && HitMonsterIDList[i].HeroIdx == _ID)
                {
                    temFlag = true;
                    break;
                }
            }
            if (!temFlag)
            {
                Hit_ID_SaveCalss tmpHit_ID_SaveCalss = new Hit_ID_SaveCalss();
                tmpHit_ID_SaveCalss.AttackKind = _Attack_Kind;
                tmpHit_ID_SaveCalss.HeroIdx = _ID;
                HitMonsterIDList.Add(tmpHit_ID_SaveCalss);
            }
        }
    }

    #region 변수

    /// <summary>
    /// Third-skill objects of type A6 for this supporter slot, filled in InitSupporterAction.
    /// </summary>
    private List<BaseSkillThird> skillThirdList = new List<BaseSkillThird>();
    #endregion

    /// <summary>
    /// Cleared at each skill attack start in SetAttackData.
    /// </summary>
    private List<Hit_ID_SaveCalss> HitMonsterIDList = new List<Hit_ID_SaveCalss>();	//스킬 사용시 맞은 몬스터에 대한 ID

    #region <<<<Condition Effect> Start...
    /// <summary>
    /// 각성 효과 부여 오브젝트 생성
    /// </summary>
    private GameObject CreateEffectObject(string _loadname, EFFECT_ROOT_TYPE _RootType)
    {
        // Instances an effect at the unit, placed by root type: GROUND adds the prefab offset in
        // world space, BONE uses local values under the Bip001 bone, HEAD and HAT lift it by agent
        // height plus 0.2 or 0.5 times scale (height 2 at scale 1.5 gives 3.3 for HEAD). The
        // result is parented to this transform; a missing resource logs and returns null.
        var tmpLoadEffectObject = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;

        if (tmpLoadEffectObject == null) {
            Debug.Log("Condition Effect Load ERROR!!! = " + _loadname);
            return null;
        }

        Vector3 tmpEffectPosition = tmpLoadEffectObject.transform.position;
        Quaternion tmpEffectRoatation = tmpLoadEffectObject.transform.rotation;
        Vector3 tmpEffectLocalScale = tmpLoadEffectObject.transform.localScale;

        var tmpEffectObject = Instantiate(tmpLoadEffectObject, CurrentTransform.position, CurrentTransform.rotation) as GameObject;

        if (_RootType == EFFECT_ROOT_TYPE.GROUND_TYPE) {
            tmpEffectObject.transform.position += tmpEffectPosition;
            tmpEffectObject.transform.localScale = tmpEffectLocalScale;
            tmpEffectObject.transform.rotation = tmpEffectRoatation;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.BONE_TYPE) {
            Transform[] tmpTransformList = CurrentTransform.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < tmpTransformList.Length; i++) {
                if (tmpTransformList[i].name.Equals("Bip001")) {
                    tmpEffectObject.transform.parent = tmpTransformList[i];
                    break;
                }
            }
            tmpEffectObject.transform.localPosition = tmpEffectPosition;
            tmpEffectObject.transform.localScale = tmpEffectLocalScale;
            tmpEffectObject.transform.localRotation = tmpEffectRoatation;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.HEAD_TYPE) {
            tmpEffectPosition += Vector3.up * (pNavMesh.height + 0.2f) * CurrentTransform.localScale.x;
            tmpEffectObject.transform.position += tmpEffectPosition;
            tmpEffectObject.transform.localScale = tmpEffectLocalScale;
            tmpEffectObject.transform.rotation = tmpEffectRoatation;
        }
        else if (_RootType == EFFECT_ROOT_TYPE.HAT_TYPE) {
            tmpEffectPosition += Vector3.up * (pNavMesh.height + 0.5f) * CurrentTransform.localScale.x;
            tmpEffectObject.transform.position += tmpEffectPosition;
            tmpEffectObject.transform.localScale = tmpEffectLocalScale;
            tmpEffectObject.transform.rotation = tmpEffectRoatation;
        }

        tmpEffectObject.transform.parent = CurrentTransform;

        //버프 사운드 효과 부여
        EffectBuffAction tmpBuffEffect = tmpEffectObject.GetComponent<EffectBuffAction>();
        // A buff-effect component receives this unit and the offset used.
        if (tmpBuffEffect != null) {
            tmpBuffEffect.SetBuffEffectData(gameObject, tmpEffectPosition);
        }
        return tmpEffectObject;
    }
    #endregion <<<<Condition Effect> End...

    /// <summary>
    /// 버프 이펙트를 정리하고 버프 목록을 비운다.
    /// </summary>
    private void ResetBuffData()
    {
        // Walks buffs from the end so RemoveAt does not skip entries; effects with
        // EffectBuffAction are reset rather than destroyed.
        for (int i = pSupporterData.BuffDataList.Count - 1; i >= 0; i--)
        {
            if (pSupporterData.BuffDataList[i].BuffObjectList != null && pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList != null) {
                for (int j = pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--) {
                    if (pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j] != null) {
                        EffectBuffAction tempBuffEffectAction = pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j].GetComponent<EffectBuffAction>();
                        if (tempBuffEffectAction == null) {
                            Destroy(pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j]);
                        }
                        else {
                            tempBuffEffectAction.ReSetBuffEffectData();
                        }
                    }
                }
                pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
            }
            pSupporterData.BuffDataList.RemoveAt(i);
        }
    }

    /// <summary>
    /// 빌보드 오브젝트를 불러들입니다.
    /// </summary>
    private void LoadBillboardObject()
    {
        // Creates the HP billboard with all three gauges hidden and the number billboard on
        // SubCamera_Layer, both at 90 percent of agent height; initNavMesh must have run first.
        var temloadBillboard = ManagerCS.instance.LoadInGameResource("Prefab/Etc/UI_Billboard") as GameObject;
        UI_BillboardObject = Instantiate(temloadBillboard) as GameObject;
        UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.parent = CurrentTransform;
        UI_BillboardObject.transform.localPosition = Vector3.up * (pNavMesh.height * 0.9f);
        UI_BillboardObject.transform.localRotation = Quaternion.identity;

        //Number 빌보드
        temloadBillboard = ManagerCS.instance.LoadInGameResource("Prefab/Etc/UI_Billboard_Number") as GameObject;
        UI_BillboardNumberObject = Instantiate(temloadBillboard) as GameObject;
        UI_BillboardNumberObject.transform.parent = CurrentTransform;
        UI_BillboardNumberObject.transform.localPosition = Vector3.up * (pNavMesh.height * 0.9f);
        UI_BillboardNumberObject.transform.localRotation = Quaternion.identity;
        UI_BillboardNumberObject.layer = LayerMask.NameToLayer("SubCamera_Layer");

        //Billboard Number Init
        TextStartTime = 0.0f;
        TextDepth = 30; // 최초 depth.
    }

    /// <summary>
    /// 중첩이 되지 않는 오브젝트 중...이미 존재한다면 삭제해준다.
    /// </summary>
    private void DestroyOverlabBuffEffect(BUFF_TYPE _Type)
    {
        // Destroys the effect objects of existing buffs of that type; the buff entries stay in the
        // list.
        if (pSupporterData.BuffDataList.Count > 0) {
            for (int i = 0; i < pSupporterData.BuffDataList.Count; i++) {
                if (pSupporterData.BuffDataList[i] != null && pSupporterData.BuffDataList[i].BuffIndex == _Type && pSupporterData.BuffDataList[i].BuffObjectList != null) {
                    for (int j = pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--) {
                        if (pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j] != null)
                            Destroy(pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 버프 효과 오브젝트 생성
    /// </summary>
    private BuffEffectData InitBuffTroubleObjects(BUFF_TYPE _Type, bool _bReload)
    {
        // Only attack speed, move speed and attack power buffs get an effect, after existing
        // effects of that type are removed; the floating text shows on first apply only. Other
        // types return an empty list.
        List<GameObject> tmpReturnObject_Effect = new List<GameObject>();

        GameObject tmpReturnObject = null;
        GameObject tmpReturnObject2 = null;
        GameObject tmpReturnObject3 = null;

        if (_Type == BUFF_TYPE.ATK_SPEED_UP_TYPE) //기존 버프가 있다면 삭제
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.ATK_SPEED_UP_TYPE);

            tmpReturnObject = CreateEffectObject("Re_Effect/buff/attack_speed", EFFECT_ROOT_TYPE.GROUND_TYPE);

            if (_bReload) { } //다시 불려질 경우 출력할 필요가 없다.
            else { CreateEffectText("Re_Effect/re_condition/new_text/ATK Speed Up_text"); }
        }
        else if (_Type == BUFF_TYPE.MOV_SPEED_UP_TYPE) {
            DestroyOverlabBuffEffect(BUFF_TYPE.MOV_SPEED_UP_TYPE);

            tmpReturnObject = CreateEffectObject("Re_Effect/buff/e_speed_up", EFFECT_ROOT_TYPE.GROUND_TYPE);

            if (_bReload) { } //다시 불려질 경우 출력할 필요가 없다.
            else { CreateEffectText("Re_Effect/re_condition/new_text/Speed Up_text"); }
        }
        else if (_Type == BUFF_TYPE.ATK_POWER_UP_TYPE) {
            DestroyOverlabBuffEffect(BUFF_TYPE.ATK_POWER_UP_TYPE);

            tmpReturnObject = CreateEffectObject("Re_Effect/buff/attack_power", EFFECT_ROOT_TYPE.GROUND_TYPE);

            if (_bReload) { } //다시 불려질 경우 출력할 필요가 없다.
            else { CreateEffectText("Re_Effect/re_condition/new_text/ATK Up_text"); }
        }

        if (tmpReturnObject != null)
            tmpReturnObject_Effect.Add(tmpReturnObject);
        if (tmpReturnObject2 != null)
            tmpReturnObject_Effect.Add(tmpReturnObject2);
        if (tmpReturnObject3 != null)
            tmpReturnObject_Effect.Add(tmpReturnObject3);

        return new BuffEffectData() {
            BuffEffectList = tmpReturnObject_Effect,
            BuffColor = Color.clear
        };
    }

    /// <summary>
    /// Floating buff text under the number billboard, raised by agent height plus 1.5 to 2.5, times
    /// scale. Its lifetime is the summon time left, at most 1.5 seconds: 0.8 seconds left gives
    /// 0.8.
    /// </summary>
    private void CreateEffectText(string _loadname)
    {
        var tmpLoadEffectObject = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;

        if (tmpLoadEffectObject == null) {
            Debug.Log("Effect Load ERROR!!! = " + _loadname);
            return;
        }

        Vector3 tmpEffectLocalScale = tmpLoadEffectObject.transform.localScale;

        var tmpEffectObject = Instantiate(tmpLoadEffectObject, CurrentTransform.position, CurrentTransform.rotation) as GameObject;

        tmpEffectObject.transform.parent = UI_BillboardNumberObject.transform;
        tmpEffectObject.transform.localScale = tmpEffectLocalScale;
        tmpEffectObject.transform.localRotation = Quaternion.identity;

        tmpEffectObject.transform.position += Vector3.up * (pNavMesh.height + UnityEngine.Random.Range(1.5f, 2.5f)) * CurrentTransform.localScale.x;
        
        UILabel uiLabel = tmpEffectObject.GetComponent<UILabel>();
        // Texts within 1.5 seconds of the previous one stack one depth higher.
        if ((Time.time - TextStartTime) > 1.5f) {
            TextDepth = 30;
        }
        else {
            TextDepth++;
        }
        uiLabel.depth = TextDepth;
        TextStartTime = Time.time;

        // 서폿 남은 시간과 같아지도록 종료시간을 줄인다.
        float remainsupportertime = SummonTime - pSupporterData.SummonStartTime;
        if (remainsupportertime > 1.5f) { // 1.5보다 지속 시간이 크다면 1.5초 동안만 남아있는다.
            remainsupportertime = 1.5f;  
        }
        Destroy(tmpEffectObject, remainsupportertime);
    }

    /// <summary>
    /// 변경 버프들을 다시 계산하여 반영을 합니다.
    /// </summary>
    protected void UpdateBuffData()
    {
        // Ages every buff and removes the expired ones from the end of the list, then rebuilds
        // bases through InitBuffPersent and applies the remaining buffs. Each stat takes the value
        // of the last matching buff, not a sum: attack-speed buffs of 20 and then 30 give 30.
        for (int i = pSupporterData.BuffDataList.Count - 1; i >= 0; i--)
        {
            pSupporterData.BuffDataList[i].BuffStartTime += Time.deltaTime;

            if (pSupporterData.BuffDataList[i].BuffStartTime >= pSupporterData.BuffDataList[i].BuffSkillTime) {
                for (int j = pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList.Count - 1; j >= 0; j--) {
                    if (pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j] == null) continue;

                    EffectBuffAction tempBuffEffectAction = pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j].GetComponent<EffectBuffAction>();
                    if (tempBuffEffectAction == null) {
                        Destroy(pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList[j]);
                    }
                    else {
                        tempBuffEffectAction.ReSetBuffEffectData();
                    }
                }
                pSupporterData.BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
                pSupporterData.BuffDataList.RemoveAt(i);
            }
        }

        InitBuffPersent();

        //최종 버프 배율을 적용시킴.
        for (int i = 0; i < pSupporterData.BuffDataList.Count; i++)
        {
            if (pSupporterData.BuffDataList[i].BuffType1 == BUFF_TYPE.ATK_SPEED_UP_TYPE) {
                IncreaseAttackSpeedPersent = pSupporterData.BuffDataList[i].BuffSkillPower1;
            }
            else if (pSupporterData.BuffDataList[i].BuffType1 == BUFF_TYPE.MOV_SPEED_UP_TYPE) {
                IncreaseMoveSpeedPersent = pSupporterData.BuffDataList[i].BuffSkillPower1;
            }
            else if (pSupporterData.BuffDataList[i].BuffType1 == BUFF_TYPE.ATK_POWER_UP_TYPE) {
                IncreaseAttackPowerPersent = pSupporterData.BuffDataList[i].BuffSkillPower1;
            }

            if (pSupporterData.BuffDataList[i].BuffType2 == BUFF_TYPE.ATK_SPEED_UP_TYPE) {
                IncreaseAttackSpeedPersent = pSupporterData.BuffDataList[i].BuffSkillPower2;
            }
            else if (pSupporterData.BuffDataList[i].BuffType2 == BUFF_TYPE.MOV_SPEED_UP_TYPE) {
                IncreaseMoveSpeedPersent = pSupporterData.BuffDataList[i].BuffSkillPower2;
            }
            else if (pSupporterData.BuffDataList[i].BuffType2 == BUFF_TYPE.ATK_POWER_UP_TYPE) {
                IncreaseAttackPowerPersent = pSupporterData.BuffDataList[i].BuffSkillPower2;
            }
        }
    }


    #region 각성버프 관련
    /// <summary>
    /// 적 처치 시 궁합 각성 기술 효과를 갱신한다.
    /// </summary>
    public void SetKillEnemyAwakeningSkill()
    {
        // On an enemy kill, each A3 or A14 passive changes its adjustment in additive mode with
        // isPlus false, capped by RateMax plus bonuses, restarts its timer and refreshes its stage
        // effect. Skipped while the model is hidden.
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            if (AnimationObject.activeInHierarchy == false) continue;

            if (pSupporterData.ObjectAdapterData == null) {
                pSupporterData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
            }

            if (pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A3_TYPE || pSupporterData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.A14_TYPE) { //궁합에 의한 특수 처치
                ChangePassiveStat(pSupporterData.PassiveSkillList[i], true, false);
                pSupporterData.PassiveSkillList[i].PassiveStartTime = 0.0f;
                CreatePassiveEffect(pSupporterData.PassiveSkillList[i].PassiveType, false, i);
            }
        }
    }

    /// <summary>
    /// 궁합상성 적처치(A3_TYPE, A14_TYPE)- 서폿 버프 종료 관련
    /// </summary>
    protected void UpdateKillEnemyAwakenSkill()
    {
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            if (!pSupporterData.PassiveSkillList[i].IsPassiveActive) continue;
            if (pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A3_TYPE && pSupporterData.PassiveSkillList[i].PassiveType != AWAKENING_SKILL_TYPE.A14_TYPE) continue;

            pSupporterData.PassiveSkillList[i].PassiveStartTime += Time.deltaTime;
			
            #region 궁합 서폿 종료. -> 비활성화 상태 
            if (pSupporterData.PassiveSkillList[i].PassiveStartTime >= pSupporterData.PassiveSkillList[i].SkillTime) {                
                pSupporterData.PassiveSkillList[i].IsPassiveActive = false;

                pSupporterData.ObjectAdapterData = null;
                pSupporterData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
                if (pSupporterData.ObjectReverseData != null) {
                    pSupporterData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
                    pSupporterData.ObjectAdapterData = pSupporterData.ObjectReverseData;
                }

                if (pSupporterData.PassiveSkillList[i].PassiveEffectObjectList != null) {
                    for (int j = 0; j < pSupporterData.PassiveSkillList[i].PassiveEffectObjectList.Count; j++) {
                        Destroy(pSupporterData.PassiveSkillList[i].PassiveEffectObjectList[j]);
                        pSupporterData.PassiveSkillList[i].PassiveEffectObjectList[j] = null;
                    }
                    pSupporterData.PassiveSkillList[i].PassiveEffectObjectList.Clear();
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 서포터 소환 시 각성 기술 이펙트 다시 넣기. 
    /// </summary>
    private void ReloadPassiveObject()
    {
        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            if (pSupporterData.PassiveSkillList[i].PassiveEffectObjectList != null)
            {
                pSupporterData.PassiveSkillList[i].PassiveEffectObjectList.Clear();  // 기존 데이터를 지우고. 
                CreatePassiveEffect(pSupporterData.PassiveSkillList[i].PassiveType, true, i);
            }
        }
    }
    #endregion 서폿 버프 종료 

    #region 튜토리얼 - 서폿 출현 
    public void TutorialSetSupporter(Vector3 targetpos, Vector3 lookpos)
    {
        IsTutorialEventStart = true;
        showTutorialSupporter();
        transform.position = targetpos;
        transform.LookAt(lookpos);
    }
    
    /// <summary>
    /// 목적지까지 달려서 전투대기모션으로.
    /// </summary>
    public void TutorialSetTalkMove(Vector3 dest)
    {
        IsTutorialTalk = true;
        pNavMesh.ResetPath();
        pNavMesh.SetDestination(dest);
        SetMoveSpeed(1.5f);
    }
    #endregion 튜토리얼 - 서폿 출현 

    #region <<<<Buff관련>>>>

    /// <summary>
    /// 장비 옵션에 의한 버프를 서포터에 추가한다.
    /// </summary>
    public void SetAwEquipOptType02(BuffData Data) // 발동 확률은 기존 버프에서 표기 했음.  
    {
        if (GetAwEquipOptBuffPossibility(Data.BuffIndex))
        {
            BuffObjectData tmpBuffObjectData = new BuffObjectData();
            tmpBuffObjectData.BuffObjectList = InitBuffTroubleObjects(Data.BuffIndex, false);

            tmpBuffObjectData.BuffIndex = Data.BuffIndex;
            tmpBuffObjectData.BuffType1 = Data.BuffType1;
            tmpBuffObjectData.BuffSkillPower1 = Data.BuffSkillPower1;
            tmpBuffObjectData.BuffSkillTime = Data.BuffSkillTime;
            tmpBuffObjectData.BuffSkillChance = Data.BuffSkillChance;
            tmpBuffObjectData.BuffStartTime = 0.0f;
            tmpBuffObjectData.BuffTicStartTime = 0.0f;

            tmpBuffObjectData.IsAwEquipOpt = true;

            pSupporterData.BuffDataList.Add(tmpBuffObjectData);
        }
    }

    /// <summary>
    /// 장비 옵션 버프를 추가할 수 있는지 확인한다.
    /// 같은 타입의 일반 버프가 이미 걸려 있으면 추가하지 않는다.
    /// </summary>
    private bool GetAwEquipOptBuffPossibility(BUFF_TYPE _Type)
    {
        if (pSupporterData.IsSummonMode == false) return false;

        for (int i = 0; i < pSupporterData.BuffDataList.Count; i++)
        {
            if (pSupporterData.BuffDataList[i].BuffType1 == _Type || pSupporterData.BuffDataList[i].BuffType2 == _Type)
            {
                if (!pSupporterData.BuffDataList[i].IsAwEquipOpt)
                    return false;
            }
        }

        return true;
    }
    #endregion

    #region Pet Target Type Scenario
    /// <summary>
    /// 펫이 리더와 너무 멀어지면 리더에게 이동한다.
    /// </summary>
    private bool GetPetMaxDistance(float _MaxPetDistance)
    {
        if (PetTargetType == PET_TARGET_TYPE.GOBLIN_TYPE || PetTargetType == PET_TARGET_TYPE.TRESUREBOX_TYPE)
            return false;

        Vector3 tmpStartPosition = GetSupporterPosition();
        float tmpDistance = Vector3.Distance(CurrentTransform.position, tmpStartPosition);
        if (tmpDistance >= _MaxPetDistance)
        {
            IsAttackMode = false;
            UpdateMoveMode();
            return true;
        }
        return false;
    }

    private bool PetMoveToLeader()
    {
        float tmpMaxPetTargetDistance = ServerCommon.GameConstraints.BossRaid_Pet_Search;

        if (ManagerCS.instance.IsMO_AutoMoveMode)
        {
            tmpMaxPetTargetDistance = ServerCommon.GameConstraints.BossRaid_Pet_Search_Auto;
        }

        if (GetPetMaxDistance(tmpMaxPetTargetDistance))
        {
            return false;
        }

        //Leader AI Flag.
        if (pLeaderAction != null)
        {
            if (bObjectCreation) {
                GameObject tmpShield = GameObject.Find("Shield");
                if (tmpShield != null) {
                    float tmpMaxPetTargetDistanceEnemyDistance = GetLeaderToEnemyDistance(pLeaderAction, tmpShield);
                    if (tmpMaxPetTargetDistanceEnemyDistance > tmpMaxPetTargetDistance + 0.3f) {
                        IsAttackMode = false;
                        UpdateMoveMode();
                        return false;
                    }
                }

                GameObject tmpObject = GameObject.Find("ObjectUnit");
                if (tmpObject != null) {
                    float tmpLeaderDistance = GetLeaderToEnemyDistance(pLeaderAction, tmpObject);
                    if (tmpLeaderDistance > tmpMaxPetTargetDistance + 0.3f) {
                        IsAttackMode = false;
                        UpdateMoveMode();
                        return false;
                    }
                }
                return true;
            }

            GameObject tempReturnObject = null;
            for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++) {
                tempReturnObject = ManagerCS.instance.EnemyList[i];

                if (tempReturnObject == null)
                    continue;

                //최대 거리 체크
                tmpMaxPetTargetDistance = ServerCommon.GameConstraints.BossRaid_Pet_Search;

                if (ManagerCS.instance.IsMO_AutoMoveMode) {
                    tmpMaxPetTargetDistance = ServerCommon.GameConstraints.BossRaid_Pet_Search_Auto;
                }

                float tmpMaxPetTargetDistanceEnemyDistance = GetLeaderToEnemyDistance(pLeaderAction, tempReturnObject);

                if (tmpMaxPetTargetDistanceEnemyDistance > tmpMaxPetTargetDistance + 0.3f) {
                    IsAttackMode = false;
                    UpdateMoveMode();
                    return false;
                }
            }
        }

        return true;
    }

    private float GetLeaderToEnemyDistance(LeaderAction _Leader, GameObject _EnemyObject)
    {
        float temDistance = Vector3.Distance(pLeaderAction.transform.position, _EnemyObject.transform.position);
        MonsterAction tmpEnemyCharaCon = _EnemyObject.GetComponent<MonsterAction>();

        if (tmpEnemyCharaCon != null)
        {
            float tmpEnemyRadius = (tmpEnemyCharaCon.charController.radius * 0.7f) * _EnemyObject.transform.localScale.x + (pLeaderAction.pNavMesh.radius * 0.7f) * pLeaderAction.transform.localScale.x;
            temDistance -= (tmpEnemyRadius);
        }
        return temDistance;
    }
    #endregion

    #region 상태 제어
    public void SetStop()
    {
        IsActionStart = false;
        resetNavMesh();
        pNavMesh.speed = 0.0f;
        SetAnimation(BATTLE_IDLE_DATA, false);
    }

    public void SetStopCancel()
    {
        IsActionStart = true;
        resetNavMesh();
    }

    public void SetPos(Vector3 pos)
    {
        CurrentTransform.position = pos;
    }

    public bool GetActive()
    {
        return IsSkillStart;
    }

    public void SetBattleIdleAnimation()
    {
        if (AnimationObject == null) {
            Debug.LogError("SetBattleIdleAnimation AnimationObject Null Error");
            return;
        }
        SetAnimation(BATTLE_IDLE_DATA, false);
    }
    #endregion

    #region 모던전 온라인 처리
    private void SetCuID(int _cu_id, long _acc_id)
    {
        cu_id = _cu_id;
        acc_id = _acc_id;
    }

    public void InitCuID(int _cu_id, long _acc_id)
    {
        SetCuID(_cu_id, _acc_id);
    }

    /// <summary>
    /// 회복 요청을 서버로 보낸다.
    /// </summary>
    public void OrderTryHealing(int _Targetidx, PlayersData _GiveObject, int _Heal, int _SkillNo, ServerCommon.RoomContents.ActType _ActType)
    {
        ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryHealing tryHealing = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryHealing();
        tryHealing.target_cu_id = _Targetidx;
        tryHealing.giver_cu_id = _GiveObject.cu_id;
        tryHealing.heal = _Heal;
        tryHealing.skillNo = _SkillNo;
        tryHealing.actType = (int)_ActType;

        SkillData healSkillData = _GiveObject.PrimarySkillData;
        if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill2) {
            healSkillData = _GiveObject.PrimarySkillData2.GetSkillData();
        }
        if (healSkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE) {
            tryHealing.tickcnt = 0;
        }
        else {
            tryHealing.tickcnt = healSkillData.SkillMaxTime;
        }

        MOConnection.instance.HitSkillEffects_TryHealing(tryHealing);
    }

    /// <summary>
    /// 모던전 데미지 정보 설정
    /// </summary>
    public void SetMoDealtDamageData(bool _IsSkill, ServerCommon.RoomContents.ActType _ActType)
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;

        PlayCombatData.MoTryDealtDamage = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryDealtDamage();
        PlayCombatData.MoTryDealtDamage.giver_cu_id = cu_id;
        if (_IsSkill) {
            PlayCombatData.MoTryDealtDamage.actType = (int)_ActType;
            PlayCombatData.MoTryDealtDamage.skillNo = pSupporterData.Datas.idx;
        }
        else {
            PlayCombatData.MoTryDealtDamage.actType = 0;
            PlayCombatData.MoTryDealtDamage.skillNo = 1;
        }
        PlayCombatData.MoTryDealtDamage.dmgAttackType = 1;
    }

    /// <summary>
    /// 서버에서 소환 응답을 받으면 서포터를 등장시킨다.
    /// </summary>
    public void ReceiveMoSummon(bool bMyPC, ServerCommon.RoomContents.ActType _ActType = ServerCommon.RoomContents.ActType.NONE)
    {
        if (pSupporterData == null) return;
        if (pSupporterData.IsSummonMode) return;

        if (bMyPC) {
            bool bHealFlag = false;
            if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill) {
                bHealFlag = IsHealData(SKILL_KIND.PRIMARY1);
            }
            else if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill2) {
                bHealFlag = IsHealData(SKILL_KIND.PRIMARY2);
            }

            if (bHealFlag) {
                receiveUsingSkillAck_MoHeal(_ActType);
            }
            else {
                receiveUsingSkillAck_MoAttack(_ActType);
            }
        }

        pNavMesh.enabled = true;

        Vector3 tmpPosition = Vector3.zero;
        tmpPosition = GetStartPosition(4);
        pNavMesh.Warp(tmpPosition);
        CurrentTransform.position = tmpPosition;
        CurrentTransform.rotation = pLeaderObject.transform.rotation;

        if (IsAttackSkill) {
            EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
            if (EnemyObject != null) {
                SetSupporterDirection(EnemyObject.transform.position);
            }
        }

        setSupporterView(true);

        if (bMyPC) {
            pLeaderAction.SetLeaderMoveLock_On();
            pBattleManager.SetTotalCoolTime();
        }

        IsSkillMode = true;
        pSupporterData.IsSummonMode = true;

        DrawStartEffect();

        if (_ActType == ServerCommon.RoomContents.ActType.NONE) {
            Debug.LogError("이제 이 에러가 나오면 안됨");
        }
        else if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill) {
            SetAttackData(true, (CurAttackNumber + 1), ATTACK_KIND.PRIMARY1);
            SetAnimation(SKILL_DATA_ARR[0], true);
        }
        else if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill2) {
            SetAttackData(true, (CurAttackNumber + 1), ATTACK_KIND.PRIMARY2);
            SetAnimation(SKILL_DATA_ARR[1], true);
        }
    }

    private void receiveUsingSkillAck_MoHeal(ServerCommon.RoomContents.ActType _ActType)
    {
        pSupporterData.SummonStartTime = 0.0f;

        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            pSupporterData.PassiveSkillList[i].PassiveStartTime = 0.0f;
        }

        if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill) {
            pSupporterData.IsSkillCoolTime = true;
            pSupporterData.SkillCoolStartTime = 0.0f;
        }
        else if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill2) {
            pSupporterData.IsAwakenPrimary2SkillCoolTime = true;
            pSupporterData.AwakenPrimary2SkillCoolStartTime = 0.0f;
        }
        SkillStartTime = 0.0f;

        int healAmount = CalcHeal(_ActType);

        int target = pBattleManager.HealTarget;
        if (target == -1) {
            for (int i = 0; i < pBattleManager.RaidUserInfoIdx.Count; i++) {
                if (pBattleManager.RaidUserInfoIdx[i] == pLeaderAction.cu_id) {
                    target = i;
                    break;
                }
            }
        }

        if (target == -1) {
            return;
        }

        MoSaveData healTargetData = pBattleManager.GetMoSaveDataList().Find(row => row.cu_id == pBattleManager.RaidUserInfoIdx[target]);
        if (healTargetData != null && healTargetData.MoPlayObject != null) {
            LeaderAction healTargetLeader = healTargetData.MoPlayObject.GetComponent<LeaderAction>();
            if (healTargetLeader != null) {
                healAmount += (int)(healAmount * healTargetLeader.pLeaderData.Datas.addHealingRate * 0.01f);
            }
        }

        healAmount = CalcHealv2(healAmount);

        IsMoSupporterUse = true;
        IsAttackSkill = false;

        OrderTryHealing(pBattleManager.RaidUserInfoIdx[target], pSupporterData, healAmount, pSupporterData.Index, _ActType);
    }

    private void receiveUsingSkillAck_MoAttack(ServerCommon.RoomContents.ActType _ActType)
    {
        pSupporterData.SummonStartTime = 0.0f;

        for (int i = 0; i < pSupporterData.PassiveSkillList.Count; i++) {
            pSupporterData.PassiveSkillList[i].PassiveStartTime = 0.0f;
        }

        if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill) {
            pSupporterData.IsSkillCoolTime = true;
            pSupporterData.SkillCoolStartTime = 0.0f;
        }
        else if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill2) {
            pSupporterData.IsAwakenPrimary2SkillCoolTime = true;
            pSupporterData.AwakenPrimary2SkillCoolStartTime = 0.0f;
        }
        SkillStartTime = 0.0f;

        IsMoSupporterUse = true;
        IsAttackSkill = true;

        EnemyObject = Find_TargetObject(pLeaderObject.transform, SkillTargetDistance, true);
        if (EnemyObject != null) {
            pLeaderObject.transform.LookAt(EnemyObject.transform.position);
        }
    }

    public void OrderMoHealSkill()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!IsMOSupporter) return;
        if (IsMoSupporterUse) return;

        pBattleManager.SetMoWaitCoolTime();
        MOConnection.instance.UsingSkill(pSupporterData.cu_id, CurrentTransform.position, CurrentTransform.position, 1, pSupporterData.Index, null, 0);
    }

    public void OrderMoHealSkillPrimary2()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!IsMOSupporter) return;
        if (IsMoSupporterUse) return;

        pBattleManager.SetMoWaitCoolTime();
        MOConnection.instance.UsingSkill(pSupporterData.cu_id, CurrentTransform.position, CurrentTransform.position, 5, pSupporterData.Index, null, 0);
    }

    public void OrderMoAttackSkill()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!IsMOSupporter) return;
        if (IsMoSupporterUse) return;

        pBattleManager.SetMoWaitCoolTime();
        SetMoDealtDamageData(true, ServerCommon.RoomContents.ActType.ActiveSkill);
        MOConnection.instance.UsingSkill(pSupporterData.cu_id, CurrentTransform.position, CurrentTransform.position, 1, pSupporterData.Index, null, 0);
    }

    public void OrderMoAttackSkillPrimary2()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!IsMOSupporter) return;
        if (IsMoSupporterUse) return;

        pBattleManager.SetMoWaitCoolTime();
        SetMoDealtDamageData(true, ServerCommon.RoomContents.ActType.ActiveSkill2);
        MOConnection.instance.UsingSkill(pSupporterData.cu_id, CurrentTransform.position, CurrentTransform.position, 5, pSupporterData.Index, null, 0);
    }

    /// <summary>
    /// 펫 위치 정보를 일정 주기로 서버에 보낸다.
    /// </summary>
    public void OrderMoUpdatePosition(Vector3 _Offset, float _Speed = 1.0f)
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;

        if (Mo_TicTimer >= MaxTicTime) {
            Mo_TicTimer = 0.0f;
            MOConnection.instance.UpdatePosition(cu_id, CurrentTransform.position, _Offset, _Speed);
            Debug.LogWarning(cu_id + " 서포터 UpdatePosition curpos:" + CurrentTransform.position + " move :" + _Offset);
        }
    }

    public void ReceiveMoUpdatePosition(Vector3 _curPos, Vector3 _destPos, float _speedScalar)
    {
        pNavMesh.ResetPath();
        pNavMesh.Warp(_destPos);
        Mo_DestPosition = _destPos;
    }

    public void ReceivePetSpawn(bool _appear)
    {
        SetPetScenarioAppear(_appear);
    }

    /// <summary>
    /// 스킬 회복량 계산
    /// </summary>
    private int CalcHeal(ServerCommon.RoomContents.ActType _ActType)
    {
        SkillData healSkillData = null;
        if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill) {
            healSkillData = pSupporterData.PrimarySkillData;
        }
        else if (_ActType == ServerCommon.RoomContents.ActType.ActiveSkill2) {
            healSkillData = pSupporterData.PrimarySkillData2.GetSkillData();
        }

        int healPersent = healSkillData.SkillPowerPersent + (int)(float)((pSupporterData.Datas.spPW + pSupporterData.Datas.a2 * 0.01f) * healSkillData.SkillPowerPersent * 0.01);
        int healAmount = (int)((int)(pSupporterData.Datas.maxHp * healPersent) / 100.0f);
        return healAmount;
    }

    /// <summary>
    /// 회복량 보정(n1은 감소분만, n2는 증가분만 반영)
    /// </summary>
    private int CalcHealv2(int _heal)
    {
        int healAmount = _heal;
        int healDecrease = pSupporterData.Datas.n1;
        int healIncrease = pSupporterData.Datas.n2;

        if (healDecrease > 0) healDecrease = 0;
        if (healIncrease < 0) healIncrease = 0;

        int healRate = healDecrease + healIncrease;
        healAmount += (int)(healAmount * (healRate * 0.01f));
        return healAmount;
    }

    public void ReceiveMoMove(Vector3 _curPos, Vector3 _destPos, float _speedScalar)
    {
        Mo_DestPosition = _destPos;
        AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = _speedScalar;
        pNavMesh.speed = MoveSpeed * _speedScalar;
        pNavMesh.SetDestination(_destPos);
        SetAnimation(RUN_DATA, false);
    }

    public void ReceiveMoStop(Vector3 _curPos, Vector3 _dirPos)
    {
        Mo_DestPosition = _curPos;
        Mo_DestRotation = _dirPos;
        pNavMesh.ResetPath();
        pNavMesh.SetDestination(_curPos);

        float remainDistance = Vector3.Distance(CurrentTransform.position, _curPos);
        if (remainDistance > 1.0f) {
            SetAnimation(RUN_DATA, false);
        }
        else {
            CurrentTransform.rotation = Quaternion.Euler(_dirPos);
            SetAnimation(BATTLE_IDLE_DATA, false);
        }
    }

    public void ReceiveMoAttack(int _skillNo, Vector3 _curPos, Vector3 _dirPos)
    {
        resetNavMesh();

        float remainDistance = Vector3.Distance(CurrentTransform.position, _curPos);
        if (remainDistance > 5.0f) {
            pNavMesh.Warp(_curPos);
        }
        else {
            pNavMesh.SetDestination(_curPos);
        }

        CurrentTransform.rotation = Quaternion.Euler(_dirPos);
        SetAnimation(ATTACK_DATA[_skillNo], true);
        IsAttackMode = true;
    }

    /// <summary>
    /// 펫 이동 정보를 서버에 보낸다.
    /// </summary>
    public void OrderMoPetMove(Vector3 _Offset, float _Speed)
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!CurrentTransform.tag.Equals("PET")) return;

        if (Mo_TicTimer >= MaxTicTime) {
            Mo_TicTimer = 0.0f;
            MOConnection.instance.MoveForward(cu_id, CurrentTransform.position, _Offset, _Speed);
        }
        else if (!CurrentAnimationData.Animation_Name.Equals("Run")) {
            Mo_TicTimer = 0.0f;
            MOConnection.instance.MoveForward(cu_id, CurrentTransform.position, _Offset, _Speed);
            Debug.LogWarning(cu_id + " 펫 최초 이동 curpos:" + CurrentTransform.position + " move :" + _Offset + " speed :" + _Speed);
        }
    }

    /// <summary>
    /// 펫 정지 정보를 서버에 보낸다.
    /// </summary>
    public void OrderMoPetStop()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!CurrentTransform.tag.Equals("PET")) return;

        if (Mo_TicTimer >= MaxTicTime) {
            Mo_TicTimer = 0.0f;
            MOConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
        }
        else if (!CurrentAnimationData.Animation_Name.Equals("Battle_Idle") && !CurrentAnimationData.Animation_Name.Equals("Idle")) {
            Mo_TicTimer = 0.0f;
            MOConnection.instance.MoveStop(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles);
        }
    }

    /// <summary>
    /// 펫 공격 정보를 서버에 보낸다.
    /// </summary>
    public void OrderMoPetAttack()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) return;
        if (!CurrentTransform.tag.Equals("PET")) return;

        MOConnection.instance.UsingSkill(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles, 0, CurAttackNumber, null, 0);
        SetMoDealtDamageData(false, ServerCommon.RoomContents.ActType.CommonAttack);
    }

    public void UpdateMoAttack()
    {
        UpdateAttackSpeed(CurrentAnimationData);
        UpdateNPCMotionEffect(CurrentAnimationData);
        UpdateMotionSound(CurrentAnimationData);
        UpdateMotionSendMethod(CurrentAnimationData);

        bool bAttackAnimation = false;
        for (int i = 0; i < ATTACK_DATA.Length; i++) {
            if (CurrentAnimationData.Animation_Name.Contains(ATTACK_DATA[i].Animation_Name)) {
                bAttackAnimation = true;
            }
        }

        if (!bAttackAnimation) {
            IsAttackMode = false;
            return;
        }

        if (!AnimationObject.animation.IsPlaying(CurrentAnimationData.Animation_Name)) {
            IsAttackMode = false;
        }
    }

    public void UpdateMoMove()
    {
        if (CurrentAnimationData.Animation_Name.Equals("Run")) {
            SetAnimation(RUN_DATA, false);
        }

        float remainDistance = Vector3.Distance(CurrentTransform.position, Mo_DestPosition);
        if (remainDistance > 0.5f) {
            SetAnimation(RUN_DATA, false);
        }
        else {
            CurrentTransform.rotation = Quaternion.Euler(Mo_DestRotation);
            SetAnimation(BATTLE_IDLE_DATA, false);
        }
    }

    /// <summary>
    /// 모던전 내 펫 상태 갱신
    /// </summary>
    private void UpdatePetState()
    {
        UpdateBuffData();

        if (pSupporterData != null) {
            pSupporterData.SummonStartTime += Time.deltaTime;
        }
        pSupporterData.SummonStartTime = SummonTime + 0.00001f;

        if (IsGameReady || IsTutorialPause) {
            if (!IsPlayAnimation(CurrentAnimationData)) {
                SetAnimation(BATTLE_IDLE_DATA, false);
            }
            if (pNavMesh.enabled)
                resetNavMesh();

            OrderMoPetStop();
            return;
        }

        UpdateMotionEffect(CurrentAnimationData);
        UpdateMotionSound(CurrentAnimationData);
        UpdateMotionSendMethod(CurrentAnimationData);

        UpdateKillEnemyAwakenSkill();

        //넉백중일때는 제외
        if (!IsKnockBack) {
            UpdateMotionMoveCharacter(CurrentAnimationData);
        }
        UpdateKnockBack();

        if (IsKnockBack) {
            return;
        }

        // 대기 모드
        if (IsThinkMode) {
            if (Time.time - ThinkStartTime < 0.2f)
                return;
            IsThinkMode = false;
        }

        if (ManagerCS.instance.PhantomObject != null && !ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>().AnimationObject.activeSelf) {
            if (!MO_DungeonBossDisappear) {
                // 일반 공격 모드
                if (IsAttackMode) {
                    UpdateAttackMode();
                    return;
                }

                if (CurrentTransform.tag.Equals("PET")) {
                    if (!PetMoveToLeader()) {
                        return;
                    }
                }

                if (EnemyObject == null) {
                    EnemyObject = Find_TargetObject(CurrentTransform, 15.0f, false);
                }

                if (EnemyObject != null) {
                    float enemyDistance = GetEnemyDistance(gameObject, EnemyObject);
                    InitData();

                    // 보스 보호막 오브젝트가 있으면 우선 공격
                    if (bObjectCreation) {
                        GameObject shieldObject = GameObject.Find("Shield");
                        if (shieldObject != null) {
                            EnemyObject = shieldObject;
                        }
                        GameObject unitObject = GameObject.Find("ObjectUnit");
                        if (unitObject != null) {
                            EnemyObject = unitObject;
                        }
                    }

                    if (enemyDistance <= AttackTargetDistance) {
                        IsAttackMode = true;
                        SetSupporterDirection(EnemyObject.transform.position);
                        CurAttackNumber = 0;
                        resetNavMesh();
                        SetAnimation(ATTACK_DATA[CurAttackNumber], true);
                        SetAttackData(false, (CurAttackNumber + 1), ATTACK_KIND.NORMAL);
                        SetFrontRayCheck();
                        IsKnockBack = false;
                        OrderMoPetAttack();
                    }
                    else {
                        UpdateSupporterAttackMove(AttackTargetDistance);
                    }
                    return;
                }
            }
            else {
                UpdateMoveMode();
            }
        }
    }

    /// <summary>
    /// 다른 유저의 펫 상태 갱신
    /// </summary>
    private void UpdateNpcPetState()
    {
        if (!MO_DungeonBossDisappear && IsAttackMode) {
            UpdateMoAttack();
            return;
        }

        UpdateMoMove();
    }
    #endregion

    #region>>>>> Dungeon Object Creagtion check
    // 보스레이드 보호막 타겟 여부
    private bool bObjectCreation;

    public void MO_DungeonBoss_ObjectCreation(bool targetBoss)
    {
        bObjectCreation = targetBoss;
    }

    public bool GetMODungeon_BossObjectCreation()
    {
        return bObjectCreation;
    }
    #endregion

    /// <summary>
    /// AI 유닛 여부 설정
    /// </summary>
    public void SetAIUnit(bool _bAIUnit)
    {
        bAIUnit = _bAIUnit;
    }
}
