/*
 * Decides each frame whether a monster should move, make a normal attack or use a skill, and
 * records the choice in public reservation flags. Update first skips frames where the game isn't
 * running, the monster is dead or busy, or no enemy is set; it then advances the cooldown timers
 * and, when a leader is moving, either puts the monster into battle mode (spreading aggro to
 * nearby monsters) or runs a routine for its type: tower boss, boss or unique (heal or pattern),
 * or normal. Those routines set a reservation plus a wait window. On a later frame
 * UpdateSkillReservationMode or UpdateAttackReservationMode checks range, calls Set_AttackSkill or
 * Set_NormalAttack on MonsterAction, and clears the flags. InitAiData should run before battle,
 * because it sets the cooldown and the aggro and detection distances, which are zero until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Monster : MonoBehaviour {

	/// <summary>
	/// Only StartBattleAI sets this to true, and after Awake nothing in this class clears it.
	/// Because it is set before the aggro loop runs, a monster reached a second time in the chain
	/// returns at once.
	/// </summary>
	public bool IsBattleMode;
	/// <summary>
	/// Set to true when a reservation's target is out of range, so the monster keeps closing in;
	/// ResetMonsterAIMode clears it.
	/// </summary>
	public bool IsNormalMoveMode;
	/// <summary>
	/// Update checks the skill reservation before this one, so when both are set the skill is
	/// handled first.
	/// </summary>
	public bool IsAttackReservationMode;
	public bool IsSkillReservationMode;

	//AI 선택 스킬 데이타
	public SkillData NowPrimarySkillData;

	
	//AI 선택 스킬 데이타2
    public SkillDataPrimary2 NowPrimarySkillData2 = new SkillDataPrimary2();


	//AI 선택 버프 스킬 데이타
	public BuffData NowSecondarySkillData;

    public PassiveData NowPassiveData = new PassiveData();
    public PassiveData NowPassiveData2 = new PassiveData();

    public List<AwakenPetSkillData> NowAwakenPetSkillDataList = new List<AwakenPetSkillData>();

    public List<PetBuffData> NowPetBuffDataList = new List<PetBuffData>();


	//몬스터 참조
	private MonsterAction pMonsterAction;


	//전투 거리 5M
	private float AggroDistance;

	//몬스터 발견 거리
	private float DetectTargetDistance;

	//공격시 쿨타임
	private float AttackWaitStartTime;
	/// <summary>
	/// Starts as the cooldown given to InitAiData. The heal, boss and tower-boss routines overwrite
	/// it with fixed windows of 1.0, 1.5 or 3.0 seconds, while the normal-monster routine leaves it
	/// unchanged.
	/// </summary>
	private float AttackWaitEndTime;	

	//힐시 쿨타임
	private float HealWaitStartTime;
	/// <summary>
	/// Zero until the first heal, so the first heal check is not held back; after a heal it becomes
	/// 10 seconds.
	/// </summary>
	private float HealWaitEndTime;	

	//스킬 영역에 있는 스킬 중 몇번째인가.
	private int SelectSkillNumber;


	//두목 몹 회피기 타입
	private int PatternType;
	/// <summary>
	/// Counts the turns taken in the current pattern. The boss routine rerolls PatternType and
	/// resets the count once it passes 3, which gives four turns per pattern. The tower boss
	/// routine never resets it.
	/// </summary>
	private int PatternCount;
	/// <summary>
	/// Tower-boss alternation flag: true after an in-range normal attack, so the next turn is a
	/// skill.
	/// </summary>
	private bool IsNormalAttack_AI;

	/// <summary>
	/// Decision gate. While it is true, the routines do nothing until AttackWaitStartTime reaches
	/// AttackWaitEndTime.
	/// </summary>
	private bool IsAttackWait;

	void Awake() {
		pMonsterAction = gameObject.GetComponentInParent<MonsterAction> ();
		IsBattleMode = false;
		IsNormalMoveMode = false;
		IsAttackReservationMode = false;
		IsSkillReservationMode = false;

		SelectSkillNumber = 0;

		NowPrimarySkillData = new SkillData();
		NowSecondarySkillData = new BuffData();

		IsAttackWait = false;

		// A random pattern in 0..3 is chosen up front, so bosses spawned together can open with
		// different patterns.
		PatternType = SetPatternType();
		PatternCount = 0;

		AttackWaitStartTime = 0.0f;
		AttackWaitEndTime = 0.0f;

		HealWaitStartTime = 0.0f;
		HealWaitEndTime = 0.0f;
	}
	
	void Update () {
		//게임이 시작되지 않으면 리턴되도록
		if( pMonsterAction.IsActionStart == false ) {
			return;
		}

		//몬스터 전투 변환 중 일 때
		if( pMonsterAction.changingExMode == true ) {
			return;
		}

		// HP is truncated to an int here, so a value such as 0.6 already counts as dead.
		if( (int)pMonsterAction.MonsterHP <= 0 ) {
			return;
		}

		//유저상태
		if( pMonsterAction.IsGameReady == true || pMonsterAction.IsTutorialPause == true ) {
			return;
		}
		
		//대기, 스폰, 이동 중이 아닐 땐 실행하지 않는다.
		if( pMonsterAction.CurrentActionState != ActionState.IDLE &&
			pMonsterAction.CurrentActionState != ActionState.BATTLE_IDLE &&
			pMonsterAction.CurrentActionState != ActionState.SPAWN &&
			pMonsterAction.CurrentActionState != ActionState.WALK ) {
			return;
		}

		//몬스터가 서있는 영역 안에 유저 몸체가 없을 땐 실행 안함.
		if( pMonsterAction.EnemyObject == null ) {
			return;
		}

		// The timers advance only once an enemy is present and the monster is idle (or battle idle),
		// spawning or walking. Time spent attacking, stunned or paused does not count toward cooldowns.
		AttackWaitStartTime += Time.deltaTime;
		HealWaitStartTime += Time.deltaTime;



		//스폰형 몬스터
		if( pMonsterAction.IsSpawnType == true ) {
			return;
		}

		//몬스터가 트러블에 걸려있을 경우
		if (pMonsterAction.GetTroubleMoveLock ()) {
			return;
		}

		//몬스터가 넉백중일 경우
		if (pMonsterAction.IsKnockBack) {
			return;
		}

		//몬스터 AI 에 전체 영향을 미치는 곳.
		if( ManagerCS.instance.IsLeaderMove == false ) {
			return;
		}


		//몬스터의 상태값이 바뀌었을 때 돌린다.
		if( IsBattleMode == false ) {
			//디펜스일 때
			if( ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE ) {
				StartBattleAI();
				return;
			}
			else {
				if( pMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
					pMonsterAction.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ||
					pMonsterAction.MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE ) {
					StartBattleAI();
				}
				else {
					SetBattleMode();
				}
			}
			return;
		}


		//스킬 예약이 된 지 판단
		if( IsSkillReservationMode == true ) {
			UpdateSkillReservationMode();
			return;
		}
		//보통 공격이 예약이 된 지 판단
		else if( IsAttackReservationMode == true ) {
			UpdateAttackReservationMode();
			return;
		}
		else {
			if( pMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ) {
				UpdateTowerBossAI();
			}
			else if(pMonsterAction.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ||
				 	pMonsterAction.MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
				// In this class NowPrimarySkillData is filled only by SetSkillData, so a boss
				// switches to the heal routine only after it has fired a skill whose primary
				// option maps to a heal type.
				if( pMonsterAction.IsHealData( NowPrimarySkillData.SkillType ) == true ) {
					UpdateHealAI();
				}
				else {
					UpdateBossUniqueAI();
				}
			}
			else {
				UpdateNormalMonsterAI();
			}
		}

	}


	//스킬 예약 모드일 때 처리.
	void UpdateSkillReservationMode() {

		//침묵 중 일 때
		if( pMonsterAction.GetSilenceMode() == true ) {
			// Silence drops only the skill reservation; an attack reservation set alongside it
			// survives and is handled on the next frame.
			IsSkillReservationMode = false;
			return;
		}

		if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
			IsAttackReservationMode = false;
			IsSkillReservationMode = false;
			return;
		}


		float tDist = pMonsterAction.GetEnemyDistance();
		if( pMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ) {
			// For 2.5 seconds of counted time after the timer was last reset, an out-of-range
			// target only triggers movement and the reservation is kept. After that the skill
			// fires at any distance. For example, a reservation made at 0 s with the target 8
			// units away and a 4-unit skill range makes the monster walk, then cast at 2.5 s.
			if( AttackWaitStartTime < 2.5f ) {
				if( tDist > pMonsterAction.SkillTargetDistance ) {
					IsNormalMoveMode = true;
					return;
				}
			}
		}
		else {
			if( AttackWaitStartTime < 2.5f ) {
				if( tDist > pMonsterAction.SkillTargetDistance ) {
					IsNormalMoveMode = true;
					return;
				}
			}
		}



		// Loads the primary and buff values for the chosen slot before the skill is triggered.
		// SkillDataList must have an entry at SelectSkillNumber, which is up to 3 for an ex tower
		// boss.
		SetSkillData(pMonsterAction.SkillDataList[ SelectSkillNumber ]);
		pMonsterAction.Set_AttackSkill(SelectSkillNumber); 

		ResetMonsterAIMode ();
	}

	//보통 공격 모드일 때 처리.
	void UpdateAttackReservationMode() {

		if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
			IsAttackReservationMode = false;
			IsSkillReservationMode = false;
			return;
		}

		if( pMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ) {
			if( AttackWaitStartTime < 2.5f ) {
				float tDist = pMonsterAction.GetEnemyDistance();
				if( tDist > pMonsterAction.AttackTargetDistance ) {
					IsNormalMoveMode = true;
					return;
				}
			}
		}
		else if(pMonsterAction.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ||
				pMonsterAction.MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE) {
			if( AttackWaitStartTime < 2.5f ) {
				float tDist = pMonsterAction.GetEnemyDistance();
				if( tDist > pMonsterAction.AttackTargetDistance ) {
					IsNormalMoveMode = true;
					return;
				}
			}
		}
		else {
			// Normal monsters have no 2.5-second limit; they keep moving until they are within
			// AttackTargetDistance.
			float tDist = pMonsterAction.GetEnemyDistance();
			if( tDist > pMonsterAction.AttackTargetDistance ) {
				IsNormalMoveMode = true;
				return;
			}
		}

		pMonsterAction.Set_NormalAttack(); 
		ResetMonsterAIMode();

		// Resetting here means the next cooldown is counted from the attack itself, not from when
		// it was reserved.
		AttackWaitStartTime = 0.0f;
	}

	void SetBattleMode() {
		if( pMonsterAction.EnemyObject == null )
		{
			return;
		}

		// An inactive enemy object never triggers detection, even if it is in range.
		if( pMonsterAction.EnemyObject.activeInHierarchy == false ) {
			return;
		}

		float tDist = pMonsterAction.GetEnemyDistance();
		if( tDist <= DetectTargetDistance ) {
			StartBattleAI();
		}
	}

	public void StartBattleAI() {
		if( IsBattleMode == true ) {
			return;
		}

		// Set before the neighbour loop so recursive calls that come back to this monster,
		// including this monster's own entry in EnemyList if it has one, stop at the guard. Aggro
		// therefore spreads from monster to monster, each using its own AggroDistance.
		IsBattleMode = true;
		ResetMonsterAIMode();

		float tDist = 0.0f;
		MonsterAction AroundMonster = null;
		
		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) {

			if( ManagerCS.instance.EnemyList[i] == null ) {
				continue;
			}

			AroundMonster = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();

			if( (int)AroundMonster.MonsterHP <= 0 ) {
				continue;
			}

			tDist = Vector3.Distance(pMonsterAction.transform.position,
			                         ManagerCS.instance.EnemyList[i].transform.position );
			
			if( tDist <= AggroDistance ) {
				AroundMonster.AI_Module.StartBattleAI();
			}
		}

	}

	/// <summary>
	/// Resets the timer so that, for bosses, the 2.5-second out-of-range allowance starts again
	/// from the counterattack.
	/// </summary>
	public void SetCounterAttack() {
		AttackWaitStartTime = 0.0f;
		IsAttackReservationMode = true;
	}

	//몬스터 스킬 데이타를 발동 가능한 데이타로 바꿔준다.
	private void SetSkillData(ServerCommon.TowerRush.BossSkillDesc _pMonsterSkillData) {
		ServerCommon.DataTables.SkillMonsterDesc firstSkillTable = null;
		ServerCommon.DataTables.SkillOptionDesc firstSkillOptionTable = null;

		ServerCommon.DataTables.SkillOptionDesc thridSkillOptionTable = null;

		//주스킬부터 설정
		if( _pMonsterSkillData.skillprimary == 0 ) {
			NowPrimarySkillData.SkillType = SKILL_TYPE.NONE_TYPE;
			NowPrimarySkillData.SkillChance = 0;
			NowPrimarySkillData.SkillPowerPersent = 0;
			NowPrimarySkillData.SkillMaxTime = 0;
		}
		else {

			// Find fills the two ref tables. Option index 40 maps to an instant heal, 41 to a heal
			// over time, and any other index to an attack skill. If the option table comes back
			// null, SkillType keeps its previous value.
			bool tSetSkill = TableManagerCS.instance.SkillPrimaryMonsterTable.Find(_pMonsterSkillData.skillprimary, 
			                                                                              ref firstSkillTable,
			                                                                              ref firstSkillOptionTable);
			if( tSetSkill == true ) {
				if( firstSkillOptionTable != null ) {
					if( firstSkillOptionTable.idx == 40 ) {
						NowPrimarySkillData.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
					}
					else if( firstSkillOptionTable.idx == 41 ) {
						NowPrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
					}
					else {
						NowPrimarySkillData.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
					}
				}
				
				if( firstSkillTable != null ) {
					NowPrimarySkillData.SkillChance = firstSkillTable.skillchance;
					NowPrimarySkillData.SkillPowerPersent = firstSkillTable.skillpower;
					NowPrimarySkillData.SkillMaxTime = firstSkillTable.skilltime;
				}
			}
			else {
				NowPrimarySkillData.SkillType = SKILL_TYPE.NONE_TYPE;
				NowPrimarySkillData.SkillChance = 0;
				NowPrimarySkillData.SkillPowerPersent = 0;
				NowPrimarySkillData.SkillMaxTime = 0;
			}
		}


		//버프 스킬을 체크.
		if( _pMonsterSkillData.skillsecondary == 0 ) {
			NowSecondarySkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
			NowSecondarySkillData.BuffSkillChance = 0.0f;
			NowSecondarySkillData.BuffSkillTime = 0.0f;
			NowSecondarySkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
			NowSecondarySkillData.BuffSkillPower1 = 0.0f;
			NowSecondarySkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
			NowSecondarySkillData.BuffSkillPower2 = 0.0f;
		}
		else {
			bool tSetSkill = TableManagerCS.instance.SkillSecondaryMonsterTable.Find( _pMonsterSkillData.skillsecondary,
			                                                                 ref firstSkillTable,
			                                                                 ref firstSkillOptionTable,
			                                                                 ref thridSkillOptionTable);
			if( tSetSkill == true ) {
				
				NowSecondarySkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
				NowSecondarySkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
				
				if( firstSkillOptionTable != null ) {
					// The buff types come straight from the first and third option indices; a
					// missing option leaves NONE_TYPE, which was set just above.
					NowSecondarySkillData.BuffType1 = (BUFF_TYPE)firstSkillOptionTable.idx;
				}

				if( thridSkillOptionTable != null ) {
					NowSecondarySkillData.BuffType2 = (BUFF_TYPE)thridSkillOptionTable.idx;
				}
				
				if( firstSkillTable != null ) {
					NowSecondarySkillData.BuffIndex = (BUFF_TYPE)firstSkillTable.Skillidx;
					//테이블 확률보다 서버에서 가지고 있는 확률이 있으면 그걸로 교체
					if( _pMonsterSkillData.skillsecondaryChance > 0 ) {
						NowSecondarySkillData.BuffSkillChance = _pMonsterSkillData.skillsecondaryChance;
					}
					else {
						NowSecondarySkillData.BuffSkillChance = firstSkillTable.skillchance;
					}

					NowSecondarySkillData.BuffSkillTime = firstSkillTable.skilltime;
					NowSecondarySkillData.BuffSkillPower1 = firstSkillTable.skillpower;
					NowSecondarySkillData.BuffSkillPower2 = firstSkillTable.skillpower2;
				}
			}
			else {
				NowSecondarySkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
				NowSecondarySkillData.BuffSkillChance = 0.0f;
				NowSecondarySkillData.BuffSkillTime = 0.0f;
				NowSecondarySkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
				NowSecondarySkillData.BuffSkillPower1 = 0.0f;
				NowSecondarySkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
				NowSecondarySkillData.BuffSkillPower2 = 0.0f;
			}
		}
	}


	public void InitAiData( float _CoolMaxTime ) {
        if( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE ) {
            // Twist dungeons halve the cooldown; for example, 6 seconds becomes 3.
            _CoolMaxTime = _CoolMaxTime / 2.0f;
        }

		AttackWaitEndTime = _CoolMaxTime;

		AggroDistance = 5.0f;
		DetectTargetDistance = 100.0f;
	}



	//힐일 때 만 체크


	void UpdateHealAI() {

		//침묵 상태일 때.... 보통 공격으로 전환
		if( pMonsterAction.GetSilenceMode() == true ) {

			// Silence switches to a normal attack with a 1-second window. IsAttackWait is not set
			// here, so the heal check runs again as soon as silence ends.
			IsAttackReservationMode = true;
			AttackWaitEndTime = 1.0f;
			
			return;
		}


		if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
			IsAttackReservationMode = false;
			IsSkillReservationMode = false;
			return;
		}

		if( IsAttackWait == true ) {

			ResetMonsterAIMode();

			if( AttackWaitStartTime < AttackWaitEndTime ) {
				return;
			}

			IsAttackWait = false;
		}

		int tBossHpPersent = 0;

		// The wait gate is re-armed before the heal cooldown check, so each outcome below waits
		// one AttackWaitEndTime before the next decision.
		IsAttackWait = true;
		AttackWaitStartTime = 0.0f;


		//보스가 잡은 후 회복이 10초가 지났다면 다시 정상화

		if( HealWaitStartTime < HealWaitEndTime ) {
			IsAttackReservationMode = true;
			AttackWaitEndTime = 1.0f;
			return;
		}

		HealWaitStartTime = 0.0f;

		MonsterAction tMasterMonsterAction = null;
		//보스 몹의 처리.

		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) {
			
			if( ManagerCS.instance.EnemyList[i] == null ) {
				continue;
			}

			tMasterMonsterAction = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();

			if( tMasterMonsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
				tMasterMonsterAction.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ) {
				// Uses the first devil or boss found in EnemyList order as the monster whose HP is
				// checked.
				break;
			}

		}

		//보스 몬스터의 HP가 70퍼 이하가 되면 정상화 시킨다.
		if( tMasterMonsterAction != null ) {
			tBossHpPersent = tMasterMonsterAction.GetMonsterHpPersent();
			// With the boss at 70% or less, for example 65%, this monster heals and then makes
			// only normal attacks for the next 10 seconds of counted time.
			if( tBossHpPersent <= 70 ) {
				pMonsterAction.Set_HealSkill(0);
				HealWaitEndTime = 10.0f;

				return;
			}
		}

		IsAttackReservationMode = true;
		AttackWaitEndTime = 1.0f;
	}

	void UpdateBossUniqueAI() {

		if( IsAttackWait == true ) {
			
			ResetMonsterAIMode();
			
			if( AttackWaitStartTime < AttackWaitEndTime ) {
				return;
			}
			
			IsAttackWait = false;
		}


		// PatternCount goes 0 to 3 within a pattern; at 4 a new random pattern starts from 0.
		if( PatternCount > 3 ) {
			PatternType = SetPatternType();
			PatternCount = 0;
		}


		// Turn table. Pattern 0 attacks on turn 1; pattern 1 on turns 0 and 2; pattern 2 on turns
		// 0 to 2; pattern 3 (default) on turns 1 and 3. Every other turn takes the skill branch.
		switch( PatternType ) {
		case 0:

			if( PatternCount == 1 ) {
				IsAttackReservationMode = true;
			}
			else {
				SelectSkillNumber = 0;

				//침묵 상태일 때.... 보통 공격으로 전환
				if( pMonsterAction.GetSilenceMode() == true ) {
					IsAttackReservationMode = true;
				}
				else {
					IsSkillReservationMode = true;
				}

				// Whatever the silence check chose, this sets both reservations to true, or both
				// to false when the enemy is shadowed or reservation-ready. A silenced monster
				// then loses the skill in UpdateSkillReservationMode and falls back to the attack.
				if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
					IsAttackReservationMode = false;
					IsSkillReservationMode = false;
				}
				else {
					IsAttackReservationMode = true;
					IsSkillReservationMode = true;
				}
			}
			break;
			
		case 1:
			
			if( PatternCount == 0 || PatternCount == 2 ) {
				IsAttackReservationMode = true;
			}
			else {
				SelectSkillNumber = 0;

				if( pMonsterAction.GetSilenceMode() == true ) {
					IsAttackReservationMode = true;
				}
				else {
					IsSkillReservationMode = true;
				}

				if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
					IsAttackReservationMode = false;
					IsSkillReservationMode = false;
				}
				else {
					IsAttackReservationMode = true;
					IsSkillReservationMode = true;
				}
			}
			break;
			
		case 2:
			
			if( PatternCount == 0 || PatternCount == 1 || PatternCount == 2 ) {
				IsAttackReservationMode = true;
			}
			else {
				SelectSkillNumber = 0;
				if( pMonsterAction.GetSilenceMode() == true ) {
					IsAttackReservationMode = true;
				}
				else {
					IsSkillReservationMode = true;
				}
				
				if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
					IsAttackReservationMode = false;
					IsSkillReservationMode = false;
				}
				else {
					IsAttackReservationMode = true;
					IsSkillReservationMode = true;
				}
			}
			break;
			
		default:
			
			if( PatternCount == 1 || PatternCount == 3 ) {
				IsAttackReservationMode = true;
			}
			else {
				SelectSkillNumber = 0;
				
				if( pMonsterAction.GetSilenceMode() == true ) {
					IsAttackReservationMode = true;
				}
				else {
					IsSkillReservationMode = true;
				}
				
				if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
					IsAttackReservationMode = false;
					IsSkillReservationMode = false;
				}
				else {
					IsAttackReservationMode = true;
					IsSkillReservationMode = true;
				}
			}
			break;
		}
		
		
		bool tIsTargetBreakFree = false;
		//내가 플레이어와 싸우고 있는 대상일 경우
		if( IsSkillReservationMode == true &&
		    pMonsterAction.EnemyObject != null ) {

			LeaderAction pLeaderAction = pMonsterAction.EnemyObject.GetComponent<LeaderAction>();
			if( pLeaderAction != null ) {
				Debug.LogWarning("<< MonsterID :" + pMonsterAction.getMonsterID() + 
				                 " TroubleMonsterID :" + pLeaderAction.GetTroubleMonsterID() + ">>");
				// If the enemy leader's trouble monster is this monster, the skill is dropped but
				// the attack reservation set above stays.
				if( pMonsterAction.getMonsterID() == pLeaderAction.GetTroubleMonsterID() ) {
					IsSkillReservationMode = false;
					tIsTargetBreakFree = true;
				}
			}
		}



		// When the skill was dropped, the turn is not counted, so the same pattern turn repeats
		// after the wait.
		if( tIsTargetBreakFree == false ) {
			PatternCount++;
		}

		IsAttackWait = true;
		AttackWaitStartTime = 0.0f;

		// One second after an attack turn and 1.5 seconds otherwise, including turns where the
		// shadow check cleared both reservations.
		if( IsAttackReservationMode == true ) {
			AttackWaitEndTime = 1.0f;
		}
		else {
			AttackWaitEndTime = 1.5f;
		}
	}


	void UpdateNormalMonsterAI() {
		
		if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
			IsAttackReservationMode = false;
			IsSkillReservationMode = false;
			return;
		}

		// While waiting, the attack and move flags are cleared on every frame, so a reservation
		// not yet fired by then is abandoned.
		if( IsAttackWait == true ) {

			IsAttackReservationMode = false;
			IsNormalMoveMode = false;

			if( AttackWaitStartTime < AttackWaitEndTime ) {
				return;
			}
			
			IsAttackWait = false;
		}


		// This routine never changes AttackWaitEndTime, so the cooldown from InitAiData is the gap
		// between attacks; for example, 4 seconds, plus any time spent walking into range.
		IsAttackWait = true;
		AttackWaitStartTime = 0.0f;
		IsAttackReservationMode = true;
	}

	void UpdateTowerBossAI() {

		//공격 대기 상태
		if( IsAttackWait == true ) {
			
			IsAttackReservationMode = false;
			IsSkillReservationMode = false;
			// Unlike the other routines, the tower boss keeps moving toward its target throughout
			// the wait.
			IsNormalMoveMode = true;


			if( AttackWaitStartTime < AttackWaitEndTime ) {
				return;
			}
			
			IsAttackWait = false;
		}
		
		
		if( pMonsterAction.GetSilenceMode() == true ) {
			float tDist = pMonsterAction.GetEnemyDistance();
			
			if( tDist <= pMonsterAction.AttackTargetDistance ) {
				IsAttackReservationMode = true;
				AttackWaitStartTime = 0.0f;
				
				IsAttackWait = true;
				AttackWaitEndTime = 1.0f;
				
				IsNormalAttack_AI = true;
			}
			else {
				//이동풀고
				IsNormalMoveMode = true;
				
			}
			
			return;
		}
		
		if( pMonsterAction.GetEnemyShadow() == true || pMonsterAction.GetEnemyReservationReady() == true ) {
			IsAttackReservationMode = false;
			IsSkillReservationMode = false;
			return;
		}
		
		
		IsNormalMoveMode = false;
		
		// Alternates the turns: an in-range normal attack comes first, then the next turn is a
		// skill. An out-of-range target skips the normal attack and goes straight to a skill.
		if( IsNormalAttack_AI == false ) {
			
			float tDist = pMonsterAction.GetEnemyDistance();
			
			if( tDist <= pMonsterAction.AttackTargetDistance ) {
				IsAttackReservationMode = true;
				AttackWaitStartTime = 0.0f;
				
				IsAttackWait = true;
				AttackWaitEndTime = 1.0f;
				
				IsNormalAttack_AI = true;

				return;
			}
		}
		
		
		IsNormalAttack_AI = false;


		//스킬 선택.
		if( PatternCount == 0 ) {
			SelectSkillNumber = 0;
		}
		else if( PatternCount == 1 ) {
			SelectSkillNumber = 1;
		}
		else if( PatternCount == 2 ) {
			SelectSkillNumber = 2;
		}
		else if( PatternCount == 3 ) {
			if( pMonsterAction.GetExBossMonster() == false ) {
				SelectSkillNumber = UnityEngine.Random.Range(0,3);
			}
			else {
				SelectSkillNumber = 3;
			}
		}
		else {
			if( pMonsterAction.GetExBossMonster() == false ) {
				SelectSkillNumber = UnityEngine.Random.Range(0,3);
			}
			else {
				SelectSkillNumber = UnityEngine.Random.Range(0,4);
			}
		}
		
		
		//패턴 수
		PatternCount += 1;
		
		
		//스킬 평타
		IsSkillReservationMode = true;
		AttackWaitStartTime = 0.0f;
		
		IsAttackWait = true;
		// A 3-second window after a skill, compared with 1 second after a normal attack.
		AttackWaitEndTime = 3.0f;
	}

	int SetPatternType() {
		// Returns 0 to 3; the value 3 is handled by the default case of the boss switch.
		return UnityEngine.Random.Range(0,4);
	}

	#region 몬스터 초기화
	/// <summary>
	/// Clears only the three action flags; IsAttackWait and both timers are left unchanged, so any
	/// wait still in progress continues.
	/// </summary>
	public void ResetMonsterAIMode() {
		IsNormalMoveMode = false;
		IsAttackReservationMode = false;
		IsSkillReservationMode = false;
	}
    #endregion
}
