/*
 * Fires a repeating effect collision while the owning creature's attack animation plays. SetSkill
 * maps the root's tag to a creature type, copies that owner's transform, combat data and animation
 * length, and starts both timers. Update then fires a tick every TermTime seconds: it turns the
 * owner and skips the tick while the owner's move lock is set. Awake must run before SetSkill,
 * since SetSkill reads RootTransform's tag. On every active frame, Update also asks the owner
 * whether its first attack has landed and, if so, pushes trouble data into the effect.
 */
using UnityEngine;

public class FusilladeSkill : MonoBehaviour {
	/// <summary>
	/// Seconds between ticks. For example, a 2.0 s animation trimmed to a 1.5 s window, with the
	/// default 0.1, gives roughly 15 ticks.
	/// </summary>
	public float TermTime = 0.1f;

	public AnimationEffectData EffectSetting;
	
	/// <summary>
	/// Awake sets this to a fresh instance. SetSkill replaces it with the owner's combat data only
	/// when it finds a matching owner component.
	/// </summary>
	private CombatData PlayCombatData;
	private CREATURE_TYPE ObjectType;
	private bool IsStart;
	private bool IsFirstAttack;
	private float SkillStartTime;
	private float TicStartTime;
	/// <summary>
	/// A duration measured from SkillStartTime, not an absolute time.
	/// </summary>
	private float SkillEndTime;
	private Transform RootTransform;
	private Transform AttackTransform;
	/// <summary>
	/// Owner types are tried in a fixed order: monster, leader, supporter, then pvp. The first one
	/// found supplies RootTransform. If none is found, RootTransform stays null.
	/// </summary>
	void Awake(){
		IsStart = false;
		PlayCombatData = new CombatData ();
		Component rootAction = this.gameObject.GetComponentInParent<MonsterAction> ();
		if (rootAction == null) {
			rootAction = this.gameObject.GetComponentInParent<LeaderAction> ();
		}
		if (rootAction == null) {
			rootAction = this.gameObject.GetComponentInParent<SupporterAction> ();
		}
		if (rootAction == null) {
			rootAction = this.gameObject.GetComponentInParent<PvpAction> ();
		}
		if (rootAction != null) {
			RootTransform = rootAction.transform;
		}
	}
	void Update(){
		if (IsStart == false) {
			return;
		}
		// Ending the window clears IsStart without returning, so the tick below can still fire
		// once on this last frame.
		if(Time.time - SkillStartTime >= SkillEndTime){
			IsStart = false;
		}
		// A move-lock return leaves TicStartTime unchanged, so the tick is retried every frame
		// until the lock clears. The return also skips UpdateFirstAttack for that frame.
		// Supporters and pets have no lock check.
		if (Time.time - TicStartTime >= TermTime) {
			if(ObjectType == CREATURE_TYPE.LEADER_TYPE){
				LeaderAction playerAction = this.gameObject.GetComponentInParent<LeaderAction> ();
				if(playerAction != null){
					playerAction.SetDirection_OutOrder ();
					if(playerAction.GetTroubleMoveLock ()){
						return;
					}
				}
			}else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE){
				SupporterAction supporterAction =  this.gameObject.GetComponentInParent<SupporterAction> ();
				if(supporterAction != null){
					supporterAction.SetDirection_OutOrder ();
				}
			}else if(ObjectType == CREATURE_TYPE.MONSTER_TYPE){
				MonsterAction monsterAction = this.gameObject.GetComponentInParent<MonsterAction> ();
				if(monsterAction != null){
					monsterAction.SetDirection_OutOrder ();
					if(monsterAction.GetTroubleMoveLock ()){
						return;
					}
				}
			}else if(ObjectType == CREATURE_TYPE.PVP_MYTEAM || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM){
				PvpAction pvpAction = this.gameObject.GetComponentInParent<PvpAction> ();
				if(pvpAction != null){
					pvpAction.SetDirection_OutOrder ();
					if(pvpAction.GetTroubleMoveLock ()){
						return;
					}
				}
			}
			// The tick timer resets even when there is no effect to fire.
			if(EffectSetting.Effect_Data != null){
				EffectSetting.Effect_Data.setNormalEffect ();
				EffectSetting.Effect_Data.SetEffectCollision (AttackTransform, PlayCombatData);
			}
			TicStartTime = Time.time;
		}
		if (AttackTransform != null) {
			UpdateFirstAttack ();		
		}
	}
	/// <summary>
	/// Calling this again mid-skill restarts both timers and clears IsFirstAttack.
	/// </summary>
	public void SetSkill(){
		IsStart = true;
		IsFirstAttack = false;
		TicStartTime = Time.time;
		SkillStartTime = Time.time;
		// The tag, not the component found in Awake, decides which owner branch is used below.
		ObjectType = ManagerCS.instance.getObjectType (RootTransform.tag);
		if (ObjectType == CREATURE_TYPE.LEADER_TYPE) {
			LeaderAction playerAction = this.gameObject.GetComponentInParent<LeaderAction> ();
			if(playerAction != null){
				AttackTransform = playerAction.transform;
				PlayCombatData = playerAction.PlayCombatData;
				SkillEndTime = playerAction.GetAnimationLength ();
			}
		}else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE){
			SupporterAction supporterAction =  this.gameObject.GetComponentInParent<SupporterAction> ();
			if(supporterAction != null){
				AttackTransform = supporterAction.transform;
				PlayCombatData = supporterAction.PlayCombatData;
				SkillEndTime = supporterAction.GetAnimationLength ();
			}
		}else if(ObjectType == CREATURE_TYPE.MONSTER_TYPE){
			MonsterAction monsterAction = this.gameObject.GetComponentInParent<MonsterAction> ();
			if(monsterAction != null){
				AttackTransform = monsterAction.transform;
				PlayCombatData = monsterAction.PlayCombatData;
				SkillEndTime = monsterAction.GetAnimationLength ();
			}
		}else if(ObjectType == CREATURE_TYPE.PVP_MYTEAM || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM){
			PvpAction pvpAction = this.gameObject.GetComponentInParent<PvpAction> ();
			if(pvpAction != null){
				AttackTransform = pvpAction.transform;
				PlayCombatData = pvpAction.PlayCombatData;
				SkillEndTime = pvpAction.GetAnimationLength ();
			}
		}
		// Trims half a second so ticks stop before the animation ends. For example, 1.2 becomes
		// 0.7, and 0.3 is clamped from -0.2 to 0, which ends the skill on the next Update.
		SkillEndTime -= 0.5f;
		if (SkillEndTime < 0.0f) {
			SkillEndTime = 0.0f;
		}
	}
	/// <summary>
	/// Runs on every active frame, independent of tick timing. It forwards trouble data whenever
	/// the matching owner reports a first attack and an effect is set.
	/// </summary>
	void UpdateFirstAttack(){
		if (ObjectType == CREATURE_TYPE.LEADER_TYPE) {
			LeaderAction playerAction = this.gameObject.GetComponentInParent<LeaderAction> ();
			if(playerAction != null && playerAction.GetFirstAttack() && EffectSetting.Effect_Data != null){
				EffectSetting.Effect_Data.SetEffectCollisionTroubleData();
			}
		}else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE){
			SupporterAction supporterAction =  this.gameObject.GetComponentInParent<SupporterAction> ();
			if(supporterAction != null && supporterAction.GetFirstAttack() && EffectSetting.Effect_Data != null){
				EffectSetting.Effect_Data.SetEffectCollisionTroubleData();
			}
		}else if(ObjectType == CREATURE_TYPE.MONSTER_TYPE){
			MonsterAction monsterAction = this.gameObject.GetComponentInParent<MonsterAction> ();
			if(monsterAction != null && monsterAction.GetFirstAttack() && EffectSetting.Effect_Data != null){
				EffectSetting.Effect_Data.SetEffectCollisionTroubleData();
			}
		}else if(ObjectType == CREATURE_TYPE.PVP_MYTEAM || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM){
			PvpAction pvpAction = this.gameObject.GetComponentInParent<PvpAction> ();
			if(pvpAction != null && pvpAction.GetFirstAttack() && EffectSetting.Effect_Data != null){
				EffectSetting.Effect_Data.SetEffectCollisionTroubleData();
			}
		}
	}
};
