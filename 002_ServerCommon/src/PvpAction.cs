/*
 * Drives one PvP combatant, either a hero or its companion pet, from setup through per-frame
 * combat to death and revival. InitLeaderAction or InitPetAction2 builds the visuals, the nav
 * agent, the AI module and the HP billboard, and InitPvpMode sets the team tag and copies shared
 * fields from sibling components. After that, Update runs a fixed order each frame: gauge and
 * death handling, status and passive timers, then crowd-control states, queued skills, the
 * normal-attack combo and AI movement. Opponents call setHit to push damage through evasion,
 * bonus, synergy, reduction and shield steps into CurrentHP. Skill requests first choose a target
 * and set eSkillKind; PvpLeaderActiveSkillCheck later starts the heal or attack skill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ServerCommon;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.HeroSynastryTable;
using Soccer;
using UnityEngine;

/// <summary>
/// MonoBehaviour on each PvP unit, layered on ObjectActionManager, whose state flags (bAttackMode,
/// IsHeroDeath, trouble modes and others) are shared with that base and with the unshown PvpManager
/// and PvpAI. The unit needs a CharacterController on the same object; its radius and height size
/// the nav agent and the frontal ray check.
/// </summary>
[ObfuscationAttribute(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
[RequireComponent(typeof(CharacterController))]
public class PvpAction : ObjectActionManager
{
    //------------------------------------------------------------------------//

    public AnimationData[] ATTACK_DATA;

    /// <summary>
    /// Skill clips: index 0 plays for the primary skill and index 1 for the second awakened skill,
    /// so an array shorter than two breaks SetAwakenPrimary2HealSkill and
    /// SetAwakenPrimary2AttackSkill.
    /// </summary>
    public AnimationData[] SKILL_DATA;

    /// <summary>
    /// Start of the three-phase knock-down sequence run by UpdateSetHeroDown; the hero stays down
    /// until this clip ends.
    /// </summary>
    public AnimationData DOWN_S_DATA;
    /// <summary>
    /// Middle (lying) phase of the knock-down; it is held for MaxDownTime seconds rather than until
    /// the clip ends.
    /// </summary>
    public AnimationData DOWN_L_DATA;
    /// <summary>
    /// Get-up phase; IsDownMode clears when this clip stops playing.
    /// </summary>
    public AnimationData DOWN_E_DATA;

    /// <summary>
    /// Reaction clip for hits from attack skills; IsHitMode stays set while it plays.
    /// </summary>
    public AnimationData HIT_DATA;

    /// <summary>
    /// Cached in Awake; InitPetAction2 disables it for pets, but its radius and height are still
    /// read to size the nav agent.
    /// </summary>
    [HideInInspector]
    public CharacterController charController;

    /// <summary>
    /// Master gate for Update and setHit: nothing runs and no damage lands until InitLeaderAction
    /// or InitPetAction2 sets it for a visible unit; SetWaitLeader clears it again.
    /// </summary>
    [HideInInspector]
    public bool IsActionStart;

    /// <summary>
    /// Normal-attack reach; SetDataFromLeaderAction overwrites this default from the sibling
    /// MonsterAction.
    /// </summary>
    public float AttackTargetDistance = 1f;

    /// <summary>
    /// Range used to find and validate skill targets; SetDataFromLeaderAction sets it to the
    /// MonsterAction value minus 2.
    /// </summary>
    public float SkillTargetDistance = 2f;

    /// <summary>
    /// PvpAI component added to the "AI_DATA/AI_LEADER" child during init; it supplies targets,
    /// movement goals and move-mode flags.
    /// </summary>
    PvpAI AI_Module;
    /// <summary>
    /// Only printed in the skill-start log line.
    /// </summary>
    public float NowTargetDistance;

    /// <summary>
    /// Seconds the lying phase of the knock-down lasts before the get-up clip starts.
    /// </summary>
    float MaxDownTime = 0.5f;

    /// <summary>
    /// Team side; drives the object tag, shadow colour, which HP gauge is used, and which team
    /// array counts as enemies or allies.
    /// </summary>
    public CREATURE_TYPE pvpType = CREATURE_TYPE.PVP_MYTEAM;

    /// <summary>
    /// Found by name "PVPManager", either during init or lazily in Update; holds both team arrays
    /// and shared battle flags.
    /// </summary>
    private PvpManager pPvpManager;

    //------Create Object Resource------//
    private GameObject ShadowObject;
    /// <summary>
    /// Team-coloured shadow particle made from a resource in each init method and parented 0.008
    /// units above the unit.
    /// </summary>
    private GameObject ShadowObject_L;

    //------Create Loading Resource------//
    private UnityEngine.Object NormalDamageEffect;
    //<Pet Awaken Effect>
    private UnityEngine.Object NormalDamagePetAwakenWeaponChangelingEffect;
    /// <summary>
    /// Loaded together with the normal variant in LoadEffectObject; setHit picks one of the two
    /// when the attacker has the weapon changeling effect.
    /// </summary>
    private UnityEngine.Object CriticalDamagePetAwakenWeaponChangelingEffect;
    //<Pet Awaken Effect>
    private UnityEngine.Object ScreenDamageEffect;
    //----------------------------------//
    private UIProgressBar HP_Gauge;
    //------Leader Action------//
    private bool bPressAttack;
    /// <summary>
    /// Set by a skill request that succeeds and consumed once in Update, which runs
    /// PvpLeaderActiveSkillCheck and then clears it.
    /// </summary>
    private bool bPressSkill;
    /// <summary>
    /// True while a skill animation plays; it blocks movement, hit reactions and new skill starts
    /// until UpdateSetHeroSkill sees the clip end.
    /// </summary>
    private bool bSkillMode;
    /// <summary>
    /// Set while the current attack is a pass-through motion and the unit has been moved to the
    /// non-colliding layer.
    /// </summary>
    private bool bPenetrateType;
    /// <summary>
    /// Knock-down in progress; Update hands control to UpdateSetHeroDown until the three phases
    /// finish.
    /// </summary>
    private bool IsDownMode;
    /// <summary>
    /// Hit reaction in progress; for pets it is cleared every frame at the top of Update.
    /// </summary>
    private bool IsHitMode;
    /// <summary>
    /// Index into ATTACK_DATA for the current combo step.
    /// </summary>
    private int curAttNum;
    /// <summary>
    /// Knock-down phase: 0 start clip, 1 lying timer, 2 get-up clip.
    /// </summary>
    private int curDownMotionNum;
    /// <summary>
    /// Seed number passed to init and returned by getHeroID.
    /// </summary>
    private int HeroID;
    /// <summary>
    /// Timer for the lying phase, reset at each phase change.
    /// </summary>
    private float curDownTime;
    /// <summary>
    /// Time since the current skill started; during the first 0.2 s the hero keeps turning to its
    /// target.
    /// </summary>
    private float StartSkillTime;
    /// <summary>
    /// One-shot latch so that only one abuse report is sent, whether it comes from the HP check in
    /// Update or from the Abuse callback.
    /// </summary>
    private bool bAbuse;
    //
    private RaceType PvpRace;
    //-------------------------//
    //------Elec Skill--------//
    private float ElectricArmorTimer;
    /// <summary>
    /// Ally chosen by the heal target search; a manual heal with no candidate falls back to this
    /// unit.
    /// </summary>
    private GameObject HealTargetObject;
    //-------------------------//

    // Rebirth
    private bool bReservation;

    //------Support Action------//
    private UIProgressBar Shield_Gauge;
    /// <summary>
    /// Gauge fill worked out in UpdateDivineShieldGauge as HP fraction plus shield fraction; above
    /// 1 the two parts are rescaled.
    /// </summary>
    private float fDivineShieldCalc;
    //-------------------------//
    //------Common-------------//
    private bool IsMove;
    /// <summary>
    /// Public costume index; not read in this class.
    /// </summary>
    public int CostumeIdx;
    //-------------------------//
    //GuildPvp
    private Vector3 GuildPvpReturnPosition = Vector3.zero;

    /// <summary>
    /// X distance added to the spawn position to make the guild PvP return point in InitPvpMode.
    /// </summary>
    private float GuildPvpReturnLength = 300.0f;
    //Gravity Area Target
    public List<int> GravityAreaTarget = new List<int>();

    //------Pet Awaken Skill Effect------//
    private bool bPetCherrUpStart;
    /// <summary>
    /// True while the pet cheer-up coroutine runs; activePvpPetStartSection holds the pet in place
    /// during this time.
    /// </summary>
    private bool bPetCheerUpState;
    /// <summary>
    /// Makes sure the looping cheer-up clip is started only once.
    /// </summary>
    private bool bPetCheerUpAnimation;
    /// <summary>
    /// Spawns the cheer-up ground effect and keeps bPetCheerUpState set for AwakenPetPVPCheerUpTime
    /// × 0.1 seconds; for example a constraint value of 30 gives 3 seconds.
    /// </summary>
    private IEnumerator CoroutinePetCheerUp()
    {
        // The effect is spawned before the flag is set, so it already shows on the first frame the
        // pet is held.
        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CheerUpPet_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
        bPetCheerUpState = true;
        yield return new WaitForSeconds(GameConstraints.AwakenPetPVPCheerUpTime * 0.1f);
        // Clearing the flag lets activePvpPetStartSection return true, so the pet resumes normal
        // behaviour on the next frame.
        bPetCheerUpState = false;
    }
    //------Pet Awaken Skill Effect------//

    void Awake()
    {
        // Cache the transform first; every later step, including the CharacterController lookup,
        // goes through CurrentTransform.
        CurrentTransform = transform;
        charController = CurrentTransform.GetComponent<CharacterController>();
        IsActionStart = false;
        // Flags start cleared so that damage and actions are not blocked before setup.
        IsGameReady = false;
        IsInvensible = false;
        bEyeCatchingActive = false;
        IsMagicShieldMode = false;
        PlayCombatData = new CombatData();

        // ShaderLoad is added at runtime, so the prefab does not need it.
        gameObject.AddComponent<ShaderLoad>();
        InitBuffPersent();
        bAbuse = false;
        // Only when player data already exists: HP is zeroed and Abuse is attached through AddDlg
        // as a callback on CurrentHP.
        if (pLeaderData != null)
        {
            pLeaderData.CurrentHP = 0;
            pLeaderData.CurrentHP.AddDlg(Abuse);
        }
        ElectricArmorTimer = 0.0f;
        bAreaActive = false;
        fDivineShieldCalc = 0.0f;
        // Stays IM_NONE until the init method sets IM_PEOPLE or IM_PET; Update and setHit branch
        // on this value.
        WhoAmI = WHO_AM_I.IM_NONE;
    }

    /// <summary>
    /// Hides the base OnDestroy with new; the instantiated AnimationObject is destroyed along with
    /// this unit.
    /// </summary>
    new void OnDestroy()
    {
        if (AnimationObject != null)
        {
            Debug.LogWarning("pvpaction animationobject 삭제 : " + AnimationObject.name);
            Destroy(AnimationObject);
        }
    }

    /// <summary>
    /// Per-frame driver. Order matters: the gauge and death checks come before the status updates,
    /// and crowd-control states are checked before input, so a stunned or frozen hero never starts
    /// an attack. Each early return ends the frame for this unit.
    /// </summary>
    void Update()
    {
        // Pets never play hit reactions, so the flag is forced off every frame.
        if (WhoAmI.Equals(WHO_AM_I.IM_PET))
        {
            IsHitMode = false;
        }

        if (!IsActionStart)
        {
            return;
        }

        // Lazy lookup for units whose manager reference is not yet set; the frame is skipped until
        // an object named "PVPManager" exists.
        if (pPvpManager == null)
        {
            GameObject pObj = GameObject.Find("PVPManager");
            if (pObj == null)
            {
                return;
            }
            pPvpManager = pObj.GetComponent<PvpManager>();
        }

        // With no current clip there is nothing to advance or drive, so the rest of the frame is
        // skipped.
        if (CurrentAnimationData == null)
        {
            return;
        }

        if (CurrentAnimationData != null)
        {
            // Advances the clip's own clock; motion effects, movement, sounds and send-method
            // events read this time.
            CurrentAnimationData.AnimationStartTime += Time.deltaTime;
        }
        //-----------------//
        if (WhoAmI != WHO_AM_I.IM_PET)
        {
            // Rebirth Affter Resurrection Passive skill
            int IsIndex;
            // Short-circuit keeps the PassiveSkillList index valid: the HP gauge is refreshed
            // unless the reservation passive exists and is active, in which case the tween below
            // drives the gauge.
            if (!IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out IsIndex) ||
                !pLeaderData.PassiveSkillList[IsIndex].IsPassiveActive)
            {
                // Fraction of max HP, e.g. 750 / 1000 = 0.75.
                HP_Gauge.value = (float)pLeaderData.CurrentHP / (float)pLeaderData.Datas.maxHp;
            }

            // One frame after the death branch arms the reservation (bReservation), the gauge
            // swaps to the D variant.
            if (bReservation && GetReservationActive())
            {
                int ReservationTime = 0;
                if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out IsIndex))
                {
                    ReservationTime = pLeaderData.PassiveSkillList[IsIndex].SkillTime;
                }

                // Hides both team gauges and shows the D gauge, which then counts down over the
                // passive's SkillTime.
                UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
                UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
                UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(true);
                HP_Gauge = UI_BillboardObject.transform.FindChild("D_HP_Gauge").GetComponent<UIProgressBar>();

                // iTween calls UpdatePVPReservationBillBoardGauge by name with values from 1 to 0;
                // a SkillTime of 5 empties the gauge over 5 seconds.
                iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0, "time", ReservationTime, "onupdate", "UpdatePVPReservationBillBoardGauge"));

                bReservation = false;
                // bAttackMode is set again after the death branch turned it off while the passive
                // was being armed.
                bAttackMode = true;
            }
        }

        // The gravity-area checks run only outside the ready phase, i.e. during the fight.
        if (!IsGameReady)
        {
            UpdateGravityArea();
            pPvpManager.Passive_GravityAreaCheck(pvpType);
        }

        // A dead hero only keeps its nav agent reset; nothing else runs.
        if (IsHeroDeath)
        {
            // 히어로 죽었을 때 네비메시 끄기
            resetNavMesh();
            return;
        }

        //----히어로 죽이는 곳 & 부활----//
        if (pLeaderData.CurrentHP <= 0)
        {
            // A reservation passive that is already active counts as resurrection and skips death.
            // An inactive one that has not yet fired is armed through SetPassiveData; if that
            // turns it on, the frame ends with attacking stopped so the hero survives at 0 HP.
            int IsIndex;
            bool bResurrectionActive = false;
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out IsIndex))
            {
                if (pLeaderData.PassiveSkillList[IsIndex].IsPassiveActive)
                {
                    //Resurrection
                    bResurrectionActive = true;
                }
                else
                {
                    if (!pLeaderData.PassiveSkillList[IsIndex].IsOnceActive)
                    {
                        // SetPassiveData decides whether the passive fires; the check right after
                        // it reads the result.
                        SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.RESERVATION_TYPE);
                        if (pLeaderData.PassiveSkillList[IsIndex].IsPassiveActive)
                        {
                            bReservation = true;
                            bAttackMode = false;
                            return;
                        }
                    }
                }
            }

            // The death path: helping-hand revival may trigger first, then SetDeath, removal of
            // passive effects on targets, and both gauges and the nav agent are switched off.
            if (!bResurrectionActive)
            {
                CheckPassiveHelpingHand();
                SetDeath();
                RemoveTargetPassiveEffect();
                HP_Gauge.gameObject.SetActive(false);
                UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
                pNavMesh.enabled = false;
                return;
            }
        }
        //-----------------//

        if (IsGameReady)
        {
            // Pre-fight ready phase: timers still run for heroes, the unit stays idle and
            // stationary, and the A6 passive objects get a Hited call each frame.
            if (WhoAmI != WHO_AM_I.IM_PET)
            {
                UpdateBuffData();
                UpdateTroubleData();
                UpdateHealData();
                UpdatePassiveData();
            }

            // Every ready-phase frame ends here, so no movement or combat runs before the fight
            // starts.
            SetAnimation(BATTLE_IDLE_DATA, false);
            resetNavMesh();

            int IsIndex;
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out IsIndex))
            {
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


        // Motion effects, movement, sounds and send-method events are all driven by the clip clock
        // advanced above.
        UpdateMotionEffect(CurrentAnimationData, true);

        // Root motion from the clip is applied unless both knock-back and forced movement are
        // active.
        if (!IsKnockBack || !IsAtkKindAnimationForcedMovement)
        {
            UpdateMotionMoveCharacter(CurrentAnimationData, ATTACK_DATA, SKILL_DATA);
        }

        // Only the player's own team plays motion sounds.
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            UpdateMotionSound(CurrentAnimationData);
        }
        UpdateMotionSendMethod(CurrentAnimationData);

        //Pvp Pet Awake CheerUpSkill Start Section
        if (WhoAmI == WHO_AM_I.IM_PET)
        {
            // IsGameReady is always false here because the ready branch above returns, so a pet is
            // held for as long as its cheer-up runs.
            if (!IsGameReady && !activePvpPetStartSection())
            {
                return;
            }
        }
        else
        {
            // Hero timers and passives run before the state checks below so that the flags they
            // change apply in this same frame.
            UpdateBuffData();
            UpdateTroubleData();
            UpdateHealData();
            UpdatePassiveData();
            UpdateKillEnemyAwakenSkill();
            Update_A11_TYPE();
            UpdateEyeCatching();
            pPvpManager.Passive_EyeCatchingCheck(pvpType,this);
            
            // Always true at this point; the start-section check therefore runs every frame for
            // heroes.
            if (!IsGameReady)
            {
                activePvpHeroStartSection();
            }

            int IsIndex;
            // A10 and A6 passive objects in skillThirdList are updated only when the hero owns
            // that passive type.
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out IsIndex))
            {
                for (int i = 0; i < skillThirdList.Count; i++)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE)
                    {
                        skillThirdList[i].Update();
                    }
                }
            }
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out IsIndex))
            {
                for (int i = 0; i < skillThirdList.Count; i++)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
                    {
                        skillThirdList[i].Update();
                        // The A6 effect is shown or hidden to follow its parent object's current
                        // state.
                        skillThirdList[i].GetEffectActive(skillThirdList[i].GetParent6().IsShowEffect());
                    }
                }
            }
            
            // These updates move the unit (knock-back) or deal periodic damage (holy field,
            // electric armor), so they run before the early returns for disabling states.
            UpdateKnockBack();
            UpdateHollyField_Electric();
            UpdateElectricArmorMode();
            UpdateElectricArmorColorChange();
            AreaEffectUpdate();
            UpdateAreaEffectColorChange();
            UpdateDivineShield();
            UpdateDivineShieldGauge();

            // Knock-back or forced movement owns the position until UpdateKnockBack finishes it.
            if (IsKnockBack || IsAtkKindAnimationForcedMovement)
            {
                return;
            }

            // Frozen or stoned units are pinned by routing the nav agent back to FreezePosition.
            if (IsFreezeMode || IsStoneMode)
            {
                pNavMesh.ResetPath();
                pNavMesh.SetDestination(FreezePosition);
                return;
            }

            // Stun and horror share a handler, and the frame ends before any skill or attack input
            // is read.
            if (IsStunMode || IsHorrorMode)
            {
                UpdateStunMode();
                return;
            }

            if (IsConfusionMode)
            {
                UpdateConfusionMode();
                return;
            }

            // A skill request made earlier (button or AI) is carried out here, after the control
            // checks, so a stunned hero cannot start a skill.
            if (bPressSkill)
            {
                PvpLeaderActiveSkillCheck();
                bPressSkill = false;
            }

            // Hit reaction, knock-down and skill animation each own the frame in that priority
            // order.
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
        }

        //------Press Action Key------//
        if (bPressAttack)
        {
            // First press starts the combo at step 0 facing the AI's attack point; IsAttackSpeedUp
            // is set only for the opening step.
            if (!bAttackMode)
            {
                SetLeaderDirection_AI(false);

                bAttackMode = true;
                curAttNum = 0;
                IsAttackSpeedUp = true;
                resetNavMesh();
                SetAnimation(ATTACK_DATA[0], true);
                SetAttackData(false, curAttNum + 1, ATTACK_KIND.NORMAL);
                SetPenetrateType(CurrentAnimationData);
            }
            else
            {
                // The next step starts only once the current clip reaches its cancel window.
                // Example with 3 clips: steps go 0 → 1 → 2, then the index reaches 3, the combo
                // resets and the press is released.
                if (IsCancelMotion(ATTACK_DATA[curAttNum]))
                {
                    curAttNum++;
                    // Running off the end of the combo clears the press, so the next combo waits
                    // for a new StartAttack.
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
                        if (curAttNum == 0) IsAttackSpeedUp = true;
                        else IsAttackSpeedUp = false;
                        SetAnimation(ATTACK_DATA[curAttNum], true);
                        SetAttackData(false, curAttNum + 1, ATTACK_KIND.NORMAL);
                        SetPenetrateType(CurrentAnimationData);
                    }
                }
            }
        }
        //------GameType------//
        if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
        {
            // Plain PvP: an attacking unit follows the attack state; otherwise the AI moves it.
            if (bAttackMode)
            {
                UpdateAttackState();
                return;
            }
            else
            {
                UpdateMoveState();
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
        {
            // 길드pvp 돌아가기 기능
            if (!IsHeroDeath && pPvpManager.ReturnMove)
            {
                // Guild PvP return: the unit runs toward the return point set in InitPvpMode,
                // facing it, and skips combat while the manager's ReturnMove is set.
                SetAnimation(RUN_DATA, false);
                CurrentTransform.LookAt(GuildPvpReturnPosition);
                AnimationObject.transform.localRotation = Quaternion.identity;
                ReturnGuildPvpMove(GuildPvpReturnPosition, CurrentTransform.position);
                return;
            }
            else
            {
                if (bAttackMode)
                {
                    UpdateAttackState();
                    return;
                }
                else
                {
                    UpdateMoveState();
                }
            }
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
        {
            // 길드pvp 돌아가기 기능
            if (!IsHeroDeath && pPvpManager.ReturnMove)
            {
                // Arena tournament uses the same return logic as guild PvP.
                SetAnimation(RUN_DATA, false);
                CurrentTransform.LookAt(GuildPvpReturnPosition);
                AnimationObject.transform.localRotation = Quaternion.identity;
                ReturnGuildPvpMove(GuildPvpReturnPosition, CurrentTransform.position);
                return;
            }
            else
            {
                if (bAttackMode)
                {
                    UpdateAttackState();
                    return;
                }
                else
                {
                    UpdateMoveState();
                }
            }
        }

        // DataCheck
        if (!bAbuse && pLeaderData.CurrentHP > pLeaderData.Datas.maxHp)
        {
            // Reached only on frames that do not return earlier: HP above max sends one "HP Odd"
            // report and sets the shared latch so neither check reports again.
            List<object> param = new List<object>();
            param.Add("HP Odd");
            NetworkCS.instance.Connect(PacketType.ReportAbusingRequestParameter, param);
            bAbuse = true;
        }
    }

    /// <summary>
    /// Returns false while the pet must stay in its cheer-up pose, which ends the pet's Update
    /// before it moves. The first call latches bPetCherrUpStart and starts the coroutine only for
    /// pets at Pet_AwakenGrade; other pets return true at once.
    /// </summary>
    private bool activePvpPetStartSection()
    {
        if (!bPetCherrUpStart)
        {
            bPetCherrUpStart = true;
            if (pLeaderData.Grade == GameConstraints.Pet_AwakenGrade)
            {
                //Pet Awake CheerUp
                StartCoroutine(CoroutinePetCheerUp());
            }
        }

        if (bPetCheerUpState)
        {
            if (!bPetCheerUpAnimation)
            {
                bPetCheerUpAnimation = true;
                // The current clip is stopped before the looping cheer-up clip so the two do not
                // blend; this runs once per cheer-up.
                AnimationObject.animation.Stop();
                AnimationObject.animation.Play("Cheer_up");
                AnimationObject.animation.wrapMode = WrapMode.Loop;
            }
            return false;
        }

        return true;
    }

    // PVP 펫 데이터, 영웅 버프스킬 체크
    bool activePvpHeroStartSection()
    {
        // 설계, 결단, 의욕스킬 체크
        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
        {
            // Each owned WILLE_BALANCE, WILLE_BITTER or WILLE_STEEL passive is updated every
            // frame, since Update calls this on every non-ready frame.
            if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE ||
                pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE  ||
                pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE)
            {
                UpdateWillePassiveSkill(pLeaderData.PassiveSkillList[i].PassiveType);
            }
        }

        // 펫 버프 데이터가 영웅 건거 체인지 시작
        if (!bHeroReceiveEffectPetCheerUp)
        {
            // The latch makes the pet-to-hero cheer-up check run once per hero; the coroutine
            // starts only when the pet awaken data matches the secondary skill's BuffIndex.
            bHeroReceiveEffectPetCheerUp = true;
            if (AwakenPetSkillData.CheckAwakenPetSkillData(pLeaderData.SecondarySkillData.BuffIndex, pLeaderData.AwakenPetSkillDataList))
            {
                StartCoroutine(CoroutineReceiveEffectPetCheerUp());
            }
        }
        // Always returns true; Update ignores the result.
        return true;
    }
    //Rebirth
    void UpdatePVPReservationBillBoardGauge(float value)
    {
        // iTween callback for the reservation gauge; during the ready phase the tween value is
        // ignored.
        if (IsGameReady)
        {
            return;
        }

        HP_Gauge.GetComponent<UIProgressBar>().value = value;
    }

    /// <summary>
    /// Callback registered on CurrentHP in Awake; it sends the "Data Odd" report once through the
    /// shared bAbuse latch.
    /// </summary>
    void Abuse()
    {
        if (!bAbuse)
        {
            List<object> param = new List<object>();
            param.Add("Data Odd");
            NetworkCS.instance.Connect(PacketType.ReportAbusingRequestParameter, param);
            bAbuse = true;
        }
       
    }

    /// <summary>
    /// Applies one incoming hit. Immunity checks run first; bonus damage is gathered, the stone
    /// state may absorb or shatter, the hit is split into normal-attack (evasion, equipment
    /// options, life steal) and skill (A10 block) paths, weakness drain may apply, and the damage
    /// goes through synergy, reductions and correction before hitting the divine shield or HP.
    /// Shock extras, the hit effect, kill credit and reactions follow. _IsFirstHit is set whenever
    /// any damage is applied.
    /// </summary>
    public void setHit(AttackData _AD, Transform _AttackTransform, CombatData _AttackCombatData, ref bool _IsFirstHit)
    {
        // 펫이 데미지를 받을 수 없게 하는 부분
        if (WhoAmI == WHO_AM_I.IM_PET)
        {
            return;
        }

        if (!IsActionStart)
        {
            return;
        }

        if (IsHeroDeath)
        {
            return;
        }

        // An awakened fatal blow ignores invincibility and the eye-catching immunity, and is
        // blocked only by an active reservation.
        if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
        {
            if (GetReservationActive())
            {
                return;
            }
        }
        else
        {
            if (IsInvensible)
            {
                return;
            }

            //Pvp Immunize Active
            if (bEyeCatchingActive)
            {
                return;
            }
        }

        if (IsHide)
        {
            return;
        }

        // 무적 체크
        if (IsActionInvensibleType(CurrentAnimationData))
        {
            return;
        }

        // 이미 죽었는지 체크
        if (pLeaderData.CurrentHP <= 0)
        {
            return;
        }

        // Noted before damage because a hero mid-skill gets the damage but no hit reaction (see
        // the bHeroActiveSkill check near the end).
        bool bHeroActiveSkill = false;

        if (bSkillMode)
        {
            bHeroActiveSkill = true;
        }

        // 방어 무시인지 체크
        bool IsIgnoreEnArmor = false;

        // ignoreEnArmor works as a whole-number percent chance; a value of 25 passes for rolls
        // 0–24 of 0–99.
        if (UnityEngine.Random.Range(0, 100) < _AttackCombatData.ignoreEnArmor)
        {
            IsIgnoreEnArmor = true;
        }


        //치명타 체크
        bool IsCritical = false;
        // Critical chance: criC plus criCB × g2 × 0.0001. For example criC 10, criCB 5000 and g2 2
        // give 10 + 1 = 11 percent.
        if (UnityEngine.Random.Range(0.0f, 100.0f) < _AttackCombatData.criC + _AttackCombatData.criCB * _AttackCombatData.g2 * 0.0001f)
        {
            IsCritical = true;
        }

        int MyIndex;
        // Any hit, even one later evaded, notifies the A6 passive objects.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out MyIndex))
        {
            for (int i = 0; i < skillThirdList.Count; i++)
            {
                if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
                {
                    skillThirdList[i].GetParent6().Hited();
                }
            }
        }

        // addDamage collects flat bonuses that are later added to the attacker's atkPW.
        int damageNumber = 0;
        int addDamage = 0;

        //펫 어웨이드 추가 데미지
        switch (PvpRace)
        {
            // Race bonus: the percent for this defender's race times atkPW; 10 percent with atkPW
            // 2000 adds 200.
            case ServerCommon.RaceType.human:
                addDamage += (int)(_AttackCombatData.addDmgToHumanHero * _AttackCombatData.atkPW * 0.01f);
                break;
            case ServerCommon.RaceType.furry:
                addDamage += (int)(_AttackCombatData.addDmgToFurryHero * _AttackCombatData.atkPW * 0.01f);
                break;
            case ServerCommon.RaceType.devil:
                addDamage += (int)(_AttackCombatData.addDmgToDevilHero * _AttackCombatData.atkPW * 0.01f);
                break;
            case ServerCommon.RaceType.spirit:
                addDamage += (int)(_AttackCombatData.addDmgToSpiritHero * _AttackCombatData.atkPW * 0.01f);
                break;
            default:
                break;
        }

        // Curse and the three pet-awaken control states add further percents of atkPW on the same
        // scale.
        if (IsCurseAddDamageMode)
        {
            addDamage += (int)(GetCurseAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
        }

        //펫 어웨이크 얼리기 추가 데미지.
        if (IsFreezeMode && IsPetAwakenFreezeMode)
        {
            addDamage += (int)(GetPetAwakenFreezeAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
        }

        //펫 어웨이크 기절 추가 데미지.
        if (IsStunMode && IsPetAwakenStunMode)
        {
            addDamage += (int)(GetPetAwakenStunAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
        }

        //펫 어웨이크 혼란 추가 데미지.
        if (IsConfusionMode && IsPetAwakenConfusionMode)
        {
            addDamage += (int)(GetPetAwakenConfusionAddDamage_Damage() * _AttackCombatData.atkPW * 0.01f);
        }


        // ------------------------------------------//
        // 바위 스킬에 걸린 상태 인지 체크

        PvpAction pAttacker = _AttackTransform.GetComponent<PvpAction>();

        // While stoned, each hit raises the stone counter and shows a hit effect. Only the hit
        // that takes the count past the maximum shatters the stone and deals stone damage before
        // the normal damage steps; every other hit returns here with no damage.
        if (IsStoneMode)
        {
            // 바위 카운트 증가
            IncreaseStoneCount();

            //펫의 어웨이크 패시브 황금석상이 발동하였을경우
            if (IsPetAwakenGoldenStatueMode)
            {
                Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit)), CurrentTransform.position, CurrentTransform.rotation);
            }
            else
            {
                Instantiate(Resources.Load("Re_Effect/buff/e_Petrify_hit"), CurrentTransform.position, CurrentTransform.rotation);
            }
            // 트러블 카운트 체크
            if (GetStoneCount() > GetStoneMaxCount())
            {
                // Both buff slots are checked because the stone trouble may sit in either
                // BuffType1 or BuffType2; 100000 is added to each matching entry's start time.
                BuffObjectData pTroubleData = pLeaderData.TroubleDataList.Find(row => row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE);

                if (pTroubleData != null)
                {
                    pTroubleData.BuffStartTime += 100000.0f;
                }

                pTroubleData = pLeaderData.TroubleDataList.Find(row => row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE);

                if (pTroubleData != null)
                {
                    pTroubleData.BuffStartTime += 100000.0f;
                }
    
                InitStoneCount();

                //펫 어웨이크 황금석상 데미지 계산 및 이펙트.
                if (IsPetAwakenGoldenStatueMode)
                {
                    Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken)), CurrentTransform.position, CurrentTransform.rotation);
                }
                else
                {
                    Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die"), CurrentTransform.position, CurrentTransform.rotation);
                }

                // Shatter damage: GetStoneDamege percent of (atkPW + addDamage); 150 percent of
                // (1000 + 200) gives 1800 before synergy.
                int stoneAtkValue = (int)(GetStoneDamege() * (_AttackCombatData.atkPW + addDamage) * 0.01f);

                // 시너지 결과값 처리
                stoneAtkValue = GetSynastryDamage(_AttackCombatData, stoneAtkValue);
                
                // Always true here, since pets return at the top of setHit; while the divine
                // shield is up the shatter damage drains the shield instead of HP.
                if (WhoAmI != WHO_AM_I.IM_PET)
                {
                    //Devine Shield
                    int IsIndex;
                    if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out IsIndex))
                    {
                        if (bDivineShield)
                        {
                            pLeaderData.PassiveSkillList[IsIndex].fShieldHP -= stoneAtkValue;
                        }
                        else
                        {
                            pLeaderData.CurrentHP -= stoneAtkValue;
                        }
                    }
                    else
                    {
                        pLeaderData.CurrentHP -= stoneAtkValue;
                    }
                }
                
                // Shatter damage is shown as a separate billboard number, and the hit goes on to
                // the normal damage steps below.
                _IsFirstHit = true;
                SetDamageCount_Billboard(stoneAtkValue, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
            }
            else
            {
                // A hit that does not shatter the stone deals no damage and stops here.
                return;
            }
        }

        //---------- 보석 각성 추가 공격력 파트 -------------//
        addDamage += JewelAddDamage(_AttackCombatData);

        // 일반 평타 이면 공격스킬 아니면 1,2차 스킬

        // 회피율 적용
        if (_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.NONE_SKILL_TYPE && _AttackCombatData.PrimarySkillData2.SkillType == SKILL_TYPE.NONE_SKILL_TYPE)
        {
            // Evasion only applies to plain attacks: dodgeC + g3 × 0.01 + buffed dodge − the
            // attacker's a1 × 0.01, floored at 0. For example 10 + 5 + 0 − 3 = 12, so hit chance
            // is 88 and a roll above 88 evades.
            float dodgeChance = pLeaderData.Datas.dodgeC + pLeaderData.Datas.g3 * 0.01f + GetDodgeChanceData() - _AttackCombatData.a1 * 0.01f;

            if (dodgeChance < 0.0f)
            {
                dodgeChance = 0.0f;
            }

            float hitChance = 100.0f - dodgeChance;

            // An evaded hit shows the evade text and ends with no damage, no troubles and no
            // effects.
            if (UnityEngine.Random.Range(0.0f, 100.0f) > hitChance)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Evade_text", BUFF_TYPE.NONE_TYPE);

                return;
            }

            //평타일 때 멀티히트 디버프 효과.
            foreach (PetBuffData petBuffData in _AttackCombatData.PetBuffSkillData)
            {
                // Multi-hit pet buffs add power percent of atkPW, and only when the attacker is a
                // hero; each matching buff rolls on its own.
                if (petBuffData.BuffIndex == BUFF_TYPE.MULTI_DAMAGE_TYPE
                    && pAttacker.WhoAmI == WHO_AM_I.IM_PEOPLE)
                {
                    if (UnityEngine.Random.Range(0, 100) < petBuffData.BuffSkillChance)
                    {
                        addDamage += (int)(_AttackCombatData.atkPW * petBuffData.BuffSkillPower * 0.01f);
                    }
                }
            }

            //유니크 장비 옵션 X 트러블 지급 : 평타일 때.
            SetAwEquipOptType01(_AttackCombatData);
            //유니크 장비 옵션 O 버프 지급 : 평타일 때.
            SetAwEquipOptType02(_AttackCombatData,_AttackTransform);

            // Pet attackers are flagged so that GetNormalDamage can treat them differently.
            bool IsAttackerPetType = false;
            
            if (pAttacker != null)
            {
                if (pAttacker.WhoAmI == WHO_AM_I.IM_PET)
                {
                    IsAttackerPetType = true;
                }
            }
            damageNumber = GetNormalDamage(IsIgnoreEnArmor, IsCritical, _AttackCombatData, IsAttackerPetType, addDamage);

            if (pAttacker != null)
            {
                PvpAction tPvpAction = pAttacker;

                // Life steal by the attacker spawns a blood effect carrying this hit's damage;
                // receiverIdx ends up as the uIdx of the last LIFE_STEAL buff in the attacker's
                // list, or -1 when there is none.
                if (tPvpAction.GetLifeSteal())
                {
                    if (!IsInvensible || !bEyeCatchingActive)
                    {
                        GameObject BloodActionPrefab = Instantiate(Resources.Load("Re_Effect/buff/Blood"), CurrentTransform.position, CurrentTransform.rotation) as GameObject;
                        int receiverIdx = -1;
                        for (int i = 0; i < tPvpAction.pLeaderData.BuffDataList.Count; i++)
                        {
                            if (tPvpAction.pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.LIFE_STEAL_TYPE)
                            {
                                receiverIdx = tPvpAction.pLeaderData.BuffDataList[i].uIdx;
                            }
                        }
                        BloodActionPrefab.GetComponent<BloodAction>().Init(this.gameObject, _AttackTransform.gameObject, BLOOD_ACTION_TYPE.PVP, damageNumber, tPvpAction.GetLifeStealPower(), 1.0f, receiverIdx);
                    }
                }
            }
        }
        else
        {
            //----- 아타 10번 체크  -----//
            int IsIndex;
            // Skill hits may be blocked by the A10 passive for attacks from that direction.
            // Equipment-option skills (optionidx > 0) and fatal blows pass through by moving on to
            // the next list entry; any other blocked hit returns with no damage.
            if (IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out IsIndex))
            {
                for (int i = 0; i < skillThirdList.Count; i++)
                {
                    if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE)
                    {
                        if (skillThirdList[i] != null)
                        {
                            // Direction from this unit toward the attacker, given to the A10 block
                            // test.
                            Vector3 dir = Vector3.Normalize(_AttackTransform.position - this.transform.position);
                            if (skillThirdList[i].GetParent10().Hited(dir))
                            {
                                //유니크 장비일 때는 데미지 받음.
                                if (_AttackCombatData.PrimarySkillData2.optionidx > 0)
                                {
                                    continue;
                                }

                                //각성 치명타일 때는 데미지 받음.
                                if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
                                {
                                    continue;
                                }

                                return;
                            }
                        }
                    }
                }
            }
            // Skill damage ignores evasion and uses the same armor-ignore and critical rolls.
            damageNumber = GetSkillDamage(IsIgnoreEnArmor, IsCritical, _AttackCombatData, addDamage);
        }

        //위크니스(HP 일정량 피흡) 디버프 본인 활성화
        if (pAttacker != null)
        {
            // Weakness drain by the attacker is a second, separate hit on any hit type: its power
            // percent of (atkPW + addDamage), then synergy, applied before the main damage.
            PvpAction tPvpAction = pAttacker;

            if (tPvpAction.GetSeeWeekness())
            {
                // Rolled as a float percent; a chance of 20 succeeds for rolls below 20.
                if (UnityEngine.Random.Range(0, 100.0f) < tPvpAction.GetSeeWeeknessChance())
                {
                    int damageNumberWeekness = (int)(tPvpAction.GetSeeWeeknessDamagePower() * 
                                                     (_AttackCombatData.atkPW + addDamage) * 0.01f);
                    damageNumberWeekness = GetSynastryDamage(_AttackCombatData, damageNumberWeekness);
                   
                    if (!IsInvensible || !bEyeCatchingActive)
                    {
                        GameObject BloodActionPrefab = Instantiate
                            (ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Blood"), CurrentTransform.position, 
                            CurrentTransform.rotation) as GameObject;

                        // As with life steal, the receiver is the uIdx of the last SEE_WEEKNESS
                        // buff found on the attacker.
                        int receiverIdx = -1;
                        for (int i = 0; i < tPvpAction.pLeaderData.BuffDataList.Count; i++)
                        {
                            if (tPvpAction.pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SEE_WEEKNESS_TYPE)
                            {
                                receiverIdx = tPvpAction.pLeaderData.BuffDataList[i].uIdx;
                            }
                        }

                        BloodActionPrefab.GetComponent<BloodAction>().Init
                            (
                            this.gameObject, _AttackTransform.gameObject, BLOOD_ACTION_TYPE.PVP,
                            damageNumberWeekness, tPvpAction.GetSeeWeeknessLifeStealPower(),
                            1.0f, receiverIdx
                            );
                    }
                    if (WhoAmI != WHO_AM_I.IM_PET)
                    {
                        //Devine Shield
                        int IsIndex;
                        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out IsIndex))
                        {
                            if (bDivineShield)
                            {
                                // A fatal blow goes past the divine shield straight to HP;
                                // otherwise an active shield absorbs the drain.
                                if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
                                {
                                    pLeaderData.CurrentHP -= damageNumberWeekness;
                                }
                                else
                                {
                                    pLeaderData.PassiveSkillList[IsIndex].fShieldHP -= damageNumberWeekness;
                                }
                            }
                            else
                            {
                                pLeaderData.CurrentHP -= damageNumberWeekness;
                            }
                        }
                        else
                        {
                            pLeaderData.CurrentHP -= damageNumberWeekness;
                        }
                    }
                    // The drain gets its own billboard number and the main damage goes on below.
                    _IsFirstHit = true;
                    SetDamageCount_Billboard(damageNumberWeekness, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
                }
            }
        }

        //유니크 장비 옵션 X 트러블 지급 : 일반어택이 아닐 때.
        int damageNumber2 = SetAwEquipOptType03(_AttackCombatData, damageNumber);

        // Order of the damage steps: equipment bonus, synergy, jewel reductions, revenge shield,
        // then correction against atkPW + addDamage. Changing the order changes the result, since
        // each step scales the output of the step before.
        int damageNumber3 = damageNumber2;

        // 시너지 결과값 처리
        damageNumber3 = GetSynastryDamage(_AttackCombatData, damageNumber3);

        // 보석 각성 관련
        damageNumber3 = GetJewelDecreaseDamage(_AttackCombatData, damageNumber3);

        // 복수의 보호막
        damageNumber3 = GetShieldOfRevengeDamage(damageNumber3);

        // Final correction receives the attacker's effective power; in the shock step below,
        // IsCorrectionDamage decides whether the extra damage is a percentage or a copy.
        damageNumber3 = GetCorrectionDamage(damageNumber3,_AttackCombatData.atkPW + addDamage);

        // CoreIndex is the divine shield passive's slot and is reused for the shock extra damage
        // below.
        int CoreIndex;
        // ------------------------- 실제 데미지 처리 부분 ------------------//
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out CoreIndex))
        {
            // While the divine shield is up all damage except a fatal blow is taken from
            // fShieldHP; UpdateDivineShieldGauge carries any overflow into HP.
            if (bDivineShield)
            {
                // Fatal blows skip the shield entirely.
                if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
                {
                    pLeaderData.CurrentHP -= damageNumber3;
                }
                else
                {
                    pLeaderData.PassiveSkillList[CoreIndex].fShieldHP -= damageNumber3;
                }
            }
            else
            {
                pLeaderData.CurrentHP -= damageNumber3;
            }
        }
        else
        {
            if (WhoAmI != WHO_AM_I.IM_PET)
            {
                // 실제 대상 타격
                pLeaderData.CurrentHP -= damageNumber3;
            }
        }

        // Set even when the shield absorbed everything, so the caller counts the hit as landed.
        _IsFirstHit = true;
        // 대미지 숫자 처리
        SetDamageCount_Billboard(damageNumber3, false, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
        // 쇼크 트러블에 따른 체력 추가 감소 처리
        if (_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.NONE_SKILL_TYPE)
        {
            // Plain attacks (primary skill type NONE) take extra damage for each shock trouble
            // entry: 5 percent of final damage (1000 → 50), or the whole damage again when
            // correction was applied. Two shock entries apply it twice.
            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                if (pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                {
                    // 최대 체력의 5% 인데 명중치가 100% 이면 체력 보정된 데미지 보다 낮을 수가 있으니 고정데미지가 있을 경우에는 체력 보정된 데미지가 나오도록
                    int addValue = (int)(damageNumber3 * 0.05f);
                    // When correction was applied, the shock extra equals the full corrected
                    // damage instead of 5 percent.
                    if (IsCorrectionDamage)
                    {
                        addValue = damageNumber3;
                    }

                    if (IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out CoreIndex))
                    {
                        if (bDivineShield)
                        {
                            if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
                            {
                                pLeaderData.CurrentHP -= addValue;
                            }
                            else
                            {
                                pLeaderData.PassiveSkillList[CoreIndex].fShieldHP -= addValue;
                            }
                        }
                        else
                        {
                            pLeaderData.CurrentHP -= addValue;
                        }
                    }
                    else
                    {
                        if (WhoAmI != WHO_AM_I.IM_PET)
                        {
                            // 실제 대상 타격
                            pLeaderData.CurrentHP -= addValue;
                        }
                    }

                    _IsFirstHit = true;
                    // 대미지 숫자 처리
                    SetDamageCount_Billboard(addValue, true, _AttackCombatData.Idx, _AttackCombatData.CreatureType);
                }
            }
        }

        // The standard hit effect is the default; the pet-awaken variants below only replace it
        // when they are loaded.
        GameObject EffectPrefab = NormalDamageEffect as GameObject;

        //Pet Die Awake
        if (IsPetAwakenDestroySoul)
        {
            // Destroy-soul adds a ground hit effect turned by a random whole number of degrees
            // from -90 to 89, as well as the standard hit effect.
            GameObject pObject =  CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DestroySoul_Hit), EFFECT_ROOT_TYPE.GROUND_TYPE);
            pObject.transform.Rotate(Vector3.up, UnityEngine.Random.Range(-90,90));
        }
        else if (pAttacker != null)
        {
            //Pet CloneShot Die Awake
            PvpAction tPvpAction = pAttacker;
            // Weapon changeling attackers use their own critical or normal hit effect, chosen by
            // this hit's critical roll.
            if (tPvpAction.GetIsPetAwakenWeaponChangeling())
            {
                if (IsCritical)
                {
                    if (CriticalDamagePetAwakenWeaponChangelingEffect != null)
                    {
                        EffectPrefab = CriticalDamagePetAwakenWeaponChangelingEffect as GameObject;
                    }
                }
                else
                {
                    if (NormalDamagePetAwakenWeaponChangelingEffect != null)
                    {
                        EffectPrefab = NormalDamagePetAwakenWeaponChangelingEffect as GameObject;
                    }
                }
            }
        }

        if (EffectPrefab != null)
        {
            // The effect is spawned at half the nav agent height and parented so it follows the
            // unit.
            Vector3 vec = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + (pNavMesh.height / 2), CurrentTransform.position.z);

            GameObject EffectAction = Instantiate(EffectPrefab, vec, Quaternion.identity) as GameObject;
            EffectAction.transform.parent = CurrentTransform;
        }
        else
        {
            Debug.Log("Warrior HITed Effect resource null!!");
        }

        // 펫 어웨이크 효과
        int heroRebirthIndex;
        // While the reservation passive is active the hero is topped up to max HP after every hit,
        // so damage cannot kill it.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out heroRebirthIndex))
        {
            if (GetReservationActive() && WhoAmI != WHO_AM_I.IM_PET)
            {
                pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
            }
        }

        // Lethal hit: when the attacker carries a team tag it gets kill credit for its awakening
        // skill. Death itself is handled in the next Update.
        if (pLeaderData.CurrentHP <= 0)
        {
            if (WhoAmI != WHO_AM_I.IM_PET)
            {

                // Only team-tagged attackers get kill credit, so other transforms pass no credit.
                if (_AttackTransform.tag.Equals("PVP_MYTEAM") || _AttackTransform.tag.Equals("PVP_ENEMYTEAM"))
                {
                    if (pAttacker != null)
                    {
                        pAttacker.SetKillEnemyAwakeningSkill();
                    }
                }
            }
            
            // 히어로 사망 처리
            return;
        }

        //------Skill Animation Duration Check------//
        // 각성에 따른 긴급한 연출 스킬(공중 연격)
        if (pLeaderData.Grade > 7 && SKILL_DATA.Length >= GameConstraints.HeroSkillAnimationNum)
        {
            // Above grade 7, a hero playing its second skill clip (SKILL_DATA[1]) ignores troubles
            // and hit reactions.
            if (IsPlayAnimation(SKILL_DATA[1]))
            {
                return;
            }
        }

        //------Hit Troubler Move------//

        if (SetTroubleData(_AttackTransform, _AttackCombatData))
        {
            // SetTroubleData reports whether a new control state was applied; the motion then
            // switches to match it.
            SetTroubleMotion();
        }

        // A hero that was already in a skill at the start of this hit takes the damage and
        // troubles but no hit reaction.
        if (bHeroActiveSkill)
        {
            return;
        }

        // Only attack skills cause a hit reaction; plain attacks and heals do not.
        if (_AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE ||
            _AttackCombatData.PrimarySkillData2.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE)
        {
            if (IsStoneMode)
            {
                return;
            }

            // ATTACKER_DIRECTION faces the hero opposite the attacker's heading (attacker yaw 30 →
            // 210). ATTACKER_LOOK turns it toward the attacker's position. The model's local
            // rotation is reset so it follows the root.
            if (_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_DIRECTION_TYPE)
            {
                float correctY = _AttackTransform.rotation.eulerAngles.y + 180.0f;
                CurrentTransform.rotation = Quaternion.Euler(0.0f, correctY, 0.0f);
                AnimationObject.transform.localRotation = Quaternion.identity;
            }
            else if (_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)
            {
                CurrentTransform.LookAt(_AttackTransform.position);
                AnimationObject.transform.localRotation = Quaternion.identity;
            }

            IsHitMode = true;
            SetAnimation(HIT_DATA, false);
            resetNavMesh();
        }
    }

    /// <summary>
    /// Flat bonus damage from the attacker's jewel values, each added at most once per hit: c1
    /// while the defender is controlled, c2 when any addiction, burn or shock trouble is present,
    /// and c5 when any curse, speed-down, power-down, defence-down, frost or silence trouble is
    /// present.
    /// </summary>
    int JewelAddDamage(CombatData _AttackCombatData)
    {
        int addDamage = 0;

        // 무력화시 추가 데미지
        if (IsStunMode || IsConfusionMode || IsHorrorMode || IsFreezeMode || IsStoneMode)
        {
            addDamage += _AttackCombatData.c1;
        }

        if (pLeaderData.TroubleDataList.Count > 0)
        {
            bool bIsCheck = false;

            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                // 속성 계열 
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                {
                    bIsCheck = true;
                    break;
                }
            }

            if (bIsCheck)
            {
                addDamage += _AttackCombatData.c2;
            }

            bIsCheck = false;
            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                // 대미지 증폭 및 스탯 감소 계열
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
                {
                    bIsCheck = true;
                    break;
                }
            }

            if (bIsCheck)
            {
                addDamage += _AttackCombatData.c5;
            }
        }

        return addDamage;
    }

    // 보석 각성 데미지 감소
    int GetJewelDecreaseDamage(CombatData _AttackCombatData, int _DamageNumber)
    {
        // Each matching group scales damage by (100 − value × 0.01) percent; c3 = 1000 gives a
        // factor of 0.9, so 2000 becomes 1800. The three groups stack by multiplying, truncating
        // to int after each.
        if (IsStunMode || IsConfusionMode || IsHorrorMode || IsFreezeMode || IsStoneMode)
        {
            // Control group: stun, confusion, horror, freeze or stone, using the defender's c3.
            _DamageNumber = (int)(_DamageNumber * (100.0f - pLeaderData.Datas.c3 * 0.01f) * 0.01f);
        }

        if (pLeaderData.TroubleDataList.Count > 0)
        {
            bool bIsCheck = false;

            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                // 속성 계열 
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                {
                    bIsCheck = true;
                    break;
                }
            }

            if (bIsCheck)
            {
                // Addiction, burn or shock trouble, using c4.
                _DamageNumber = (int)(_DamageNumber * (100.0f - pLeaderData.Datas.c4 * 0.01f) * 0.01f);
            }

            bIsCheck = false;
            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                // 스탯 감소 계열
                if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
                {
                    bIsCheck = true;
                    break;
                }
            }

            if (bIsCheck)
            {
                // Speed, attack or defence down troubles, using c6. Unlike JewelAddDamage, curse,
                // frost and silence are not in this group.
                _DamageNumber = (int)(_DamageNumber * (100.0f - pLeaderData.Datas.c6 * 0.01f) * 0.01f);
            }
        }

        return _DamageNumber;
    }

    //---------- 관계 시너지 영웅 타입 & 조합 처리 ----------//
    int GetSynastryDamage(CombatData _AttackCombatData,int _DamageNumber)
    {
        // Synergy between the attacker's hero (looked up by CombatData.Idx) and this defender: the
        // attacker's synastry number sets its kind and group (1–3 normal, 4–6 raid); the damage
        // changes only when both are in the same group.
        HeroSynastryData RelatedData = null;
        SYNASTRY_HERO EnemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
        SYNASTRY_KIND EnemySynastryKind = SYNASTRY_KIND.NONE_TYPE;

        if (_AttackCombatData != null)
        {
            // The attacker hero is found in the table by matching uidx to CombatData.Idx; with no
            // match the damage is returned unchanged.
            HeroBases enemyTable = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == _AttackCombatData.Idx);

            if (enemyTable != null)
            {
                if (enemyTable.hero_synastry.Equals(0)) // N/A
                {
                    EnemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                }
                else if (0 < enemyTable.hero_synastry && enemyTable.hero_synastry <= 3) // 1~3
                {
                    EnemySynastryHeroType = SYNASTRY_HERO.NORMAL_TYPE;
                }
                else if (3 < enemyTable.hero_synastry && enemyTable.hero_synastry <= 6) // 4~6
                {
                    EnemySynastryHeroType = SYNASTRY_HERO.DEVILRAID_TYPE;
                }

                // The kind is the raw table number cast to the enum, set even for values outside
                // the ranges above.
                EnemySynastryKind = (SYNASTRY_KIND)enemyTable.hero_synastry;
            }
        }

        // An attacker without a synergy kind leaves the damage untouched.
        if (EnemySynastryKind == SYNASTRY_KIND.NONE_TYPE)
        {
            return _DamageNumber;
        }

        // The synergy row for the attacker's kind names the kind it is weak against (inferiority)
        // and the kind it beats (superiority).
        RelatedData = TableManagerCS.instance.HeroSynastryTable.hero_synastry.Find(row => row.synastry_type == (int)EnemySynastryKind);

        // Switches on this defender's own group; NONE_TYPE defenders are never changed.
        switch (SynastryHeroType)
        {
            case SYNASTRY_HERO.NONE_TYPE:
                break;

            case SYNASTRY_HERO.NORMAL_TYPE:
                if (RelatedData != null && EnemySynastryHeroType == SYNASTRY_HERO.NORMAL_TYPE)
                {
                    // Defender kind equal to the attacker's inferiority cuts damage by dmg_down
                    // percent (1000 with 20 → 800); equal to superiority raises it by dmg_up
                    // percent (1000 with 15 → 1150).
                    if (RelatedData.inferiority.Equals((int)SynastryKind))
                    {
                        _DamageNumber -= (int)(_DamageNumber * (RelatedData.dmg_down * 0.01f));
                    }
                    else if (RelatedData.superiority.Equals((int)SynastryKind))
                    {
                        _DamageNumber += (int)(_DamageNumber * (RelatedData.dmg_up * 0.01f));
                    }
                }
                break;

            case SYNASTRY_HERO.DEVILRAID_TYPE:
                if (RelatedData != null && EnemySynastryHeroType == SYNASTRY_HERO.DEVILRAID_TYPE)
                {
                    if (RelatedData.inferiority.Equals((int)SynastryKind))
                    {
                        _DamageNumber -= (int)(_DamageNumber * (RelatedData.dmg_down * 0.01f));
                    }
                    else if (RelatedData.superiority.Equals((int)SynastryKind))
                    {
                        _DamageNumber += (int)(_DamageNumber * (RelatedData.dmg_up * 0.01f));
                    }
                }
                break;
        }

        return _DamageNumber;
    }

    // 피격 종류에 따른 각도 조절 처리 필요
    void SetTroubleMotion()
    {
        // A new control state cancels any skill or attack and the attack speed bonus before
        // choosing the pose.
        bSkillMode = false;
        bAttackMode = false;
        IsAttackSpeedUp = false;

        // Freeze and stone stop the clip where it is and only set BATTLE_IDLE_DATA as current, so
        // the unit looks frozen in mid-motion.
        if (IsFreezeMode || IsStoneMode)
        {
            AnimationObject.animation.Stop();
            CurrentAnimationData = BATTLE_IDLE_DATA;
            resetNavMesh();
            return;
        }

        if (IsStunMode || IsHorrorMode)
        {
            SetAnimation(STUN_DATA, false);
            resetNavMesh();
            return;
        }

        if (IsConfusionMode)
        {
            SetAnimation(BATTLE_IDLE_DATA, false);
            resetNavMesh();
            return;
        }
    }

    /// <summary>
    /// Moves a knocked-back unit along an eased curve from KnockBack_StartPosition to
    /// KnockBack_EndPosition between KnockBack_MoveStartTime and KnockBack_MoveEndTime. Freeze or
    /// stone cancels the knock-back at once.
    /// </summary>
    void UpdateKnockBack()
    {
        if (IsKnockBack || IsAtkKindAnimationForcedMovement)
        {
            if (IsFreezeMode || IsStoneMode)
            {
                IsKnockBack = false;
                IsAtkKindAnimationForcedMovement = false;
                return;
            }

            // The knock-back clock runs from the hit; movement waits until it passes
            // MoveStartTime.
            KnockBack_PlayStartTime += Time.deltaTime;

            if (KnockBack_PlayStartTime >= KnockBack_MoveStartTime)
            {
                float totalTime = KnockBack_MoveEndTime - KnockBack_MoveStartTime;

                if (totalTime > 0.0f)
                {
                    // Normalised progress: with move start 0.2, end 0.7 and clock 0.45, progress
                    // is 0.5; it is clamped at 1, and reaching 1 ends both movement flags after
                    // this last step.
                    float curTime = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / totalTime;

                    if (curTime > 1.0f)
                    {
                        curTime = 1.0f;
                    }

                    if (curTime == 1.0f)
                    {
                        IsKnockBack = false;
                        IsAtkKindAnimationForcedMovement = false;
                    }

                    // GetEaseCurve gives the target point for this progress; the agent then moves
                    // by the difference from the current position.
                    Vector3 nextVec = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, curTime, KnockBack_EaseCurve);

                    pNavMesh.ResetPath();

                    // When a unit is blocked ahead, the end point is pulled back by this frame's
                    // step instead of moving, so the remaining path shrinks and the unit stays
                    // put.
                    if (IsMotionMoveLock)
                    {
                        KnockBack_EndPosition -= (nextVec - CurrentTransform.position);
                    }
                    else
                    {
                        pNavMesh.Move(nextVec - CurrentTransform.position);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hero setup. The order is required: manager, AI module and nav agent first; then the
    /// animation object, shadow and billboard; then player data and PVPInit; then visibility and
    /// size. An object named "PVPManager", a child "AI_DATA/AI_LEADER" and a child "Shadow" must
    /// exist. _IsView chooses between an active unit and a hidden, inactive one.
    /// </summary>
    public void InitLeaderAction(PlayersData _pData, int _SeedNumber, bool _IsView,
                                float radius, GameObject _AnimationObject, GameObject _CostumeObject)
    {
        // Unlike Update's lazy lookup, this throws if the manager object is missing.
        pPvpManager = GameObject.Find("PVPManager").GetComponent<PvpManager>();

        HeroID = _SeedNumber;
        // Removes the "(Clone)" suffix Unity adds to instantiated names, then trims spaces.
        CurrentTransform.name = CurrentTransform.name.Replace("(Clone)", string.Empty);
        CurrentTransform.name = CurrentTransform.name.Trim();
        CreatureType = CREATURE_TYPE.LEADER_TYPE;
       
        _ObjectActionManagerType = ObjectActionManagerType.PvpAction;

        gameObject.layer = LayerMask.NameToLayer("Character_Layer");
        Vector3 ScaleAddValue = ManagerCS.instance.FindHeroLocalScale(_pData.Index);

        // A zero vector from the scale table means no entry, so the default scale of one is used.
        if (ScaleAddValue == Vector3.zero)
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            transform.localScale = ScaleAddValue;
        }

        // A new PvpAI is added on each call; calling init twice adds a second component.
        AI_Module = CurrentTransform.Find("AI_DATA/AI_LEADER").gameObject.AddComponent<PvpAI>();

        // The nav agent takes its size from the CharacterController.
        initNavMesh(charController.radius, charController.height);

        AnimationResource = _AnimationObject;
        CostumeResource = _CostumeObject;

        // The main hero animation object is built from the resources stored just above.
        InitLeaderAnimationObject();
        SetLeaderAnimationObject(HeroAnimationResourceType.Main);
        ShadowObject = CurrentTransform.FindChild("Shadow").gameObject;

        // The coloured shadow keeps the prefab's own rotation after parenting.
        UnityEngine.Object ShadowReObject = Resources.Load("Re_Effect/shadow/e_shadow_leader");
        ShadowObject_L = Instantiate(ShadowReObject) as GameObject;
        Quaternion pOriginalRotationValue = ShadowObject_L.transform.rotation;
        ShadowObject_L.transform.parent = CurrentTransform;
        ShadowObject_L.transform.localPosition = new Vector3(0.0f, 0.008f, 0.0f);
        ShadowObject_L.transform.localRotation = pOriginalRotationValue;

        // Shadow tint: green for the player's team, dark red for the enemy.
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            ShadowObject_L.GetComponent<ParticleSystem>().startColor = DefineClass.getColor(52, 216, 148, 255);
        }
        else
        {
            ShadowObject_L.GetComponent<ParticleSystem>().startColor = DefineClass.getColor(141, 47, 50, 255);
        }
        // The billboard must be loaded before either gauge can be found; the team picks the L or E
        // gauge.
        LoadBillboardObject();

        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
        }
        else
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
        }

        SetStartAnimation();
        LoadEffectObject();
        LoadDamageNumberObject();

        // Player data is assigned after the visual setup, so code in this method that runs earlier
        // must not read pLeaderData.
        pLeaderData = _pData;

        // After PVPInit, the skill cooldown timer starts at the full skillcool value and the race
        // string from the hero table is parsed into RaceType; Enum.Parse throws for a string that
        // is not a RaceType name.
        PVPInit(pLeaderData, _SeedNumber);

        // 영웅 스킬 쿨타임 재설정
        pLeaderData.SkillCoolStartTime = pLeaderData.Datas.skillcool;

        // 영웅 종족 체크
        PvpRace = (RaceType)System.Enum.Parse(typeof(RaceType), TableManagerCS.instance.HeroTable.FindHeroBase(pLeaderData.Index).race);

        // Visible units are armed at once: reload objects, AI mode, shadows, gauge, model and nav
        // agent, and IsActionStart lets Update run.
        if (_IsView)
        {
            SetReloadObjects();
            SetAiMode();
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

        // The current X scale is stored as the normal size before SetSize applies it.
        SetNormalSize(CurrentTransform.localScale.x);
        SetSize(GetNormalSize());
        Shield_Gauge = UI_BillboardObject.transform.FindChild("S_HP_Gauge").GetComponent<UIProgressBar>();

        // Marks this unit as a hero; Update and setHit branch on this.
        WhoAmI = WHO_AM_I.IM_PEOPLE;

        // This hero's own synergy group and kind, set with the same 0, 1–3 and 4–6 rule used for
        // attackers in GetSynastryDamage.
        HeroBases tHeroBaseData =
        TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == pLeaderData.Index);
        if (tHeroBaseData.hero_synastry.Equals(0)) // N/A
        {
            SynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
        }
        else if (0 < tHeroBaseData.hero_synastry && tHeroBaseData.hero_synastry <= 3) // 1~3
        {
            SynastryHeroType = SYNASTRY_HERO.NORMAL_TYPE;
        }
        else if (3 < tHeroBaseData.hero_synastry && tHeroBaseData.hero_synastry <= 6) // 4~6
        {
            SynastryHeroType = SYNASTRY_HERO.DEVILRAID_TYPE;
        }

        SynastryKind = (SYNASTRY_KIND)tHeroBaseData.hero_synastry;
    }

    /// <summary>
    /// Pet setup, mostly the same as the hero path but with no PVPInit, race or synergy. The
    /// CharacterController is disabled, the model is instantiated directly with its costume, the
    /// billboard is hidden, and awakened pets are placed ahead of their spawn point.
    /// </summary>
    public void InitPetAction2(PlayersData _pData, int _SeedNumber, bool _IsView,
                                float radius, GameObject _AnimationObject, GameObject _CostumeObject)
    {
        pPvpManager = GameObject.Find("PVPManager").GetComponent<PvpManager>();

        HeroID = _SeedNumber;
        CreatureType = CREATURE_TYPE.PET_TYPE;
        _ObjectActionManagerType = ObjectActionManagerType.PvpAction;
        CurrentTransform.name = CurrentTransform.name.Replace("(Clone)", string.Empty);
        CurrentTransform.name = CurrentTransform.name.Trim();

        // Pets move only through the nav agent; their collider size is still read below.
        charController.enabled = false;
        gameObject.layer = LayerMask.NameToLayer("Character_Layer");
        AI_Module = CurrentTransform.Find("AI_DATA/AI_LEADER").gameObject.AddComponent<PvpAI>();
        initNavMesh(charController.radius, charController.height);
        // Avoidance priority 60 for pets in nav agent avoidance.
        pNavMesh.avoidancePriority = 60;

        Vector3 ScaleAddValue = ManagerCS.instance.FindPetLocalScale(_pData.Index);

        if (ScaleAddValue == Vector3.zero)
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            transform.localScale = ScaleAddValue;
        }

        // The pet model is a copy of the given prefab, keeps the prefab's scale and animates even
        // when off screen.
        AnimationObject = Instantiate(_AnimationObject) as GameObject;
        AnimationObject.name = _AnimationObject.name.Replace("(Clone)", string.Empty);
        AnimationObject.transform.parent = CurrentTransform;
        AnimationObject.transform.localPosition = Vector3.zero;
        AnimationObject.transform.localRotation = Quaternion.identity;
        AnimationObject.transform.localScale = _AnimationObject.transform.localScale;
        AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

        // The costume is applied before the shadow and billboard setup.
        SetCostumeObject(_CostumeObject);

        ShadowObject = CurrentTransform.FindChild("Shadow").gameObject;

        UnityEngine.Object ShadowReObject = Resources.Load("Re_Effect/shadow/e_shadow_leader");
        ShadowObject_L = Instantiate(ShadowReObject) as GameObject;
        Quaternion pOriginalRotationValue = ShadowObject_L.transform.rotation;
        ShadowObject_L.transform.parent = CurrentTransform;
        ShadowObject_L.transform.localPosition = new Vector3(0.0f, 0.008f, 0.0f);
        ShadowObject_L.transform.localRotation = pOriginalRotationValue;

        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            ShadowObject_L.GetComponent<ParticleSystem>().startColor = DefineClass.getColor(52, 216, 148, 255);
        }
        else
        {
            ShadowObject_L.GetComponent<ParticleSystem>().startColor = DefineClass.getColor(141, 47, 50, 255);
        }

        LoadBillboardObject();

        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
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

        if (_IsView)
        {
            SetAiMode();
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

        // Pets never show a billboard, so their HP gauge is hidden even when visible.
        UI_BillboardObject.SetActive(false);

        WhoAmI = WHO_AM_I.IM_PET;

        // Awakened pets are warped forward by AwakenPetPVPSummonPosLength × 0.1 along their
        // facing; a value of 20 moves them 2 units. Both the agent and the transform are moved so
        // they agree.
        if (pLeaderData.Grade == GameConstraints.Pet_AwakenGrade)
        {
            Vector3 newPetSummonPos = CurrentTransform.position;
            newPetSummonPos += CurrentTransform.forward * GameConstraints.AwakenPetPVPSummonPosLength * 0.1f;
            pNavMesh.Warp(newPetSummonPos);
            CurrentTransform.position = newPetSummonPos;
        }
    }

    /// <summary>
    /// Stores the list on the player data when it exists; the buffs are read as attack data in
    /// setHit's multi-hit step.
    /// </summary>
    public void AddPetBuffSkill(List<PetBuffData> _buffdata)
    {
        if (pLeaderData != null)
        {
            pLeaderData.PetBuffSkillData = _buffdata;
        }
    }

    //------Pet Awaken Skill Effect------//
    public void AddPetAwakenSkill(List<AwakenPetSkillData> _dataList)
    {
        // Stores the pet awaken list; activePvpPetStartSection checks it against the secondary
        // skill.
        if (pLeaderData != null)
        {
            pLeaderData.AwakenPetSkillDataList = _dataList;
        }
    }
    //------Pet Awaken Skill Effect------//

    void SetCostumeObject(GameObject _CostumeResource)
    {
        // Creates a ClothChangeCS holder under the model when none exists, or renames the one
        // found to the model's name, then applies the costume.
        if (_CostumeResource != null)
        {
            ClothChangeCS pClothObject = AnimationObject.GetComponentInChildren<ClothChangeCS>();
            if (pClothObject == null)
            {
                pClothObject = new GameObject
                {
                    transform = 
                {
                    parent = AnimationObject.transform
                },
                    name = AnimationObject.name
                }.AddComponent<ClothChangeCS>();
            }
            else
            {
                pClothObject.transform.name = AnimationObject.name;
            }

            pClothObject.SetHeroCostume(AnimationObject, _CostumeResource);
        }
        else
        {
            // A missing costume is only logged; the cubemap and colour setup below still run.
            Debug.LogError(CurrentTransform.name + " : 코스튬 데이터 없음!");
        }

        //------Hero Cluth Cubemap Setting------//

        Transform[] tAllChildren = AnimationObject.transform.GetComponentsInChildren<Transform>();

        // Every child with a renderer gets the shared cubemap.
        for (int i = 0; i < tAllChildren.Length; i++)
        {
            if (tAllChildren[i].renderer != null)
            {
                ManagerCS.instance.ChangeCubemap(tAllChildren[i].gameObject);
            }
        }

        // Object colour is set up after the costume renderers exist.
        InitObjectColor();
    }

    public NavMeshAgent GetNavMesh()
    {
        return pNavMesh;
    }

    /// <summary>
    /// Among living opposing units within _TargetDistance, the one checked last becomes the AI
    /// target, and the unit turns by that enemy's bearing relative to its facing.
    /// </summary>
    void SetDirection_Correct(float _TargetDistance)
    {
        bool bIsEnemy = false;
        Vector3 enemyVec3 = Vector3.zero;
        float directionValue = 0.0f;
        float distanceValue = 0;
        float length = _TargetDistance;
        float correctValue = 360.0f;
        GameObject pEnemyObject = null;
        // Enemies are the opposite team array from PvpManager.
        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.EnemyTeam : pPvpManager.MyTeam;


        for (int i = 0; i < searchTeam.Length; i++)
        {
            if (searchTeam[i] == null)
            {
                continue;
            }

            if (searchTeam[i].GetComponent<PvpAction>().pLeaderData.CurrentHP <= 0)
            {
                continue;
            }

            distanceValue = Vector3.Distance(CurrentTransform.position, searchTeam[i].transform.position);

            // Units farther than the given distance are skipped.
            if (length < distanceValue)
            {
                continue;
            }

            enemyVec3 = CurrentTransform.InverseTransformPoint(searchTeam[i].transform.position);
            // Bearing in degrees from the local position: an enemy at local (1, 0, 1) gives
            // atan2(1, 1) = 45, i.e. 45 degrees to the right.
            directionValue = Mathf.Atan2(enemyVec3.x, enemyVec3.z) * Mathf.Rad2Deg;
            correctValue = 360.0f;

            // correctValue is reset to 360 just before this test, so every in-range enemy passes
            // and replaces the earlier choice.
            if ((-correctValue <= directionValue) && (correctValue >= directionValue))
            {
                pEnemyObject = searchTeam[i];
                correctValue = directionValue;
                bIsEnemy = true;
            }
        }

        // The rotation is applied only when an enemy was chosen.
        if (bIsEnemy)
        {
            AI_Module.Set_TargetObject(pEnemyObject);
            CurrentTransform.Rotate(0.0f, correctValue, 0.0f, Space.Self);
        }
    }

    /// <summary>
    /// Faces either the nav agent's next path point (moving) or the AI's attack point, then resets
    /// the model's local rotation so the model turns with the root.
    /// </summary>
    void SetLeaderDirection_AI(bool _IsMove)
    {
        Vector3 tempVector3 = Vector3.zero;

        if (_IsMove)
        {
            tempVector3 = pNavMesh.nextPosition;
        }
        else
        {
            tempVector3 = AI_Module.Get_TargetAttackVector();
        }

        CurrentTransform.LookAt(tempVector3);
        AnimationObject.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Retargets within skill range and faces the target only when one is found.
    /// </summary>
    public void SetDirection_OutOrder()
    {
        AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));

        if (AI_Module.Get_TargetObject() != null)
        {
            SetLeaderDirection_AI(false);
        }
    }

    void SetSupporterDirection(Vector3 _temPosition)
    {
        CurrentTransform.LookAt(_temPosition);
        AnimationObject.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Skill dash: retarget within skill range, head for the attack point at the given speed, reset
    /// the clip speed to 1 and face the target. A trouble move lock stops the unit instead.
    /// </summary>
    public void SetTarget_Move(float _SkillMoveSpeed)
    {
        if (GetTroubleMoveLock())
        {
            resetNavMesh();
            return;
        }

        AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));
        pNavMesh.SetDestination(AI_Module.Get_TargetAttackVector());
        pNavMesh.speed = _SkillMoveSpeed;
        // Clip speed is reset to 1 so that any attack speed change does not affect the dash.
        AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1.0f;

        SetLeaderDirection_AI(false);
    }

    /// <summary>
    /// Sets the toon light texture, then the cubemap for every renderer, in the same way as the
    /// costume setup.
    /// </summary>
    public void InitLobbyCubeMap(Texture _temTexture)
    {
        ManagerCS.instance.setToonLightTexture(_temTexture);

        Transform[] tAllChildren = AnimationObject.transform.GetComponentsInChildren<Transform>();

        for (int i = 0; i < tAllChildren.Length; i++)
        {
            if (tAllChildren[i].renderer != null)
            {
                ManagerCS.instance.ChangeCubemap(tAllChildren[i].gameObject);
            }
        }
    }

    //------Animation Event------//
    public void SetStartAnimation()
    {
        // Every unit starts in the battle idle pose.
        SetAnimation(BATTLE_IDLE_DATA, false);
    }

    //------Now Active Action------//
    bool IsAttackMotion()
    {
        // True when any combo clip is playing; a playing attack also clears IsMove.
        for (int i = 0; i < ATTACK_DATA.Length; i++)
        {
            if (AnimationObject.animation.IsPlaying(ATTACK_DATA[i].Animation_Name))
            {
                IsMove = false;
                return true;
            }
        }

        return false;
    }

    //------Hit------//

    void UpdateSetHeroHit()
    {
        // The unit stays put during the hit reaction, which ends when HIT_DATA stops playing.
        resetNavMesh();

        if (!IsHitMode)
        {
            return;
        }

        if (!IsPlayAnimation(HIT_DATA))
        {
            IsHitMode = false;
        }
    }

    //------Supporter Down------//
    void SetHeroDown()
    {
        // A second call during an active knock-down is ignored, so the sequence restarts only
        // after it ends.
        if (IsDownMode)
        {
            return;
        }

        SetAnimation(DOWN_S_DATA, false);

        IsDownMode = true;

        curDownTime = 0.0f;

        curDownMotionNum = 0;
    }

    /// <summary>
    /// Three phases: wait for the start clip to end, hold the lying clip for MaxDownTime (0.5 s by
    /// default), then wait for the get-up clip to end before clearing IsDownMode.
    /// </summary>
    void UpdateSetHeroDown()
    {
        if (!IsDownMode)
        {
            return;
        }

        switch (curDownMotionNum)
        {
            // Phase 0 ends when DOWN_S_DATA stops playing.
            case 0:
                if (!IsPlayAnimation(DOWN_S_DATA))
                {
                    curDownMotionNum = 1;

                    SetAnimation(DOWN_L_DATA, false);

                    curDownTime = 0.0f;
                }
                break;
            // Phase 1 uses a timer, not the clip length.
            case 1:
                curDownTime += Time.deltaTime;

                if (curDownTime >= MaxDownTime)
                {
                    curDownMotionNum = 2;

                    SetAnimation(DOWN_E_DATA, false);

                    curDownTime = 0.0f;
                }
                break;
            // Phase 2 ending hands control back to the normal Update flow.
            case 2:
                if (!IsPlayAnimation(DOWN_E_DATA))
                {
                    IsDownMode = false;
                }
                break;
        }
    }

    /// <summary>
    /// Pass-through attacks move the unit to "NotCollision_Layer" so it can go through others; the
    /// latch stops a second switch while already switched.
    /// </summary>
    void SetPenetrateType(AnimationData _AnimaitionData)
    {
        // 이미 실행된 상태면 패스
        if (bPenetrateType)
        {
            return;
        }

        // 액션 데이터가 없으면 그냥 리턴
        if (_AnimaitionData.ActionInfo == null)
        {
            return;
        }

        // 관통 상황이다
        if (_AnimaitionData.ActionInfo.AttackMotionType == ATTACK_MOTION_TYPE.PASS_ACTION_TYPE)
        {
            // The layer change lasts until resetPenetrateType.
            bPenetrateType = true;
            this.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
        }
    }

    void resetPenetrateType()
    {
        if (!bPenetrateType)
        {
            return;
        }

        bPenetrateType = false;

        // Character_Layer is restored only if the layer was not changed by something else in the
        // meantime.
        if (gameObject.layer == LayerMask.NameToLayer("NotCollision_Layer"))
        {
            gameObject.layer = LayerMask.NameToLayer("Character_Layer");
        }
    }

    //------Skill------//
    void UpdateSetHeroSkill()
    {
        // For the first 0.2 seconds of a skill the unit keeps turning toward its target, then
        // stays on that heading.
        StartSkillTime += Time.deltaTime;

        if (StartSkillTime <= 0.2f)
        {
            SetLeaderDirection_AI(false);
        }

        UpdateAttackSpeed(CurrentAnimationData);

        // When the skill clip stops, skill mode ends and the AI's enemy reference is cleared so a
        // new target is chosen.
        bool bIsPlay = IsPlayAnimation(CurrentAnimationData);

        if (bIsPlay == false)
        {
            bSkillMode = false;
            AI_Module.EnemyObject = null;
        }
    }

    /// <summary>
    /// False during knock-down, hit reaction, skill or death; other code uses this to decide
    /// whether the unit may move.
    /// </summary>
    public bool IsNowMove()
    {
        if (IsDownMode || IsHitMode || bSkillMode || IsHeroDeath)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only when the unit may move and IsMove was set by UpdateMoveState.
    /// </summary>
    bool IsMoveState()
    {
        if (!IsNowMove())
        {
            return false;
        }

        if (IsMove)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the current animation data's object name, not its clip name.
    /// </summary>
    public bool CheckAnimationMode(string _name)
    {
        if (CurrentAnimationData.name.Equals(_name))
        {
            return true;
        }

        return false;
    }

    //------Get------//
    public int getHeroID()
    {
        return HeroID;
    }

    /// <summary>
    /// Hit and screen effects are loaded once per init for reuse in setHit.
    /// </summary>
    void LoadEffectObject()
    {
        NormalDamageEffect = Resources.Load("Re_Effect/damage/e_damage_n_01");

        //------PetAwakenEffect------//
        //Clone Shot 혹은 Changeling 의 펫어웨이크 능력이 적용되었을 경우 데미지 이펙트 메모리 로드.
        NormalDamagePetAwakenWeaponChangelingEffect = Resources.Load(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Hit));
        // Both pet-awaken hit effects are loaded even when unused; setHit checks them for null
        // before use.
        CriticalDamagePetAwakenWeaponChangelingEffect = Resources.Load(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Critical_Hit));
        //------PetAwakenEffect------//

        ScreenDamageEffect = Resources.Load("Re_Effect/damage/e_pc_damage_screen");
    }

    /// <summary>
    /// Logs and returns the clip length of the current animation.
    /// </summary>
    public float GetAnimationLength()
    {
        Debug.Log("animation = " + CurrentAnimationData.Animation_Name);
        return AnimationObject.animation[CurrentAnimationData.Animation_Name].clip.length;
    }

    //------New Active------//
    void UpdateAttackState()
    {
        // While attacking, the unit keeps facing its target and applies attack speed each frame.
        SetLeaderDirection_AI(false);
        UpdateAttackSpeed(CurrentAnimationData);

        // When no combo clip is playing the attack mode ends and the press is released, so Update
        // goes back to movement next frame.
        if (!IsAttackMotion())
        {
            bAttackMode = false;

            StopAttack();
        }
        // The ray check sets IsMotionMoveLock, which stops root motion into an enemy directly
        // ahead.
        SetFrontRayCheck();
    }

    /// <summary>
    /// The AI decides whether to move: moving runs toward its move point at speed 1, otherwise the
    /// unit stops and idles.
    /// </summary>
    void UpdateMoveState()
    {
        if (AI_Module.IsMove_Mode())
        {
            SetAnimation(RUN_DATA, false);

            // The point is copied into a new vector before it becomes the destination.
            Vector3 nextPos = AI_Module.Get_TargetMoveVector();
            Vector3 nextPos2 = new Vector3(nextPos.x, nextPos.y, nextPos.z);

            pNavMesh.SetDestination(nextPos2);
            SetLeaderDirection_AI(false);
            IsMove = true;

            // Both branches set speed 1, so accel mode does not change speed here.
            if (AI_Module.IsMoveAccel_Mode())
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
            resetNavMesh();

            SetAnimation(BATTLE_IDLE_DATA, false);
        }
    }

    /// <summary>
    /// Stops and idles the unit and clears IsActionStart, so Update does nothing until it is set
    /// again.
    /// </summary>
    public void SetWaitLeader()
    {
        resetNavMesh();
        SetAnimation(BATTLE_IDLE_DATA, false);
        IsActionStart = false;
    }

    /// <summary>
    /// Stops the agent and releases any attack press.
    /// </summary>
    void SetAiMode()
    {
        resetNavMesh();
        StopAttack();
    }
    //-----------------------//

    //------Attack------//
    public void StartAttack()
    {
        // Attack presses are ignored in the ready phase; during a skill they are accepted only
        // inside its cancel window, which ends the skill.
        if (IsGameReady)
        {
            return;
        }

        if (bSkillMode)
        {
            if (IsCancelMotion(CurrentAnimationData) == false)
            {
                return;
            }

            bSkillMode = false;
        }

        // The unit stops before the combo starts on the next Update.
        resetNavMesh();

        bPressAttack = true;
    }

    /// <summary>
    /// Releasing the press lets Update end the combo when the next cancel window comes.
    /// </summary>
    public void StopAttack()
    {
        bPressAttack = false;
    }

    /// <summary>
    /// Manual skill button. Blocked in auto mode, during the team's shared cooldown, or while
    /// silenced. On success the primary skill is queued, the team cooldown starts and the combo
    /// index resets.
    /// </summary>
    public void SetPvpSkill_btn()
    {
        if (pPvpManager.IsAutoMode)
        {
            return;
        }

        if (pPvpManager.IsMyTeamTotalCoolTime)
        {
            return;
        }

        if (IsSilenceMode)
        {
            return;
        }

        // The manual path of StartPvpSkill fires for the player's team even when no target is in
        // range.
        bPressSkill = StartPvpSkill(true);

        if (bPressSkill)
        {
            eSkillKind = SKILL_KIND.PRIMARY1;
            // The shared team cooldown starts only after a successful request.
            pPvpManager.SetTotalCoolTime(pvpType);
            curAttNum = 0;
            //Skill Button sound check
            SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE);
        }
    }

    /// <summary>
    /// AI skill request. With a custom skill order the order-aware starters are used; otherwise
    /// PRIMARY2 goes first when possible and resets its battle points. Returns bPressSkill, which
    /// may still be true from an earlier request when no branch assigns it.
    /// </summary>
    public bool SetPvpSkill_AI(SKILL_KIND _SkillKind)
    {
        if (IsSilenceMode)
        {
            return false;
        }

        // Silence blocks all AI skills; the custom order applies per team through the manager.
        if (pPvpManager.IsCustomSkillOrder(pvpType))
        {
            if (_SkillKind == SKILL_KIND.PRIMARY2)
            {
                // The second awakened skill is tried only when GetPrimary2SkillActivePossible
                // allows it.
                if (GetPrimary2SkillActivePossible())
                {
                    bPressSkill = StartPvpSkillPrimary2_CustomSkillOrder();
                    if (bPressSkill)
                    {
                        eSkillKind = SKILL_KIND.PRIMARY2;
                        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
                        {
                            ResetPrimarySkill2FillImage();
                        }
                    }
                }
            }
            else if (_SkillKind == SKILL_KIND.PRIMARY1)
            {
                // PRIMARY1 under a custom order uses the order-aware starter.
                bPressSkill = StartPvpSkill_CustomSkillOrder();
                if (bPressSkill)
                {
                    eSkillKind = SKILL_KIND.PRIMARY1;
                }
            }
        }
        else
        {
            //각성 스킬이 가능하면 각성스킬부터.
            if (_SkillKind == SKILL_KIND.PRIMARY2)
            {
                // Under the default order, a successful PRIMARY2 also resets the super awaken
                // battle points and, for the player's team, the button fill.
                if (GetPrimary2SkillActivePossible())
                {
                    bPressSkill = StartPvpSkillPrimary2(false);
                    if (bPressSkill)
                    {
                        eSkillKind = SKILL_KIND.PRIMARY2;
                        if (pLeaderData.PrimarySkillData2 != null)
                        {
                            // The battle point reset happens only when the second skill data
                            // exists.
                            pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
                        }

                        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
                        {
                            ResetPrimarySkill2FillImage();
                        }
                    }
                }
            }
            else if (_SkillKind == SKILL_KIND.PRIMARY1)
            {
                // A primary request already pending is not overwritten.
                if (bPressSkill != true)
                {
                    bPressSkill = StartPvpSkill(false);
                    if (bPressSkill)
                    {
                        eSkillKind = SKILL_KIND.PRIMARY1;
                    }
                }
            }

        }

        // PvpLeaderActiveSkillCheck in Update reads this pending flag.
        return bPressSkill;
    }

    /// <summary>
    /// Finds this unit's slot in the player's team and tells the manager to reset that slot's
    /// second-skill fill.
    /// </summary>
    void ResetPrimarySkill2FillImage()
    {
        for (int i = 0; i < pPvpManager.MyTeam.Length; i++)
        {
            // Matching by component identity; the manager reset takes the slot index.
            if (pPvpManager.MyTeam[i].GetComponent<PvpAction>() == this)
            {
                pPvpManager.ResetPrimarySkill2FillAmount(i);
            }
        }
    }

    /// <summary>
    /// Decides whether the primary skill may start and chooses its target. It fails in the ready
    /// phase, at 0 HP, under a move lock, outside a skill's cancel window, or on cooldown. For the
    /// player's team a manual press always succeeds, with heals falling back to self. Auto mode and
    /// the enemy team need a valid heal or attack target.
    /// </summary>
    bool StartPvpSkill(bool _IsPressButton)
    {
        // 스킬 가능 여부 체크 모듈 하나로 처리해야 한다
        if (IsGameReady)
        {
            return false;
        }

        // Dead units cannot cast.
        if (pLeaderData.CurrentHP <= 0)
        {
            return false;
        }

        if (GetTroubleMoveLock())
        {
            return false;
        }

        // 공격/스킬모션 중에 이동시키려 한 경우
        if (bSkillMode && IsCancelMotion(CurrentAnimationData) == false)
        {
            // A skill request during a skill, outside its cancel window, is refused and logged.
            Debug.LogError("leader skill cancel motion!!");
            return false;
        }

        // The cooldown flag is set by the skill start methods and cleared elsewhere.
        if (pLeaderData.IsSkillCoolTime)
        {
            return false;
        }

        // 스킬 타격 타겟 찾기
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            //hero, other
            //teammate hp state -> use skill
            bool bActiveSkill = false;

            // Auto mode on the player's team, without a button press, needs a real target just as
            // the enemy AI does.
            if (!_IsPressButton && pPvpManager.IsAutoMode)
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
                if (tempHealBool)
                {
                    bActiveSkill = SetHealSkillTargetData();
                }
                else
                {
                    bActiveSkill = SetAttackSkillTargetData();
                }

                return bActiveSkill;
            }
            else
            {
                // Manual path: attack skills fire with or without a target; heal skills look for
                // an ally first.
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
                if (tempHealBool)
                {
                    bActiveSkill = SetHealSkillTargetData();
                    if (HealTargetObject == null)
                    {
                        //힐이 아닐 경우에 타겟을 자신으로 한다.
                        HealTargetObject = this.gameObject;
                    }
                }
                // Returns true even when no target was found, so the skill always goes off on a
                // manual press.
                return true;
                // 수동일때는 무조건 쓰도록 처리
            }
        }
        else
        {
            // Enemy team: the skill fires only when a heal or attack target exists.
            bool bActiveSkill = false;

            //우선 대상 히어로의 active skill type을 확인한다.
            bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);

            //힐 타입이면
            if (tempHealBool)
            {
                bActiveSkill = SetHealSkillTargetData();
            }
            else
            {
                bActiveSkill = SetAttackSkillTargetData();
            }

            return bActiveSkill;
        }
    }

    /// <summary>
    /// Primary skill start under a custom skill order. Same base checks; in auto mode, or for an
    /// enemy team using a custom order, a heal fires when any living teammate is at or below 60
    /// percent HP, and any skill fires when the manager says it is this unit's turn in the order.
    /// Attack skills found outside their turn set the AI back to normal movement.
    /// </summary>
    bool StartPvpSkill_CustomSkillOrder()
    {
        // 스킬 가능 여부 체크 모듈 하나로 처리해야 한다
        if (IsGameReady)
        {
            return false;
        }

        if (pLeaderData.CurrentHP <= 0)
        {
            return false;
        }

        if (GetTroubleMoveLock())
        {
            return false;
        }

        // 공격/스킬모션 중에 이동시키려 한 경우
        if (bSkillMode && IsCancelMotion(CurrentAnimationData) == false)
        {
            Debug.LogError("leader skill cancel motion!!");
            return false;
        }

        if (pLeaderData.IsSkillCoolTime)
        {
            return false;
        }

        // 스킬 타격 타겟 찾기
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            //hero, other
            //teammate hp state -> use skill
            bool bActiveSkill = false;

            // Auto mode uses the custom order rules; manual presses behave as in StartPvpSkill.
            if (pPvpManager.IsAutoMode)
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
                // Whether the custom order says this unit casts now.
                bool bSkillOrderCheck = pPvpManager.IsSkillOrderUsed(CREATURE_TYPE.PVP_MYTEAM, this);
                bool tempAttackOrderUse = false;

                if (tempHealBool)
                {
                    tempAttackOrderUse = SetHealSkillTargetData_CustomSkillOrder();
                }
                else
                {
                    tempAttackOrderUse = SetAttackSkillTargetData();
                }

                // Nothing fires unless a target was found first.
                if (tempAttackOrderUse)
                {
                    bool bBloodCheck = false;
                    if (tempHealBool)
                    {
                        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.MyTeam : pPvpManager.EnemyTeam;
                        GameObject o = null;
                        PvpAction pHeroObject = null;

                        for (int i = 0; i < searchTeam.Length; i++)
                        {
                            o = searchTeam[i];

                            if (o == null)
                            {
                                continue;
                            }

                            pHeroObject = o.GetComponent<PvpAction>();
                            if (pHeroObject.pLeaderData.CurrentHP <= 0)
                            {
                                continue;
                            }

                            // Heal trigger: any living teammate at or below 0.6 HP fraction.
                            if (pHeroObject.HP_Gauge.value <= 0.6f)
                            {
                                bBloodCheck = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // An attack skill found outside this unit's turn makes the AI move
                        // normally.
                        if (!bSkillOrderCheck)
                        {
                            AI_Module.IsNormalMoveMode = true;
                        }
                    }

                    // Either the low-HP trigger or this unit's turn in the order starts the skill.
                    if (bBloodCheck)
                    {
                        bActiveSkill = true;
                    }
                    else if (bSkillOrderCheck)
                    {
                        bActiveSkill = true;
                    }
                }

                return bActiveSkill;
            }
            else
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
                if (tempHealBool)
                {
                    bActiveSkill = SetHealSkillTargetData();
                    if (HealTargetObject == null)
                    {
                        //힐이 아닐 경우에 타겟을 자신으로 한다.
                        HealTargetObject = this.gameObject;
                    }
                }
                return true;
                // 수동일때는 무조건 쓰도록 처리
            }
        }
        else
        {
            bool bActiveSkill = false;

            // Enemy teams use the order rules only when the manager reports a custom order for the
            // enemy side; otherwise the default target check below applies.
            if (pPvpManager.IsCustomSkillOrder(CREATURE_TYPE.PVP_ENEMYTEAM))
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
                bool bSkillOrderCheck = pPvpManager.IsSkillOrderUsed(CREATURE_TYPE.PVP_ENEMYTEAM, this);
                bool tempAttackOrderUse = false;

                if (tempHealBool)
                {
                    tempAttackOrderUse = SetHealSkillTargetData_CustomSkillOrder();
                }
                else
                {
                    tempAttackOrderUse = SetAttackSkillTargetData();
                }

                if (tempAttackOrderUse)
                {
                    bool bBloodCheck = false;
                    if (tempHealBool)
                    {
                        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.MyTeam : pPvpManager.EnemyTeam;
                        GameObject o = null;
                        PvpAction pHeroObject = null;

                        for (int i = 0; i < searchTeam.Length; i++)
                        {
                            o = searchTeam[i];

                            if (o == null)
                            {
                                continue;
                            }

                            pHeroObject = o.GetComponent<PvpAction>();
                            if (pHeroObject.pLeaderData.CurrentHP <= 0)
                            {
                                continue;
                            }

                            if (pHeroObject.HP_Gauge.value <= 0.6f)
                            {
                                bBloodCheck = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!bSkillOrderCheck)
                        {
                            AI_Module.IsNormalMoveMode = true;
                        }
                    }

                    if (bBloodCheck)
                    {
                        bActiveSkill = true;
                    }
                    else if (bSkillOrderCheck)
                    {
                        bActiveSkill = true;
                    }
                }

                // Ends the enemy custom-order path; enemies without a custom order use the default
                // check below.
                return bActiveSkill;
            }

            //우선 대상 히어로의 active skill type을 확인한다.
            bool tempHealBool2 = IsHealData(pLeaderData.PrimarySkillData.SkillType);

            //힐 타입이면
            if (tempHealBool2)
            {
                bActiveSkill = SetHealSkillTargetData();
            }
            else
            {
                bActiveSkill = SetAttackSkillTargetData();
            }

            // Enemies without a custom order fire only with a valid target.
            return bActiveSkill;
        }
    }

    //각성 스킬2 - 사용 시킬 타겟 데이터 넣기
    bool StartPvpSkillPrimary2_CustomSkillOrder()
    {
        // 스킬 가능 여부 체크 모듈 하나로 처리해야 한다
        if (IsGameReady)
        {
            // Second awakened skill start under a custom order. It follows
            // StartPvpSkill_CustomSkillOrder but checks the second skill's cooldown, and in the
            // auto and enemy paths uses PrimarySkillData2 to decide between heal and attack.
            return false;
        }

        if (pLeaderData.CurrentHP <= 0)
        {
            return false;
        }

        if (GetTroubleMoveLock())
        {
            return false;
        }

        // 공격/스킬모션 중에 이동시키려 한 경우
        if (bSkillMode && IsCancelMotion(CurrentAnimationData) == false)
        {
            Debug.LogError("leader skill cancel motion!!");
            return false;
        }

        // The second skill has its own cooldown flag, separate from the primary's.
        if (pLeaderData.IsAwakenPrimary2SkillCoolTime)
        {
            return false;
        }

        // 스킬 타격 타겟 찾기
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            //hero, other
            //teammate hp state -> use skill
            bool bActiveSkill = false;

            // The auto path classifies the skill by PrimarySkillData2; the manual path below
            // classifies it by PrimarySkillData.
            if (pPvpManager.IsAutoMode)
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData2.SkillType);//펫 - 각성 스킬
                bool bSkillOrderCheck = pPvpManager.IsSkillOrderUsed(CREATURE_TYPE.PVP_MYTEAM, this);//Skill Order 체크 - 내가 쓰는지
                bool tempAttackOrderUse = false;//공격 올더를 사용할 수 있는가?

                if (tempHealBool)
                {
                    tempAttackOrderUse = SetHealSkillTargetData_CustomSkillOrder();
                }
                else
                {
                    tempAttackOrderUse = SetAttackSkillTargetData();
                }

                if (tempAttackOrderUse)
                {
                    bool bBloodCheck = false;
                    if (tempHealBool)
                    {
                        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.MyTeam : pPvpManager.EnemyTeam;
                        GameObject o = null;
                        PvpAction pHeroObject = null;

                        for (int i = 0; i < searchTeam.Length; i++)
                        {
                            o = searchTeam[i];

                            if (o == null)
                            {
                                continue;
                            }

                            pHeroObject = o.GetComponent<PvpAction>();
                            if (pHeroObject.pLeaderData.CurrentHP <= 0)
                            {
                                continue;
                            }

                            if (pHeroObject.HP_Gauge.value <= 0.6f)
                            {
                                bBloodCheck = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!bSkillOrderCheck)
                        {
                            AI_Module.IsNormalMoveMode = true;
                        }
                    }

                    if (bBloodCheck)
                    {
                        bActiveSkill = true;
                    }
                    else if (bSkillOrderCheck)
                    {
                        bActiveSkill = true;
                    }
                }

                return bActiveSkill;
            }
            else
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
                if (tempHealBool)
                {
                    bActiveSkill = SetHealSkillTargetData();
                    if (HealTargetObject == null)
                    {
                        //힐이 아닐 경우에 타겟을 자신으로 한다.
                        HealTargetObject = this.gameObject;
                    }
                }
                return true;
                // 수동일때는 무조건 쓰도록 처리
            }
        }
        else
        {
            bool bActiveSkill = false;

            if (pPvpManager.IsCustomSkillOrder(CREATURE_TYPE.PVP_ENEMYTEAM))
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
                bool bSkillOrderCheck = pPvpManager.IsSkillOrderUsed(CREATURE_TYPE.PVP_ENEMYTEAM, this);
                bool tempAttackOrderUse = false;

                if (tempHealBool)
                {
                    tempAttackOrderUse = SetHealSkillTargetData_CustomSkillOrder();
                }
                else
                {
                    tempAttackOrderUse = SetAttackSkillTargetData();
                }

                if (tempAttackOrderUse)
                {
                    bool bBloodCheck = false;
                    if (tempHealBool)
                    {
                        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.MyTeam : pPvpManager.EnemyTeam;
                        GameObject o = null;
                        PvpAction pHeroObject = null;

                        for (int i = 0; i < searchTeam.Length; i++)
                        {
                            o = searchTeam[i];

                            if (o == null)
                            {
                                continue;
                            }

                            pHeroObject = o.GetComponent<PvpAction>();
                            if (pHeroObject.pLeaderData.CurrentHP <= 0)
                            {
                                continue;
                            }

                            if (pHeroObject.HP_Gauge.value <= 0.6f)
                            {
                                bBloodCheck = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!bSkillOrderCheck)
                        {
                            AI_Module.IsNormalMoveMode = true;
                        }
                    }

                    if (bBloodCheck)
                    {
                        bActiveSkill = true;
                    }
                    else if (bSkillOrderCheck)
                    {
                        bActiveSkill = true;
                    }
                }

                return bActiveSkill;
            }

            //우선 대상 히어로의 active skill type을 확인한다.
            bool tempHealBool2 = IsHealData(pLeaderData.PrimarySkillData.SkillType);

            //힐 타입이면
            if (tempHealBool2)
            {
                bActiveSkill = SetHealSkillTargetData();
            }
            else
            {
                bActiveSkill = SetAttackSkillTargetData();
            }

            return bActiveSkill;
        }
    }

    //각성 스킬2 - 조종자 전체
    bool StartPvpSkillPrimary2(bool _IsPressButton)
    {
        // 스킬 가능 여부 체크 모듈 하나로 처리해야 한다
        if (IsGameReady)
        {
            // Second awakened skill start under the default order, following StartPvpSkill but
            // using the second skill's cooldown and type.
            return false;
        }

        if (pLeaderData.CurrentHP <= 0)
        {
            return false;
        }

        if (GetTroubleMoveLock())
        {
            return false;
        }

        // 공격/스킬모션 중에 이동시키려 한 경우
        if (bSkillMode && IsCancelMotion(CurrentAnimationData) == false)
        {
            Debug.LogError("leader skill cancel motion!!");
            return false;
        }

        // Refused while the second skill is on cooldown.
        if (pLeaderData.IsAwakenPrimary2SkillCoolTime)
        {
            return false;
        }

        // 스킬 타격 타겟 찾기
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            //hero, other
            //teammate hp state -> use skill
            bool bActiveSkill = false;

            // Auto mode without a press needs a real target; a manual press always succeeds.
            if (!_IsPressButton && pPvpManager.IsAutoMode)
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
                if (tempHealBool)
                {
                    bActiveSkill = SetHealSkillTargetData();
                }
                else
                {
                    bActiveSkill = SetAttackSkillTargetData();
                }

                return bActiveSkill;
            }
            else
            {
                bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
                if (tempHealBool)
                {
                    bActiveSkill = SetHealSkillTargetData();
                    if (HealTargetObject == null)
                    {
                        //힐이 아닐 경우에 타겟을 자신으로 한다.
                        HealTargetObject = this.gameObject;
                    }
                }
                return true;
                // 수동일때는 무조건 쓰도록 처리
            }
        }
        else
        {
            bool bActiveSkill = false;

            //우선 대상 히어로의 active skill type을 확인한다.
            bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData2.SkillType);

            //힐 타입이면
            if (tempHealBool)
            {
                bActiveSkill = SetHealSkillTargetData();
            }
            else
            {
                bActiveSkill = SetAttackSkillTargetData();
            }

            return bActiveSkill;
        }
    }

    /// <summary>
    /// Looks for a target within SkillTargetDistance. A target found but outside that distance sets
    /// the AI to move normally and fails; a target in range clears normal move mode so the unit
    /// stays to cast.
    /// </summary>
    bool SetAttackSkillTargetData()
    {
        // The found object is stored on the AI module, and later steps read it from there.
        AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));

        if (AI_Module.Get_TargetObject() == null)
        {
            return false;
        }

        // Distance is measured to the AI's EnemyObject.
        float nowDistance = AI_Module.GetEnemyDistance(AI_Module.EnemyObject);

        // Strictly farther than the skill range fails; exactly at range passes.
        if (nowDistance > SkillTargetDistance)
        {
            AI_Module.IsNormalMoveMode = true;
            return false;
        }

        // 이동 종료시 살펴보는 스타일로 이동하는 방식으로
        AI_Module.IsNormalMoveMode = false;
        // Logs both range values when a skill starts.
        Debug.LogWarning("스킬 작동 : " + CurrentTransform.name + " : 스킬 : " + SkillTargetDistance + "::: 현재 :" + NowTargetDistance);
        return true;
    }

    /// <summary>
    /// 힐을 받아야 하는 타겟을 찾도록 함
    /// 멤버 HealTargetObject 에 힐 타겟이 있는 경우 멤버를 채움
    /// </summary>
    /// <returns>HealTarget exist</returns>
    bool SetHealSkillTargetData()
    {
        // Heal target search on this unit's own team. Candidates are alive, below full HP and at
        // or below 0.7 HP fraction, and not inside an active reservation passive. With one
        // candidate it is picked. Otherwise only the highest grade is kept, then melee before
        // ranged; within each, a single member is picked outright, else a random one from the
        // first role group in the order attack, defence, all-round, support.
        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.MyTeam : pPvpManager.EnemyTeam;
        GameObject o = null;
        PvpAction pHeroObject = null;

        // Cleared first, so a failed search leaves no old target behind.
        HealTargetObject = null;

        // Alive, below full and at or below 70 percent HP: a hero at 0.75 is skipped, one at 0.65
        // qualifies.
        List<GameObject> candidList = new List<GameObject>();
        // 리보 어웨이크 패시브 획득한 영웅들의 증활로 인한 등급별 회복패턴 조정을 위함.
        for (int i = 0; i < searchTeam.Length; i++)
        {
            o = searchTeam[i];

            if (o == null)
            {
                continue;
            }

            pHeroObject = o.GetComponent<PvpAction>();
            if (pHeroObject.pLeaderData.CurrentHP <= 0)
            {
                continue;
            }

            // A full gauge is excluded by the explicit 1.0 test before the 0.7 threshold.
            if (pHeroObject.HP_Gauge.value == 1.0f)
            {
                continue;
            }

            if (pHeroObject.HP_Gauge.value > 0.7f)
            {
                continue;
            }

            // 리보 어웨이크 패시브 획득 후, 사용하는 대상의 납작코인 현상을 막기 위함.
            int rebirthIndex;
            // Allies whose reservation passive is active cannot be healed, so they are skipped.
            if (pHeroObject.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out rebirthIndex))
            {
                if (pHeroObject.pLeaderData.PassiveSkillList[rebirthIndex].IsPassiveActive)
                {
                    continue;
                }
            }

            candidList.Add(o);
        }

        // 적절한 대상이 존재하지 않음
        if (candidList.Count == 0)
        {
            // No ally needs healing; the caller may then use self as target or fail.
            return false;
        }

        //Traffic Check
        if (candidList.Count == 1)
        {
            // A single candidate is picked at once.
            HealTargetObject = candidList[0];
            Debug.LogWarning("회복 타겟 1명:" + HealTargetObject.name);
            return true;
        }

        //Sorting
        //1st key-Grade : Soul - 에픽 전승 + 고대
        int tCompareGrade = 0;
        // Grade filter: the highest grade among candidates, e.g. grades 5, 7, 7 keep both 7s.
        int tIndex = 0;
        List<GameObject> candidListGrade = new List<GameObject>();
        for (int i = 0; i < candidList.Count; i++)
        {
            tIndex = candidList[i].GetComponent<PvpAction>().pLeaderData.Datas.grade;
            if (tIndex > tCompareGrade)
            {
                tCompareGrade = tIndex;
            }
        }

        //Check Pick
        for (int i = 0; i < candidList.Count; i++)
        {
            // Every candidate with that top grade stays.
            if (tCompareGrade == candidList[i].GetComponent<PvpAction>().pLeaderData.Datas.grade)
            {
                candidListGrade.Add(candidList[i]);
            }
        }

        //2nd key-Attack : stage - Near-Melee

        //Sorting
        List<GameObject> candidListAttackMelee = new List<GameObject>();
        // Melee heroes of the top grade come first.
        for (int i = 0; i < candidListGrade.Count; i++)
        {
            if (candidListGrade[i].GetComponent<PvpAction>().pLeaderData.Datas.atkType == HeroAttackType.melee)
            {
                candidListAttackMelee.Add(candidListGrade[i]);
            }
        }

        //Traffic Ceheck
        if (candidListAttackMelee.Count == 1)
        {
            // Exactly one melee hero is picked outright; more than one goes on to the role split;
            // none goes to the ranged step.
            HealTargetObject = candidListAttackMelee[0];
            return true;
        }

        //3rd key-Job - Attack Melee
        List<GameObject> candidListCombatRoleTypeAttackMelee = new List<GameObject>();
        // Role buckets: atk, def, all and sup are checked in that order.
        List<GameObject> candidListCombatRoleTypeDefenceMelee = new List<GameObject>();
        List<GameObject> candidListCombatRoleTypeAllMelee = new List<GameObject>();
        List<GameObject> candidListCombatRoleTypeSupportMelee = new List<GameObject>();

        for (int i = 0; i < candidListAttackMelee.Count; i++)
        {
            switch (candidListAttackMelee[i].GetComponent<PvpAction>().pLeaderData.Datas.heroType)
            {
                case HeroCombatRoleType.atk:
                    candidListCombatRoleTypeAttackMelee.Add(candidListAttackMelee[i]);
                    break;
                case HeroCombatRoleType.def:
                    candidListCombatRoleTypeDefenceMelee.Add(candidListAttackMelee[i]);
                    break;
                case HeroCombatRoleType.all:
                    candidListCombatRoleTypeAllMelee.Add(candidListAttackMelee[i]);
                    break;
                case HeroCombatRoleType.sup:
                    candidListCombatRoleTypeSupportMelee.Add(candidListAttackMelee[i]);
                    break;
            }
        }

        //Check Pick
        if (candidListCombatRoleTypeAttackMelee.Count > 0)
        {
            // Random.Range with ints excludes the top value, so the pick is uniform over the
            // bucket.
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeAttackMelee.Count);

            HealTargetObject = candidListCombatRoleTypeAttackMelee[i];
            Debug.LogWarning("회복 타겟 공격형:" + HealTargetObject.name);
            return true;
        }
        else if (candidListCombatRoleTypeDefenceMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeDefenceMelee.Count);

            HealTargetObject = candidListCombatRoleTypeDefenceMelee[i];
            Debug.LogWarning("회복 타겟 방어형:" + HealTargetObject.name);
            return true;
        }
        else if (candidListCombatRoleTypeAllMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeAllMelee.Count);

            HealTargetObject = candidListCombatRoleTypeAllMelee[i];
            Debug.LogWarning("회복 타겟 만능형:" + HealTargetObject.name);
            return true;
        }
        else if (candidListCombatRoleTypeSupportMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeSupportMelee.Count);

            HealTargetObject = candidListCombatRoleTypeSupportMelee[i];
            Debug.LogWarning("회복 타겟 지원형:" + HealTargetObject.name);
            return true;
        }

        //4th key-Attack : stage - Near-Range
        List<GameObject> candidListAttackRange = new List<GameObject>();
        // The ranged step runs only when no melee role bucket held anyone.
        for (int i = 0; i < candidListGrade.Count; i++)
        {
            if (candidListGrade[i].GetComponent<PvpAction>().pLeaderData.Datas.atkType == HeroAttackType.range)
            {
                candidListAttackRange.Add(candidListGrade[i]);
            }
        }

        //Traffic Check
        if (candidListAttackRange.Count == 1)
        {
            // A single ranged hero is picked outright.
            HealTargetObject = candidListAttackRange[0];
            return true;
        }

        //5th key-Job - Attack Melee
        candidListCombatRoleTypeAttackMelee.Clear();
        // The buckets are cleared and reused for ranged heroes with the same role order.
        candidListCombatRoleTypeDefenceMelee.Clear();
        candidListCombatRoleTypeAllMelee.Clear();
        candidListCombatRoleTypeSupportMelee.Clear();

        for (int i = 0; i < candidListAttackRange.Count; i++)
        {
            switch (candidListAttackRange[i].GetComponent<PvpAction>().pLeaderData.Datas.heroType)
            {
                case HeroCombatRoleType.atk:
                    candidListCombatRoleTypeAttackMelee.Add(candidListAttackRange[i]);
                    break;
                case HeroCombatRoleType.def:
                    candidListCombatRoleTypeDefenceMelee.Add(candidListAttackRange[i]);
                    break;
                case HeroCombatRoleType.all:
                    candidListCombatRoleTypeAllMelee.Add(candidListAttackRange[i]);
                    break;
                case HeroCombatRoleType.sup:
                    candidListCombatRoleTypeSupportMelee.Add(candidListAttackRange[i]);
                    break;
            }
        }

        //Check Pick
        if (candidListCombatRoleTypeAttackMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeAttackMelee.Count);

            HealTargetObject = candidListCombatRoleTypeAttackMelee[i];
            Debug.LogWarning("회복 타겟 공격형:" + HealTargetObject.name);
            return true;
        }
        else if (candidListCombatRoleTypeDefenceMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeDefenceMelee.Count);

            HealTargetObject = candidListCombatRoleTypeDefenceMelee[i];
            Debug.LogWarning("회복 타겟 방어형:" + HealTargetObject.name);
            return true;
        }
        else if (candidListCombatRoleTypeAllMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeAllMelee.Count);

            HealTargetObject = candidListCombatRoleTypeAllMelee[i];
            Debug.LogWarning("회복 타겟 만능형:" + HealTargetObject.name);
            return true;

        }
        else if (candidListCombatRoleTypeSupportMelee.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, candidListCombatRoleTypeSupportMelee.Count);

            HealTargetObject = candidListCombatRoleTypeSupportMelee[i];
            Debug.LogWarning("회복 타겟 지원형:" + HealTargetObject.name);
            return true;
        }

        // Reached when candidates exist but none fit a melee or ranged role bucket.
        return false;
    }

    /// <summary>
    /// 스킬 오더 유저 전용
    /// 힐을 받아야 하는 타겟을 찾도록 함,
    /// 멤버 HealTargetObject 에 힐 타겟이 있는 경우 멤버를 채움
    /// </summary>
    /// <returns>HealTarget exist</returns>
    bool SetHealSkillTargetData_CustomSkillOrder()
    {
        // Custom order heal search: every living ally without an active reservation qualifies,
        // even at full HP. The ally with the lowest HP fraction is picked (the first one on ties);
        // if even that one is full, the caster heals itself.
        GameObject[] searchTeam = pvpType == CREATURE_TYPE.PVP_MYTEAM ? pPvpManager.MyTeam : pPvpManager.EnemyTeam;
        GameObject o = null;
        PvpAction pHeroObject = null;

        HealTargetObject = null;

        // Only death and an active reservation exclude allies here; no HP threshold is used.
        List<GameObject> candidList = new List<GameObject>();
        // 리보 어웨이크 패시브 획득한 영웅들의 증활로 인한 등급별 회복패턴 조정을 위함.
        for (int i = 0; i < searchTeam.Length; i++)
        {
            o = searchTeam[i];

            if (o == null)
            {
                continue;
            }

            pHeroObject = o.GetComponent<PvpAction>();
            if (pHeroObject.pLeaderData.CurrentHP <= 0)
            {
                continue;
            }

            // 리보 어웨이크 패시브 획득 후, 사용하는 대상의 납작코인 현상을 막기 위함.
            int rebirthIndex;
            if (pHeroObject.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out rebirthIndex))
            {
                if (pHeroObject.pLeaderData.PassiveSkillList[rebirthIndex].IsPassiveActive)
                {
                    continue;
                }
            }
            candidList.Add(o);
        }

        // 적절한 대상이 존재하지 않음
        if (candidList.Count == 0)
        {
            return false;
        }

        //Traffic Check
        if (candidList.Count == 1)
        {
            HealTargetObject = candidList[0];
            Debug.LogWarning("회복 타겟 1명:" + HealTargetObject.name);
            return true;
        }

        //Sorting
        //첫 데이터를 넣고 하나씩 값 비교.
        GameObject BloodTarget = null;
        // Linear scan keeping the smaller gauge; gauges 0.9, 0.4, 0.4 pick the first 0.4.
        for (int i = 0; i < candidList.Count; i++)
        {
            if (BloodTarget == null)
            {
                BloodTarget = candidList[i];
            }
            else
            {
                float BloodFirst = BloodTarget.GetComponent<PvpAction>().HP_Gauge.value;
                float BloodSecond = candidList[i].GetComponent<PvpAction>().HP_Gauge.value;
                if (BloodFirst > BloodSecond)
                {
                    BloodTarget = candidList[i];
                }
            }
        }
        //Check Pick
        if (BloodTarget != null)
        {
            // All allies full: the heal goes to this unit.
            if (BloodTarget.GetComponent<PvpAction>().HP_Gauge.value == 1)
            {
                HealTargetObject = gameObject;
                return true;
            }
            else
            {
                HealTargetObject = BloodTarget;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Starts the primary attack skill: retargets in skill range, enters skill mode, starts the
    /// cooldown, may shorten it through sagacity, faces the target, plays SKILL_DATA[0], sets
    /// attack data and buffs, and zooms the camera.
    /// </summary>
    void SetAttackSkill()
    {
        IsAttackSpeedUp = false;

        // A fresh target is chosen so the skill hits the nearest current enemy rather than a stale
        // one.
        AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));

        bSkillMode = true;
        bAttackMode = false;

        // Cooldown timer restarts from 0.
        pLeaderData.IsSkillCoolTime = true;
        pLeaderData.SkillCoolStartTime = 0.0f;
        StartSkillTime = 0.0f;

        int tempCoolIdx = 0;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out tempCoolIdx))
        {
            // Sagacity roll from 1 to 100; with SkillChance 30, rolls 1–30 trigger it.
            int rdNum = UnityEngine.Random.Range(1, 101);
            if (rdNum <= pLeaderData.PassiveSkillList[tempCoolIdx].SkillChance)
            {
                //지혜 스킬 쿨다운 재설정 감소식
                Debug.Log("총명");
                if (pLeaderData.PassiveSkillList[tempCoolIdx].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
                {
                    // With SKILL_COOLDOWN reduction the timer starts at skillcool × rate / 100
                    // instead of 0; skillcool 20 and rate 30 start it at 6, which shortens the
                    // wait by that much if the timer counts up to skillcool.
                    float temp = pLeaderData.Datas.skillcool * (pLeaderData.PassiveSkillList[tempCoolIdx].ReductionrRte / 100.0f);
                    pLeaderData.SkillCoolStartTime = temp;

                    GameObject tObj = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
                }
            }
        }

        // The unit faces the target before the clip and attack data are set, so the hit direction
        // matches.
        SetLeaderAttackDirection();
        SetAnimation(SKILL_DATA[0], true);

        Debug.LogWarning("스킬 데이터:" + pLeaderData.SecondarySkillData.BuffIndex + " 수치 :" + pLeaderData.SecondarySkillData.BuffSkillChance);

        // Attack data is tagged PRIMARY1 with the current combo index + 1.
        SetAttackData(true, curAttNum + 1, ATTACK_KIND.PRIMARY1);
        SetBuffData(pLeaderData);
        SetPenetrateType(CurrentAnimationData);
        resetNavMesh();
        SetCameraZoom();
    }

    /// <summary>
    /// Starts the primary heal. Before anything else, a target inside an active reservation aborts
    /// the whole cast, with no cooldown or animation. A target at or below 0 curHp causes a new
    /// search. The heal amount uses the caster's max HP, and the caster's skill buffs also go to
    /// the target.
    /// </summary>
    void SetHealSkill()
    {
        if (HealTargetObject != null)
        {
            //Rebirth // 스킬 사용대상 체크로 활력 숨과 겹치는 경우 대상을 바꾸어 버미는 버그 처리
            PvpAction pHeal = HealTargetObject.GetComponent<PvpAction>();
            // Any active reservation passive on the target ends the method at once.
            for (int i = 0; i < pHeal.pLeaderData.PassiveSkillList.Count; i++)
            {
                if (pHeal.pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
                {
                    if (pHeal.pLeaderData.PassiveSkillList[i].IsPassiveActive)
                    {
                        return;
                    }
                }
            }

            // The target is checked through Datas.curHp; a dead target triggers a new search, and
            // the cast stops if none is found.
            if (pHeal.pLeaderData.Datas.curHp <= 0)
            {
                bool bActiveSkill = SetHealSkillTargetData();
                if (bActiveSkill == false)
                {
                    return;
                }
                pHeal = HealTargetObject.GetComponent<PvpAction>();
            }

            // Heal sized from the caster's max HP and tagged PRIMARY1.
            pHeal.SetHealData(pHeal.pLeaderData, (int)pLeaderData.Datas.maxHp, pLeaderData, SKILL_KIND.PRIMARY1);
            // 스킬에 대한 버프 효과를 알려준다
            pHeal.SetBuffData(pLeaderData);

        }

        // The caster's heal effect and skill state are set even when there was no target.
        IsAttackSpeedUp = false;

        CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);

        bSkillMode = true;
        bAttackMode = false;

        pLeaderData.IsSkillCoolTime = true;
        pLeaderData.SkillCoolStartTime = 0.0f;
        StartSkillTime = 0.0f;

        // Super awaken battle points build only while the second skill is off cooldown.
        if (!pLeaderData.IsAwakenPrimary2SkillCoolTime)
        {
            UpdateSuperAwakenSkillBattlePoint();
        }
        //각성스킬2 사용 시 각성스킬1 토네이도 상태일 경우 강제 해제.
        ClearFatalBlow();

        //프라이머리 스킬 누적 가능한 스킬에 대한 공격력 계산
        CheckPrimaryPlayPassiveSkill();

        // 총명
        int tempCoolIdx = 0;

        //총명 스킬 카피본 쿨타임 변경
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out tempCoolIdx))
        {
            int rdNum = UnityEngine.Random.Range(1, 101);
            if (rdNum <= pLeaderData.PassiveSkillList[tempCoolIdx].SkillChance)
            {
                Debug.Log("총명");
                if (pLeaderData.PassiveSkillList[tempCoolIdx].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN)
                {
                    float temp = pLeaderData.Datas.skillcool * (pLeaderData.PassiveSkillList[tempCoolIdx].ReductionrRte / 100.0f);
                    pLeaderData.SkillCoolStartTime = temp;

                    GameObject tObj = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
                }
            }
        }

        // The heal plays the primary skill clip and cancels any knock-back so the cast is not
        // moved.
        SetAnimation(SKILL_DATA[0], true);
        IsKnockBack = false;
        IsAtkKindAnimationForcedMovement = false;
        resetNavMesh();
    }

    /// <summary>
    /// Faces the AI's current target when there is one; the model's local rotation is reset to
    /// follow.
    /// </summary>
    void SetLeaderAttackDirection()
    {
        if (AI_Module.Get_TargetObject() == null)
        {
            return;
        }

        Vector3 tempVec = AI_Module.Get_TargetObject().transform.position;
        CurrentTransform.LookAt(tempVec);
        AnimationObject.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Sets the team, tags the object for team lookups, and places the guild return point 300 units
    /// along X: my team at x + 300, the enemy at −(x + 300), e.g. x = 10 gives 310 and −310. Then
    /// copies shared fields from the sibling components.
    /// </summary>
    public void InitPvpMode(bool b_leader, CREATURE_TYPE type)
    {
        pvpType = type;
        // Tags are compared by string in setHit, the ray check and the electric chains.
        CurrentTransform.tag = (pvpType == CREATURE_TYPE.PVP_MYTEAM) ? "PVP_MYTEAM" : "PVP_ENEMYTEAM";

        GuildPvpReturnPosition = CurrentTransform.position;

        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            GuildPvpReturnPosition.x = CurrentTransform.position.x + GuildPvpReturnLength;
        }
        else if (pvpType == CREATURE_TYPE.PVP_ENEMYTEAM)
        {
            GuildPvpReturnPosition.x = -(CurrentTransform.position.x + GuildPvpReturnLength);
        }

        // Needs LeaderAction and MonsterAction on the same object.
        SetDataFromLeaderAction();
    }

    /// <summary>
    /// Copies each public field of the sibling LeaderAction into the public field of this class
    /// with the same name, through reflection. Then reach values are taken from MonsterAction, with
    /// skill reach reduced by 2 (6 becomes 4).
    /// </summary>
    private void SetDataFromLeaderAction()
    {
        LeaderAction pLeaderAction = base.transform.GetComponent<LeaderAction>();

        System.Type thisType = pLeaderAction.GetType();
        // Type.GetFields and GetField(name) with no binding flags only see public instance fields,
        // so private state is not copied.
        System.Reflection.FieldInfo[] veractors = thisType.GetFields();

        thisType = this.GetType();

        for (int i = 0; i < veractors.Length; i++)
        {
            // Names with no match here are skipped; a matching name with an incompatible type
            // would make SetValue throw.
            System.Reflection.FieldInfo fi = thisType.GetField(veractors[i].Name);
            if (fi != null)	//반환된 값이 있다면
            {
                fi.SetValue(this, veractors[i].GetValue(pLeaderAction));
            }
        }

        // These values overwrite any copied or default reach.
        AttackTargetDistance = base.gameObject.GetComponent<MonsterAction>().AttackTargetDistance;
        // Skill reach is 2 units shorter than MonsterAction's.
        SkillTargetDistance = base.gameObject.GetComponent<MonsterAction>().SkillTargetDistance - 2.0f;

        Debug.LogWarning(CurrentTransform.name + " AttackTargetDistance:" + AttackTargetDistance + " SkillTargetDistance:" + SkillTargetDistance);
    }

    void SetCameraZoom()
    {
        // Zoom happens unless the "GameCameraAction" preference is set to something other than
        // "True"; it defaults to on.
        if (PlayerPrefs.GetString("GameCameraAction", "True").Equals("True"))
        {
            pPvpManager.pMainCamera.GetComponent<ZoomCamera>().SetZoomCamera(2.0f, 0.5f, 0.5f, 0.08f);
        }
    }

    /// <summary>
    /// Casts a ray forward from one unit above the feet. The first hit carrying a team tag ends the
    /// check, and a hit on the opposing team sets IsMotionMoveLock and stops the agent, so attack
    /// root motion does not push into that enemy.
    /// </summary>
    void SetFrontRayCheck()
    {
        IsMotionMoveLock = false;

        // Ray length is scale × half radius + 1; scale 1.2 and radius 0.5 give 1.3.
        float railLength = (CurrentTransform.localScale.x * (charController.radius / 2.0f)) + 1.0f;

        Ray ray = new Ray(CurrentTransform.position + Vector3.up, CurrentTransform.forward);
        // All hits along the ray are collected; the loop stops at the first team-tagged one it
        // meets.
        RaycastHit[] hit = Physics.RaycastAll(ray, railLength);

        for (int i = 0; i < hit.Length; i++)
        {
            // A same-team hit also ends the loop, but without locking.
            if (hit[i].collider.tag.Equals("PVP_MYTEAM"))
            {
                if (pvpType == CREATURE_TYPE.PVP_ENEMYTEAM)
                {
                    IsMotionMoveLock = true;
                    resetNavMesh();
                }
                return;
            }

            if (hit[i].collider.tag.Equals("PVP_ENEMYTEAM"))
            {
                if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
                {
                    IsMotionMoveLock = true;
                    resetNavMesh();
                }
                return;
            }
        }
    }

    /// <summary>
    /// Heals _target by a drained amount. It does nothing for a missing or dead target or one with
    /// an active reservation. The amount grows by the target's addHealingRate percent with integer
    /// math, is shown on the target's billboard, and HP is capped at max.
    /// </summary>
    public void SetLifeStealEffect(GameObject _target, int _absorbValue, int _giverIdx = -1)
    {
        if (_target == null)
        {
            return;
        }

        PlayersData tempPlayData = _target.GetComponent<PvpAction>().pLeaderData;

        // An active reservation stops life steal, as it stops healing.
        for (int i = 0; i < tempPlayData.PassiveSkillList.Count; i++)
        {
            if (tempPlayData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
            {
                if (tempPlayData.PassiveSkillList[i].IsPassiveActive)
                {
                    return;
                }
            }
        }

        if (tempPlayData.CurrentHP <= 0)
        {
            return;
        }

        // 200 with addHealingRate 15 becomes 200 + 3000 / 100 = 230; the division truncates.
        _absorbValue = _absorbValue + ((_absorbValue * tempPlayData.Datas.addHealingRate) / 100);
        _target.GetComponent<PvpAction>().SetLifeStealCount_Billboard(_absorbValue, _giverIdx);

        // HP is capped at max HP rather than overflowing.
        if (tempPlayData.CurrentHP + (Inzaghi)_absorbValue > tempPlayData.Datas.maxHp)
        {
            tempPlayData.CurrentHP = tempPlayData.Datas.maxHp;
        }
        else
        {
            tempPlayData.CurrentHP += (Inzaghi)_absorbValue;
        }

        Debug.Log("PVP :: CurrentHP : " + tempPlayData.PrefabData.name + "__" + tempPlayData.CurrentHP + "__StealHP : " + _absorbValue);
    }

    /// <summary>
    /// Every GetElectricArmorCritTime seconds, arcs lightning along a chain of enemies. Each enemy
    /// must be within range of the last one picked, in array order, starting from this unit. Up to
    /// GetElectricArmorEffectMax links take damage from this unit's attack power.
    /// </summary>
    void UpdateElectricArmorMode()
    {
        if (!IsElectricArmorMode)
        {
            return;
        }
        ElectricArmorTimer += Time.deltaTime;

        // The timer resets only when it fires, so the pulse rate is independent of the frame rate.
        if (ElectricArmorTimer > GetElectricArmorCritTime())
        {
            ElectricArmorTimer = 0;

            // tempEnemyList keeps the chain in order.
            List<GameObject> tempEnemyList = new List<GameObject>();

            // The chain starts at this unit and moves on to each enemy added.
            Transform tempToEnemyTransform = CurrentTransform;

            GameObject[] tempEnemyObjArray;

            // The team tag chooses the opposite array.
            if (CurrentTransform.tag == "PVP_MYTEAM")
            {
                tempEnemyObjArray = pPvpManager.EnemyTeam;
            }
            else
            {
                tempEnemyObjArray = pPvpManager.MyTeam;
            }
            if (tempEnemyObjArray.Length > 0)
            {
                // 각 슬라임을 돌면서 타겟으로 설정된 몬스터 주변 거리 이내의 슬라임 확인
                for (int i = 0; i < tempEnemyObjArray.Length; i++)
                {
                    if (tempEnemyObjArray[i] == null)
                    {
                        continue;
                    }
                    // Each enemy appears in the chain at most once.
                    if (tempEnemyList.Contains(tempEnemyObjArray[i]))
                    {
                        continue;
                    }

                    PvpAction pvpAction = tempEnemyObjArray[i].GetComponent<PvpAction>();
                    if (pvpAction == null)
                    {
                        continue;
                    }
                    if (pvpAction.pLeaderData.CurrentHP <= 0)
                    {
                        continue;
                    }
                    // Enemies that are dead, in shadow mode, readying reservation, or without an
                    // enabled nav agent cannot be chained.
                    if (pvpAction.GetShadowMode())
                    {
                        continue;
                    }
                    if (pvpAction.GetReservationReady())
                    {
                        continue;
                    }
                    NavMeshAgent tempNavMeshAgent = tempEnemyObjArray[i].GetComponent<NavMeshAgent>();
                    if (tempNavMeshAgent == null)
                    {
                        continue;
                    }
                    if (tempNavMeshAgent.enabled == false)
                    {
                        continue;
                    }


                    // Range is measured from the last link, so the chain can reach enemies out of
                    // range of this unit.
                    float tempDistance = Vector3.Distance(tempToEnemyTransform.position, tempEnemyObjArray[i].transform.position);

                    if (tempDistance <= GetElectricArmorDistance())
                    {
                        tempEnemyList.Add(tempEnemyObjArray[i]);
                        tempToEnemyTransform = tempEnemyObjArray[i].transform;
                    }
                }
            }

            if (tempEnemyList.Count == 0)
            {

                return;
            }
            // Cap at GetElectricArmorEffectMax or the chain length, whichever is smaller.
            int tempCountMax = GetElectricArmorEffectMax();

            if (tempEnemyList.Count < GetElectricArmorEffectMax())
            {
                tempCountMax = tempEnemyList.Count;
            }

            // Aura and bolt prefabs loaded each pulse.
            GameObject eaAura = Resources.Load("Re_Effect/buff/Electric_armor_monster_e") as GameObject;
            GameObject eaAttack = Resources.Load("Re_Effect/buff/Electric_armor_monster") as GameObject;

            // Bolts run from the previous link to each target in turn.
            Transform temp_PrevTransform = CurrentTransform;

            for (int i = 0; i < tempCountMax; i++)
            {
                GameObject newAura = Instantiate(eaAura, tempEnemyList[i].transform.position, tempEnemyList[i].transform.rotation) as GameObject;
                newAura.transform.parent = tempEnemyList[i].transform;

                // Bolt ends sit at agent height × scale − 1.3 above each unit; height 2 at scale 1
                // gives 0.7.
                Vector3 pPoint = temp_PrevTransform.position + Vector3.up * (temp_PrevTransform.GetComponent<NavMeshAgent>().height * temp_PrevTransform.localScale.x - 1.3f);
                Vector3 tPoint = tempEnemyList[i].transform.position + Vector3.up * (tempEnemyList[i].GetComponent<NavMeshAgent>().height * tempEnemyList[i].transform.localScale.x - 1.3f);
                float tempDistance = Vector3.Distance(pPoint, tPoint);
                GameObject newAttack = Instantiate(eaAttack, pPoint, temp_PrevTransform.rotation) as GameObject;
                newAttack.transform.parent = temp_PrevTransform.transform;
                // The bolt particle is stretched by −0.35 × the link distance and then aimed at
                // the target.
                newAttack.GetComponent<ParticleSystemRenderer>().lengthScale = -(tempDistance * 0.35f);
                newAttack.transform.LookAt(tPoint);
                // Damage is a percent of this unit's atkPW: 1000 at 30 percent gives 300.
                float tempAttackValue = (int)pLeaderData.Datas.atkPW * GetElectricArmorDamagePercent() / 100f;

                // The target's PvpAction is checked again before damage is applied.
                if (tempEnemyList[i].GetComponent<PvpAction>() == null)
                {
                    continue;
                }

                // Damage goes through the target's SetElectricDamageCount with this unit's combat
                // data and transform as source.
                tempEnemyList[i].GetComponent<PvpAction>().SetElectricDamageCount(tempEnemyList[i].GetComponent<PvpAction>(), PlayCombatData, (int)tempAttackValue,CurrentTransform);
                newAura.GetComponent<EffectAction>().setEffectAction(newAura.GetComponent<EffectAction>().ParticleDestroyTime, true);
                newAttack.GetComponent<EffectAction>().setEffectAction(newAttack.GetComponent<EffectAction>().ParticleDestroyTime, true);
                // The next bolt starts from this target.
                temp_PrevTransform = tempEnemyList[i].transform;
            }
        }
    }


    public SYNASTRY_HERO GetSynastry_HeroType()
    {
        return SynastryHeroType;
    }

    public SYNASTRY_KIND GetSynastry_Kind()
    {
        return SynastryKind;
    }

    /// <summary>
    /// Fires each BURNING_AREA or THUNDER_FURY passive once, when HP drops to its StandardHp
    /// percent of max (max 5000, StandardHp 30 → at 1500 or less). Nothing runs once bAreaActive is
    /// set, and a failed HP or state check ends the whole scan for this frame.
    /// </summary>
    void AreaEffectUpdate()
    {
        // The area flag blocks further checks.
        if (bAreaActive)
        {
            return;
        }

        // Passives that already fired or are active are skipped.
        for (int j = 0; j < pLeaderData.PassiveSkillList.Count; j++)
        {
            if (pLeaderData.PassiveSkillList[j].IsOnceActive)
            {
                continue;
            }
            if (pLeaderData.PassiveSkillList[j].IsPassiveActive)
            {
                continue;
            }
            if (pLeaderData.PassiveSkillList[j].PassiveType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE ||
                pLeaderData.PassiveSkillList[j].PassiveType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE)
            {
                // Dead units and finished games fire no area effect.
                if (pLeaderData.CurrentHP <= 0)
                {
                    return;
                }

                if (pPvpManager.IsGameEndState())
                {
                    return;
                }
                // Still above the threshold: the scan stops here, so later passives are not
                // checked this frame.
                if (pLeaderData.CurrentHP > pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[j].StandardHp / 100f))
                {
                    return;
                }
                // Both flags are set so the passive never fires again.
                pLeaderData.PassiveSkillList[j].IsPassiveActive = true;
                pLeaderData.PassiveSkillList[j].IsOnceActive = true;

                SetAreaEffectActive(pLeaderData.PassiveSkillList[j].PassiveType);
            }
        }
    }

    /// <summary>
    /// Keeps the divine shield gauge current while the shield is up, and breaks the shield when its
    /// HP runs out.
    /// </summary>
    void UpdateDivineShieldGauge()
    {
        if (!bDivineShield)
        {
            return;
        }

        // Only an active DIVINE_SHIELD passive matters.
        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
        {
            if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE)
            {
                if (!pLeaderData.PassiveSkillList[i].IsPassiveActive)
                {
                    continue;
                }


                // A broken shield passes its overflow to HP: fShieldHP −37.5 takes FloorToInt →
                // −38 from CurrentHP.
                if (pLeaderData.PassiveSkillList[i].fShieldHP <= 0.0f)
                {
                    pLeaderData.CurrentHP += Mathf.FloorToInt(pLeaderData.PassiveSkillList[i].fShieldHP);
                    // Setting PassiveStartTime to SkillTime puts the passive at the end of its
                    // duration.
                    pLeaderData.PassiveSkillList[i].PassiveStartTime = pLeaderData.PassiveSkillList[i].SkillTime;
                    bDivineShield = false;
                }
                else
                {
                    // Integer max HP is used for the ratios below.
                    int maxHp = (int)pLeaderData.Datas.maxHp;
                    // Fill is HP fraction plus shield as a fraction of max HP.
                    fDivineShieldCalc = HP_Gauge.value + (pLeaderData.PassiveSkillList[i].fShieldHP / maxHp);

                    if (fDivineShieldCalc > 1.0f)
                    {
                        // Above 1 both parts are scaled by max × fill: max 1000, HP 800, shield
                        // 400 give 1.2, then 800/1200 + 400/1200 = 1.0.
                        float realBillboardHPValue = (int)pLeaderData.CurrentHP / (maxHp * fDivineShieldCalc);
                        float pureShiledStatusValue = pLeaderData.PassiveSkillList[i].fShieldHP / (maxHp * fDivineShieldCalc);

                        Shield_Gauge.value = realBillboardHPValue + pureShiledStatusValue;
                    }
                    else
                    {
                        Shield_Gauge.value = fDivineShieldCalc;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Unique equipment trouble options on plain attacks: each listed trouble state that this
    /// defender can accept overwrites the attacker's SecondSkillData, so the last one allowed in
    /// the list wins.
    /// </summary>
    void SetAwEquipOptType01(CombatData _AttackCombatData)
    {
        if (_AttackCombatData.AwOptData == null)
        {
            return;
        }

        // Only options of trouble skill type are used.
        List<AwakenEquipData> tempList = _AttackCombatData.AwOptData.FindAll(row => (row.skilltype == (int)SECONDARYSKILL_TYPE.TROUBLE_TYPE));

        if (tempList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            AwakenEquipData tempData = tempList[i];

            // Each limit state is checked against this defender's current troubles.
            for (int j = 0; j < tempData.limitstates.Count; j++)
            {
                BUFF_TYPE tempType = (BUFF_TYPE)tempData.limitstates[j];
                if (GetAwEquipOptTroublePossibility(tempType))
                {
                    Debug.Log("--------AwEquipOptType01 :: Type =" + tempType.ToString() + "=");
                    // The trouble is not applied here; SecondSkillData is rewritten for later
                    // trouble handling.
                    _AttackCombatData.SecondSkillData = CvrtAwEquipOptToSecondSkillData(tempType, tempData);
                }
            }
        }
    }

    /// <summary>
    /// Unique equipment buff options on plain attacks: each option rolls its chance, and every
    /// listed state becomes a buff given to the attacker through its SetAwEquipOptType02.
    /// </summary>
    void SetAwEquipOptType02(CombatData _AttackCombatData, Transform _AttackTransform)
    {
        if (_AttackCombatData.AwOptData == null)
        {
            return;
        }

        // Only options of buff skill type are used.
        List<AwakenEquipData> tempList = _AttackCombatData.AwOptData.FindAll(row => (row.skilltype == (int)SECONDARYSKILL_TYPE.BUFF_TYPE));

        if (tempList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            AwakenEquipData tempData = tempList[i];

            // A zero chance never fires.
            if (tempData.chance == 0)
            {
                continue;
            }

            // Chance 25 passes when a 0–100 float roll is at most 25.
            if (UnityEngine.Random.Range(0.0f, 100.0f) > tempData.chance)
            {
                continue;
            }

            for (int j = 0; j < tempData.limitstates.Count; j++)
            {
                BUFF_TYPE tempType = (BUFF_TYPE)tempData.limitstates[j];

                // One buff per listed state, carrying the option's chance, value and duration,
                // marked as coming from equipment.
                BuffData newData = new BuffData();

                newData.BuffIndex = tempType;
                newData.BuffType1 = tempType;
                newData.BuffSkillChance = tempData.chance;
                newData.BuffSkillPower1 = tempData.values;
                newData.BuffSkillTime = tempData.duration;
                newData.IsAwEquipOpt = true;


                Debug.Log("--------AwEquipOptType02 :: Type =" + tempType.ToString() + "=");

                // The buff goes to the attacker, if it has a PvpAction.
                PvpAction tempPvpAction = _AttackTransform.GetComponent<PvpAction>();
                if (tempPvpAction != null)
                {
                    tempPvpAction.SetAwEquipOptType02(newData);
                }
            }
        }
    }

    /// <summary>
    /// Bonus damage option: the first option that passes its chance roll and lists a trouble state
    /// the defender has raises damage by its value percent (1000 with 15 → 1150). Later options are
    /// not checked after a success.
    /// </summary>
    int SetAwEquipOptType03(CombatData _AttackCombatData, int _DamageNumber)
    {
        if (_AttackCombatData.AwOptData == null)
        {
            return _DamageNumber;
        }

        // Only bonus-damage options are used.
        List<AwakenEquipData> tempList = _AttackCombatData.AwOptData.FindAll(row => (row.skilltype == (int)SECONDARYSKILL_TYPE.BONUSDMG_TYPE));

        if (tempList.Count <= 0)
        {
            return _DamageNumber;
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            bool tempCheckBool = false;
            AwakenEquipData tempData = tempList[i];

            // Zero chance options are skipped.
            if (tempData.chance == 0)
            {
                continue;
            }

            if (UnityEngine.Random.Range(0.0f, 100.0f) > tempData.chance)
            {
                continue;
            }

            // Matching uses the trouble's BuffIndex.
            for (int j = 0; j < tempData.limitstates.Count; j++)
            {
                BUFF_TYPE tempType = (BUFF_TYPE)tempData.limitstates[j];
                if (pLeaderData.TroubleDataList.Count > 0)
                {
                    for (int k = 0; k < pLeaderData.TroubleDataList.Count; k++)
                    {
                        if (pLeaderData.TroubleDataList[k].BuffIndex == tempType)
                        {
                            tempCheckBool = true;
                            break;
                        }
                    }
                    if (tempCheckBool)
                    {
                        break;
                    }
                }
            }

            if (tempCheckBool)
            {
                // The bonus is added to the damage given in, before synergy and reductions.
                int returnData = _DamageNumber + (int)(tempData.values * (float)_DamageNumber * 0.01f);
                Debug.Log("--------AwEquipOptType03 :: DealAtk : " + _DamageNumber + " ::  addAtk : " + returnData + ")");
                return returnData;
            }
        }

        return _DamageNumber;
    }

    /// <summary>
    /// Decides whether an equipment option may add a trouble. Stun and confusion are refused while
    /// any hard control trouble (in either slot) not from equipment is present. Speed downs are
    /// refused under frost. Each stat-down or curse is refused while the same trouble, not from
    /// equipment, is present. Every other type is allowed.
    /// </summary>
    bool GetAwEquipOptTroublePossibility(BUFF_TYPE _Type)
    {
        // Hard control includes stun, confusion, silence, freeze, stone and horror in either buff
        // slot.
        if (_Type == BUFF_TYPE.STUN_TYPE || _Type == BUFF_TYPE.CONFUSION_TYPE)
        {
            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                if (pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.STUN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.STUN_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
                    pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE)
                {
                    // A control trouble that came from equipment does not block a new one.
                    if (!pLeaderData.TroubleDataList[i].IsAwEquipOpt)
                    {
                        return false;
                    }
                }
            }

        }
        else if (_Type == BUFF_TYPE.ATK_POWER_DOWN_TYPE || _Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
                 _Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE || _Type == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
                 _Type == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
        {
            for (int i = 0; i < pLeaderData.TroubleDataList.Count; i++)
            {
                // Speed downs are also blocked by any frost trouble, whatever its source.
                if (_Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE || _Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
                {
                    if (pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE)
                    {
                        return false;
                    }

                    if (pLeaderData.TroubleDataList[i].BuffIndex == _Type)
                    {
                        if (!pLeaderData.TroubleDataList[i].IsAwEquipOpt)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (pLeaderData.TroubleDataList[i].BuffIndex == _Type)
                    {
                        if (!pLeaderData.TroubleDataList[i].IsAwEquipOpt)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        // No conflict found, or a type with no rule, so the trouble may be applied.
        return true;
    }

    /// <summary>
    /// Builds BuffData from an equipment option, as SetAwEquipOptType02 does, marked with
    /// IsAwEquipOpt.
    /// </summary>
    BuffData CvrtAwEquipOptToSecondSkillData(BUFF_TYPE _Type, AwakenEquipData _Data)
    {
        return new BuffData()
        {
            BuffIndex = _Type,
            BuffType1 = _Type,
            BuffSkillChance = _Data.chance,
            BuffSkillPower1 = _Data.values,
            BuffSkillTime = _Data.duration,
            IsAwEquipOpt = true,
        };
    }

    /// <summary>
    /// Logs an error when the AI module is missing but still returns null.
    /// </summary>
    public PvpAI GetAiModule()
    {
        if (AI_Module == null)
        {
            Debug.LogError("-- PvpAI Null Error !! --");
        }
        return AI_Module;
    }

    public bool GetbSkillMode()
    {
        return bSkillMode;
    }

    public UIProgressBar GetHPGauge()
    {
        return HP_Gauge;
    }

    public bool GetSilenceMode()
    {
        return IsSilenceMode;
    }

    public bool GetPressAttack()
    {
        return bPressAttack;
    }

    /// <summary>
    /// Revival by an ally's helping hand. It clears the AI target, re-enables the nav agent,
    /// revives, shows the passive effect, heals a SkillPower2 percent of max HP, locks all this
    /// hero's passives from firing again, clears both skill cooldowns, restores the team HP gauge
    /// and resumes attacking.
    /// </summary>
    public void HelpingHandActive(PlayersData playerData)
    {
        //GUILDPVP
        AI_Module.EnemyObject = null;

        // The agent was turned off on death; it must be on again before it can be reset.
        pNavMesh.enabled = true;
        resetNavMesh();

        // Resurrection clears death and all buff, trouble, heal and passive state before the heal
        // below.
        LeaderResurrection();

        // The index of the last HELPING_HAND passive in the giver's list is kept.
        int passIndex = -1;     // 부활한 영웅의 활력의 손길 패시브 인덱스 받아오기
        for (int i = 0; i < playerData.PassiveSkillList.Count; i++)
        {
            if (playerData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE)
            {
                passIndex = i;
                CreateOtherHeroPassiveEffect(playerData.PassiveSkillList[i].PassiveType, false);
            }
        }

        // The team HP gauge replaces the D gauge.
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
        }
        else
        {
            HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
        }

        // Healing only happens when the giver has the passive; then every passive of the revived
        // hero gets SkillChance 0 and IsOnceActive, so none fires again this battle.
        if (passIndex > -1)
        {
            // SkillPower2 gives the heal percent of this hero's max HP.
            SetHealPercent(pLeaderData, (int)pLeaderData.Datas.maxHp, playerData.PassiveSkillList[passIndex].SkillPower2, playerData.Index);
            for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
            {
                pLeaderData.PassiveSkillList[i].SkillChance = 0;
                pLeaderData.PassiveSkillList[i].PassiveStartTime = 0.0f;
                pLeaderData.PassiveSkillList[i].IsPassiveActive = false;
                pLeaderData.PassiveSkillList[i].IsOnceActive = true;
            }
        }

        // 스킬쿨 초기화
        pLeaderData.IsSkillCoolTime = false;
        // Both skill cooldowns are cleared on revival.
        pLeaderData.IsAwakenPrimary2SkillCoolTime = false;

        //Billboard HP Gauge Active
        UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(false);

        // Only the team's own gauge is visible after revival.
        if (pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(true);
        }
        else
        {
            UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(true);
        }

        // Attack mode resumes at once.
        bAttackMode = true;
    }

    /// <summary>
    /// Runs only for a dead hero. It clears death, knock-back and forced movement, restores the
    /// collision layer, resets all buff, trouble, heal and passive data, and drops the divine
    /// shield.
    /// </summary>
    public void LeaderResurrection()
    {
        if (!IsHeroDeath)
        {
            return;
        }

        // Death flags are cleared before the data resets.
        IsHeroDeath = false;
        IsKnockBack = false;
        IsAtkKindAnimationForcedMovement = false;
        gameObject.layer = LayerMask.NameToLayer("Character_Layer");

        // A revived hero starts with no buffs, troubles, heals or active passives.
        ResetTroubleData();
        ResetBuffData();
        ResetHealData();
        ResetPassiveData();

        bDivineShield = false;
    }

    /// <summary>
    /// Runs the skill queued by a successful request: the second awakened or primary skill, heal or
    /// attack by skill type, then clears eSkillKind so it runs once.
    /// </summary>
    void PvpLeaderActiveSkillCheck()
    {
        //각성스킬인지 체크 후 작동시킨다.

        if (eSkillKind == SKILL_KIND.PRIMARY2)
        {
            //펫 헐 타입
            bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
            //펫 헐 타입이면
            if (tempHealBool)
            {
                // Heal or attack is chosen by the second skill's type.
                SetAwakenPrimary2HealSkill();
            }
            else
            {
                SetAwakenPrimary2AttackSkill();
            }

            // Cleared after use.
            eSkillKind = SKILL_KIND.NONE;
        }
        else if (eSkillKind == SKILL_KIND.PRIMARY1)
        {
            //우선 대상 히어로의 active skill type을 확인한다.
            bool tempHealBool = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            //힐 타입이면
            if (tempHealBool)
            {
                SetHealSkill();
            }
            else
            {
                SetAttackSkill();
            }

            eSkillKind = SKILL_KIND.NONE;
        }
    }

    /// <summary>
    /// Second-skill heal: same target checks as SetHealSkill but tagged PRIMARY2, with its own
    /// cooldown and SKILL_DATA[1]; unlike SetHealSkill there is no battle point, fatal blow,
    /// primary passive or sagacity step.
    /// </summary>
    void SetAwakenPrimary2HealSkill()
    {
        if (HealTargetObject != null)
        {
            //Rebirth // 스킬 사용대상 체크로 활력 숨과 겹치는 경우 대상을 바꾸어 버미는 버그 처리
            PvpAction pHeal = HealTargetObject.GetComponent<PvpAction>();
            for (int i = 0; i < pHeal.pLeaderData.PassiveSkillList.Count; i++)
            {
                if (pHeal.pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE)
                {
                    if (pHeal.pLeaderData.PassiveSkillList[i].IsPassiveActive)
                    {
                        return;
                    }
                }
            }

            if (pHeal.pLeaderData.Datas.curHp <= 0)
            {
                bool bActiveSkill = SetHealSkillTargetData();

                if (bActiveSkill == false)
                {
                    return;
                }
                pHeal = HealTargetObject.GetComponent<PvpAction>();
            }

            // Heal sized from the caster's max HP and tagged PRIMARY2.
            pHeal.SetHealData(pHeal.pLeaderData, (int)pLeaderData.Datas.maxHp, pLeaderData, SKILL_KIND.PRIMARY2);
            // 스킬에 대한 버프 효과를 알려준다
            pHeal.SetBuffData(pLeaderData);

        }

        IsAttackSpeedUp = false;

        CreateEffectObject("Re_Effect/hp/e_healer", EFFECT_ROOT_TYPE.GROUND_TYPE);

        bSkillMode = true;
        bAttackMode = false;

        // The second skill's own cooldown restarts.
        pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
        pLeaderData.AwakenPrimary2SkillCoolStartTime = 0.0f;
        StartSkillTime = 0.0f;

        // The awakened heal uses the second skill clip.
        SetAnimation(SKILL_DATA[1], true);
        IsKnockBack = false;
        IsAtkKindAnimationForcedMovement = false;
        resetNavMesh();
    }

    /// <summary>
    /// Second-skill attack: the same flow as SetAttackSkill, with the second cooldown,
    /// SKILL_DATA[1] and PRIMARY2 attack data, and no sagacity roll.
    /// </summary>
    void SetAwakenPrimary2AttackSkill()
    {
        IsAttackSpeedUp = false;

        AI_Module.Set_TargetObject(AI_Module.Find_TargetObject(SkillTargetDistance));

        bSkillMode = true;
        bAttackMode = false;

        pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
        pLeaderData.AwakenPrimary2SkillCoolStartTime = 0.0f;
        StartSkillTime = 0.0f;

        SetLeaderAttackDirection();
        // The unit faces the target before the second skill clip starts.
        SetAnimation(SKILL_DATA[1], true);

        Debug.LogWarning("스킬 데이터:" + pLeaderData.SecondarySkillData.BuffIndex + " 수치 :" + pLeaderData.SecondarySkillData.BuffSkillChance);

        SetAttackData(true, curAttNum + 1, ATTACK_KIND.PRIMARY2);
        SetBuffData(pLeaderData);
        SetPenetrateType(CurrentAnimationData);
        resetNavMesh();
        SetCameraZoom();
    }

    /// <summary>
    /// Called on death: if this hero's own helping hand passive has not fired and HP is at or below
    /// its StandardHp value (compared as a number, not a percent), it fires once, shows the effect
    /// and asks the manager to revive allies from the death list.
    /// </summary>
    void CheckPassiveHelpingHand()
    {
        int index;
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE, out index))
        {
            if (!pLeaderData.PassiveSkillList[index].IsOnceActive)
            {
                // On death HP is 0 or less, so a StandardHp of 0 or more passes.
                if (pLeaderData.CurrentHP <= pLeaderData.PassiveSkillList[index].StandardHp)
                {
                    SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE);
                    CreateEffectObject("Re_Effect/buff/e_Rebirth_Shoot", EFFECT_ROOT_TYPE.GROUND_TYPE);
                    pLeaderData.PassiveSkillList[index].IsOnceActive = true;
                    // The manager revives using this hero's data and passive index.
                    pPvpManager.DeathListRevival(pvpType, pLeaderData, index);
                }
            }
        }
    }

    /// <summary>
    /// Holy field lightning: every HollyField_Electric_StandardTime seconds it chains through
    /// enemies like the electric armor, but with no link cap, the holy field percent of atkPW, and
    /// a single strike effect per target.
    /// </summary>
    void UpdateHollyField_Electric()
    {
        if (!IsHollyField)
        {
            return;
        }

        // The timer resets only when it fires.
        HollyField_ElectricTimer += Time.deltaTime;

        if (HollyField_ElectricTimer > HollyField_Electric_StandardTime)
        {
            HollyField_ElectricTimer = 0;

            // Chain list in link order.
            List<GameObject> tempEnemyList = new List<GameObject>();

            Transform tempToEnemyTransform = CurrentTransform;

            GameObject[] tempEnemyObjArray;

            if (CurrentTransform.tag == "PVP_MYTEAM")
            {
                tempEnemyObjArray = pPvpManager.EnemyTeam;
            }
            else
            {
                tempEnemyObjArray = pPvpManager.MyTeam;
            }
            if (tempEnemyObjArray.Length > 0)
            {
                // 각 슬라임을 돌면서 타겟으로 설정된 몬스터 주변 거리 이내의 슬라임 확인
                for (int i = 0; i < tempEnemyObjArray.Length; i++)
                {
                    if (tempEnemyObjArray[i] == null)
                    {
                        continue;
                    }
                    if (tempEnemyList.Contains(tempEnemyObjArray[i]))
                    {
                        continue;
                    }

                    PvpAction pvpAction = tempEnemyObjArray[i].GetComponent<PvpAction>();
                    if (pvpAction == null)
                    {
                        continue;
                    }
                    if (pvpAction.pLeaderData.CurrentHP <= 0)
                    {
                        continue;
                    }
                    if (pvpAction.GetShadowMode())
                    {
                        continue;
                    }
                    if (pvpAction.GetReservationReady())
                    {
                        continue;
                    }
                    NavMeshAgent tempNavMeshAgent = tempEnemyObjArray[i].GetComponent<NavMeshAgent>();
                    if (tempNavMeshAgent == null)
                    {
                        continue;
                    }
                    if (tempNavMeshAgent.enabled == false)
                    {
                        continue;
                    }


                    // Range is measured from the last link, as in the armor chain.
                    float tempDistance = Vector3.Distance(tempToEnemyTransform.position, tempEnemyObjArray[i].transform.position);

                    // HollyField_ElectricDistance is the link range.
                    if (tempDistance <= HollyField_ElectricDistance)
                    {
                        tempEnemyList.Add(tempEnemyObjArray[i]);
                        tempToEnemyTransform = tempEnemyObjArray[i].transform;
                    }
                }
            }

            if (tempEnemyList.Count == 0)
            {

                return;
            }
            // Every chained enemy is hit; there is no cap.
            int tempCountMax = tempEnemyList.Count;

            // The lightning prefab is loaded on first use and cached.
            if (HollyField_ElectricResource == null)
            {
                HollyField_ElectricResource = Resources.Load("Re_Effect/buff/e_Holyfield_Lightning") as GameObject;
            }

            for (int i = 0; i < tempCountMax; i++)
            {
                GameObject newAttack = Instantiate(HollyField_ElectricResource, tempEnemyList[i].transform.position, HollyField_ElectricResource.transform.rotation) as GameObject;
                newAttack.transform.parent = tempEnemyList[i].transform;

                // atkPW 1000 with HollyField_AtkPW 20 gives 200 damage per target.
                float tempAttackValue = (int)pLeaderData.Datas.atkPW * (HollyField_AtkPW * 0.01f);

                if (tempEnemyList[i].GetComponent<PvpAction>() == null)
                {
                    continue;
                }

                tempEnemyList[i].GetComponent<PvpAction>().SetElectricDamageCount(tempEnemyList[i].GetComponent<PvpAction>(), PlayCombatData, (int)tempAttackValue, CurrentTransform);
                newAttack.GetComponent<EffectAction>().setEffectAction(newAttack.GetComponent<EffectAction>().ParticleDestroyTime, true);

            }
        }
    }
}
