/*
 * Pulls nearby opponents around the effect for a fixed window. Two coroutines started in Awake
 * turn bActive on after StartTime seconds and off after StartTime plus DurationTime seconds. While
 * it is active, Update rescans every frame with getTargetMonster, which returns every eligible
 * opponent within AbsorbRange. Update then steers each monster or goblin among them toward a point
 * orbiting the effect. Targets are not remembered between frames, so objects join or drop out as
 * they enter or leave range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DistortSkill : MonoBehaviour {
	public float AbsorbRange = 2.0f;
	public float AbsorbForce = 10.0f;
	public float DurationTime = 1.0f;
	public float AbsorbRadian = 1.0f;
	public float AbsorbSpeed = 0.2f;
	
	/// <summary>
	/// Read once in Awake when the coroutines start, so later changes do not move the active
	/// window.
	/// </summary>
	public float StartTime;
	
	public GameObject Actor;
	
	private List<GameObject>		TargetMonster;			// 타겟 몬스터
	private BattleManager	pBattleManager;
	private PvpManager		pPvpManager;
	
	/// <summary>
	/// The time of Awake. The orbit angle in Update is measured from this time, not from StartTime.
	/// </summary>
	private float					EffectTime;
	
	private bool					bActive;
	
	void Awake () {
		GameObject go = GameObject.Find ("BattleManager");

		if (go != null) {
			pBattleManager = go.GetComponent<BattleManager>();
		}
		else {
			go = GameObject.Find ("PVPManager");
		
			if (go != null) {
				pPvpManager = go.GetComponent<PvpManager>();
			}
		}
		
		EffectTime = Time.time;
		
		StartCoroutine(SetActiveEffect(StartTime));
		// Both delays count from Awake. For example, StartTime 0.5 with DurationTime 1 gives an
		// active window from 0.5 to 1.5 seconds.
		StartCoroutine(SetDisableEffect(StartTime + DurationTime));
	}

	IEnumerator SetActiveEffect(float sec)
	{
     	yield return new WaitForSeconds(sec);
     	bActive = true;
   	}
   	
   	IEnumerator SetDisableEffect(float sec)
	{
     	yield return new WaitForSeconds(sec);
     	bActive = false;
   	}
	
	void Update () {
		if(bActive == false)
		{
			return;
		}

		TargetMonster = getTargetMonster(transform.position);	

		// A null result means the actor has no side or, for leader and supporter actors, the game
		// type is MODUNGEON; nothing is pulled.
		if(TargetMonster == null)
		{
			return;
		}
		
		for(int i = 0; i < TargetMonster.Count; i++)
		{
			// Only objects with a MonsterAction or GoblinAction are moved; other entries are left
			// in place.
			MonsterAction pMonster = TargetMonster[i].GetComponent<MonsterAction>();
			
			if(pMonster != null)
			{
				// Each target aims at a point AbsorbRadian from the effect, at an angle of
				// ((elapsed × AbsorbSpeed) + i × 30) × 25 radians. With AbsorbSpeed 0.2 and one
				// second elapsed, index 0 aims at angle 5 and index 1 at 755, so targets spread
				// round the circle and the point turns over time.
				Vector3 target = transform.position + new Vector3(Mathf.Sin((((Time.time - EffectTime) * AbsorbSpeed) + (i * 30)) * 25.0f) * AbsorbRadian, 0.0f,
																  Mathf.Cos((((Time.time - EffectTime) * AbsorbSpeed) + (i * 30)) * 25.0f) * AbsorbRadian);
				
				// The aim point is placed at world height 0 before LookAt.
				target.y = 0f;
				
				pMonster.transform.LookAt(target);
				
 				// After LookAt, moving along the object's own forward axis advances it AbsorbForce
 				// units per second toward the aim point.
 				pMonster.transform.Translate(new Vector3(0.0f, 0.0f, AbsorbForce * Time.deltaTime));
			}
			else
			{
				GoblinAction pGoblinAction = TargetMonster[i].GetComponent<GoblinAction>();
				
				if(pGoblinAction != null)
				{
					Vector3 target = transform.position + new Vector3(Mathf.Sin((((Time.time - EffectTime) * AbsorbSpeed) + (i * 30)) * 25.0f) * AbsorbRadian, 0.0f,
																	  Mathf.Cos((((Time.time - EffectTime) * AbsorbSpeed) + (i * 30)) * 25.0f) * AbsorbRadian);
					
					target.y = 0f;
					
					pGoblinAction.transform.LookAt(target);
					
 					pGoblinAction.transform.Translate(new Vector3(0.0f, 0.0f, AbsorbForce * Time.deltaTime));
				}
			}
		}
	}

	public List<GameObject> getTargetMonster(Vector3 EffectPosition)
	{
		List<GameObject> CandidateList = new List<GameObject>();
		
		// An empty enemy list ends the search early with an empty list, whatever the actor's side.
		if(ManagerCS.instance.EnemyList.Count <= 0)
		{
			return CandidateList;
		}
	
		float		TargetDistance = 0.0f;
		// The range is AbsorbRange, and every qualifying object is returned rather than only the
		// nearest. No hit list is kept.
		float		TargetableRadius = AbsorbRange;
		GameObject	pMob = null;
		int			nActorState = 0;
		
		nActorState = GetActorState();
		
		if(nActorState == 0)
		{
			return null;
		}
		
		if(nActorState == 1 || nActorState == 3)
		{
			MonsterAction	pMonster = null;
			
			// Leader and supporter actors pull nothing in the MODUNGEON game type.
			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
				return null;
			}
			
			
			for(int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
			{
				pMob = ManagerCS.instance.EnemyList[i];
				
				if(pMob == null)
				{
					continue;
				}
				
				pMonster = pMob.GetComponent<MonsterAction>();
				
				if(pMonster == null)
				{
					GoblinAction pGoblinAction = pMob.GetComponent<GoblinAction>();
					
					if(pGoblinAction != null)
					{
						if(pGoblinAction.GoblinHP <= 0)
						{
							continue;
						}
					
						TargetDistance = Vector3.Distance(EffectPosition, pMob.transform.position);
					
						if(TargetDistance > TargetableRadius)
						{
							continue;
						}
						
						CandidateList.Add (pMob);
					}
					else
					{
						continue;
					}
				}
				else
				{
					if(pMonster.MonsterHP <= 0)
					{
						continue;
					}
					
					if(pMonster.AnimationObject == null)				// HP <= 0인 몬스터가 오브젝트 제거 순서 때문에 AnimationObject값이 Null일때가 있다.
					{
						continue;
					}
					
					if(pMonster.GetShadowMode() == true)		// UnderCover
					{
						continue;
					}
					
					if(pMonster.GetReservationReady() == true)		// Rush Reservation.
					{
						continue;
					}
					
					// Devil, boss and unique monsters cannot be pulled.
					if((pMonster.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) ||
						(pMonster.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE) ||
						(pMonster.MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE))
					{
						continue;
					}
					
					TargetDistance = Vector3.Distance(EffectPosition, pMob.transform.position);
				
					if(TargetDistance > TargetableRadius)
					{
						continue;
					}
					
					CandidateList.Add (pMob);
				}
			}
		}
		else if(nActorState == 2)
		{
			// A monster actor pulls live, visible leaders in range from BattleManager's list. In
			// the MODUNGEON game type, leaders at zero HP are kept.
			List<GameObject> pLeaderList = new List<GameObject>();
		
			if(pBattleManager == null)
			{
				return CandidateList;
			}
			
			List<GameObject> obj = pBattleManager.GetLeaderObject();
			
			for(int i = 0; i < obj.Count; i++)
			{
				pLeaderList.Add(obj[i]);
			}
			
			for(int i = 0; i < pLeaderList.Count; i++)
			{
				pMob = pLeaderList[i];
				
				if(pMob == null)
				{
					continue;
				}
			
				if(pMob.GetComponent<LeaderAction>() == null)
				{
					continue;
				}
				
				if((pMob.GetComponent<LeaderAction>().pLeaderData.CurrentHP <= 0) &&		// 듀얼 테스트.
					(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE))
				{
					continue;
				}
				
				if(pMob.GetComponent<LeaderAction>().AnimationObject.activeInHierarchy == false)
				{
					continue;
				}
				
				TargetDistance = Vector3.Distance(EffectPosition, pMob.transform.position);
				
				if(TargetDistance > TargetableRadius)
				{
					continue;
				}
				
				CandidateList.Add (pMob);
			}
		}
		else if(nActorState == 4)
		{
		}
		
		// PvP actors reach this point with an empty list, so nothing is pulled for them.
		return CandidateList;
	}
	
	
	public void SetActor(GameObject obj)
	{
		Actor = obj;
	}
	
	// 0 : Not Yet
	// 1 : Leader
	// 2 : Monster
	// 3 : Supporter
	// 4 : Pvp
	private int GetActorState()
	{
		// The side is decided by the first of the leader, monster, supporter or PvP components
		// found with CurrentAnimationData set. If none is set, the result is 0.
		if(Actor == null)
		{
			return 0;
		}
		
		LeaderAction pLeaderAction = Actor.GetComponent<LeaderAction>();
		
		if(pLeaderAction != null)
		{
			if(pLeaderAction.CurrentAnimationData != null)
			{
				return 1;
			}
		}
		
		MonsterAction pMonsterAction = Actor.GetComponent<MonsterAction>();
		
		if(pMonsterAction != null)
		{
			if(pMonsterAction.CurrentAnimationData != null)
			{
				return 2;
			}
		}

		SupporterAction pSupporterAction = Actor.GetComponent<SupporterAction>();
		
		if(pSupporterAction != null)
		{
			if(pSupporterAction.CurrentAnimationData != null)
			{
				return 3;
			}
		}
		
		PvpAction pPvpAction = Actor.GetComponent<PvpAction>();
		
		if(pPvpAction != null)
		{
			if(pPvpAction.CurrentAnimationData != null)
			{
				return 4;
			}
		}
		
		return 0;
	}
}
