/*
 * Drives a leader's automatic play each frame: it picks a target, decides whether to chase, attack
 * or walk to an exit position, and fires leader, supporter and raid skills on the player's behalf.
 * Update checks wait, lobby, start and lock flags, then branches to UpdateNormalAI for ordinary
 * stages or UpdateMoDungeonAI for the MODUNGEON game type, where separate routines for healers and
 * for tankers and dealers choose skills. Movement is only signalled, through IsNormalMoveMode,
 * IsAccelMoveMode and EnemyObject, which callers read through the public getters. The shared
 * timers StartSkillWaitTime and StartThinkTime keep leader and supporter casts at least two
 * seconds apart and pause decisions briefly after SetThinkTime. Cooldown slots, the support list,
 * the goblin and the treasure boxes live on a BattleManager found by object name on first use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerCommon.Enums;

/// <summary>
/// Expects a LeaderAction on this object or a parent; Awake caches it and almost every method
/// dereferences it.
/// </summary>
public class AI_Leader : MonoBehaviour {
	/// <summary>
	/// Cached from this object or a parent in Awake; re-fetched in Update and Find_AllTargetObjects
	/// if it has become null.
	/// </summary>
	private LeaderAction pLeaderAction;
	/// <summary>
	/// Stays null until Update finds the object named BattleManager; most helpers return early
	/// without it or are only reached after it is set.
	/// </summary>
	private BattleManager pBattleManager;

	/// <summary>
	/// Current target. It can be a monster, goblin, treasure box, or in the MODUNGEON game type a
	/// Shield or ObjectUnit object; several checks clear it to null so that a later frame searches
	/// again.
	/// </summary>
	public GameObject EnemyObject;
	/// <summary>
	/// Where the leader heads when it has no target: a portal position on ordinary stages, or the
	/// leader's own position at initialisation in the MODUNGEON game type.
	/// </summary>
	private Vector3 ExitPosition;

	/// <summary>
	/// While true both update paths return early until StartThinkTime reaches ThinkTime; set by
	/// SetThinkTime.
	/// </summary>
	private bool IsThinkMode;
	/// <summary>
	/// Read through IsMove_Mode; true means the leader should be walking toward its target or exit.
	/// </summary>
	private bool IsNormalMoveMode;
	/// <summary>
	/// Read through IsMoveAccel_Mode; set only while chasing a target that is out of attack range
	/// but no more than four units beyond it.
	/// </summary>
	private bool IsAccelMoveMode;

	private bool IsAutoWaitMode;		// auto mode click wait...........

	/// <summary>
	/// Seconds since the last SetThinkTime; grows each frame in both update paths.
	/// </summary>
	private float StartThinkTime;
	private float ThinkTime;
	/// <summary>
	/// Seconds since the last leader or supporter skill cast by this AI. Every such skill check
	/// requires at least 2.0 and each successful cast resets it to 0, so AI casts are spaced two
	/// seconds apart.
	/// </summary>
	private float StartSkillWaitTime;

	/// <summary>
	/// When true, the BattleManager goblin wins over every other target in the ordinary-stage
	/// searches.
	/// </summary>
	private bool bGoblinTarget;
	/// <summary>
	/// Object destroyed together with this component in OnDestroy.
	/// </summary>
	private GameObject destroyTarget;

	private bool bLobbyMode = false;
	/// <summary>
	/// Collider radius of the boss recorded by the last successful MODUNGEON boss search; used as
	/// this leader's stopping distance and as the boss agent radius that BossNavMeshReset restores.
	/// </summary>
	private float targetRadius;
	/// <summary>
	/// Set once a MODUNGEON boss has been selected; nothing here clears it, so from then on every
	/// successful boss search refreshes targetRadius.
	/// </summary>
	private bool bFirstBossTargetting;

	private Vector3 enemyTo = new Vector3( );
	private Vector3 enemyFrom = new Vector3( );

	private BossRaidUser MO_LeaderData;	// 몬던 영웅 데이터 정보

	/// <summary>
	/// Per-member raid data, refreshed from the BattleManager by the healer routine whenever the
	/// BattleManager returns a non-null list.
	/// </summary>
	private List<MoSaveData> MoLeaderList;
	/// <summary>
	/// Persists across frames: a dead leader other than this one is appended once, and the whole
	/// list is emptied only after a revive-slot cast succeeds.
	/// </summary>
	private List<LeaderAction> MoLeaderDieList = new List<LeaderAction>( );      // 몬던 리더 리스트.... -> 죽은 리더만 넣는다..

	private List<LeaderAction> MoLeader_HealSortData = new List<LeaderAction>( ); // 몬던 리더 리스트.... -> 우선순위로 힐러 스킬.
	private List<SupporterAction> MOSuppoterData = new List<SupporterAction>( );  // 몬던 서포터 리스트....

	/// <summary>
	/// Set from outside through SetOpenDavilGate; while true Update locks skills and keeps the
	/// leader flagged to move.
	/// </summary>
	private bool bOpenDavilGate;
	private Vector3 RandDavilGatePos = new Vector3( );

	/// <summary>
	/// Stops all AI in Update once the early checks pass. An open devil gate sets it to true and
	/// only SetAutoSkillLock clears it, so it stays set after the gate closes until a caller
	/// releases it.
	/// </summary>
	private bool bSkillLock = false;
	/// <summary>
	/// Radius used while a boss object exists; replaced through SetSahakanShieldRadius.
	/// </summary>
	private float sahakanShieldRadius = 0.001f;

	/// <summary>
	/// When auto move is on for the current game type, the leader starts in a one-second wait, and
	/// Update does nothing until CorutineAutoWait clears the flag. The goblin preference is read
	/// only outside the MODUNGEON game type; there bGoblinTarget keeps its default false.
	/// </summary>
	void Awake( ) {
		pLeaderAction = gameObject.GetComponentInParent<LeaderAction>( );
		pBattleManager = null;

		EnemyObject = null;

		StartThinkTime = 0.0f;
		// Starting at the 2.0 threshold lets the first skill check pass without waiting.
		StartSkillWaitTime = 2.0f;
		ThinkTime = 0.1f;

		IsNormalMoveMode = false;
		IsAccelMoveMode = false;
		IsThinkMode = false;

		bLobbyMode = false;

		if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE ) {
			if( ManagerCS.instance.IsAutoMoveMode == true ) {
				IsAutoWaitMode = true;
				StartCoroutine( CorutineAutoWait( ) );
			}
			else {
				IsAutoWaitMode = false;
			}

			// The pref is stored as a string; any value other than exactly "True", including a
			// missing key that defaults to "False", turns goblin targeting off.
			if( PlayerPrefs.GetString( "InGameGoblinTarget", "False" ).Equals( "True" ) == true ) {
				bGoblinTarget = true;
			}
			else {
				bGoblinTarget = false;
			}
		}
		else {
			if( ManagerCS.instance.IsMO_AutoMoveMode == true ) {
				IsAutoWaitMode = true;
				StartCoroutine( CorutineAutoWait( ) );
			}
			else {
				IsAutoWaitMode = false;
			}
		}
	}

	/// <summary>
	/// Lets callers pause or resume the whole AI; a coroutine started in Awake may still set the
	/// flag back to false when its second is up.
	/// </summary>
	public void AutoWaitMode( bool waitNow ) {
		IsAutoWaitMode = waitNow;
	}

	/// <summary>
	/// Ends the startup pause set in Awake after one second.
	/// </summary>
	private IEnumerator CorutineAutoWait( ) {
		yield return new WaitForSeconds( 1.0f );

		IsAutoWaitMode = false;
	}

	public void SetAutoSkillLock( bool _Lock ) {
		bSkillLock = _Lock;
	}
	public bool GetOpenDavilGate( ) {
		return bOpenDavilGate;
	}

	/// <summary>
	/// Stores both the gate state and its position; GetRandDavilGatePos hands the position back
	/// unchanged.
	/// </summary>
	public void SetOpenDavilGate( bool _IsOpen, Vector3 _DavilGatePos ) {
		bOpenDavilGate = _IsOpen;
		RandDavilGatePos = _DavilGatePos;
	}
	public Vector3 GetRandDavilGatePos( ) {
		return RandDavilGatePos;
	}

	/// <summary>
	/// Per-frame gate. The wait, lobby and start checks run before any BattleManager lookup, and
	/// the BattleManager and exit position are looked up lazily and retried every frame until the
	/// BattleManager object exists.
	/// </summary>
	void Update( ) {
		if( IsAutoWaitMode == true ) {
			return;
		}

		if( bLobbyMode == true ) {
			return;
		}

		if( pLeaderAction.IsActionStart == false ) {
			return;
		}

		// initExitPosition reads portal positions from the BattleManager, so it must follow
		// initBattleManager; if the lookup fails both are retried next frame.
		if( pBattleManager == null ) {
			initBattleManager( );
			initExitPosition( );
		}

		if( pLeaderAction == null ) {
			pLeaderAction = gameObject.GetComponentInParent<LeaderAction>( );
		}

		// An open devil gate stops all AI decisions but leaves the leader flagged to move.
		if( bOpenDavilGate == true ) {
			bSkillLock = true;
			IsNormalMoveMode = true;
			return;
		}
		if( bSkillLock == true )
			return;

		// Ordinary stages and the MODUNGEON game type use separate update paths with different
		// targeting and skill rules.
		if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE ) {
			UpdateNormalAI( );
		}
		else {
			UpdateMoDungeonAI( );
		}
	}

	/// <summary>
	/// 몬던힐러 AI 오토스킬
	/// </summary>
	private void UpdateMO_HealerAutoSkill( ) {

		// Healer raid AI. After refreshing the party and supporter lists it tries, in order:
		// reviving a dead ally with the skillidx 8 slot, the skillidx 7 slot when team HP is low,
		// other raid slots when the enemy is in reach, then heals and the leader and supporter
		// attack skills. A failed ActiveMoRaidSkill call ends the method for this frame.
		if( ManagerCS.instance.IsMO_AutoSkillMode == true ) { // 자동스킬 모드 체크
			// Loaded once by account index and then cached; while the lookup returns null, all
			// raid-skill steps below are skipped and retried next call.
			if( MO_LeaderData == null ) {
				MO_LeaderData = ManagerCS.instance.GetBossRaidUserData( pLeaderAction.accidx );
			}

			if( pBattleManager.GetMoLeaderDataList( ) != null ) {
				MoLeaderList = pBattleManager.GetMoLeaderDataList( );
			}

			if( MoLeaderList != null ) {
				// Rebuilt every call from MoLeaderList in list order and includes this leader; it
				// is sorted by role further down before heal targets are picked.
				MoLeader_HealSortData.Clear( );
				for( int i = 0; i < MoLeaderList.Count; i++ ) {
					var Leader = MoLeaderList[i].MoPlayObject.GetComponent<LeaderAction>( );
					MoLeader_HealSortData.Add( Leader );
				}
			}


			if( pBattleManager.SupportList != null ) {
				// Only entries carrying a SupporterAction are kept; later checks still map each
				// one back to its index in the BattleManager SupportList.
				MOSuppoterData.Clear( );
				for( int i = 0; i < pBattleManager.SupportList.Count; i++ ) {
					var Support = pBattleManager.SupportList[i].GetComponent<SupporterAction>( );
					if( Support != null ) {
						MOSuppoterData.Add( Support );
					}
				}
			}
			
			if( pLeaderAction.GetMo_Role( ) == BossRaidRoleType.Healer ) { // 내 역할군이 힐러인가?
				if( pBattleManager != null && MoLeaderList != null ) {

					List<MoUserData> userDatas = pBattleManager.GetMoUserDataList( );

					// Collects dead teammates other than this leader; Contains stops a leader
					// being added twice across frames.
					for( int a = 0; a < MoLeaderList.Count; a++ ) {
						if( !MoLeaderList[a].accidx.Equals( pLeaderAction.accidx ) ) {
							LeaderAction LA = MoLeaderList[a].MoPlayObject.GetComponent<LeaderAction>( );
							if( LA != null ) {
								if( MoLeaderDieList.Contains( LA ) ) {
									continue;
								}
								else {
									if( LA.IsHeroDeath ) {
										MoLeaderDieList.Add( LA );
									}
								}

							}
						}
					}

					// Orders by role weight, Tanker 3, Dealer 2, Healer 1, any other role 0,
					// highest first, with equal weights in ascending cu_id. Example: a Dealer with
					// cu_id 5 and a Tanker with cu_id 9 sort as Tanker, then Dealer.
					MoLeaderDieList.Sort( ( LeaderAction a, LeaderAction b ) => {
						int A = 0;
						int B = 0;

						if( a.GetMo_Role( ) == BossRaidRoleType.Tanker ) { // 1순위 탱커
							A = 3;
						}
						else if( a.GetMo_Role( ) == BossRaidRoleType.Dealer ) { // 2순위 딜러
							A = 2;
						}
						else if( a.GetMo_Role( ) == BossRaidRoleType.Healer ) { // 3순위 힐러
							A = 1;
						}

						if( b.GetMo_Role( ) == BossRaidRoleType.Tanker ) { // 1순위 탱커
							B = 3;
						}
						else if( b.GetMo_Role( ) == BossRaidRoleType.Dealer ) { // 2순위 딜러
							B = 2;
						}
						else if( b.GetMo_Role( ) == BossRaidRoleType.Healer ) { // 3순위 힐러
							B = 1;
						}

						if( A > B )
							return -1;

						if( A < B )
							return 1;

						return a.cu_id.CompareTo( b.cu_id );
					}
					);

					if( MO_LeaderData != null ) {

						// Each raid slot index j also indexes the BattleManager arrays bRaidSkill
						// and RaidSkillStartTime, and SkillEff3 shifted by three, so slot order in
						// raidActiveSkillList must line up with them.
						for( int i = 0; i < MoLeaderDieList.Count; i++ ) {

							for( int j = 0; j < MO_LeaderData.raidActiveSkillList.Count; j++ ) {

								if( MO_LeaderData.raidActiveSkillList[j].skillidx == 8 ) { // 시체 가루가 될때까지 신분 숨김
									// A slot is skipped while its own cooldown flag is set or
									// while the shared cooldown is running.
									if( pBattleManager.bRaidSkill[j] == true ) {
										continue;
									}
									if( pBattleManager.IsTotalCoolTime == true ) {
										continue;
									}

									List<int> plusTarget = new List<int>( );
									int MoTargetCuIdx = 0;

									// 죽어있는 놈을 보고 아이디값 뱉기.
									for( int k = 0; k < userDatas.Count; k++ ) {
										MoUserData user = userDatas[k];

										// The target is handed over as the dead leader's position
										// in the BattleManager user list, not as its cu_id.
										if( userDatas[k].cu_id == MoLeaderDieList[i].cu_id ) {
											// BossRaidAIHealTarget 죽은놈의 위치를 보고 몇번째 인덱스 인지 넣어주기.
											pBattleManager.BossRaidAIHealTarget( k );
										}
									}

									Debug.LogWarning( "힐러 " + MO_LeaderData.heroIdx + "번 영웅 " + MoTargetCuIdx + " 번 영웅에게" + ( MO_SKILL_NAME ) MO_LeaderData.raidActiveSkillList[j].skillidx + " 스킬 발동" );

									// Casting goes through the LeaderAction on
									// ManagerCS.instance.LeaderObject with this leader's cu_id;
									// plusTarget and MoTargetCuIdx are passed by ref and then sent
									// as they come back. A false result returns from the whole
									// method, so no later step runs this frame.
									if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[j].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
										return;
									}
									// On success the shared cooldown starts, this slot is marked
									// cooling with its timer reset to zero, its effect object is
									// shown, and the cast is sent over MOConnection with this
									// leader's position and rotation.
									pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
									pBattleManager.bRaidSkill[j] = true; // 스킬 쿨타임 시작
									pBattleManager.RaidSkillStartTime[j] = 0.0f; // 스킬 쿨타임 체크 초기화
									pBattleManager.SkillEff3[j + 3].SetActive( true );
									MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[j].suidx, plusTarget, MoTargetCuIdx );

									// Emptying the list also ends the outer loop, so at most one
									// revive is cast per call.
									MoLeaderDieList.Clear( );
								}
							}
						}

						// Second pass over the raid slots: the skillidx 7 slot depends on team HP,
						// and every slot other than 7 and 8 depends on the enemy being in reach.
						for( int j = 0; j < MO_LeaderData.raidActiveSkillList.Count; j++ ) {

							if( MO_LeaderData.raidActiveSkillList[j].skillidx == 7 ) { // 전원 생존기
								if( MO_LeaderData.raidActiveSkillList[j].skillidx == 8 ) {
									continue;
								}
								if( pBattleManager.bRaidSkill[j] == true ) {
									continue;
								}
								if( pBattleManager.IsTotalCoolTime == true ) {
									continue;
								}

								int curHp = 0;
								int maxHp = 0;

								// Sums HP over living leaders only; a leader whose CurrentHP
								// truncates to 0 is left out of both totals so it does not lower
								// the ratio.
								for( int k = 0; k < MoLeaderList.Count; k++ ) {
									LeaderAction Hero = MoLeaderList[k].MoPlayObject.GetComponent<LeaderAction>( );
									if( Hero != null && Hero.IsHeroDeath == false ) {
										if( ( int ) Hero.pLeaderData.CurrentHP == 0 )
											continue;

										maxHp += ( int ) Hero.pLeaderData.Datas.maxHp;
										curHp += ( int ) Hero.pLeaderData.CurrentHP;
									}
								}

								// Integer threshold at 70 percent of the summed max HP. Example:
								// max HP totalling 3000 gives 2100; a current total of 2000 casts,
								// 2500 skips.
								int nHpPercentage = maxHp * 70 / 100; // 팀원 70프로 이하일때 전원생존기 시전

								// No living HP or a zero threshold skips the slot instead of
								// casting on an empty team.
								if( curHp == 0 || nHpPercentage == 0 ) {
									continue;
								}

								if( curHp > nHpPercentage ) {
									continue;
								}

								List<int> plusTarget = new List<int>( );
								int MoTargetCuIdx = 0;

								Debug.LogWarning( "현재 HP총량 " + curHp + "힐러 " + MO_LeaderData.heroIdx + "번 영웅 " + ( MO_SKILL_NAME ) MO_LeaderData.raidActiveSkillList[j].skillidx + " 스킬 발동" );

								if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[j].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
									return;
								}

								pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
								pBattleManager.bRaidSkill[j] = true; // 스킬 쿨타임 시작
								pBattleManager.RaidSkillStartTime[j] = 0.0f; // 스킬 쿨타임 체크 초기화
								pBattleManager.SkillEff3[j + 3].SetActive( true );
								MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[j].suidx, plusTarget, MoTargetCuIdx );
							}
							else {
								if( MO_LeaderData.raidActiveSkillList[j].skillidx == 8 ) {
									continue;
								}
								if( MO_LeaderData.raidActiveSkillList[j].skillidx == 7 ) {
									continue;
								}
								if( pBattleManager.bRaidSkill[j] == true ) {
									continue;
								}
								if( pBattleManager.IsTotalCoolTime == true ) {
									continue;
								}

								// While the boss has vanished and no boss object exists there is
								// nothing to hit, so offensive slots wait.
								if( pLeaderAction.GetMoDungeon_BossDisappear( ) == true && pLeaderAction.GetMODungeon_BossObjectCreation( ) == false ) {
									continue;
								}

								if( EnemyObject != null ) {
									float Dist = GetEnemyDistance( EnemyObject );
									float AtkDist = pLeaderAction.GetAttackTargetDistance( );

									// The 0.3 margin lets a slot fire slightly beyond the leader's
									// attack distance; with no target at all the slot is skipped.
									if( Dist > AtkDist + 0.3f ) {
										continue;
									}
								}
								else {
									continue;
								}

								List<int> plusTarget = new List<int>( );
								int MoTargetCuIdx = 0;

								Debug.LogWarning( "힐러 " + MO_LeaderData.heroIdx + "번 영웅 " + ( MO_SKILL_NAME ) MO_LeaderData.raidActiveSkillList[j].skillidx + " 스킬 발동" );

								if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[j].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
									return;
								}
								pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
								pBattleManager.bRaidSkill[j] = true; // 스킬 쿨타임 시작
								pBattleManager.RaidSkillStartTime[j] = 0.0f; // 스킬 쿨타임 체크 초기화
								pBattleManager.SkillEff3[j + 3].SetActive( true );
								MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[j].suidx, plusTarget, MoTargetCuIdx );
							}
						}

						// Same role ordering as the dead list, so heal targets are checked tanks
						// first, then dealers, then healers.
						MoLeader_HealSortData.Sort( ( LeaderAction a, LeaderAction b ) => {
							int A = 0;
							int B = 0;

							if( a.GetMo_Role( ) == BossRaidRoleType.Tanker ) { // 1순위 탱커
								A = 3;
							}
							else if( a.GetMo_Role( ) == BossRaidRoleType.Dealer ) { // 2순위 딜러
								A = 2;
							}
							else if( a.GetMo_Role( ) == BossRaidRoleType.Healer ) { // 3순위 힐러
								A = 1;
							}

							if( b.GetMo_Role( ) == BossRaidRoleType.Tanker ) { // 1순위 탱커
								B = 3;
							}
							else if( b.GetMo_Role( ) == BossRaidRoleType.Dealer ) { // 2순위 딜러
								B = 2;
							}
							else if( b.GetMo_Role( ) == BossRaidRoleType.Healer ) { // 3순위 힐러
								B = 1;
							}

							if( A > B )
								return -1;

							if( A < B )
								return 1;

							return a.cu_id.CompareTo( b.cu_id );
						}
						);

						// Supporters whose PRIMARY1 or PRIMARY2 is a heal sort before all others;
						// ties fall back to ascending cu_id.
						MOSuppoterData.Sort( ( SupporterAction a, SupporterAction b ) => {

							int A = 0;
							int B = 0;

							if( a.IsHealData( SKILL_KIND.PRIMARY1 ) || a.IsHealData( SKILL_KIND.PRIMARY2 ) ) { // <서포터> 1,2 스킬 힐계열이냐
								A = 3;
							}
							else { // <서포터> 둘다 없다면 0
								A = 0;
							}
							if( b.IsHealData( SKILL_KIND.PRIMARY1 ) || b.IsHealData( SKILL_KIND.PRIMARY2 ) ) { // <서포터> 1,2 스킬 힐계열이냐
								B = 3;
							}
							else { // <서포터> 둘다 없다면 0
								B = 0;
							}

							if( A > B )
								return -1;

							if( A < B )
								return 1;

							return a.cu_id.CompareTo( b.cu_id );
						}
						);

						// Without the trouble lock the full chain runs: heals, then attack skills
						// in the order leader PRIMARY2, supporter PRIMARY2, leader PRIMARY1,
						// supporter PRIMARY1, stopping at the first that casts.
						if( pLeaderAction.GetTroubleMoveLock() == false ) {
							if( MO_Healer_HealSkillCheck( userDatas, false ) ) { // 공통적인 <자기유무 + 비율 체크 + 리더1,2/서포터1,2 > 
								return;
							}
							else {
								if( LeaderPrimary2AtkSkillCheck( ) ) { // (힐계열스킬** or 거리체크** X)
									return;
								}
								if( SupporterPrimary2AtkSkillCheck( ) ) { // (힐계열스킬** or 거리체크** X)
									return;
								}

								if( LeaderPrimary1AtkSkillCheck( ) ) { // (힐계열스킬** or 거리체크** X)
									return;
								}
								if( SupporterPrimary1AtkSkillCheck( ) ) { // (힐계열스킬** or 거리체크** X)
									return;
								}
							}

						}
						else {
							// Under the lock the heal check skips the leader's own skills and only
							// supporter attack skills are tried.
							if( MO_Healer_HealSkillCheck( userDatas, true ) ) { // 공통적인 <자기유무 + 비율 체크 + 리더1,2/서포터1,2 > 
								return;
							}
							else {
								if( SupporterPrimary2AtkSkillCheck( ) ) { // (힐계열스킬** or 거리체크** X)
									return;
								}

								if( SupporterPrimary1AtkSkillCheck( ) ) { // (힐계열스킬** or 거리체크** X)
									return;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 탱커 - 시련극복, 강력한 외침 사용조건 체크(방어,약화 체크)
	/// 전투시작하면 빠른 초반 조건부 쓰기 가능
	/// </summary>
	private void UpdateMO_TankerSkill_OVERCOME_TRIAL_Check( ) {
		// Runs for tankers before the tanker and dealer routine in the same frame, and relies on
		// MO_LeaderData already loaded by that routine or the healer routine, so on the very first
		// frame it can do nothing. The skillidx 4 slot is cast only when the leader carries a buff
		// with sType 7 or 8.
		if( pLeaderAction.GetMo_Role( ) == BossRaidRoleType.Tanker ) { // 내 역할군이 탱커인가?
			List<GetBuffData> buffInfo = pLeaderAction.GetHeroBuffInfo( );

			if( MO_LeaderData != null ) {

				for( int j = 0; j < MO_LeaderData.raidActiveSkillList.Count; j++ ) {

					if( MO_LeaderData.raidActiveSkillList[j].skillidx == 4 ) { // 시련의 극복 (각성스킬)
						if( pBattleManager.bRaidSkill[j] == true ) {
							continue;
						}

						if( pBattleManager.IsTotalCoolTime == true ) {
							continue;
						}

						bool test = false;

						// A single matching buff is enough; the loop keeps scanning but the
						// outcome does not change.
						for( int k = 0; k < buffInfo.Count; k++ ) {
							if( buffInfo[k].sType == 7 || buffInfo[k].sType == 8 ) { // 7,8 약화 방어 디버프
								test = true;
							}
						}

						if( !test ) {
							continue;
						}

						List<int> plusTarget = new List<int>( );
						int MoTargetCuIdx = 0;

						Debug.LogWarning( MO_LeaderData.heroIdx + "번 영웅 시련 극복 발동" );

						// Same cast sequence as the healer routine: a failed placement returns,
						// success starts both cooldowns, shows the effect and sends the cast.
						if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[j].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
							return;
						}

						pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
						pBattleManager.bRaidSkill[j] = true; // 스킬 쿨타임 시작
						pBattleManager.RaidSkillStartTime[j] = 0.0f; // 스킬 쿨타임 체크 초기화
						pBattleManager.SkillEff3[j + 3].SetActive( true );
						MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[j].suidx, plusTarget, MoTargetCuIdx );
					}
				}
			}
		}
	}

	/// <summary>
	/// 몬던탱커 - 도발,씹어먹기,강력한 외침 AI 오토스킬
	/// 몬던딜러 - 피FLASH,마도라이플,질풍의 검,
	/// </summary>
	private void UpdateMO_TankerDealerAutoSkill( ) {

		// Role routine for non-healers in the MODUNGEON game type, called each frame after the
		// think pause. Dealers and tankers both retarget onto a Shield or ObjectUnit while a boss
		// object exists, act only when that target is within attack distance plus 0.3, fire their
		// raid slots, then run the self-heal and attack-skill chain.
		if( ManagerCS.instance.IsMO_AutoSkillMode == true ) { // 자동스킬 모드 체크
			if( MO_LeaderData == null ) {
				MO_LeaderData = ManagerCS.instance.GetBossRaidUserData( pLeaderAction.accidx );
			}

			if( pBattleManager.SupportList != null ) {
				MOSuppoterData.Clear( );
				for( int i = 0; i < pBattleManager.SupportList.Count; i++ ) {
					var Support = pBattleManager.SupportList[i].GetComponent<SupporterAction>( );

					if( Support != null ) {
						MOSuppoterData.Add( Support );
					}
				}
			}

			// Sorted so that heal-capable supporters are tried first by the self-heal check
			// further down.
			MOSuppoterData.Sort( ( SupporterAction a, SupporterAction b ) => {

				int A = 0;
				int B = 0;

				if( a.IsHealData( SKILL_KIND.PRIMARY1 ) || a.IsHealData( SKILL_KIND.PRIMARY2 ) ) { // <서포터> 1,2 스킬 힐계열이냐
					A = 3;
				}
				else { // <서포터> 둘다 없다면 0
					A = 0;
				}
				if( b.IsHealData( SKILL_KIND.PRIMARY1 ) || b.IsHealData( SKILL_KIND.PRIMARY2 ) ) { // <서포터> 1,2 스킬 힐계열이냐
					B = 3;
				}
				else { // <서포터> 둘다 없다면 0
					B = 0;
				}

				if( A > B )
					return -1;

				if( A < B )
					return 1;

				return a.cu_id.CompareTo( b.cu_id );
			}
			);


			if( pLeaderAction.GetMo_Role( ) == BossRaidRoleType.Dealer ) { // 내 역할군이 딜러인가?
				if( MO_LeaderData != null && EnemyObject != null && pBattleManager != null ) {

					float AtkDist = pLeaderAction.GetAttackTargetDistance();
					
					// In the dealer branch the ObjectUnit lookup happens only after a Shield was
					// found; if both exist ObjectUnit wins.
					if ( pLeaderAction.GetMODungeon_BossObjectCreation() == true ) {
						GameObject shield = GameObject.Find("Shield");
						if (shield != null) {
							EnemyObject = shield;

							GameObject objectUnit = GameObject.Find("ObjectUnit");
							if (objectUnit != null) {
								EnemyObject = objectUnit;
							}
						}
					}					

					if( GetEnemyDistance( EnemyObject ) < AtkDist + 0.3f ) {

						if( pLeaderAction.GetTroubleMoveLock() == false ) {

							// Casts every raid slot with a nonzero skillidx that is off cooldown;
							// the loop keeps going after a cast, so later slots are still checked
							// in the same frame.
							for( int i = 0; i < MO_LeaderData.raidActiveSkillList.Count; i++ ) {

								if( MO_LeaderData.raidActiveSkillList[i].skillidx != 0 ) { // 각성스킬을 제외한 액티브스킬
									if( pBattleManager.bRaidSkill[i] == true ) {
										continue;
									}
									if( pBattleManager.IsTotalCoolTime == true ) {
										continue;
									}

									List<int> plusTarget = new List<int>( );
									int MoTargetCuIdx = 0;

									Debug.LogWarning( MO_LeaderData.heroIdx + "번 영웅 " + ( MO_SKILL_NAME ) MO_LeaderData.raidActiveSkillList[i].skillidx + " 스킬 발동" );

									if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[i].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
										return;
									}

									pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
									pBattleManager.bRaidSkill[i] = true; // 스킬 쿨타임 시작
									pBattleManager.RaidSkillStartTime[i] = 0.0f; // 스킬 쿨타임 체크 초기화
									pBattleManager.SkillEff3[i + 3].SetActive( true );
									MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[i].suidx, plusTarget, MoTargetCuIdx );
								}
							}
						}

						// Self-heal first, then attack skills in the order leader PRIMARY2,
						// supporter PRIMARY2, leader PRIMARY1, supporter PRIMARY1; under the
						// trouble lock the leader's own skills are skipped.
						if( pLeaderAction.GetTroubleMoveLock() == false ) {
							if( MO_Dealer_HealSelfSkillCheck(false) ) {
								return;
							}

							if( LeaderPrimary2AtkSkillCheck( ) ) {
								return;
							}
							if( SupporterPrimary2AtkSkillCheck( ) ) {
								return;
							}

							if( LeaderPrimary1AtkSkillCheck( ) ) {
								return;
							}
							if( SupporterPrimary1AtkSkillCheck( ) ) {
								return;
							}
						}
						else {
							if ( MO_Dealer_HealSelfSkillCheck(true) ) {
								return;
							}

							if ( SupporterPrimary2AtkSkillCheck() ) {
								return;
							}
							
							if ( SupporterPrimary1AtkSkillCheck() ) {
								return;
							}
						}
					}
				}
			}
			else if( pLeaderAction.GetMo_Role( ) == BossRaidRoleType.Tanker ) { // 내 역할군이 탱커인가?

				List<GetBuffData> buffInfo = pLeaderAction.GetHeroBuffInfo();

				if( MO_LeaderData != null && EnemyObject != null && pBattleManager != null ) {
					float AtkDist = pLeaderAction.GetAttackTargetDistance();

					// In the tanker branch ObjectUnit is looked up even when no Shield exists;
					// whichever is found last becomes the target.
					if ( pLeaderAction.GetMODungeon_BossObjectCreation() == true ) {
						GameObject shield = GameObject.Find("Shield");
						if (shield != null) {
							EnemyObject = shield;
						}
						GameObject objectUnit = GameObject.Find("ObjectUnit");
						if (objectUnit != null) {
							EnemyObject = objectUnit;
						}
					}

					if( GetEnemyDistance( EnemyObject ) < AtkDist + 0.3f ) {
						// 시련극복은 UpdateMO_TankerSkill_OVERCOME_TRIAL_Check 에서 조건 체크
						if( pLeaderAction.GetTroubleMoveLock() == false ) {
							for( int i = 0; i < MO_LeaderData.raidActiveSkillList.Count; i++ ) {

								if( MO_LeaderData.raidActiveSkillList[i].skillidx == 2 ) { // 강력한 외침 (각성스킬) 
									if( pBattleManager.bRaidSkill[i] == true ) {
										continue;
									}
									if( pBattleManager.IsTotalCoolTime == true ) {
										continue;
									}

									// The casting state comes from the MonsterAction on the
									// current target.
									bool MoBossSkill_Casting = EnemyObject.GetComponent<MonsterAction>( ).BossSkillCastingNow( ); // 캐스팅 스킬 체크
									if( MoBossSkill_Casting == false ) {
										continue;
									}

									List<int> plusTarget = new List<int>( );
									int MoTargetCuIdx = 0;

									Debug.LogWarning( MO_LeaderData.heroIdx + "번 영웅 강력한 외침 발동" );

									if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[i].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
										return;
									}

									pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
									pBattleManager.bRaidSkill[i] = true; // 스킬 쿨타임 시작
									pBattleManager.RaidSkillStartTime[i] = 0.0f; // 스킬 쿨타임 체크 초기화
									pBattleManager.SkillEff3[i + 3].SetActive( true );
									MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[i].suidx, plusTarget, MoTargetCuIdx );

								}
							}

							for( int i = 0; i < MO_LeaderData.raidActiveSkillList.Count; i++ ) {

								if( MO_LeaderData.raidActiveSkillList[i].skillidx == 1 ) { // 도발 (각성스킬) 
									if( pBattleManager.bRaidSkill[i] == true ) {
										continue;
									}
									if( pBattleManager.IsTotalCoolTime == true ) {
										continue;
									}

									List<int> plusTarget = new List<int>( );
									int MoTargetCuIdx = 0;

									Debug.LogWarning( MO_LeaderData.heroIdx + "번 영웅 도발 스킬 발동" );

									if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[i].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
										return;
									}

									pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
									pBattleManager.bRaidSkill[i] = true; // 스킬 쿨타임 시작
									pBattleManager.RaidSkillStartTime[i] = 0.0f; // 스킬 쿨타임 체크 초기화
									pBattleManager.SkillEff3[i + 3].SetActive( true );
									MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[i].suidx, plusTarget, MoTargetCuIdx );


								}
							}

							for( int i = 0; i < MO_LeaderData.raidActiveSkillList.Count; i++ ) {

								// Slots 4, 1 and 2 are left out here because they have their own
								// passes and conditions.
								if( MO_LeaderData.raidActiveSkillList[i].skillidx != 0 ) { // 각성스킬을 제외한 액티브스킬 : 조건부 스킬인 시련극복, 강력한 외침은 제외
									if( MO_LeaderData.raidActiveSkillList[i].skillidx == 4 ) {
										continue;
									}
									if( MO_LeaderData.raidActiveSkillList[i].skillidx == 1 ) {
										continue;
									}
									if( MO_LeaderData.raidActiveSkillList[i].skillidx == 2 ) {
										continue;
									}

									if( pBattleManager.bRaidSkill[i] == true ) {
										continue;
									}
									if( pBattleManager.IsTotalCoolTime == true ) {
										continue;
									}

									List<int> plusTarget = new List<int>( );
									int MoTargetCuIdx = 0;

									Debug.LogWarning( MO_LeaderData.heroIdx + "번 영웅 " + ( MO_SKILL_NAME ) MO_LeaderData.raidActiveSkillList[i].skillidx + " 스킬 발동" );

									if( !ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>( ).ActiveMoRaidSkill( MO_LeaderData.raidActiveSkillList[i].suidx, pLeaderAction.cu_id, ref plusTarget, ref MoTargetCuIdx ) ) { // 자리 찾기 실패시 끝냄
										return;
									}

									pBattleManager.SetTotalCoolTime( ); // 일괄 쿨타임 추가
									pBattleManager.bRaidSkill[i] = true; // 스킬 쿨타임 시작
									pBattleManager.RaidSkillStartTime[i] = 0.0f; // 스킬 쿨타임 체크 초기화
									pBattleManager.SkillEff3[i + 3].SetActive( true );
									MOConnection.instance.UsingSkill( pLeaderAction.cu_id, pLeaderAction.transform.position, pLeaderAction.transform.rotation.eulerAngles, 2, MO_LeaderData.raidActiveSkillList[i].suidx, plusTarget, MoTargetCuIdx );
								}

							}
						}

						// Same heal and attack chain as the dealer branch.
						if( pLeaderAction.GetTroubleMoveLock() == false ) {
							if( MO_Dealer_HealSelfSkillCheck(false) ) {
								return;
							}

							if( LeaderPrimary2AtkSkillCheck( ) ) {
								return;
							}
							if( SupporterPrimary2AtkSkillCheck( ) ) {
								return;
							}

							if( LeaderPrimary1AtkSkillCheck( ) ) {
								return;
							}
							if( SupporterPrimary1AtkSkillCheck( ) ) {
								return;
							}
						}
						else {
							if ( MO_Dealer_HealSelfSkillCheck(true) ) {
								return;
							}

							if ( SupporterPrimary2AtkSkillCheck() ) {
								return;
							}

							if ( SupporterPrimary1AtkSkillCheck() ) {
								return;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 서포터 일반스킬 - 전투 비전투 체크해서 AI 오토스킬 ( 힐계열 제외 )
	/// 힐부분을 제외하고 쓰도록 한다.
	/// </summary>
	private bool SupporterPrimary1AtkSkillCheck() {
		// Walks supporters in sorted order and maps each back to its index in the BattleManager
		// SupportList, because SupporterPrimaryAIForIdx takes that index. Heal PRIMARY1 skills are
		// skipped so only offensive ones fire here.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}
		for( int i = 0; i < MOSuppoterData.Count; i++ ) {
			// The range check does not depend on i, so it gives the same answer for every
			// supporter in one call; it can also retarget EnemyObject onto a Shield or ObjectUnit.
			if( MoDungeonAI_bInAtkDistance() ) { // 해당하는 모드에 맞는 공격거리에 있는지 체크

				for( int a = 0; a < pBattleManager.SupportList.Count; a++ ) {

					SupporterAction Support = pBattleManager.SupportList[a].GetComponent<SupporterAction>( );

					if( Support != null ) {

						if( Support.IsHealData(SKILL_KIND.PRIMARY1) == true ) { // 힐계열이면 패스
							continue;
						}

						if( Support == MOSuppoterData[i] ) { // < RaidSkill > Support PRIMARY1
							if( pBattleManager.SupporterPrimaryAIForIdx( a ) == true ) {
								// Returns true on the first cast and resets StartSkillWaitTime; a
								// false from the BattleManager or the supporter moves on to the
								// next candidate.
								if( Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY1 ) == true ) {
									StartSkillWaitTime = 0.0f;
									return true;
								}
							}
						}
					}
				}

			}
		}

		return false;
	}

	/// <summary>
	/// 서포터 궁극스킬 - 전투 비전투 체크해서 AI 오토스킬 (힐계열 제외)
	/// 힐부분을 제외하고 쓰도록 한다.
	/// </summary>
	private bool SupporterPrimary2AtkSkillCheck() {
		// Same as the PRIMARY1 version but for PRIMARY2, gated by SupporterPrimary2AIForIdx.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}
		for( int i = 0; i < MOSuppoterData.Count; i++ ) {
			if( MoDungeonAI_bInAtkDistance() ) { // 해당하는 모드에 맞는 공격거리에 있는지 체크

				for( int a = 0; a < pBattleManager.SupportList.Count; a++ ) {

					SupporterAction Support = pBattleManager.SupportList[a].GetComponent<SupporterAction>( );

					if( Support != null ) {

						if( Support.IsHealData(SKILL_KIND.PRIMARY2) == true ) { // 힐계열이면 패스
							continue;
						}

						if( Support == MOSuppoterData[i] ) { // < RaidSkill > Support PRIMARY2
							if( pBattleManager.SupporterPrimary2AIForIdx( a ) == true ) {
								if( Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY2 ) == true ) {
									StartSkillWaitTime = 0.0f;
									return true;
								}
							}
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 몬던탱커,딜러 - 아군선택일반, 아군선택궁극, 체력 비율체크 셀프 일반, 궁극(힐만 선별, 딜러는 셀프힐) 
	/// </summary>
	private bool LeaderPrimary2AtkSkillCheck() {

		// Tries only the leader's own PRIMARY2, and only when it is not a heal and the target is
		// in range.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}

		if( MoDungeonAI_bInAtkDistance() ) {
			// 우선순위 자기 자신 궁극스킬 힐계열 제외하고 쓴다.
			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY2 ) == false ) {
				if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY2 ) == true ) {
					StartSkillWaitTime = 0.0f;
					return true;
				}
			}
		}

		return false;
	}

	private bool LeaderPrimary1AtkSkillCheck() {

		// Same as the PRIMARY2 check, for the leader's PRIMARY1 skill.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}

		if( MoDungeonAI_bInAtkDistance() ) {
			// 우선순위 자기 자신 일반스킬 힐계열 제외하고 쓴다.
			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY1 ) == false ) {
				if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY1 ) == true ) {
					StartSkillWaitTime = 0.0f;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 몬던<딜러,탱커> - <딜러,탱커> 1 2 체력비율 대비 셀프힐 < 70% 체크  
	/// 우선순위 1.자신의 궁극스킬 2.아군선택궁극 3.자신의 일반스킬 4.아군선택일반
	/// </summary>
	private bool MO_Dealer_HealSelfSkillCheck( bool _Trouble ) {
		// Heals this leader when its HP is above zero and at most 70 percent of max. The test
		// casts maxHp to int and then multiplies by 0.7f: maxHp 1000 gives 700, so 700 heals and
		// 701 does not. Supporter heals here are also chosen by this leader's own HP.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}

		// With _Trouble true both self-cast steps are skipped and only supporter heals remain.
		if( _Trouble == false ) { // 군중제어기가 풀린상태
			// 나 셀프 우선
			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY2 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) {
					if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY2 ) ) { // 궁극기(Drawing Card) 조건(체력 비율<HP 70% 이하>)체크
						StartSkillWaitTime = 0.0f;
						return true;
					}
				}
			}
		}

		// Supporters are tried in the sorted order of MOSuppoterData; the match against
		// SupportList only confirms the supporter is still in that list before casting.
		for( int i = 0; i < MOSuppoterData.Count; i++ ) {
			if( MOSuppoterData[i].IsHealData( SKILL_KIND.PRIMARY2 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) {
					for( int j = 0; j < pBattleManager.SupportList.Count; j++ ) {
						SupporterAction Support = pBattleManager.SupportList[j].GetComponent<SupporterAction>( );

						if( Support != null ) {
							if( Support == MOSuppoterData[i] && Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY2 ) == true ) {
								StartSkillWaitTime = 0.0f;
								return true;
							}
						}
					}
				}
			}
		}

		if( _Trouble == false ) { // 군중제어기가 풀린상태
			// 나 셀프 우선
			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY1 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) {
					if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY1 ) ) { // 일반스킬(ActivateSkill) 조건(체력 비율<HP 70% 이하>)체크
						StartSkillWaitTime = 0.0f;
						return true;
					}
				}
			}
		}

		for( int i = 0; i < MOSuppoterData.Count; i++ ) {
			if( MOSuppoterData[i].IsHealData( SKILL_KIND.PRIMARY1 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) {
					for( int j = 0; j < pBattleManager.SupportList.Count; j++ ) {
						SupporterAction Support = pBattleManager.SupportList[j].GetComponent<SupporterAction>( );

						if( Support != null ) {
							if( Support == MOSuppoterData[i] && Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY1 ) == true ) {
								StartSkillWaitTime = 0.0f;
								return true;
							}
						}
					}
				}
			}
		}

		return false; // 힐 아군들이 없음.
	}

	/// <summary>
	/// 몬던힐러 - 아군 체력 비율을 체크해서 리더/서포터 힐스킬 사용
	/// </summary>
	private bool MO_Healer_HealSkillCheck( List<MoUserData> _targetCuIdxList, bool _Trouble ) {
		// Heal order for the healer: own PRIMARY2 on an ally at or below half HP, supporter
		// PRIMARY2, own PRIMARY1 on an ally at or below half HP, supporter PRIMARY1. Allies are
		// scanned in the role order of MoLeader_HealSortData, which includes this leader. Example:
		// maxHp 1000 gives a threshold of 500.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}

		if( _Trouble == false ) { // 군중제어기가 풀린상태

			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY2 ) == true ) { // 궁극기(Drawing Card)
				// 리더1,2 우선 선택 AI
				for( int i = 0; i < MoLeader_HealSortData.Count; i++ ) {                     // 힐러1,2
					LeaderAction LA = MoLeader_HealSortData[i];                              // 탱커<TANKER>1,2
					if( (int)LA.pLeaderData.CurrentHP > 0 && (int)LA.pLeaderData.CurrentHP <= ( int )LA.pLeaderData.Datas.maxHp * 0.5f ) { // 조건체크 - 궁극기 (체력 비율<팀원 50% 이하>)

						// The index in _targetCuIdxList, not the cu_id, is what
						// BossRaidAIHealTarget receives; if SetHeroSkill_AI then fails, the loop
						// moves on to the next ally.
						for( int j = 0; j < _targetCuIdxList.Count; j++ ) {
							if( _targetCuIdxList[j].cu_id == LA.cu_id ) {
								// 해당 인덱스를 사용하기 위해 리더 자리 찾기 하는 함수안에서 보고 위치 찾아서 알려주기.
								pBattleManager.BossRaidAIHealTarget( j ); // ▶해당 멤버의 카드 인덱스 -> PlusTarget
							}
						}

						if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY2 ) ) {
							StartSkillWaitTime = 0.0f;
							return true;
						}
					}
				}
			}
		}

		// 서포터1,2 궁극기 우선 선택
		for( int j = 0; j < MOSuppoterData.Count; j++ ) {
			if( MOSuppoterData[j].IsHealData( SKILL_KIND.PRIMARY2 ) ) {
				// Supporter heals use a 70 percent test on this healer's own HP rather than on the
				// ally chosen above.
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) { // 힐체크 
					for( int k = 0; k < pBattleManager.SupportList.Count; k++ ) {
						SupporterAction Support = pBattleManager.SupportList[k].GetComponent<SupporterAction>( );

						if( Support != null ) {
							if( Support == MOSuppoterData[j] && Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY2 ) == true ) {
								StartSkillWaitTime = 0.0f;
								return true;
							}
						}
					}
				}
			}
		}

		if( _Trouble == false ) { // 군중제어기가 풀린상태

			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY1 ) == true ) { // 일반스킬(ActivateSkill)
																			 // 리더1,2 우선 선택 AI
				for( int i = 0; i < MoLeader_HealSortData.Count; i++ ) {                     // 힐러1,2
					LeaderAction LA = MoLeader_HealSortData[i];                              // 탱커<TANKER>1,2
					if( (int)LA.pLeaderData.CurrentHP > 0 && (int)LA.pLeaderData.CurrentHP <= ( int )LA.pLeaderData.Datas.maxHp * 0.5f ) { // 힐체크 

						for( int j = 0; j < _targetCuIdxList.Count; j++ ) {
							if( _targetCuIdxList[j].cu_id == LA.cu_id ) {
								// 해당 인덱스를 사용하기 위해 리더 자리 찾기 하는 함수안에서 보고 위치 찾아서 알려주기.
								pBattleManager.BossRaidAIHealTarget( j ); // ▶해당 멤버의 카드 인덱스 -> PlusTarget
							}
						}

						if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY1 ) ) {
							StartSkillWaitTime = 0.0f;
							return true;
						}
					}
				}
			}
		}

		// 서포터1,2 일반기 우선 선택
		for( int j = 0; j < MOSuppoterData.Count; j++ ) {
			if( MOSuppoterData[j].IsHealData( SKILL_KIND.PRIMARY1 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) { // 힐체크
					for( int k = 0; k < pBattleManager.SupportList.Count; k++ ) {
						SupporterAction Support = pBattleManager.SupportList[k].GetComponent<SupporterAction>( );

						if( Support != null ) {
							if( Support == MOSuppoterData[j] && Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY1 ) == true ) {
								StartSkillWaitTime = 0.0f;
								return true;
							}
						}
					}
				}
			}
		}

		return false; // 힐 아군들이 없음.
	}

	/// <summary>
	/// 탐험모드 - 아군범위(일반1,2 궁극1,2) AI 오토스킬
	/// </summary>
	private bool AdventureHealSkillCheck( bool _Trouble ) {

		// Heal chain for ordinary stages, all keyed to this leader's own HP at or below 70
		// percent: own PRIMARY2, a supporter whose PRIMARY2 the BattleManager reports as a heal,
		// own PRIMARY1, then supporter PRIMARY1 heals. A leader with HP at or below zero never
		// heals.
		if( StartSkillWaitTime < 2.0f ) {
			return false;
		}

		if( (int)pLeaderAction.pLeaderData.CurrentHP <= 0 ) {
			return false;
		}

		if( _Trouble == false ) { // 군중제어기가 풀린상태
			// 나 셀프 우선
			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY2 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) {
					if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY2 ) ) { // 궁극기(Drawing Card) 조건(체력 비율<HP 70% 이하>)체크
						StartSkillWaitTime = 0.0f;
						return true;
					}
				}
			}
		}

		if( (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) { // 70% 이하 체크
			// Supporters are picked by SupportList index through the BattleManager heal checks,
			// not by the sorted MOSuppoterData list; these steps run even under the trouble lock.
			for( int i = 0; i < pBattleManager.SupportList.Count; i++ ) {
				SupporterAction Support = pBattleManager.SupportList[i].GetComponent<SupporterAction>( );

				if( Support != null ) {
					if( pBattleManager.SupporterPrimary2HealAIForIdx( i ) == true ) { // 힐타입만 체크

						if( Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY2 ) ) { // 궁극기(Drawing Card) 조건(체력 비율<HP 70% 이하>)체크
							StartSkillWaitTime = 0.0f;
							return true;
						}
					}
				}
			}
		}

		if( _Trouble == false ) { // 군중제어기가 풀린상태
			// 나 셀프 우선
			if( pLeaderAction.IsHealSkill( SKILL_KIND.PRIMARY1 ) ) {
				if( (int)pLeaderAction.pLeaderData.CurrentHP > 0 && (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) {
					if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY1 ) ) { // 일반스킬(ActivateSkill) 조건(체력 비율<HP 70% 이하>)체크
						StartSkillWaitTime = 0.0f;
						return true;
					}
				}
			}
		}

		if( (int)pLeaderAction.pLeaderData.CurrentHP <= ( int )pLeaderAction.pLeaderData.Datas.maxHp * 0.7f ) { // 70% 이하 체크
			for( int i = 0; i < pBattleManager.SupportList.Count; i++ ) {
				SupporterAction Support = pBattleManager.SupportList[i].GetComponent<SupporterAction>( );

				if( Support != null ) {
					if( pBattleManager.SupporterPrimaryHealAIForIdx( i ) == true ) {  // 힐타입만 체크

						if( Support.SetSupportSkill_AI( SKILL_KIND.PRIMARY1 ) ) {  // 일반스킬(ActivateSkill) 조건(체력 비율<HP 70% 이하>)체크
							StartSkillWaitTime = 0.0f;
							return true;
						}
					}
				}
			}
		}

		return false; // 힐 아군들이 없음.
	}


	/// <summary>
	/// 시련의 동굴 MO_DUNGEON 전용
	/// AI 공격범위안에 드냐
	/// </summary>
	public bool MoDungeonAI_bInAtkDistance() {
		// Answers whether the current target is within attack distance plus 0.3, using the
		// collider-adjusted GetEnemyDistance. As a side effect it may replace EnemyObject with a
		// Shield or ObjectUnit while a boss object exists, so callers see the new target
		// afterwards.
		if( pLeaderAction.GetMoDungeon_BossDisappear() == true && pLeaderAction.GetMODungeon_BossObjectCreation() == false ) {
			return false;
		}

		if( EnemyObject == null ) {
			return false;
		}

		// Without a BattleManager the answer is always false.
		if( pBattleManager != null ) {
			float AtkDist = pLeaderAction.GetAttackTargetDistance( );
			
			if ( pLeaderAction.GetMODungeon_BossObjectCreation() == true ) {
				GameObject shield = GameObject.Find("Shield");
				if (shield != null) {
					EnemyObject = shield;
				}
				GameObject objectUnit = GameObject.Find("ObjectUnit");
				if (objectUnit != null) {
					EnemyObject = objectUnit;
				}
			}

			if( GetEnemyDistance( EnemyObject ) < AtkDist + 0.3f ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 공격범위 목표물 찾기
	/// </summary>
	public GameObject Find_TargetObject_InRange(float _MaxDistance, bool _IsSkill) {
		// Picks one target for ordinary stages. Priority: the goblin when bGoblinTarget is set,
		// otherwise the nearest valid monster or goblin in EnemyList within _MaxDistance, then the
		// BattleManager goblin, then the nearest unopened treasure box within range. Returns null
		// when nothing qualifies.
		GameObject targetObject = null;
		MonsterAction monsterAction = null;

		// 10000 is the starting best distance, so the first in-range candidate replaces it.
		float distance = 10000.0f;
		float compareDistance = 0.0f;
		int select = -1;
		bool bBossFind = false;

		if( pBattleManager == null ) {
			return null;
		} // if( pBattleManager == null )

		if( bGoblinTarget == true && pBattleManager.GoblinObject != null ) {
			return pBattleManager.GoblinObject;
		}

		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) { // 몬스터.골렘

			targetObject = ManagerCS.instance.EnemyList[i];

			if( targetObject == null ) {
				continue;
			} // if( targetObject == null )

			monsterAction = targetObject.GetComponent<MonsterAction>( );


			if( monsterAction == null ) {
				GoblinAction goblinAction = targetObject.GetComponent<GoblinAction>( );
				if(  goblinAction != null ) {

					if( goblinAction.GoblinHP <= 0 ) {
						continue;
					} // if( goblinAction.GoblinHP <= 0 )

					if( goblinAction.CurrentAnimationData == null ) {
						continue;
					} // if( goblinAction.CurrentAnimationData == null )

					compareDistance = GetEnemyDistance( targetObject );
		
					if( compareDistance > _MaxDistance ) {
						 continue;
					} // if( _AtkRadius <= compareDistance )

					// The <= comparison means a later candidate at an equal distance replaces an
					// earlier one.
					if( compareDistance <= distance ) {
						distance = compareDistance;
						select = i;
					} // if( compareDistance <= distance )
				}
				else {
					continue;
				}
				continue;
			} // if( monsterAction == null )

			if( monsterAction.MonsterHP <= 0 ) {
				continue;
			} // if( monsterAction.MonsterHP <= 0 )

			if( monsterAction.AnimationObject == null ) {
				continue;
			} // if( monsterAction.AnimationObject == null )

			if( monsterAction.GetHide() == true ) {
				continue;
			}

			if( monsterAction.GetShadowMode() == true ) {
				continue;
			}

			if( monsterAction.GetReservationReady() == true ) {
				continue;
			}

			// In auto move mode, outside the MODUNGEON and defense game types, devil, boss and
			// unique monsters are chosen ahead of other monsters and without the _MaxDistance
			// limit; once one is found, ordinary monsters are no longer compared. Example: a boss
			// at 8 and a plain monster at 3 yields the boss.
			if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE && ManagerCS.instance.IsAutoMoveMode == true ) {
				if( ManagerCS.instance.GameType != GAME_TYPE.DEFENSE_GAME_TYPE ) {
					if( monsterAction.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE || monsterAction.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE || monsterAction.MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE ) {
						compareDistance = GetEnemyDistance( targetObject );

						if( bBossFind == false ) {
							distance = compareDistance;
							select = i;
							bBossFind = true;
						}
						else if( compareDistance <= distance ) {
							distance = compareDistance;
							select = i;
						}
					}
				}
			}

			if( bBossFind == false ) {
				compareDistance = GetEnemyDistance( targetObject );

				if( compareDistance > _MaxDistance ) {
					continue;
				} // if( _AtkRadius <= compareDistance )

				if( compareDistance <= distance ) {
					distance = compareDistance;
					select = i;
				} // if( compareDistance <= distance )
			}
		} // for( int i = 0; i < targetList.Count; ++i )


		if( select > -1 ) {
			return ManagerCS.instance.EnemyList[ select ];
		} // if( select != -1 )

		// Reached only when no enemy was selected, so an existing goblin beats treasure boxes.
		if( pBattleManager.GoblinObject != null ) {
			return pBattleManager.GoblinObject;
		}

		distance = 10000.0f;
		compareDistance = 0.0f;
		select = -1;

		for( int i = 0; i < pBattleManager.TresureBoxList.Count; ++i ) {
			targetObject = pBattleManager.TresureBoxList[i];

			if( targetObject == null ) {
				continue;
			}

			if( targetObject.GetComponent<BoxAction>().IsBoxOpen == true ) {
				continue;
			} // if( monsterAction.AnimationObject == null )

			// Boxes use plain center-to-center distance, with no collider radius removed.
			compareDistance = Vector3.Distance( pLeaderAction.transform.position, targetObject.transform.position );

			if( compareDistance > _MaxDistance ) {
				continue;
			} // if( _AtkRadius <= compareDistance )

			if( compareDistance <= distance ) {
				distance = compareDistance;
				select = i;
			} // if( compareDistance <= distance )
		} // for( int i = 0; i < targetList.Count; ++i )

		if( select > -1 ) {
			return pBattleManager.TresureBoxList[select];
		} // if( select != -1 )

		return null;
	}

	/// <summary>
	/// MO_DUNGEON - 전용
	/// 공격범위 목표물 찾기
	/// </summary>
	public GameObject Find_MO_TargetObject_InRange(float _MaxDistance, bool _IsSkill) {

		// MODUNGEON search: only monsters of the MO boss type are considered, and only in
		// MODUNGEON auto move mode, after the same hide, shadow and reservation filters as the
		// ordinary search. A successful pick also records the boss collider radius in
		// targetRadius.
		GameObject targetObject = null;
		MonsterAction monsterAction = null;

		// Starting the best distance at _MaxDistance means only targets within that range can be
		// chosen.
		float distance = _MaxDistance;
		float compareDistance = 0.0f;
		int select = -1;

		if( pBattleManager == null ) {
			return null;
		} // if( pBattleManager == null )

		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) { // 몬스터.골렘

			targetObject = ManagerCS.instance.EnemyList[i];

			if( targetObject == null ) {
				continue;
			} // if( targetObject == null )

			monsterAction = targetObject.GetComponent<MonsterAction>( );


			if( monsterAction == null ) {
				continue;
			} // if( monsterAction == null )

			if( monsterAction.MonsterHP <= 0 ) {
				continue;
			} // if( monsterAction.MonsterHP <= 0 )

			if( monsterAction.AnimationObject == null ) {
				continue;
			} // if( monsterAction.AnimationObject == null )

			if( monsterAction.GetHide() == true ) {
				continue;
			}

			if( monsterAction.GetShadowMode() == true ) {
				continue;
			}

			if( monsterAction.GetReservationReady() == true ) {
				continue;
			}
			  
			if( ManagerCS.instance.IsMO_AutoMoveMode == true ) {
				if( monsterAction.MonsterType == MONSTER_TYPE.MO_BOSS_MONSTER_TYPE ) {
					compareDistance = GetEnemyDistance( targetObject );

					if( compareDistance <= distance ) {
						distance = compareDistance;
						select = i;
						bFirstBossTargetting = true;
					}
		   		}
			}
		} // for( int i = 0; i < targetList.Count; ++i )


		if( select > -1 ) {
			if( bFirstBossTargetting ) {
				targetRadius = GetMO_TargetRadiusDistance( ManagerCS.instance.EnemyList[ select ] );
			}
			return ManagerCS.instance.EnemyList[ select ];
		} // if( select != -1 )

		return null;
	}

	/// <summary>
	/// 공격범위 모든 목표물 찾기
	/// </summary>
	public List<MultiTargetData> Find_AllTargetObjects(float _MaxDistance) {

		// Gathers every valid target within _MaxDistance with its collider-adjusted distance,
		// sorted nearest first. Returns an empty list in lobby mode, without a BattleManager, or
		// with an empty EnemyList.
		List<MultiTargetData> result = new List<MultiTargetData>();

		if( pLeaderAction == null ) {
			pLeaderAction = gameObject.GetComponentInParent<LeaderAction>( );
		}

		if( pLeaderAction.GetLobbyMode() == true ) {
			return result;
		}

		if( pBattleManager == null ) {
			return result;
		} // if( pBattleManager == null )

		float compareDistance = 0.0f;

		// With goblin targeting on, a dead or unanimated goblin ends the search with an empty
		// list, and a goblin in range is returned as the only entry.
		if( bGoblinTarget == true && pBattleManager.GoblinObject != null ){
			GoblinAction goblinAction = pBattleManager.GoblinObject.GetComponent<GoblinAction>( );
			if( goblinAction != null ) {
				if( goblinAction.GoblinHP <= 0 ) {
					return result;
				} // if( goblinAction.GoblinHP <= 0 )

				if( goblinAction.CurrentAnimationData == null ) {
					return result;
				}

				compareDistance = GetEnemyDistance( pBattleManager.GoblinObject );

				if( compareDistance <= _MaxDistance ) {
					MultiTargetData data = new MultiTargetData();
					data.Distance = compareDistance;
					data.TargetObject = pBattleManager.GoblinObject;

					result.Add( data );

					return result;
				}
			}
		}

		Debug.LogWarning( ManagerCS.instance.EnemyList.Count );

		if( ManagerCS.instance.EnemyList.Count <= 0 ) {
			Debug.Log("< Enemy Count 0 >");
			return result;
		}

		GameObject targetObject = null;
		MonsterAction monsterAction = null;

		MultiTargetData data1 = null;

		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) { // 몬스터.골렘

			targetObject = ManagerCS.instance.EnemyList[i];

			if( targetObject == null ) {
				continue;
			} // if( targetObject == null )

			monsterAction = targetObject.GetComponent<MonsterAction>( );


			if( monsterAction == null ) {
				GoblinAction goblinAction = targetObject.GetComponent<GoblinAction>( );
				if(  goblinAction != null ) {

					if( goblinAction.GoblinHP <= 0 ) {
						continue;
					} // if( goblinAction.GoblinHP <= 0 )

					if( goblinAction.CurrentAnimationData == null ) {
						continue;
					}

					compareDistance = GetEnemyDistance( targetObject );

					if( compareDistance <= _MaxDistance ) {
						data1 = new MultiTargetData();
						data1.Distance = compareDistance;
						data1.TargetObject = targetObject;

						result.Add( data1 );
					}
				}
				else{
					continue;
				}
			}
			else {
				if( monsterAction.MonsterHP <= 0 ) {
					continue;
				} // if( monsterAction.MonsterHP <= 0 )

				if( monsterAction.AnimationObject == null ) {
					continue;
				} // if( monsterAction.AnimationObject == null )

				// Unlike the single-target search, hidden monsters are not filtered out here.
				if( monsterAction.GetShadowMode() == true ) {
					continue;
				}

				if( monsterAction.GetReservationReady() == true ) {
					continue;
				}

				compareDistance = GetEnemyDistance( targetObject );

				if( compareDistance <= _MaxDistance ) {
					data1 = new MultiTargetData();
					data1.Distance = compareDistance;
					data1.TargetObject = targetObject;

					result.Add( data1 );
				}
			}
		} // for( int i = 0; i < targetList.Count; ++i )

		// The BattleManager goblin is appended last. With goblin targeting on it is given exactly
		// _MaxDistance, so it always passes the range test and sorts after nearer targets;
		// otherwise its plain center distance is used.
		if( pBattleManager.GoblinObject != null ) {
			if( bGoblinTarget == true ) {
				compareDistance = _MaxDistance;
			}
			else {
				compareDistance = Vector3.Distance( pLeaderAction.transform.position, pBattleManager.GoblinObject.transform.position );
			}

			if( compareDistance <= _MaxDistance ) {
				data1 = new MultiTargetData();
				data1.Distance = compareDistance;
				data1.TargetObject = pBattleManager.GoblinObject;

				result.Add( data1 );
			}
		} // if( select != -1 )

		if( result.Count == 0 ) {
			return result;
		}

		// Ascending distance; equal distances can come out in either order because List.Sort is
		// not stable.
		result.Sort(delegate(MultiTargetData m1, MultiTargetData m2) {
			return m1.Distance.CompareTo(m2.Distance);
		}
		); //sort list
		return result;
	}

	public Vector3 Get_TargetFrontPosition(float _TargetDistance) {
		// Returns the point on the straight line toward the target where the leader should stop.
		// With a target it moves the collider-adjusted distance minus (_TargetDistance - 0.1),
		// clamped at zero. Example: distance 5 and _TargetDistance 2 give a 3.1-unit step;
		// distance 1.5 gives zero, i.e. the leader's own position.
		Vector3 targetDirect = Vector3.zero;
		float targetMoveDistance = 0.0f;

		Vector3 targetPosition = Vector3.zero;

		if( EnemyObject == null ) {
			// With no target it aims 0.2 short of ExitPosition; if the leader already stands there
			// the direction normalizes to zero and the result is the leader's own position.
			targetDirect = ( ExitPosition - pLeaderAction.transform.position ).normalized;

			targetMoveDistance = Vector3.Distance( pLeaderAction.transform.position, ExitPosition ) - 0.2f;

			if( targetMoveDistance <= 0 ) {
				targetMoveDistance = 0.0f;
			}
		
			targetPosition = pLeaderAction.transform.position + targetDirect * targetMoveDistance;

			return targetPosition;
		}

		targetDirect = ( EnemyObject.transform.position - pLeaderAction.transform.position ).normalized;

		targetMoveDistance = GetEnemyDistance( EnemyObject ) - ( _TargetDistance - 0.1f );

		if( targetMoveDistance <= 0 ) {
		    targetMoveDistance = 0.0f;
		}

		targetPosition = pLeaderAction.transform.position + targetDirect * targetMoveDistance;

		return targetPosition;
	}

	/// <summary>
	/// 시련의동굴에서 보스가 다시 공격가능상태일때(보스 사라짐 or 보스 쉴드) 사거리,타겟반지름 원상복귀
	/// </summary>
	public void BossNavMeshReset() {
		// Restores the boss agent radius that Get_MOTargetFrontPosition shrinks: the shield radius
		// while a boss object exists, otherwise targetRadius when the boss is attackable; when the
		// boss has vanished without an object the radius is left alone. UpdateMoDungeonAI calls it
		// just before starting an attack.
		if( EnemyObject == null ) {
			return;
		}

		if( pLeaderAction != null ) {
			
			if ( pLeaderAction.GetMODungeon_BossObjectCreation() ) { // 보스 생성시
				EnemyObject.GetComponent<NavMeshAgent>().radius = sahakanShieldRadius;
			}
			else if( pLeaderAction.GetMoDungeon_BossDisappear() == false ) { // 보스 공격가능상태
				EnemyObject.GetComponent<NavMeshAgent>().radius = targetRadius;
			}
		}
	}

	/// <summary>
	/// 시련의동굴 전용
	/// 몬스터들의 NavMeshAgent 반지름을 최소로 하고, 정지거리를 타겟반지름(오브젝트 생성시 쉴드반지름)으로 셋팅한다.
	/// </summary>
	public Vector3 Get_MOTargetFrontPosition( float _TargetDistance ) {
		// MODUNGEON variant: with no target it behaves like Get_TargetFrontPosition, otherwise it
		// returns the target's own position and leaves the stopping point to the NavMeshAgent
		// settings made below.
		Vector3 targetDirect = Vector3.zero;
		float targetMoveDistance = 0.0f;

		Vector3 targetPosition = Vector3.zero;

		if( EnemyObject == null ) {
			targetDirect = ( ExitPosition - pLeaderAction.transform.position ).normalized;

			targetMoveDistance = Vector3.Distance( pLeaderAction.transform.position, ExitPosition ) - 0.2f;

			if( targetMoveDistance <= 0 ) {
				targetMoveDistance = 0.0f;
			}

			targetPosition = pLeaderAction.transform.position + targetDirect * targetMoveDistance;

			return targetPosition;
		}

		GameObject targetObject = null;
		NavMeshAgent pMapNavMesh = null;

		// Every enemy agent radius shrinks to 0.001, so the distance kept from the boss comes from
		// this leader's stopping distance instead of the boss agent's radius.
		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) { // 몬스터.골렘
			targetObject = ManagerCS.instance.EnemyList[i];

			if( targetObject == null ) {
				continue;
			} // if( targetObject == null )

			pMapNavMesh = targetObject.GetComponent<NavMeshAgent>();

			if( pMapNavMesh != null ) {
				pMapNavMesh.radius = 0.001f;
			}
		}

		// While a boss object exists the shield radius set through SetSahakanShieldRadius is used;
		// otherwise the boss radius captured during targeting.
		if ( pLeaderAction.GetMODungeon_BossObjectCreation() ) { // 오브젝트 생성시
			transform.root.GetComponent<NavMeshAgent>().stoppingDistance = sahakanShieldRadius;
		}
		else {
			transform.root.GetComponent<NavMeshAgent>().stoppingDistance = targetRadius;
		}

		//이전까지 목표물이 타워이어서 우리가 최적의 위치를 찾아줘야 했지만
		//이젠 보스가 근접 하지않고 우릴 기다릴것이니 NavMesh가 알아서 최적의 위치로 이동시켜줌
		return EnemyObject.transform.position;
	}

	public Vector3 Get_TargetPosition() {
		// Falls back to ExitPosition when there is no target.
		if( EnemyObject == null ) {
			return ExitPosition;
		} // if( EnemyObject == null )
		
		return EnemyObject.transform.position;
	}

	public Vector3 Get_ExitPosition() {
		return ExitPosition;
	}

	/// <summary>
	/// Ties the given object's lifetime to this component; OnDestroy destroys it.
	/// </summary>
	public void whoThisScriptsCall(GameObject obj) {
		destroyTarget = obj;
	}

	void OnDestroy() {
		if (destroyTarget != null)
			Destroy (destroyTarget);
	}

	public GameObject Get_TargetObject() {
		// Returns the current target only if still valid. A goblin is returned with no HP check; a
		// monster is dropped when dead, shadowed or reserved; any other object, such as a treasure
		// box, is returned as is. Unlike Get_AttackEnemy it never clears EnemyObject.
		if( EnemyObject == null ) {
			return null;
		}

		if( EnemyObject.GetComponent<GoblinAction>() != null ) {
			return EnemyObject;
		}

		MonsterAction monsterAction = EnemyObject.GetComponent<MonsterAction>();
		if( monsterAction != null && monsterAction.MonsterHP <= 0 ) {
			return null;
		}

		if( monsterAction != null ) {
			if( monsterAction.GetShadowMode() == true ) {
				return null;
			}

			if( monsterAction.GetReservationReady() == true ) {
				return null;
			}
		}

		return EnemyObject;
	}

	public void AIUnitTargetSetting(){
		GameObject targetObject = null;

		// Leaves EnemyObject on the last non-null entry of EnemyList, with no distance or health
		// check; with an empty or all-null list the target is unchanged.
		for( int i = 0; i < ManagerCS.instance.EnemyList.Count; i++ ) { // 몬스터.골렘
			targetObject = ManagerCS.instance.EnemyList[i];

			if( targetObject == null ) {
				continue;
			} // if( targetObject == null )

			EnemyObject = targetObject;
		}
	}

	public void Set_TargetObject (GameObject _targetObject) {
		// 보스 트랩 제외
		if (_targetObject != null) {
			if (_targetObject.tag.Equals("BOSS_TRAP")) {
				EnemyObject = null;
			}
			else {
				EnemyObject = _targetObject;
			}
		}
		else {
			EnemyObject = _targetObject;
		}
	}

	public bool IsMove_Mode() {
		return IsNormalMoveMode;
	}

	public bool IsMoveAccel_Mode() {
		return IsAccelMoveMode;
	}

	public bool IsTargetRange(float _Distance) {
		// Uses the collider-adjusted distance, so a target whose edge is within _Distance counts
		// even when its center is farther.
		if( EnemyObject == null ) {
			return false;
		}

		float targetDistance = GetEnemyDistance( EnemyObject );

		if( targetDistance <= _Distance ) {
			return true;
		}

		return false;
	}

	public void SetThinkTime() {
		// Acts only in auto move mode for the current game type. It stops the attack and starts a
		// think pause of ThinkTime, 0.1 seconds from Awake, during which both update paths return
		// early after counting time.
		if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE ) {
			if( ManagerCS.instance.IsAutoMoveMode == false ) {
				return;
			}
		}
		else {
			if( ManagerCS.instance.IsMO_AutoMoveMode == false ) {
				return;
			}
		}

		IsThinkMode = true;
		StartThinkTime = 0.0f;

		pLeaderAction.StopAttack();
	}

	public bool Get_AttackEnemy() {
		// Validates the target by tag: treasure boxes must be unopened, goblins alive, and
		// anything else must be a live, unshadowed, unreserved monster. Every failure also clears
		// EnemyObject, so a later AI frame picks a new target.
		if( EnemyObject == null ) {
			return false;
		} // if( EnemyObject == null )

		if( EnemyObject.tag.Equals( "TREASUREBOX" ) ) {
			BoxAction boxAction = EnemyObject.GetComponent<BoxAction>();
			if( boxAction == null ) {
				EnemyObject = null;
				return false;
			}
			if( boxAction.IsBoxOpen == true ) {
				EnemyObject = null;
				return false;
			}
		} else if( EnemyObject.tag.Equals("GOBLIN") ) {
			GoblinAction goblinAction = EnemyObject.GetComponent<GoblinAction>();
			if( goblinAction == null ) {
				EnemyObject = null;
				return false;
			}

			if( goblinAction.GoblinHP <= 0 ) {
				EnemyObject = null;
				return false;
			}
		} else {
			MonsterAction monsterAction = EnemyObject.GetComponent<MonsterAction>();
			if( monsterAction == null ) {
				EnemyObject = null;
				return false;
			}

			if( monsterAction.MonsterHP <= 0 ) {
				EnemyObject = null;
				return false;
			}

			if( monsterAction.GetShadowMode() == true ) {
				EnemyObject = null;
				return false;
			}

			if( monsterAction.GetReservationReady() == true ) {
				EnemyObject = null;
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Distance between edges rather than centers: the center distance minus 70 percent of each
	/// collider radius scaled by its x scale. Example: centers 5 apart, monster radius 1 at scale 2
	/// and leader agent radius 0.5 at scale 1 give 5 - 1.4 - 0.35 = 3.25. Overlapping bodies give a
	/// negative result; objects that are neither monster nor goblin get plain center distance.
	/// </summary>
	private float GetEnemyDistance(GameObject _EnemyObject) {
		float targetDistance = Vector3.Distance( pLeaderAction.transform.position, _EnemyObject.transform.position );

		MonsterAction monsterAction = _EnemyObject.GetComponent<MonsterAction>(); //몬스터

		if( monsterAction != null ) {
			float targetRadius = monsterAction.charController.radius * 0.7f * _EnemyObject.transform.localScale.x + pLeaderAction.pNavMesh.radius * 0.7f * pLeaderAction.transform.localScale.x;

			targetDistance -= targetRadius;
		}
		else {
			GoblinAction goblinAction = _EnemyObject.GetComponent<GoblinAction>(); //골렘
			if( goblinAction != null ) {
				float targetRadius = goblinAction.GetComponent<CharacterController>().radius * 0.7f * _EnemyObject.transform.localScale.x + pLeaderAction.pNavMesh.radius * 0.7f * pLeaderAction.transform.localScale.x;

				targetDistance -= targetRadius;
			}
		}

		return targetDistance;
	}

	/// <summary>
	/// MO_DUNGEON - 전용
	/// </summary>
	private float GetMOEnemyDistance( GameObject _EnemyObject ) {
		// Plain center-to-center distance with no radius adjustment.
		float targetDistance = Vector3.Distance( pLeaderAction.transform.position, _EnemyObject.transform.position );

		return targetDistance;
	}

	private float GetMO_TargetRadiusDistance( GameObject _EnemyObject ) {
		// 0.001 is returned when the object has no MonsterAction, the same minimum radius that
		// enemy agents are given elsewhere.
		float targetRadius = 0.001f;
		MonsterAction monsterAction = _EnemyObject.GetComponent<MonsterAction>(); //몬스터

		if( monsterAction != null ) {
			targetRadius = monsterAction.charController.radius;
			return targetRadius;
		}

		return targetRadius;
	}
	public void SetSahakanShieldRadius( float radius ) {
		sahakanShieldRadius = radius;
	}

	public void SetGoblinTarget( bool value ) {
		bGoblinTarget = value;
	}

	/// <summary>
	/// Lobby mode makes Update return at once.
	/// </summary>
	public void SetLobbyMode( bool value ) {
		bLobbyMode = value;
	}

	/// <summary>
	/// 일반 AI
	/// </summary>
	private void UpdateNormalAI() {
		// Both timers advance before any early return, so pauses and skill spacing keep counting
		// while the leader is not moving or is knocked back.
		StartThinkTime += Time.deltaTime;
		StartSkillWaitTime += Time.deltaTime;

		if( pLeaderAction.IsActionStart == false ) {
			return;
		}

		if( pLeaderAction.IsGameReady == true || pLeaderAction.IsTutorialPause ) {
			return;
		}

		if( pLeaderAction.IsNowMove() == false ) { // TrackAttack 또는 ReserveAttack 에서 애니메이션 끝나기전에 먼저 LeaderAI.cs 의 Update에서 ChangeIdle() 하거나, 멀어지면 또 움직임.
			return;
		}

		if( pLeaderAction.IsKnockBack == true || pLeaderAction.IsAtkKindAnimationForcedMovement == true ) {
			return;
		}

		if( ManagerCS.instance.IsAutoMoveMode == false ) {
			return;
		}

		// The pause ends on the first frame StartThinkTime reaches ThinkTime, but that frame still
		// returns, so decisions resume one frame later.
		if( IsThinkMode == true ) {
			if( StartThinkTime >= ThinkTime ) {
				IsThinkMode = false;
			} // if( StartThinkTime >= ThinkTime )

			return;
		} // if( IsThinkMode == true )

		// Goblin targeting overrides any other current target whenever the goblin exists.
		if( bGoblinTarget == true && pBattleManager.GoblinObject != null && EnemyObject != pBattleManager.GoblinObject ) {
			EnemyObject = pBattleManager.GoblinObject;
		}
		
		// Skills are tried at most once per two seconds. Without the trouble lock a successful
		// heal ends the frame, while AdventureAI may cast and still let targeting and movement
		// run.
		if( ManagerCS.instance.IsAutoSkillMode == true ) {
			if( StartSkillWaitTime >= 2.0f ) {
				if( pLeaderAction.GetTroubleMoveLock() == false ) {
					if( AdventureHealSkillCheck(false) ) {
						return;
					}

					AdventureAI();
				}
				else {
					// Under the trouble lock only heals and BattleManager-chosen supporter skills
					// are tried; if nothing cast and the leader is not silenced, the frame ends
					// before targeting and movement.
					if( AdventureHealSkillCheck(true) ) {
						return;
					}

					if( pBattleManager.SetSupporterSkill_AI( SKILL_KIND.PRIMARY2 ) ) {
						StartSkillWaitTime = 0.0f;
						Debug.LogWarning( "--서포터 궁극 스킬 공격 !!--" );
						return;
					}
					if( pBattleManager.SetSupporterSkill_AI( SKILL_KIND.PRIMARY1 ) ) {
						StartSkillWaitTime = 0.0f;
						Debug.LogWarning( "--서포터 일반 스킬 공격 !!--" );
						return;
					}

					if( pLeaderAction.GetSilenceMode() == false ) {
						return;
					}
				}
			}
		}

		// Target upkeep: defense stages pick the nearest target every frame; otherwise a missing
		// target is searched, an invalid monster is dropped for a later frame to replace, a
		// treasure box is always re-searched so monsters can take over, and a goblin is kept until
		// dead only in the twist dungeon game type.
		if( ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE ) {
			EnemyObject = Find_TargetObject_InRange( 10000.0f, false );
		}
		else if( EnemyObject == null ) {
			EnemyObject = Find_TargetObject_InRange( 10000.0f, false );
		} // if( EnemyObject == null )
		else if( EnemyObject.tag.Equals( "MONSTER" ) ) {
			if( EnemyObject.GetComponent<MonsterAction>().MonsterHP <= 0 ) {
				EnemyObject = null;
			} else {
				if( EnemyObject.GetComponent<MonsterAction>().GetShadowMode() == true ) {
					EnemyObject = null;
				}
				else if( EnemyObject.GetComponent<MonsterAction>().GetReservationReady() == true ) {
					EnemyObject = null;
				}
			}
		}
		else if( EnemyObject.tag.Equals( "TREASUREBOX" ) ) {
			EnemyObject = Find_TargetObject_InRange( 10000.0f, false );
		}
		else if( EnemyObject.tag.Equals("GOBLIN") ) {

			if( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE ) {
				if( EnemyObject.GetComponent<GoblinAction>().GoblinHP <= 0 ) {
					EnemyObject = null;
				}
			} else {
				EnemyObject = Find_TargetObject_InRange( 10000.0f, false );
			}
		}

		if ( EnemyObject != null )
		{
			//추적
			float atkDistance = pLeaderAction.GetAttackTargetDistance( );
			float targetDistance = GetEnemyDistance( EnemyObject );

			// Inside attack distance the leader stops and attacks, except against spawn-type
			// monsters. Outside it moves, with acceleration within four units past attack
			// distance. Example: attack distance 1.5 and target distance 4 sets acceleration; 6
			// does not.
			if ( targetDistance <= atkDistance ) {
				IsNormalMoveMode = false;
				IsAccelMoveMode = false;

				if ( EnemyObject.tag.Equals( "MONSTER" ) && ( EnemyObject.GetComponent<MonsterAction>( ).IsSpawnType == true ) ) {
					pLeaderAction.StopAttack( );
				} else {
					pLeaderAction.StartAttack( );
				}
			} else {
				pLeaderAction.StopAttack( );

				IsNormalMoveMode = true;

				if( targetDistance <= atkDistance + 4.0f ) {
					IsAccelMoveMode = true;
				}
				else {
					IsAccelMoveMode = false;
				}
			}
		}
		else {
			// With no target: tower rush and guild tower walk to ExitPosition until within 0.2;
			// defense stands still; the twist dungeon does the same walk but switches to battle
			// idle on arrival; other stages keep moving.
			if( ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE ||
				ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE ) {
					float distance = Vector3.Distance(pLeaderAction.transform.position, ExitPosition);

				if (distance > 0.2f ) {
					pLeaderAction.StopAttack();
					IsNormalMoveMode = true;
				}
				else {
					IsNormalMoveMode = false;
				}
			}
			else if ( ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE ) {
				IsNormalMoveMode = false;
			}
			else if( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE ) {

				// The exit's height is replaced with the leader's own, so a height difference
				// cannot keep the leader walking.
				float distance = Vector3.Distance( pLeaderAction.transform.position, new Vector3( ExitPosition.x, pLeaderAction.transform.position.y, ExitPosition.z ) );

				if( distance > 0.2f ) {
					pLeaderAction.StopAttack();
					IsNormalMoveMode = true;
				}
				else {
					IsNormalMoveMode = false;

					pLeaderAction.SetBattleIdleAnimation();
					pLeaderAction.StopAttack();
				}
			}
			else {
				
				pLeaderAction.StopAttack();
				IsNormalMoveMode = true;
		   }
			IsAccelMoveMode = false;
		}
	}

	/// <summary>
	/// MO AI
	/// </summary>
	private void UpdateMoDungeonAI() {
		// Runs only for the MMO player. Order matters: a dead monster freezes the leader, role
		// skills run before the boss-disappear check, the think pause comes after those skills,
		// and only then do the tanker and dealer routine, targeting and chasing run.
		if( pLeaderAction.GetMMO_Player( ) == false ) {
			return;
		}

		//보스가 계정에 관계없이 죽어있다면 모두 Idle 상태로 변경
		GameObject targetObject = null;
		MonsterAction monsterAction = null;
		// If any monster in EnemyList reports death, the leader's NavMeshAgent is disabled and the
		// leader is idled and stopped every frame, before the timers advance.
		for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++) { 
			targetObject = ManagerCS.instance.EnemyList[i];

			if( targetObject == null ) {
				continue;
			}
			
			monsterAction = targetObject.GetComponent<MonsterAction>();
			if (monsterAction != null && monsterAction.GetMonsterDeath() == true) {
				pLeaderAction.pNavMesh.enabled = false;
				pLeaderAction.SetBattleIdleAnimation();
				pLeaderAction.StopAttack();
				pLeaderAction.OrderMoStop();
				
				return;
			}
		}


		StartThinkTime += Time.deltaTime;
		StartSkillWaitTime += Time.deltaTime;

		if( pLeaderAction.IsActionStart == false ) {
			return;
		}

		// While the phantom object's animation is shown, the target is dropped and no AI runs.
		if( ManagerCS.instance.PhantomObject != null && ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>().AnimationObject.activeSelf == true ) {
			if( EnemyObject != null ) {
				EnemyObject = null;
			}
			return;
		}

		if( pLeaderAction.IsGameReady == true || pLeaderAction.IsTutorialPause ) {
			return;
		}

		if( pLeaderAction.IsNowMove() == false ) { // TrackAttack 또는 ReserveAttack 에서 애니메이션 끝나기전에 먼저 LeaderAI.cs 의 Update에서 ChangeIdle() 하거나, 멀어지면 또 움직임.
			return;
		}

		if( pLeaderAction.IsKnockBack == true || pLeaderAction.IsAtkKindAnimationForcedMovement == true ) {
			return;
		}

		if( ManagerCS.instance.IsMO_AutoMoveMode == false ) {
			return;
		}

		if( ManagerCS.instance.IsMO_AutoMoveMode == true ) { // 자동 이동 모드
			if( ManagerCS.instance.IsMO_AutoSkillMode == true ) { // 자동 스킬 모드
				if( StartSkillWaitTime >= 2.0f ) {
					// Non-healers try a self-heal first and then the tanker-only condition check;
					// healers run their whole routine here. The tanker and dealer raid routine
					// runs later, after the think pause.
					if( pLeaderAction.GetMo_Role() != BossRaidRoleType.Healer ) {

						// 몬던 탱커,딜러 셀프일반스킬,셀프궁극스킬 체크하여 힐(우선순위 1) / 아군 힐(우선순위2)
						if( pLeaderAction.GetMMO_Player() == true ) {
							if( MO_Dealer_HealSelfSkillCheck( pLeaderAction.GetTroubleMoveLock( ) ) ) {
								return;
							} 
						}
						UpdateMO_TankerSkill_OVERCOME_TRIAL_Check( ); // 몬던 탱커 시련극복 조건체크
					}
					else {
						UpdateMO_HealerAutoSkill( );	// 몬던 힐러 AI 오토스킬
					}
				}
			}

			// While the boss has vanished with no boss object, skills above can still run but
			// targeting and movement stop.
			if( pLeaderAction.GetMoDungeon_BossDisappear() == true && pLeaderAction.GetMODungeon_BossObjectCreation() == false ) {
				return;
			}
		}

		if( IsThinkMode == true ) {
			if( StartThinkTime >= ThinkTime ) {
				IsThinkMode = false;
			} // if( StartThinkTime >= ThinkTime )

			return;
		} // if( IsThinkMode == true )

		// Repeats the game type test already made in Update, so it holds here.
		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE ) { // 탱커,딜러 AI 오토스킬
			UpdateMO_TankerDealerAutoSkill( );
		}

		// A fresh boss search is immediately overridden by a Shield or ObjectUnit when a boss
		// object exists.
		if( EnemyObject == null ) {
			EnemyObject = Find_MO_TargetObject_InRange( 10000.0f, false );
			
			if ( pLeaderAction.GetMODungeon_BossObjectCreation() == true ) {
				GameObject shield = GameObject.Find("Shield");
				if (shield != null) {
					EnemyObject = shield;
				}
				GameObject objectUnit = GameObject.Find("ObjectUnit");
				if (objectUnit != null) {
					EnemyObject = objectUnit;
				}
			}

		} // if( EnemyObject == null )
		else if( EnemyObject.tag.Equals( "MONSTER" ) ) {
			if( EnemyObject.GetComponent<MonsterAction>().MonsterHP <= 0 ) {
				EnemyObject = null;
			} else {
				if( EnemyObject.GetComponent<MonsterAction>().GetShadowMode() == true ) {
					EnemyObject = null;
				}
				else if( EnemyObject.GetComponent<MonsterAction>().GetReservationReady() == true ) {
					EnemyObject = null;
				}
			}
		}

		if( EnemyObject != null ) {
			//추적
			float atkDistance = pLeaderAction.GetAttackTargetDistance( );
			
			// The retarget repeats before measuring so the range test uses the boss object rather
			// than the boss.
			if ( pLeaderAction.GetMODungeon_BossObjectCreation() == true ) {
				GameObject shield = GameObject.Find("Shield");
				if (shield != null) {
					EnemyObject = shield;
				}
				GameObject objectUnit = GameObject.Find("ObjectUnit");
				if (objectUnit != null) {
					EnemyObject = objectUnit;
				}
			}

			float targetDistance = GetEnemyDistance( EnemyObject );

			if ( targetDistance <= atkDistance ) {
				IsNormalMoveMode = false;
				IsAccelMoveMode = false;

				if ( EnemyObject.tag.Equals( "MONSTER" ) && ( EnemyObject.GetComponent<MonsterAction>().IsSpawnType == true ) ) {
					pLeaderAction.StopAttack( );
				}

				else {
                    // The boss agent radius is restored before the attack begins, undoing the
                    // shrink made by Get_MOTargetFrontPosition.
                    BossNavMeshReset();
					pLeaderAction.StartAttack( );
				}
			} else {
				pLeaderAction.StopAttack( );

				IsNormalMoveMode = true;

				if( targetDistance <= atkDistance + 4.0f ) {
					IsAccelMoveMode = true;
				}
				else {
					IsAccelMoveMode = false;
				}
			}
		}
		else {

			// With no target the leader stays in move mode; in this game type ExitPosition is its
			// own starting position.
			pLeaderAction.StopAttack( );

			IsNormalMoveMode = true;
	

			IsAccelMoveMode = false;
		}


	}

	private void initBattleManager() {
		// Looks the manager up by object name; when it is missing the field stays null and Update
		// retries next frame.
		GameObject find = GameObject.Find( "BattleManager");
		if( find == null ) {
			return;
		}

		pBattleManager = find.GetComponent<BattleManager>();
	}

	private void initExitPosition() {
		if( pBattleManager == null ) {
			return;
		}
		
		// On ordinary stages the exit is portal 2, or portal 1 when MaxSceneNumber is above zero
		// and the current scene's StartPositionType is 1. Test mode overrides this with its own
		// map position number: TestMapPositionNum 1 picks portal 1 whatever the scene says.
		if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE ) {
			ExitPosition = pBattleManager.PortalObjectManager.PortalCollider_2.gameObject.transform.position;

			if( ManagerCS.instance.MaxSceneNumber > 0 && ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 1 ) {
				ExitPosition = pBattleManager.PortalObjectManager.PortalCollider_1.gameObject.transform.position;
			}

			if( pBattleManager.TestMode == true ) {
                ExitPosition = pBattleManager.PortalObjectManager.PortalCollider_2.gameObject.transform.position;

				if( pBattleManager.TestMapPositionNum == 1 ) {
					ExitPosition = pBattleManager.PortalObjectManager.PortalCollider_1.gameObject.transform.position;
				}
			}
		} // if( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE )
		else {
			// In the MODUNGEON game type the exit is wherever the leader stood when the
			// BattleManager was first found.
			ExitPosition = transform.position;
		}
	}

	private void AdventureAI() {
		// Offensive chain for ordinary stages, stopping at the first cast: leader PRIMARY2,
		// supporter PRIMARY2, leader PRIMARY1, supporter PRIMARY1. Each success resets
		// StartSkillWaitTime so the next attempt waits two seconds.
		if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY2 ) ) {
			StartSkillWaitTime = 0.0f;
			Debug.LogWarning( "== 리더 궁극 스킬 공격! --" );

			return;
		}
		if( pBattleManager.SetSupporterSkill_AI( SKILL_KIND.PRIMARY2 ) ) {
			StartSkillWaitTime = 0.0f;
			Debug.LogWarning( "--서포터 궁극 스킬 공격 !!--" );

			return;
		}
		if( pLeaderAction.SetHeroSkill_AI( SKILL_KIND.PRIMARY1 ) ) {
			StartSkillWaitTime = 0.0f;
			Debug.LogWarning( "== 리더 일반 스킬 공격! --" );

			return;
		}
		if( pBattleManager.SetSupporterSkill_AI( SKILL_KIND.PRIMARY1 ) ) {
			StartSkillWaitTime = 0.0f;
			Debug.LogWarning( "--서포터 일반 스킬 공격 !!--" );

			return;
		}
	}
}
