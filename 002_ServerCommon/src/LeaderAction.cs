/*
 * Runs a leader character frame by frame. In lobby mode it only advances the current clip's clock,
 * effects, sounds and timed calls. In battle, Update waits for IsActionStart and a BattleManager,
 * refreshes the HP gauge, and handles death and a one-time reservation revival. After that it
 * hands the frame to one behaviour routine, chosen by mode flags in a fixed priority. The MO
 * dungeon type uses its own attack, skill, raid-skill, knockback and move routines, or a
 * remote-state path for MMO players. Other game types run the shared buff, passive, status-effect,
 * touch and joystick updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Soccer;
using ServerCommon;
using ServerCommon.Enums;
using Tutorials = ServerCommon.Tutorials;

[RequireComponent(typeof(CharacterController))]
public partial class LeaderAction : ObjectActionManager
{
	/// <summary>
	/// Inspector ranges. The constructor gives them defaults of 1, 2 and 2.
	/// </summary>
	public float AttackTargetDistance;
	public float SkillTargetDistance;
	public float AutoSkillTargetDistance;
	/// <summary>
	/// Clips of the attack combo, indexed by CurrentAttackNumber. When the index plus one reaches
	/// the array length, the index goes back to 0.
	/// </summary>
	public AnimationData[] ATTACK_DATA;
	/// <summary>
	/// SKILL_DATA[0] starts a skill. In the boss raid skill test, the later entries are chained one
	/// after another.
	/// </summary>
	public AnimationData[] SKILL_DATA;
	public AnimationData DOWN_S_DATA;
	public AnimationData DOWN_L_DATA;
	public AnimationData DOWN_E_DATA;
	public AnimationData HIT_DATA;
	public AnimationData[] RAID_SKILL_DATA;
	public float LobbyScale;
	public float PostboxScale;
	public float StoreuiScale;
	public float DetailScale;

	#region
	/// <summary>
	/// Supplies target lookup, range checks, think time and the gate state that Update reads.
	/// </summary>
	private AI_Leader AI_Module;
	#endregion

	#region
	[HideInInspector] public bool IsTutorialPause;
	[HideInInspector] public bool IsActionStart;
	[HideInInspector] public UIProgressBar HP_Gauge;
	[HideInInspector] public CharacterController charController;
	public Vector3 StartPosition;
	#endregion

	#region
	private BattleManager pBattleManager;
	private Joypad pJoyStickManager;
	private int cve;
	private GameObject ShadowObject;
	private GameObject ShadowObject_L;
	private GameObject DashObject;
	private GameObject ScreenDamageEffect;
	private GameObject ScreenDamageEffectPanel;
	private GameObject UI_Touch_Effect_Object;
	private GameObject BackEffectObject;
	private GameObject ArrowNavigatorObject;
	private List<ParticleSystem> DashParticles;
	private Transform Event_TargetPos;
	private CameraAction pCameraAction;
	private Vector3 PressTargetPosition;
	private bool bPressAttack;
	private bool bPressSkill;
	private bool bSkillMode;
	private bool bAniDelayMode;
	private bool bHitMode;
	private bool bIdleMode;
	private bool bSuperHeroMode;
	private bool IsReservationSkillMode;
	private bool bPenetrateType;
	private bool Event_MoveMode;
	private bool IsLeaderMoveLock;
	private bool IsLobbyAnimationPlay;
	private bool IsTouchAttackMode;
	private bool IsTouchMoveMode;
	private bool IsTouchPressStart;
	private bool IsCounterAttackMode;
	/// <summary>
	/// Combo index into ATTACK_DATA. In auto-move modes it is reset to 0 whenever the joystick is
	/// touched.
	/// </summary>
	private int CurrentAttackNumber;
	private int TouchFingerID;
	/// <summary>
	/// UpdateDelayAnimation clears bAniDelayMode once maxHitDelay seconds have passed since
	/// curHitDelay.
	/// </summary>
	private float curHitDelay;
	private float maxHitDelay;
	private float curSuperHeroTime;
	/// <summary>
	/// Time of the last red-screen flash. Used to space flashes at least 0.4 seconds apart.
	/// </summary>
	private float RedStartTime;
	private float TicStartTime;
	private float IllusionTime;
	private float MoveAccel;
	private float MoveAccelStartTime;
	private float MoveAddSpeed;
	/// <summary>
	/// Seconds since the current skill started. For the first 0.2 seconds the leader keeps turning
	/// toward its target.
	/// </summary>
	private float SkillStartTime;
	private bool bEnemyShadow;
	private MonsterAction _MonAction;
	/// <summary>
	/// Per-frame counts used by UpdateEnemyShadowCheck: living, visible enemies and how many of
	/// them are in shadow mode.
	/// </summary>
	private int nMonsterNum;
	private int nShadow;
	private bool bAbuse;
	private RaceType LeaderRace;
	private float ElectricArmorTimer;
	private UIProgressBar Shield_Gauge;
	private float fDivineShieldCalc;
	private bool bDivineShieldOver;
	private bool IsMove;
	private UIProgressBar Reservation_HPGauge;
	private TestKeycord testKeyCord;
	private UnityEngine.Vector3 myTo;
	private UnityEngine.Vector3 myFrom;
	public List<int> GravityAreaTarget;

	private bool MO_DungeonBossDisappear;
	private bool bObjectCreation;
	private bool IsMMO_player;
	/// <summary>
	/// Index into SKILL_DATA while the boss raid skill test chains clips.
	/// </summary>
	private int TestBossRaidSkillNumber;
	private Vector3 Mo_DestPosition;
	private Vector3 Mo_DestRotation;
	/// <summary>
	/// Mo_TicTimer grows by deltaTime in the MO dungeon. MaxTicTime (0.3) scales the forward
	/// distance sent in UpdateAIMove.
	/// </summary>
	private float Mo_TicTimer;
	private float MaxTicTime;
	private CombatUnitAbilities_InGame CachedLeaderData;
	private List<GetBuffData> GetBuffList;
	private bool bResetCoolTime;
	private int ResetCoolTime;
	private int DecreasePercent;
	private bool IsPhantom;
	private GameObject StartEffect;
	private GameObject EndEffect;
	private BossRaidRoleType Mo_Role;

	private bool bAIUnit;

	/// <summary>
	/// Serialized public fields set here are only defaults. Values saved on the component replace
	/// them after construction.
	/// </summary>
	public LeaderAction()
	{
		MaxTicTime = 0.3f;
		GetBuffList = new List<GetBuffData>();

		AttackTargetDistance = 1;
		SkillTargetDistance = 2;
		AutoSkillTargetDistance = 2;
		LobbyScale = 1;
		PostboxScale = 1;
		StoreuiScale = 1;
		DetailScale = 1;
		myTo = new UnityEngine.Vector3();
		myFrom = new UnityEngine.Vector3();
		GravityAreaTarget = new List<int>();
	}
	#endregion
	#region
	/// <summary>
	/// Sets the cached transform, controller, combat data and status flags before the first Update.
	/// Abuse is registered on the HP value, and the MO data is initialised last.
	/// </summary>
	private void Awake()
	{
		//	thisPlayer
		CurrentTransform = transform;

		charController = GetComponent<CharacterController>();
		CurrentAttackNumber = 0;

		bAniDelayMode = false;
		IsReservationSkillMode = false;
		IsActionStart = false;
		IsGameReady = false;
		IsTutorialPause = false;

		IsTestMode = false;

		TicStartTime = Time.time;

		IsInvensible = false;
		IsMagicShieldMode = false;
		IsLifeSteal = false;
		IsShadowMode = false;

		PlayCombatData = new CombatData();
		gameObject.AddComponent<ShaderLoad>();
		IllusionTime = Time.time;
		InitBuffPersent();
		StartPosition = UnityEngine.Vector3.zero;
		bAbuse = false;
		bEnemyShadow = false;
		pLeaderData.CurrentHP = 0;
		pLeaderData.CurrentHP.AddDlg(Abuse);

		ElectricArmorTimer = 0;
		bAreaActive = false;
		InitMoData();
	}

	/// <summary>
	/// The animation object is a separate GameObject, so it is destroyed along with the leader.
	/// </summary>
	private void OnDestroy()
	{
		if (AnimationObject != null)
		{
			Debug.LogWarning("leaderaction animationobject 삭제 : " + AnimationObject.name);
			Destroy(AnimationObject);
		}
	}

	#endregion
	#region
	void Update()
	{
		// Lobby mode only advances the clip and its effects, sounds and timed calls. No combat
		// logic runs.
		if (IsLobbyMode)
		{
			if (CurrentAnimationData == null)
			{
				return;
			}

			if (AnimationObject == null)
			{
				return;
			}

			CurrentAnimationData.AnimationStartTime += Time.deltaTime;
			UpdateMotionEffect(CurrentAnimationData, true);
			UpdateMotionSound(CurrentAnimationData);
			UpdateMotionSendMethod(CurrentAnimationData);
			UpdateLobbyAnimation();

			return;
		}
		
		if (!IsActionStart)
		{
			return;
		}

		// BattleManager is looked up by object name only once. If it is not found, the frame is
		// skipped and the lookup is retried on the next frame.
		if (pBattleManager == null)
		{
			GameObject _sender = GameObject.Find("BattleManager");
			if (_sender == null)
			{
				return;
			}
			pBattleManager = _sender.GetComponent<BattleManager>();
		}

		if (CurrentAnimationData == null)
		{
			return;
		}

		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			Mo_TicTimer += Time.deltaTime;
		}

		if (CurrentAnimationData != null)
		{
			CurrentAnimationData.AnimationStartTime += Time.deltaTime;
		}

		// In event mode the animation clock still advances, but nothing else runs.
		if (pBattleManager.IsEventMode)
		{
			return;
		}

		// While the divine shield is over capacity, the gauge denominator is scaled. For example,
		// HP 1200 with maxHp 1000 and fDivineShieldCalc 1.5 gives 1200 / 1500 = 0.8.
		if (bDivineShield && bDivineShieldOver)
		{
			HP_Gauge.value = (int)pLeaderData.CurrentHP * 1.0f / (pLeaderData.Datas.maxHp * fDivineShieldCalc);
		}
		else
		{
			HP_Gauge.value = (int)pLeaderData.CurrentHP * 1.0f / pLeaderData.Datas.maxHp;
			if ((int)pLeaderData.CurrentHP <= 0)
			{
				if (Shield_Gauge != null)
				{
					Shield_Gauge.value = HP_Gauge.value;
				}
			}
		}

		// In test mode the Return key presses and releases the attack, and the gravity-area
		// updates are skipped.
		if(!pBattleManager.TestMode)
		{
			if(!IsGameReady || !IsTutorialPause)
			{
				UpdateGravityArea();
				pBattleManager.Passive_GravityAreaCheck();			
			}
		}
		else
		{
			if(Input.GetKeyDown(KeyCode.Return))
            {
				StartAttack();
			}

			if(Input.GetKeyUp(KeyCode.Return))
			{
				StopAttack();
			}
		}

		if (IsHeroDeath)
		{
			return;
		}

		// While the gate is open, a true result from UpdateGateMove uses up the whole frame.
		if(AI_Module.GetOpenDavilGate())
		{
			if(UpdateGateMove())
			{
				return;
			}
		}

		// Outside the MO dungeon, zero HP can trigger the reservation passive once. If
		// SetPassiveData makes it active, the frame ends without dying. In the basic-play tutorial
		// the death path is not taken and the frame goes on.
		if ((int)pLeaderData.CurrentHP <= 0 && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			resetNavMesh();
			int _ActiveSkillNum = 0;
			if (!(IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _ActiveSkillNum) && pLeaderData.PassiveSkillList[_ActiveSkillNum].IsPassiveActive))
			{
				if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out _ActiveSkillNum) && !pLeaderData.PassiveSkillList[_ActiveSkillNum].IsOnceActive)
				{
					SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.RESERVATION_TYPE);

					if (pLeaderData.PassiveSkillList[_ActiveSkillNum].IsPassiveActive)
					{
						return;
					}
				}

				SetDashObject(false);
				RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.NONE_TYPE);

				if(TutorialManager.instance.CurrentTutorial != Tutorials.TutorialID.InGameBasicPlay)
				{
					if (ManagerCS.instance.bSwapAwakenSkill)
					{
						pBattleManager.AwakenSkillSwapBtn();
						pBattleManager.AwakenSkillSwapBtnObj.gameObject.SetActive(false);
					}
					else
					{
						pBattleManager.AwakenSkillSwapBtnObj.gameObject.SetActive(false);
					}
					SetDeath(pBattleManager);
					HP_Gauge.gameObject.SetActive(false);
					return;
				}
			}
		}

		// HP above maximum is reported once. bAbuse then blocks any further report.
		if (!bAbuse && (int)pLeaderData.CurrentHP > pLeaderData.Datas.maxHp)
		{
			//	Abusing001
			var sendData = new List<object>();
			sendData.Add("HP Odd");
			NetworkCS.instance.Connect(PacketType.ReportAbusingRequestParameter, sendData);
			bAbuse = true;
		}

		// MO dungeon logic runs only in GAME_STATE. The local player takes the first of attack,
		// skill, raid skill or knockback that is set, and otherwise moves. MMO players follow
		// UpdateMoState.
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			if(pBattleManager.Mostate != MO_STATE.GAME_STATE)
			{
				return;
			}

			if(!IsMMO_player)
			{
				if (bAttackMode)
				{
					UpdateMoAttack();
					return;
				}
				if (bSkillMode)
				{
					UpdateMoSkill();
					return;
				}

				if(bRaidSkillMode)
				{
					UpdateMoRaidSkill();
					return;
				}
				if (IsKnockBack || IsAtkKindAnimationForcedMovement)
				{
					UpdateKnockBack(false);
					return;
				}
				UpdateMoMove();
			}
			else
			{
				UpdateMoState();
			}
		}
		else
		{
			pBattleManager.UpdateEyeCatchingSkillEnd();

			if (!pBattleManager.TestMode)
			{
				// While the game is not ready yet or a tutorial pause is on, the leader idles and
				// the frame ends. In the basic-play tutorial after the boss dies, a scripted
				// knockback and a walk to the nav target still play.
				if (IsGameReady || IsTutorialPause)
				{
					SetAnimation(BATTLE_IDLE_DATA, false);
					BattleIdleStartTime = Time.time;
					if(!IsTutorialTalk)
					{
						resetNavMesh();
					}
					SetDashObject(false);

					if(TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.InGameBasicPlay && TutorialManager.instance.BossDeath)
					{
						if(IsTutorialKnock)
						{
							KnockBack_PlayStartTime += Time.deltaTime;
							if(KnockBack_PlayStartTime >= KnockBack_MoveStartTime)
							{
								// Knockback progress is a fraction of the move window. For
								// example, start 0.1, end 0.5 and play time 0.3 give (0.3 - 0.1) /
								// 0.4 = 0.5.
								float tempCalc = KnockBack_MoveEndTime - KnockBack_MoveStartTime;
								float tempPlayCalc = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / tempCalc;
								if(tempPlayCalc > 1)
								{
									tempPlayCalc = 1;
								}

								if(tempPlayCalc == 1)
								{
									IsTutorialKnock = false;
								}

								UnityEngine.Vector3 MoveCurveCalc = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, tempPlayCalc, KnockBack_EaseCurve);
								pNavMesh.ResetPath();
								if(IsMotionMoveLock)
								{
									KnockBack_EndPosition -= MoveCurveCalc - CurrentTransform.position;
								}
								else
								{
									pNavMesh.Move(MoveCurveCalc - CurrentTransform.position);
								}
							}
						}

						if(IsTutorialTalk)
						{
							if(pNavMesh.remainingDistance > 0.1f)
							{
								SetAnimation(RUN_DATA, false);
								SetLeaderMoveDirection();
							}
							else
							{
								IsTutorialTalk = false;
							}
						}
					}
					return;
				}
			}
			else
			{
				IsGameReady = false;
			}

			if(ManagerCS.instance.IsAutoMoveMode && ManagerCS.instance.RecallType == HERO_RECALL_TYPE.HERO_TYPE && (HP_Gauge.value <= 0.1f)) // 영웅 소환 (부활 아이템) 사용시 모험 전멸 버그..
			{
				pBattleManager.SetChangeLeaderButton();
				return;
			}

			// Shared per-frame updates that run on every non-MO frame past the ready check,
			// whatever mode is active.
			UpdateMotionEffect(CurrentAnimationData, true);
			if (!IsKnockBack || !IsAtkKindAnimationForcedMovement)
			{
				UpdateMotionMoveCharacter(CurrentAnimationData, ATTACK_DATA, SKILL_DATA);
			}
			UpdateMotionSound(CurrentAnimationData);
			UpdateMotionSendMethod(CurrentAnimationData);
			UpdateDelayAnimation();
			UpdateBuffData();
			UpdateTroubleData();
			UpdateHealData();
			UpdatePassiveData();
			UpdateKillEnemyAwakenSkill();
			Update_A11_TYPE();
			UpdateEyeCatching();

			pBattleManager.Passive_EyeCatchingCheck();
			// The Will passives and the one-time pet cheer-up check run only when the game is not
			// waiting to be ready, the scene number is 0 or less, and the animation object is
			// active.
			if(!IsGameReady && ManagerCS.instance.CurrentSceneNumber <= 0 && AnimationObject.activeInHierarchy == true)
			{
				int _Num = 0;
				if(IsCorrectPassive(AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE, out _Num) || IsCorrectPassive(AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE, out _Num) || IsCorrectPassive(AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE, out _Num))
				{
					//	Will
					UpdateWillePassiveSkill(pLeaderData.PassiveSkillList[_Num].PassiveType);
				}

				if (!bHeroReceiveEffectPetCheerUp)
				{
					// The flag is set before the check, so the cheer-up check happens at most once
					// even if it fails.
					bHeroReceiveEffectPetCheerUp = true;
					if (AwakenPetSkillData.CheckAwakenPetSkillData(pLeaderData.SecondarySkillData.BuffIndex, pLeaderData.AwakenPetSkillDataList))
						StartCoroutine(CoroutineReceiveEffectPetCheerUp());
				}
			}

			UpdateRedScreen();
			UpdateKnockBack(false);

			UpdateSuperHeroMode();
			UpdateArrowNavigatorObject();
			UpdateHollyField_Electric();
			UpdateElectricArmorMode();
			UpdateElectricArmorColorChange();
			AreaEffectUpdate();
			UpdateDivineShield();
			UpdateDivineShieldGauge();
			UpdateReservationHpGauge();

			//	Atk1_4, Atk2_4
			
			int _Nums = 0;
			// Third-tier skill objects get their own Update only while the matching passive is
			// equipped.
			if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out _Nums) || IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out _Nums))
			{
				for(int i = 0; i < skillThirdList.Count; i++)
				{
					if(skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE || skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A13_TYPE)
					{
						skillThirdList[i].Update();
					}
				}
			}

			//	Sup7_4
			int _Num2 = 0;
			if(IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out _Num2))
			{
				for(int i = 0; i < skillThirdList.Count; i++)
				{
					if(skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A6_TYPE)
					{
						skillThirdList[i].Update();
						skillThirdList[i].GetEffectActive(skillThirdList[i].GetParent6().IsShowEffect());
					}
				}
			}

			// Knockback, freeze, stone, stun, horror and confusion each end the frame before any
			// player input is read. Freeze and stone pin the agent to FreezePosition.
			if (IsKnockBack || IsAtkKindAnimationForcedMovement)
			{
				return;
			}

			if(IsFreezeMode || IsStoneMode)
			{
				pNavMesh.ResetPath();
				pNavMesh.SetDestination(FreezePosition);
				return;
			}
			else if(IsStunMode || IsHorrorMode)
			{
				UpdateStunMode();
				return;
			}
			else if(IsConfusionMode)
			{
				UpdateConfusionMode();
				return;
			}

			//	ACTIVE
			if (bPressSkill)
			{
				LeaderActiveSkillCheck();
				bPressSkill = false;
				ManagerCS.instance.IsLeaderMove = true;
			}
			//	Reservation
			if (IsReservationSkillMode)
			{
				UpdateReservationSkillMode();
				return;
			}
			if (bHitMode)
			{
				UpdateHitMode();
				return;
			}
			//	ACTIVE
			if (bSkillMode)
			{
				UpdateSkillMode();
				return;
			}
			UpdateTouchMove();
			UpdateTouchAttack();
			if (bPressAttack)
			{
				SetAttackMode();
			}
			// Touching the joystick in auto move restarts the combo from the first attack.
			if (ManagerCS.instance.IsAutoMoveMode && pJoyStickManager.GetIsTouched())
			{
				CurrentAttackNumber = 0;
			}
			Adventure_MoveAttack_Reset();
			if (bAttackMode)
			{
				UpdateAttackMode();
				return;
			}

			UpdateEnemyShadowCheck();
			UpdateMoveMode();
			UpdateDivineShield();
		}
	}
	/// <summary>
	/// Same combo reset as the auto-move case, but keyed to the MO auto-move flag.
	/// </summary>
	private void Adventure_MoveAttack_Reset()
	{
		if(ManagerCS.instance.IsMO_AutoMoveMode)
		{
			if(pJoyStickManager.GetIsTouched())
			{
				CurrentAttackNumber = 0;
			}
		}
	}
	#endregion

	#region

	/// <summary>
	/// Stores the reservation HP value in ManagerCS. Nothing is stored once the game has ended or
	/// when the recall type is the friend type.
	/// </summary>
	public void UpdateReservationGauge(float value)
	{
		if (pBattleManager.IsGameEndState())
		{
			return;
		}
		if (ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
		{
			return;
		}

		ManagerCS.instance.fReservation_Hp = value;
	}
	#endregion
	#region
	/// <summary>
	/// Callback registered on CurrentHP in Awake. It sends at most one report, and it shares the
	/// bAbuse guard with the HP-over-max check.
	/// </summary>
	void Abuse()
	{
		if (!bAbuse)
		{
			//	Abusing002
			var sendData = new List<object>();
			sendData.Add("Data Odd");
			NetworkCS.instance.Connect(PacketType.ReportAbusingRequestParameter, sendData);
			bAbuse = true;
		}
	}
	/// <summary>
	/// Moves the agent along an eased curve from KnockBack_StartPosition to KnockBack_EndPosition
	/// over the move window. Freeze and stone cancel the knockback. At progress 1 both flags clear,
	/// and in the MO case the final point is sent through OrderMoUpdatePosition.
	/// </summary>
	void UpdateKnockBack(bool _IsMoMyHero)
	{
		if(!pNavMesh.enabled)
		{
			return;
		}

		if(IsFreezeMode || IsStoneMode)
		{
			IsKnockBack = false;
			IsAtkKindAnimationForcedMovement = false;
			return;
		}

		if (IsKnockBack || IsAtkKindAnimationForcedMovement)
		{
			KnockBack_PlayStartTime += Time.deltaTime;
			if(KnockBack_PlayStartTime >= KnockBack_MoveStartTime)
			{
				float tempCalc = KnockBack_MoveEndTime - KnockBack_MoveStartTime;
				float tempPlayCalc = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / tempCalc;
				if(tempPlayCalc > 1)
				{
					tempPlayCalc = 1;
				}
				
				UnityEngine.Vector3 MoveCurveCalc = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, tempPlayCalc, KnockBack_EaseCurve);
				
				if(tempPlayCalc == 1)
				{
					IsKnockBack = false;
					IsAtkKindAnimationForcedMovement = false;

					if(_IsMoMyHero)
					{
						OrderMoUpdatePosition(MoveCurveCalc);
					}
				}
				pNavMesh.ResetPath();
				if(IsMotionMoveLock)
				{
					// With motion movement locked, the step that would have been taken is
					// subtracted from the end position instead of being applied.
					KnockBack_EndPosition -= MoveCurveCalc - CurrentTransform.position;
				}
				else
				{
					pNavMesh.Move(MoveCurveCalc - CurrentTransform.position);
				}								
			}
		}
	}
	#endregion
	#region
	/// <summary>
	/// Hit mode lasts only as long as the HIT_DATA clip is playing.
	/// </summary>
	private void UpdateHitMode()
	{

		if (!IsPlayAnimation(HIT_DATA))
		{
			bHitMode = false;
		}

	}
	#endregion
	#region
	/// <summary>
	/// When the lobby clip stops, a Run clip restarts and marks IsLobbyAnimationPlay. Any other
	/// clip starts a coroutine looked up by its method name string.
	/// </summary>
	void UpdateLobbyAnimation()
	{
		bool bPlaying = IsPlayAnimation(CurrentAnimationData);
		if (!bPlaying)
		{
			if (CurrentAnimationData.Animation_Name.Equals("Run"))
			{
				IsLobbyAnimationPlay = true;
				SetAnimation(RUN_DATA, false);
			}
			else
			{
				StartCoroutine("CorutineLobbyIdleAnimation");
			}
		}

	}

	/// <summary>
	/// Super hero mode expires 3 seconds after curSuperHeroTime.
	/// </summary>
	private void UpdateSuperHeroMode()
	{
		if (!bSuperHeroMode)
		{ return; }

		float dTemp = Time.time - curSuperHeroTime;
		if (dTemp >= 3.0f)
		{
			bSuperHeroMode = false;
		}
	}
	#endregion
	#region
	/// <summary>
	/// Keeps the nav agent still during a skill. A cancelable motion combined with a move order
	/// hands control back to the joystick at once.
	/// </summary>
	void UpdateSkillMode()
	{

		resetNavMesh();
		IllusionEffect();
		UpdateAttackSpeed(CurrentAnimationData);
		SkillStartTime += Time.deltaTime;

		if(SkillStartTime <= 0.2f)
		{
			SetLeaderAttackDirection();
		}

		if (IsCancelMotion(CurrentAnimationData) && BoolMoveOrder())
		{
			UpdateJoystickMove(MoveSpeed);
			ResetSkillMode();
			return;
		}
		
		bool bPlaying = IsPlayAnimation(CurrentAnimationData);
		if (!bPlaying)
		{
			if (pBattleManager.TestBossRaidSkill)
			{
				Debug.LogWarning(SKILL_DATA.Length + " === " + TestBossRaidSkillNumber);
				// In the raid skill test, the chain ends at the last clip. For example, with 3
				// clips and index 2, 3 <= 3 resets the skill mode. Looping clips also start a
				// coroutine.
				if (SKILL_DATA.Length <= TestBossRaidSkillNumber + 1)
				{
					ResetSkillMode();
				}
				else
				{
					TestBossRaidSkillNumber++;
					SetAnimation(SKILL_DATA[TestBossRaidSkillNumber], true);
					
					if (CurrentAnimationData.Animation_Wrap == WrapMode.Loop)
					{
						StartCoroutine(CorutineTestBossRaidSkill());
					}
					Debug.LogWarning(TestBossRaidSkillNumber + " :: " + CurrentAnimationData.name);
				}
			}
			else
			{
				ResetSkillMode();
			}
		}
	}
	#endregion

	#region
	/// <summary>
	/// Runs only in auto-move modes, with enemies present, no goblin, and every treasure box
	/// opened. If all counted enemies are in shadow mode, the leader stops and idles.
	/// </summary>
	void UpdateEnemyShadowCheck()
	{
		bEnemyShadow = false;
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			if (!ManagerCS.instance.IsAutoMoveMode)
			{
				return;
			}
		}
		else
		{
			if (!ManagerCS.instance.IsMO_AutoMoveMode)
			{
				return;
			}
		}

		if (ManagerCS.instance.EnemyList.Count <= 0)
		{
			return;
		}
		if (pBattleManager.GoblinObject != null)
		{
			return;
		}
		if (pBattleManager.TresureBoxList.Count > 0)
		{
			for (int i = 0; i < pBattleManager.TresureBoxList.Count; i++)
			{
				if (pBattleManager.TresureBoxList[i] == null)
				{
					continue;
				}
				if (pBattleManager.TresureBoxList[i].GetComponent<BoxAction>().IsBoxOpen == false)
				{
					return;
				}
			}
		}
		_MonAction = null;
		// The count starts at the full list length and only drops for enemies without an animation
		// object. So null, dead or hidden entries still count without being in shadow. For
		// example, 3 entries with one null and two in shadow give 3 > 2, so the leader does not
		// idle.
		nMonsterNum = ManagerCS.instance.EnemyList.Count;
		nShadow = 0;
		for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
		{
			if (ManagerCS.instance.EnemyList[i] == null)
			{
				continue;
			}
			_MonAction = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();

			if (_MonAction == null)
			{
				continue;
			}
			if((int)_MonAction.MonsterHP <= 0 )
			{
				continue;
			}
			if(_MonAction.AnimationObject == null)
			{
				nMonsterNum--;
				continue;
			}
			if(_MonAction.GetHide())
			{
				continue;
			}
			if (_MonAction.GetShadowMode())
			{
				nShadow++;
			}
		}
		if (nMonsterNum > 0 && nMonsterNum <= nShadow)
		{
			bEnemyShadow = true;
			resetNavMesh();
			SetAnimation(BATTLE_IDLE_DATA, false);
		}
	}
	#endregion
	#region
	private void UpdateDelayAnimation()
	{
		if (!bAniDelayMode)
		{ return; }

		float dTemp = Time.time - curHitDelay;
		if (dTemp >= maxHitDelay)
		{
			curHitDelay = Time.time;
			bAniDelayMode = false;
		}
	}

	#endregion
	#region
	/// <summary>
	/// Flashes the red screen when HP is at or below 15 percent. For example, HP 140 of 1000 gives
	/// 14. Both triggers share RedStartTime, so flashes stay at least 0.4 seconds apart.
	/// </summary>
	void UpdateRedScreen()
	{
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}
		int _Value = (int)(100 * pLeaderData.CurrentHP / pLeaderData.Datas.maxHp);
		if (_Value <= 15)
		{
			if (Time.time - RedStartTime > 0.4f)
			{
				RedStartTime = Time.time;
				SetRedScreen();
			}
		}

		// In the twist dungeon, a closed door with 1 to 9 left on the twist timer also flashes.
		if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && !pBattleManager.IsDoorOpenState() &&
			pBattleManager.GetTwistTimeCount() > 0 && pBattleManager.GetTwistTimeCount() < 10)
		{
			if (Time.time - RedStartTime > 0.4f)
			{
				RedStartTime = Time.time;
				SetRedScreen();
			}
		}
	}
	#endregion
	#region
	/// <summary>
	/// Walks toward the target until it is within skill distance, then starts the skill. A missing
	/// target or a move order cancels the reservation.
	/// </summary>
	void UpdateReservationSkillMode()
	{
		SetDashObject(false);

		if (AI_Module.Get_TargetObject() == null)
		{
			resetNavMesh();
			IsReservationSkillMode = false;
			return;
		}

		if (BoolMoveOrder())
		{
			resetNavMesh();
			IsReservationSkillMode = false;
			return;
		}

		float dDistance = GetSkillTargetDistance();
		if (AI_Module.IsTargetRange(dDistance))
		{
			IsReservationSkillMode = false;
			// Starting the skill sets the cooldown, plays SKILL_DATA[0], applies the attack and
			// buff data and zooms the camera. It also resets the raid test index to 0.
			pLeaderData.IsSkillCoolTime = true;
			pLeaderData.SkillCoolStartTime = 0;
			SkillStartTime = 0;
			bSkillMode = true;

			resetNavMesh();
			SetLeaderAttackDirection();
			SetAnimation(SKILL_DATA[0], true);
			SetAttackData(true, CurrentAttackNumber + 1, ATTACK_KIND.PRIMARY1);
			SetBuffData(pLeaderData);
			SetPenetrateType(CurrentAnimationData);
			pBattleManager.SetTotalCoolTime();
			SetCameraZoom();
			TestBossRaidSkillNumber = 0;
		}
		else
		{
			// Out of range, the leader runs to the point in front of the target at skill distance.
			Vector3 vTarget = AI_Module.Get_TargetFrontPosition(dDistance);
			SetDestination(vTarget, AI_Module.Get_TargetPosition());
			SetLeaderMoveDirection();
			SetAnimation(RUN_DATA, false);
			SetMoveSpeed(1.0f);
		}
	}
	#endregion
	#region
	/// <summary>
	/// Exits attack mode if the current clip's name does not contain an ATTACK_DATA clip name. When
	/// the clip ends, the combo wraps at its last entry, the AI think time is set, and a pending
	/// move order switches to joystick movement.
	/// </summary>
	void UpdateAttackMode()
	{
		IllusionEffect();
		UpdateAttackSpeed(CurrentAnimationData);
		if (!ManagerCS.instance.IsAutoMoveMode)
		{
			SetLeaderDirection_Touched();
		}

		SetLeaderAttackDirection();
		bool _CheckAttackAnimation = false;
		for (int i = 0; i < ATTACK_DATA.Length; i++)
		{
			if (CurrentAnimationData.Animation_Name.Contains(ATTACK_DATA[i].Animation_Name))
			{
				_CheckAttackAnimation = true;
				break;
			}
		}
		if (!_CheckAttackAnimation)
		{
			bAttackMode = false;
			return;
		}
		if (!AnimationObject.GetComponent<Animation>().IsPlaying(CurrentAnimationData.Animation_Name))
		{
			if (CurrentAttackNumber + 1 >= ATTACK_DATA.Length)
			{
				CurrentAttackNumber = 0;
			}

			AI_Module.SetThinkTime();
			bAttackMode = false;

			if(BoolMoveOrder())
			{
				UpdateJoystickMove(MoveSpeed);
				return;
			}
		}
		
		SetFrontRayCheck();		
	}

	/// <summary>
	/// Same flow as UpdateAttackMode, but touch facing depends on the MO auto-move flag.
	/// </summary>
	void UpdateMOAttackMode()
	{
		IllusionEffect();
		UpdateAttackSpeed(CurrentAnimationData);
		if (!ManagerCS.instance.IsMO_AutoMoveMode)
		{
			SetLeaderDirection_Touched();
		}

		SetLeaderAttackDirection();
		bool _CheckAttackAnimation = false;
		for (int i = 0; i < ATTACK_DATA.Length; i++)
		{
			if (CurrentAnimationData.Animation_Name.Contains(ATTACK_DATA[i].Animation_Name))
			{
				_CheckAttackAnimation = true;
				break;
			}
		}
		if (!_CheckAttackAnimation)
		{
			bAttackMode = false;
			return;
		}
		if (!AnimationObject.GetComponent<Animation>().IsPlaying(CurrentAnimationData.Animation_Name))
		{
			if (CurrentAttackNumber + 1 >= ATTACK_DATA.Length)
			{
				CurrentAttackNumber = 0;
			}

			AI_Module.SetThinkTime();
			bAttackMode = false;

			if (BoolMoveOrder())
			{
				UpdateJoystickMove(MoveSpeed);
				return;
			}
		}
		
		SetFrontRayCheck();		
	}
	#endregion
	/// <summary>
	/// A true value stops the current attack and also blocks UpdateAIMove.
	/// </summary>
	public void Leader_MO_DungeonBoss_NonTarget(bool targetBoss)
	{
		MO_DungeonBossDisappear = targetBoss;

		if(MO_DungeonBossDisappear)
		{
			StopAttack();
		}
	}

	public bool GetMoDungeon_BossDisappear()
	{
		return MO_DungeonBossDisappear;
	}

	public void MO_DungeonBoss_ObjectCreation(bool targetBoss)
	{
		bObjectCreation = targetBoss;
	}

	public bool GetMODungeon_BossObjectCreation()
	{
		return bObjectCreation;
	}
	#region

	/// <summary>
	/// Runs only in MO auto move, with no active phantom and the boss present. It sends a forward
	/// step to the server.
	/// </summary>
	private void UpdateAIMove(float _MoveSpeed)
	{
		if(!ManagerCS.instance.IsMO_AutoMoveMode)
		{
			return;
		}
		if (ManagerCS.instance.PhantomObject != null)
		{
			if (ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>().AnimationObject.activeSelf)
			{
				return;
			}
		}

		if (!MO_DungeonBossDisappear)
		{
			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
			{
				// Each point of movSPD above 100 counts as a third. For example, 160 gives 100 +
				// 60 / 3 = 120. With no percent modifiers the distance is forward * speed * 1.2 *
				// 0.3.
				float _AdvCalc = 100.0f + (pLeaderData.Datas.movSPD - 100) / 3;

				UnityEngine.Vector3 Distance = CurrentTransform.forward * _MoveSpeed * ((_AdvCalc + IncreaseMoveSpeedPersent + IncreaseMoMoveSpeedPersent + DecreaseMoveSpeedPersent + OriginalMoveSpeedPersent) / 100) * MaxTicTime;

				float MoveSpeed = SetSpeed(1 + MoveAccel);
				MOConnection.instance.MoveForward(cu_id, CurrentTransform.position, Distance, MoveSpeed);
			}
		}
	}
	#endregion
}
