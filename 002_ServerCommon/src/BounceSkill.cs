/*
 * Moves a skill effect from one opponent to the next. Each frame the effect's missile gets within
 * one unit of its current target, a new target is chosen and the missile is re-aimed at it.
 * GetActorState sorts the Actor into a side, and getTargetMonster scans that side's opponents,
 * drops the dead, hidden, rushing, distant or already hit ones, and keeps the nearest. Each winner
 * is appended to HitMonsters, so one effect strikes an object at most once. Actor must be set
 * first, or no target is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class BounceSkill : MonoBehaviour {
	/// <summary>
	/// Objects already chosen as bounce targets. getTargetMonster skips every entry and appends
	/// each new winner; this component never removes any.
	/// </summary>
	public List<GameObject> HitMonsters;
	public GameObject Actor;
	
	private GameObject	TargetMonster;
	private EffectAction	_EffectAction;
	private BattleManager	pBattleManager;
	private PvpManager		pPvpManager;
	
	/// <summary>
	/// PVPManager is looked up only when no BattleManager exists, so at most one of the two
	/// references is set. Leader targets need the first and PvP targets need the second.
	/// </summary>
	void Start () {
		_EffectAction = gameObject.GetComponent<EffectAction>();
		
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
	}
	
	void Update () {
		if (_EffectAction.GetTargetObject() != null) {
			
			// This check runs every frame, so each frame the missile is still within one unit of
			// its target triggers another search and re-aim. A null result from an empty search is
			// passed on unchanged.
			if (Vector3.Distance (_EffectAction.GetTargetObject().transform.position, transform.position) < 1) {
				TargetMonster = getTargetMonster (transform.position);
				_EffectAction.setEffectMissile (TargetMonster, false ,false);
			}
		}
	}

	public GameObject getTargetMonster(Vector3 EffectPosition)
	{
		GameObject		TargetMob = null;
		float			TargetDistance = 0.0f;
		// Candidates must lie within 20 units of EffectPosition. The nearest test below measures
		// from this effect's own transform, which is the same point when the call comes from
		// Update.
		float			TargetableRadius = 20.0f;
		GameObject		pMob = null;
		int				nActorState = 0;
		
		nActorState = GetActorState();
		
		if(nActorState == 0)
		{
			return null;
		}
		
		if(nActorState == 1 || nActorState == 3)
		{
			for(int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
			{
				pMob = ManagerCS.instance.EnemyList[i];
				
				if(pMob == null)
				{
					continue;
				}
			
				// An enemy without a MonsterAction is kept only if it carries a GoblinAction.
				// Goblins are filtered on HP, range and prior hits only, with no hidden or rush
				// check.
				if(pMob.GetComponent<MonsterAction>() == null)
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
					
						// Skips objects this effect has already hit, which stops a bounce from
						// going back to an earlier target.
						if(HitMonsters.Find(delegate(GameObject row) { return (row.gameObject == pMob); })!=null)
						{
							continue;
						}
			
						// Keeps the candidate closest to the effect. For example, with live
						// enemies 5 and 12 units away, the 5-unit one wins; once it is in
						// HitMonsters, the next bounce can only reach the 12-unit one.
						if(TargetMob == null)
						{
							TargetMob = pMob;
						}
						else if(Vector3.Distance(TargetMob.transform.position, transform.position) > Vector3.Distance(pMob.transform.position, transform.position))
						{
							TargetMob = pMob;
						}
					}
					else
					{
						continue;
					}
				}
				else
				{
					if(pMob.GetComponent<MonsterAction>().MonsterHP <= 0)
					{
						continue;
					}
					
					if(pMob.GetComponent<MonsterAction>().GetShadowMode() == true)		// UnderCover
					{
						continue;
					}
					
					if(pMob.GetComponent<MonsterAction>().GetReservationReady() == true)		// Rush Reservation.
					{
						continue;
					}
					TargetDistance = Vector3.Distance(EffectPosition, pMob.transform.position);
				
					if(TargetDistance > TargetableRadius)
					{
						continue;
					}
					
					if(HitMonsters.Find(delegate(GameObject row) { return (row.gameObject == pMob); })!=null)
					{
						continue;
					}
		
					if(TargetMob == null)
					{
						TargetMob = pMob;
					}
					else if(Vector3.Distance(TargetMob.transform.position, transform.position) > Vector3.Distance(pMob.transform.position, transform.position))
					{
						TargetMob = pMob;
					}
				}
			}
		
			if(TargetMob != null)
			{
				HitMonsters.Add (TargetMob);
			}
		}
		else if(nActorState == 2)
		{
			// A monster actor targets the leaders reported by BattleManager, read into a local
			// copy. Without a BattleManager the search returns null.
			List<GameObject> pLeaderList = new List<GameObject>();
		
			if(pBattleManager == null)
			{
				return TargetMob;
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
				
				// A leader at zero HP or below is skipped, except in the MODUNGEON game type,
				// where it stays targetable.
				if((pMob.GetComponent<LeaderAction>().pLeaderData.CurrentHP <= 0) &&		// 듀얼 테스트.
					(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE))
				{
					continue;
				}
				
				// Leaders whose animation object is inactive in the hierarchy are skipped.
				if(pMob.GetComponent<LeaderAction>().AnimationObject.activeInHierarchy == false)
				{
					continue;
				}
				
				if(pMob.GetComponent<LeaderAction>().GetShadowMode() == true)		// UnderCover
				{
					continue;
				}
					
					
				if(pMob.GetComponent<LeaderAction>().GetReservationReady() == true)		// Rush Reservation.
				{
					continue;
				}
				TargetDistance = Vector3.Distance(EffectPosition, pMob.transform.position);
				
				if(TargetDistance > TargetableRadius)
				{
					continue;
				}
				
				if(HitMonsters.Find(delegate(GameObject row) { return (row.gameObject == pMob); })!=null)
				{
					continue;
				}
		
				if(TargetMob == null)
				{
					TargetMob = pMob;
				}
				else if(Vector3.Distance(TargetMob.transform.position, transform.position) > Vector3.Distance(pMob.transform.position, transform.position))
				{
					TargetMob = pMob;
				}
			}
			
			if(TargetMob != null)
			{
				HitMonsters.Add (TargetMob);
			}
		}
		else if(nActorState == 4)
		{
			GameObject[] ObjArray;
			
			// A PvP actor on PVP_MYTEAM aims at EnemyTeam; any other pvpType aims at MyTeam.
			if(Actor.GetComponent<PvpAction>().pvpType == CREATURE_TYPE.PVP_MYTEAM)
			{
				ObjArray = pPvpManager.EnemyTeam;
			}
			else
			{
				ObjArray = pPvpManager.MyTeam;
			}
			
			for(int i = 0; i < ObjArray.Length; i++)
			{
				pMob = ObjArray[i];
				
				if(pMob == null)
				{
					continue;
				}
			
				if(pMob.GetComponent<PvpAction>() == null)
				{
					continue;
				}
				
				if((pMob.GetComponent<PvpAction>().pLeaderData.CurrentHP <= 0) &&		// 듀얼 테스트.
					(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE))
				{
					continue;
				}
				
				if(pMob.GetComponent<PvpAction>().GetShadowMode() == true)		// UnderCover
				{
					continue;
				}
					
					
				if(pMob.GetComponent<PvpAction>().GetReservationReady() == true)		// Rush Reservation.
				{
					continue;
				}
				TargetDistance = Vector3.Distance(EffectPosition, pMob.transform.position);
				
				if(TargetDistance > TargetableRadius)
				{
					continue;
				}
				
				if(HitMonsters.Find(delegate(GameObject row) { return (row.gameObject == pMob); })!=null)
				{
					continue;
				}
		
				if(TargetMob == null)
				{
					TargetMob = pMob;
				}
				else if(Vector3.Distance(TargetMob.transform.position, transform.position) > Vector3.Distance(pMob.transform.position, transform.position))
				{
					TargetMob = pMob;
				}
			}
		
			if(TargetMob != null)
			{
				HitMonsters.Add (TargetMob);
			}
		}
		
		return TargetMob;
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
		// Components are checked in the order leader, monster, supporter, PvP. A component counts
		// only while its CurrentAnimationData is set, so an actor whose data is cleared falls
		// through to the next check and finally to 0.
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
