/*
 * Turns collider overlaps with a spawned skill effect into hits, each hit allowed only inside
 * timed windows measured from setup. setSplashCollisionData must run first. It records the
 * attacker, its creature type and the start time, allocates one hit-ID list per window, and
 * snapshots the secondary buff and pet skill data. Every trigger enter or stay goes through
 * setTrigger, which picks a handler by game type, attacker type and target tag. A handler finds
 * the windows containing the elapsed time, records the target once per window, restores or clears
 * the buff data per the attacker's GetHitID, applies the hit and spawns bomb effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using ServerCommon.RoomContents.BossRaid.HitSkillEffects;

public class EffectSplashCollision : MonoBehaviour
{
	/// <summary>
	/// Timed hit windows, in seconds after setSplashCollisionData. An overlap that falls inside
	/// several windows is processed once for each matching window, so one contact can deal several
	/// hits.
	/// </summary>
	public AttackData[] AttackSetting;
	/// <summary>
	/// Holds the attacker's GetHitID answer for the latest hit, and true empties the secondary buff
	/// for that hit. setCrystalAttack sets it true after its first crystal hit, so later crystal
	/// hits get the emptied buff unless another handler has reset it.
	/// </summary>
	private bool IsAttackSetting;		
	/// <summary>
	/// Time.time captured at setup. Each handler subtracts it from the current time to get the
	/// elapsed time it compares against every window.
	/// </summary>
	private float EffectStartTime;
	/// <summary>
	/// Replaced by the caller's combat data at setup. Handlers rewrite its secondary buff and pet
	/// lists before each hit.
	/// </summary>
	private CombatData PlayCombatData;
	private Transform AttackerTransform;
	/// <summary>
	/// Derived from the attacker's tag at setup. It chooses both the trigger handler and which
	/// action component is read from the attacker.
	/// </summary>
	private CREATURE_TYPE ObjectType;
	
	/// <summary>
	/// One list per AttackSetting window holding IDs already hit in that window. It stays null when
	/// AttackSetting is empty, and setTrigger then ignores every overlap.
	/// </summary>
	private List<int>[] HitObjectID;
	/// <summary>
	/// Parallel to AttackSetting. Index ii maps a crystal ID to the time it was last hit in window ii.
	/// </summary>
	private Dictionary<int, float>[] CrystalHitTime;
	/// <summary>
	/// Snapshot of the incoming secondary buff. It is copied back into PlayCombatData whenever
	/// GetHitID returns false, so that hit uses the original buff values.
	/// </summary>
	private BuffData SecondSkillBackUpData;
	/// <summary>
	/// Filled at setup and assigned as the combat data's pet buff list itself when GetHitID returns
	/// true.
	/// </summary>
	private List<PetBuffData> PetBuffSkillBackUpData;
	/// <summary>
	/// On the true branch this list becomes the combat data's list itself. On the false branch its
	/// elements are copied into the combat data's list index by index, using this list's count.
	/// </summary>
	private List<AwakenPetSkillData> AwakenPetSkillBackUpDataList;
	/// <summary>
	/// Set once a hit reports a critical execution through bExecCri. After that, no hit from this
	/// effect adds a super-awaken battle point.
	/// </summary>
	private bool IsFirstHitState;
	/// <summary>
	/// Creates empty backup containers that setSplashCollisionData fills. The setup loops append to
	/// the two lists rather than clearing them.
	/// </summary>
	void Awake()
	{
		PlayCombatData = new CombatData();

		SecondSkillBackUpData = new BuffData();
		PetBuffSkillBackUpData = new List<PetBuffData>();
		AwakenPetSkillBackUpDataList = new List<AwakenPetSkillData>();

		IsAttackSetting = false;
	}
	
	/// <summary>
	/// Must be called before any trigger can register a hit, because HitObjectID is allocated only
	/// here.
	/// </summary>
	public void setSplashCollisionData(Transform _AttackTransform, CombatData _CombatData)
	{
		AttackerTransform = _AttackTransform;
		ObjectType = ManagerCS.instance.getObjectType(AttackerTransform.tag);
		EffectStartTime = Time.time;
		
		if(AttackSetting.Length > 0)
		{
			HitObjectID = new List<int>[AttackSetting.Length];
			
			// Each window gets its own list, so the same target can be hit once in every window.
			for(int i=0;i<HitObjectID.Length;i++) HitObjectID[i] = new List<int>();

			CrystalHitTime = new Dictionary<int, float>[AttackSetting.Length];
			for(int i=0;i<CrystalHitTime.Length;i++) CrystalHitTime[i] = new Dictionary<int, float>();
		}
		
		PlayCombatData = _CombatData;

		// 세컨드데이터 복사해둠.
		SecondSkillBackUpData.CopyFrom(_CombatData.SecondSkillData);
		// A new element is added and then filled with CopyFrom, keeping backup index i aligned
		// with source index i.
		for(int i = 0; i < _CombatData.PetBuffSkillData.Count; i++) {
			PetBuffSkillBackUpData.Add(new PetBuffData());
			PetBuffSkillBackUpData[i].CopyFrom(_CombatData.PetBuffSkillData[i]);
		}

		for(int i = 0; i < _CombatData.AwakenPetSkillDataList.Count; i++) {
			AwakenPetSkillBackUpDataList.Add(new AwakenPetSkillData());
			AwakenPetSkillBackUpDataList[i].CopyFrom(_CombatData.AwakenPetSkillDataList[i]);
		}
	}
	
	/// <summary>
	/// Enter and Stay both route to setTrigger, so an overlapping collider is examined on every
	/// physics step. The per-window ID lists are what stop repeat damage.
	/// </summary>
	void OnTriggerEnter(Collider _Other)
	{		
		setTrigger(_Other);
	}
	
	void OnTriggerStay(Collider _Other)
	{	
		setTrigger(_Other);
	}
	
	private void setTrigger(Collider _Other)
	{
		if(AttackSetting == null) { Debug.Log("Not EfAttackData ERROR!"); return; }	
		if(AttackSetting.Length == 0)  {  Debug.Log("EfAttackData Length = 0 ERROR!"); return; }
		if(HitObjectID == null) return;
		
		// In these PVP modes, any collider whose tag differs from the attacker's tag is treated as
		// an enemy.
		if ((ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
		|| (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
		|| (ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE))
		{
			if((AttackerTransform == null))
			{	
				return;
			}
			// 내가아닐때 때려라!!
			if(!_Other.transform.tag.Equals(AttackerTransform.tag))
				setPvpAttack(_Other);	
			return;
		}
		else if(ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
		{
			if((AttackerTransform == null))
			{	
				return;
			}
			// 내가아닐때 때려라!!
			if(!_Other.transform.tag.Equals(AttackerTransform.tag))
				setRTAAttack(_Other);	
			return;
		}
		else
		{
			// Hero-side attackers hit monsters, treasure boxes or goblins by tag; other tags are
			// ignored.
			if(ObjectType == CREATURE_TYPE.LEADER_TYPE
			 ||ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
			 ||ObjectType == CREATURE_TYPE.PET_TYPE)
			{	
				if(_Other.transform.tag.Equals("MONSTER"))
				{
					setHeroAttack(_Other); 
				}
				else if(_Other.transform.tag.Equals("TREASUREBOX"))
				{
					setHeroItemAttack(_Other);
				}
				else if(_Other.transform.tag.Equals("GOBLIN"))
				{
					setHeroGoblinAttack(_Other);
				}
				return;
			}
			else if(ObjectType == CREATURE_TYPE.MONSTER_TYPE)
			{		
				// Monster attackers check LEADER and CRYSTAL independently; any other tag does
				// nothing.
				if(_Other.transform.tag.Equals("LEADER"))
				{
					setMonsterAttack(_Other);
				}	
				if(_Other.transform.tag.Equals("CRYSTAL"))
				{
					setCrystalAttack(_Other);
				}
			}
		}
	}
	
	/// <summary>
	/// Example: setup at t=10.0 with a window of 0.2–0.5. An overlap at 10.3 gives AttackTime 0.3,
	/// which is inside, so the monster is hit and recorded. A stay at 10.4 is skipped because the
	/// ID is already in the list, and one at 10.6 falls outside the window.
	/// </summary>
	private void setHeroAttack(Collider _Other)
	{	
		float AttackTime = Time.time - EffectStartTime;

		MonsterAction TargetAction = _Other.gameObject.GetComponentInParent<MonsterAction>();
		if (TargetAction == null)
		{
			Debug.Log("weaponcollision == Monster Action NULL!!");
			return;
		}

		int TargetID = TargetAction.getMonsterID();
		AttackData TargetAttackData = null;

		if(TargetAction.IsSpawnType == true) return;
		// HP is cast to int before the test, so 0.5 HP counts as dead.
		if((int)TargetAction.MonsterHP <= 0) return;
		if(HitObjectID == null) return;
		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				if(HitObjectID[ii].Contains(TargetID) == true) continue;
				
				HitObjectID[ii].Add(TargetID);
	
				// Asks the attacker whether this attack kind already hit this target. Leaders use
				// LeaderAction, and supporters and pets use SupporterAction.
				if(ObjectType == CREATURE_TYPE.LEADER_TYPE)
				{
					IsAttackSetting = AttackerTransform.GetComponent<LeaderAction>().GetHitID(PlayCombatData.AttackKind, TargetID);
				}
				else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
					 || ObjectType == CREATURE_TYPE.PET_TYPE)
				{
					IsAttackSetting = AttackerTransform.GetComponent<SupporterAction>().GetHitID(PlayCombatData.AttackKind, TargetID);
				}
				if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
				{
					// The TryDealtDamage record and its giver ID are created once. The skill,
					// attack type and power fields below are refreshed on every hit.
					if(PlayCombatData.MoTryDealtDamage == null)
					{
						// attacker 정보.
						PlayCombatData.MoTryDealtDamage = new TryDealtDamage();
						if(ObjectType == CREATURE_TYPE.LEADER_TYPE)
						{
							PlayCombatData.MoTryDealtDamage.giver_cu_id = AttackerTransform.GetComponent<LeaderAction>().cu_id;	
						}
						else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE
							 || ObjectType == CREATURE_TYPE.PET_TYPE)
						{
							PlayCombatData.MoTryDealtDamage.giver_cu_id = AttackerTransform.GetComponent<SupporterAction>().cu_id;	
						}
					}
					PlayCombatData.MoTryDealtDamage.skillNo = PlayCombatData.Idx;		
					PlayCombatData.MoTryDealtDamage.dmgAttackType = (int)PlayCombatData.atkType;		
					PlayCombatData.MoTryDealtDamage.atkPW = PlayCombatData.atkPW;			
					PlayCombatData.MoTryDealtDamage.skillPower = PlayCombatData.skillpower;
				}
				// True sends an empty secondary buff and swaps the pet lists to the backups. False
				// restores the buff from backup and may trigger the fatal blow effect.
				if(IsAttackSetting)
				{
					PlayCombatData.SecondSkillData = new BuffData();			
					PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;

					PlayCombatData.PetBuffSkillData = PetBuffSkillBackUpData;
					PlayCombatData.AwakenPetSkillDataList = AwakenPetSkillBackUpDataList;
				}
				else
				{			
					PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);

					for(int i = 0; i < AwakenPetSkillBackUpDataList.Count; i++) {
						PlayCombatData.AwakenPetSkillDataList[i].CopyFrom(AwakenPetSkillBackUpDataList[i]);
					}

					if(PlayCombatData.PrimarySkillData.SkillType != SKILL_TYPE.NONE_TYPE)
					{
						AwakenSkillActiveEffect(TargetAction);
					}
				}	
				// setHit reports through this ref flag whether a critical execution happened on
				// this hit.
				bool bExecCri = false;
				TargetAction.setHit(TargetAttackData, AttackerTransform, PlayCombatData, ObjectType, ref bExecCri);
				if(IsFirstHitState == false)
				{
					if(bExecCri == true)
					{
						UpdateAdventureSuperAwakenBattlePoint();
						IsFirstHitState = true;
					}
				}
				// Spawns the window's bomb prefabs at the struck target.
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);	
			}
		}
	}
	
	/// <summary>
	/// Monster attacker against a hero. Dead heroes are skipped, and after each hit the target is
	/// registered with the attacker through SetHitID, which later GetHitID calls can read.
	/// </summary>
	private void setMonsterAttack(Collider _Other)
	{	
		float AttackTime = Time.time - EffectStartTime;
		
		LeaderAction TargetAction = _Other.gameObject.GetComponentInParent<LeaderAction>();
		if (TargetAction == null)
		{
			Debug.Log("weaponcollision == Leader Action NULL!!");
			return;
		}
				
		int TargetID = TargetAction.GetHeroID();
		AttackData TargetAttackData = null;
		
		if(TargetAction.IsHeroDeath) return;
		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				if(HitObjectID[ii].Contains(TargetID) == true) continue;
						
				HitObjectID[ii].Add(TargetID);
	
				IsAttackSetting = AttackerTransform.GetComponent<MonsterAction>().GetHitID(PlayCombatData.AttackKind, TargetID);
				
				if(IsAttackSetting)
				{
					PlayCombatData.SecondSkillData.BuffSkillChance = (float)0;
						
					PlayCombatData.SecondSkillData = new BuffData();			
					PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
				}
				else
				{
					PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);
				}
				
				TargetAction.setHit(TargetAttackData, AttackerTransform, PlayCombatData);
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);
				
				// 히트아이디저장.
				AttackerTransform.GetComponent<MonsterAction>().SetHitID(PlayCombatData.AttackKind, TargetID);
			}
		}
	}
	
	/// <summary>
	/// Keeps no ID list, so the box's setHit runs for every matching window on every Enter or Stay
	/// callback while it overlaps.
	/// </summary>
	private void setHeroItemAttack(Collider _Other)
	{
		float AttackTime = Time.time - EffectStartTime;
		
		BoxAction TargetAction = _Other.gameObject.GetComponentInParent<BoxAction>();
		if (TargetAction == null) return;
	
		
		AttackData TargetAttackData = null;
		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				TargetAction.setHit();
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);
			}
		}
	}
	
	/// <summary>
	/// Hits a goblin once per window. It makes no GetHitID check and no buff adjustment.
	/// </summary>
	private void setHeroGoblinAttack(Collider _Other)
	{
		float AttackTime = Time.time - EffectStartTime;
		
		GoblinAction TargetAction = _Other.gameObject.GetComponentInParent<GoblinAction>();
		if (TargetAction == null) return;
				
		int TargetID = TargetAction.GetGoblinID();
		AttackData TargetAttackData = null;		
		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				if(HitObjectID[ii].Contains(TargetID) == true) continue;
				
				HitObjectID[ii].Add(TargetID);   
				
				TargetAction.setHit(TargetAttackData, AttackerTransform, PlayCombatData);
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);
			}
		}
	}
	
	/// <summary>
	/// Crystals can be hit again within a window. With Attack_HitTicTime 0.5, a hit at 12.0 records
	/// 12.0, a stay at 12.3 is skipped because 0.3 &lt; 0.5, and one at 12.6 removes and re-adds
	/// the ID, records 12.6 and hits again. With a tick time of 0, a crystal is hit only once per
	/// window.
	/// </summary>
	private void setCrystalAttack(Collider _Other)
	{					
		float AttackTime = Time.time - EffectStartTime;

		DefenseCrystalAction TargetAction = _Other.gameObject.GetComponentInParent<DefenseCrystalAction>();
		if (TargetAction == null)
		{
			Debug.Log("weaponcollision == Leader Action NULL!!");
			return;
		}
				
		int TargetID = TargetAction.GetCrystalID();
		AttackData TargetAttackData = null;

				
		// Destroyed crystals take no further hits.
		if(TargetAction.CurState == DefenseCrystalAction.CrystalState.DESTROY) return;
		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				if(HitObjectID[ii].Contains(TargetID) == true)
				{	
					if(TargetAttackData.Attack_HitTicTime == (float)0) continue;
				
					float f_HitTime = CrystalHitTime[ii][TargetID];	
				
					if(Time.time - f_HitTime < TargetAttackData.Attack_HitTicTime) continue;  // 시간보다 낮으면 칼이 있어도 패스
					
					HitObjectID[ii].Remove(TargetID); // 시간보다 높으면 아이디 삭제					
				}
				
				HitObjectID[ii].Add(TargetID);
				CrystalHitTime[ii][TargetID] = Time.time;
					
				if(IsAttackSetting)
				{
					PlayCombatData.SecondSkillData = new BuffData();			
					PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;
				}
				else IsAttackSetting = true;
				
				// Only the attack power reaches the crystal; the window data and buff data are not
				// passed.
				TargetAction.setHit(PlayCombatData.atkPW);
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);
			}
		}
	}
	
	/// <summary>
	/// Each prefab is instantiated at the target's pose, and then its own position is added and its
	/// rotation multiplied on. Example: a prefab at (0,1,0) hitting a target at (5,0,2) spawns at
	/// (5,1,2).
	/// </summary>
	void initEffectBomb(GameObject[] _Bomb, Collider _Other)
	{
		GameObject Bomb = null;
		
		if(_Bomb!=null)
		{
			Transform OtherTransform = _Other.transform;
			Vector3 tmpBombPos = Vector3.zero;
			Quaternion tmpBombRot = Quaternion.identity;
			
			for(int i = 0; i < _Bomb.Length; i++)
			{	
				tmpBombPos = _Bomb[i].transform.position;
				tmpBombRot = _Bomb[i].transform.rotation;
			
				Bomb = Instantiate(_Bomb[i], OtherTransform.position, OtherTransform.rotation) as GameObject;
				Bomb.transform.position += tmpBombPos;
				Bomb.transform.rotation *= tmpBombRot;
				
				#region 몬스터이팩트가 작아지면서 모자라는 부분채우기 코드... 몬스터 스케일 바뀌면 다시 작업
				if(_Bomb[i].name.Equals("e_chain_mon_s"))
				{
					// Reads the CharacterController on the collider's own object, not on a parent.
					CharacterController monsterController = _Other.gameObject.GetComponent<CharacterController>();
					if(monsterController.radius >= 1)
					Bomb.transform.localScale = Vector3.one;
				}
				#endregion
				
				EffectAction BombEffect = Bomb.GetComponent<EffectAction>();
				if (BombEffect != null)
				{
					BombEffect.setEffectAction(3.0f, false);
				}
			}
		}	
	}
	
	/// <summary>
	/// PVP counterpart of setHeroAttack, using PvpAction on both sides. After each hit the target
	/// is registered with SetHitID.
	/// </summary>
	private void setPvpAttack(Collider _Other)
	{
		float AttackTime = Time.time - EffectStartTime;
		PvpAction TargetAction = _Other.gameObject.GetComponentInParent<PvpAction>();
		if (TargetAction == null)
		{
			Debug.Log("weaponcollision == Leader Action NULL!!");
			return;
		}
				
		int TargetID = TargetAction.getHeroID();
		AttackData TargetAttackData = null;
		Transform AttackDirectionTransform = null;

		if (TargetAction.IsHeroDeath)
		{
			return;
		}

		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				if(HitObjectID[ii].Contains(TargetID) == true) continue;
						
				HitObjectID[ii].Add(TargetID);
				
				// ATTACKER_LOOK uses this effect's transform as the hit direction; any other
				// setting uses the attacker's transform.
				if(TargetAttackData.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)
				{
					AttackDirectionTransform = this.transform;
				}
				else
				{
					AttackDirectionTransform = AttackerTransform;
				}

				IsAttackSetting = AttackerTransform.GetComponent<PvpAction>().GetHitID(PlayCombatData.AttackKind, TargetID);
				
				if(IsAttackSetting)
				{
					PlayCombatData.SecondSkillData.BuffSkillChance = (float)0;
						
					PlayCombatData.SecondSkillData = new BuffData();			
					PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;

					PlayCombatData.PetBuffSkillData = PetBuffSkillBackUpData;
					PlayCombatData.AwakenPetSkillDataList = AwakenPetSkillBackUpDataList;
				}
				else
				{
					PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);
					
					for(int i = 0; i < AwakenPetSkillBackUpDataList.Count; i++) {
						PlayCombatData.AwakenPetSkillDataList[i].CopyFrom(AwakenPetSkillBackUpDataList[i]);
					}

					if(PlayCombatData.PrimarySkillData.SkillType != SKILL_TYPE.NONE_TYPE)
					{
						AwakenSkillActiveEffect(null, TargetAction);
					}
				}
				
				bool bExecCri = false;
				TargetAction.setHit(TargetAttackData, AttackDirectionTransform, PlayCombatData, ref bExecCri);
				if(IsFirstHitState == false)
				{
					if(bExecCri == true)
					{
						UpdatePvPSuperAwakenBattlePoint();
						IsFirstHitState = true;
					}
				}
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);
				AttackerTransform.GetComponent<PvpAction>().SetHitID(PlayCombatData.AttackKind, TargetAction.getHeroID());
			}
		}
	}
	/// <summary>
	/// Same flow as setPvpAttack, but using RealTimeArenaAction on both the attacker and the
	/// target.
	/// </summary>
	private void setRTAAttack(Collider _Other)
	{
		float AttackTime = Time.time - EffectStartTime;
		RealTimeArenaAction TargetAction = _Other.gameObject.GetComponentInParent<RealTimeArenaAction>();
		if (TargetAction == null)
		{
			Debug.Log("weaponcollision == Leader Action NULL!!");
			return;
		}
				
		int TargetID = TargetAction.getHeroID();
		AttackData TargetAttackData = null;
		Transform AttackDirectionTransform = null;

		if (TargetAction.IsHeroDeath)
		{
			return;
		}

		
		for(int ii = 0; ii < AttackSetting.Length; ii++)
		{	
			TargetAttackData = AttackSetting[ii];
			
			if(AttackTime >= TargetAttackData.Attack_StartTime && AttackTime <= TargetAttackData.Attack_EndTime)
			{
				if(HitObjectID[ii].Contains(TargetID) == true) continue;
						
				HitObjectID[ii].Add(TargetID);
				
				if(TargetAttackData.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)
				{
					AttackDirectionTransform = this.transform;
				}
				else
				{
					AttackDirectionTransform = AttackerTransform;
				}

				IsAttackSetting = AttackerTransform.GetComponent<RealTimeArenaAction>().GetHitID(PlayCombatData.AttackKind, TargetID);
				
				if(IsAttackSetting)
				{
					PlayCombatData.SecondSkillData.BuffSkillChance = (float)0;
						
					PlayCombatData.SecondSkillData = new BuffData();			
					PlayCombatData.SecondSkillData.BuffIndex = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;
					PlayCombatData.SecondSkillData.BuffType2 = BUFF_TYPE.NONE_TYPE;

					PlayCombatData.PetBuffSkillData = PetBuffSkillBackUpData;
					PlayCombatData.AwakenPetSkillDataList = AwakenPetSkillBackUpDataList;
				}
				else
				{
					PlayCombatData.SecondSkillData.CopyFrom(SecondSkillBackUpData);
					
					for(int i = 0; i < AwakenPetSkillBackUpDataList.Count; i++) {
						PlayCombatData.AwakenPetSkillDataList[i].CopyFrom(AwakenPetSkillBackUpDataList[i]);
					}

					if(PlayCombatData.PrimarySkillData.SkillType != SKILL_TYPE.NONE_TYPE)
					{
						AwakenSkillActiveEffect(null, null, null, TargetAction);
					}
				}
				
				bool bExecCri = false;
				TargetAction.setHit(TargetAttackData, AttackDirectionTransform, PlayCombatData, ref bExecCri);
				if(IsFirstHitState == false)
				{
					if(bExecCri == true)
					{
						UpdateRTASuperAwakenBattlePoint();
						IsFirstHitState = true;
					}
				}
				initEffectBomb(TargetAttackData.Attack_BombObject, _Other);
				AttackerTransform.GetComponent<RealTimeArenaAction>().SetHitID(PlayCombatData.AttackKind, TargetAction.getHeroID());
			}
		}
	}

	/// <summary>
	/// Adds a leader attack battle point to the attacker's second primary skill, but only for skill
	/// attacks, when that skill exists with optionidx above 0 and is not in awaken cooldown.
	/// TestAtkCount counts each addition. In MODUNGEON only leaders are counted, and only when
	/// GetMMO_Player is true.
	/// </summary>
	public void UpdateAdventureSuperAwakenBattlePoint()
	{
		if(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			if(ObjectType == CREATURE_TYPE.LEADER_TYPE)
			{
				if(PlayCombatData.AttackKind == ATTACK_KIND.SKILL_ATTACK) 
				{
					LeaderAction TargetAction = AttackerTransform.GetComponent<LeaderAction>();
					if (TargetAction.pLeaderData.PrimarySkillData2 == null)
						return;
					if (TargetAction.pLeaderData.PrimarySkillData2.optionidx <= 0)
						return;
					if (TargetAction != null)
					{
						if (TargetAction.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
						{
							TargetAction.pLeaderData.PrimarySkillData2.AddLeaderAtkBattlePoint();
							TargetAction.pLeaderData.TestAtkCount++;
						}
					}
				}
			}
			else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE) 
			{ 
				if(PlayCombatData.AttackKind == ATTACK_KIND.SKILL_ATTACK) 
				{
					SupporterAction TargetAction = AttackerTransform.GetComponent<SupporterAction>();
					if (TargetAction.pSupporterData.PrimarySkillData2 == null)
						return;
					if (TargetAction.pSupporterData.PrimarySkillData2.optionidx <= 0)
						return;
					if (TargetAction != null)
					{
						if (TargetAction.pSupporterData.IsAwakenPrimary2SkillCoolTime == false)
						{
							TargetAction.pSupporterData.PrimarySkillData2.AddLeaderAtkBattlePoint();
							TargetAction.pSupporterData.TestAtkCount++;
						}
					}
				}
			}
		}
		else
		{
			if (ObjectType == CREATURE_TYPE.LEADER_TYPE)
			{
				if (PlayCombatData.AttackKind == ATTACK_KIND.SKILL_ATTACK)
				{
					LeaderAction TargetAction = AttackerTransform.GetComponent<LeaderAction>();
					if (TargetAction.GetMMO_Player() == false)
						return;
					if (TargetAction.pLeaderData.PrimarySkillData2 == null)
						return;
					if (TargetAction.pLeaderData.PrimarySkillData2.optionidx <= 0)
						return;
					if (TargetAction != null)
					{
						if (TargetAction.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
						{
							TargetAction.pLeaderData.PrimarySkillData2.AddLeaderAtkBattlePoint();
							TargetAction.pLeaderData.TestAtkCount++;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Reads PvpAction from the attacker and adds a PvP battle point under the same skill,
	/// optionidx and cooldown conditions. No attack kind is checked.
	/// </summary>
	public void UpdatePvPSuperAwakenBattlePoint()
	{
		PvpAction TargetAction = AttackerTransform.GetComponent<PvpAction>();
		if (TargetAction.pLeaderData.PrimarySkillData2 == null)
			return;
		if (TargetAction.pLeaderData.PrimarySkillData2.optionidx <= 0)
			return;
		if(TargetAction.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
		{
			TargetAction.pLeaderData.PrimarySkillData2.AddPvPAtkBattlePoint();
			TargetAction.pLeaderData.TestAtkCount++;
		}
	}	
	/// <summary>
	/// Same as the PvP version, but reading RealTimeArenaAction from the attacker.
	/// </summary>
	public void UpdateRTASuperAwakenBattlePoint()
	{
		RealTimeArenaAction TargetAction = AttackerTransform.GetComponent<RealTimeArenaAction>();
		if (TargetAction.pLeaderData.PrimarySkillData2 == null)
			return;
		if (TargetAction.pLeaderData.PrimarySkillData2.optionidx <= 0)
			return;
		if(TargetAction.pLeaderData.IsAwakenPrimary2SkillCoolTime == false)
		{
			TargetAction.pLeaderData.PrimarySkillData2.AddPvPAtkBattlePoint();
			TargetAction.pLeaderData.TestAtkCount++;
		}
	}

	/// <summary>
	/// When the attacker's bActiveFatalBlow is set, spawns the fatal blow passive effect on the
	/// target argument matching the attacker type. Leaders, supporters and pets use the monster
	/// argument, PVP teams the PvpAction one, and RTA teams the RealTimeArenaAction one.
	/// </summary>
	void AwakenSkillActiveEffect(MonsterAction _MonsterAction = null, PvpAction _PvpAction = null, LeaderAction _LeaderAction = null, RealTimeArenaAction _RTAAction = null)
	{
		if(ObjectType == CREATURE_TYPE.LEADER_TYPE)
		{
			if (AttackerTransform.GetComponent<LeaderAction>().bActiveFatalBlow)
			{
				_MonsterAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
			}
		}
		else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE)
		{
			if (AttackerTransform.GetComponent<SupporterAction>().bActiveFatalBlow)
			{
				_MonsterAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
			}
		}
		else if(ObjectType == CREATURE_TYPE.PVP_MYTEAM || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{
			if (AttackerTransform.GetComponent<PvpAction>().bActiveFatalBlow)
			{
				_PvpAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
			}
		}
		else if (ObjectType == CREATURE_TYPE.RTA_MYTEAM || ObjectType == CREATURE_TYPE.RTA_ENEMYTEAM)
		{
			if (AttackerTransform.GetComponent<RealTimeArenaAction>().bActiveFatalBlow)
			{
				_RTAAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE, false);
			}
		}
	}
}
