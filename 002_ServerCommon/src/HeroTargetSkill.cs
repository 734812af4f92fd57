/*
 * Turns the owning creature toward the leader object and drives it forward each frame for PlayTime
 * seconds. Awake maps the root's tag to a creature type and caches the matching action component.
 * Update calls that component's move method with SkillMoveSpeed. SetSkill captures the target and
 * the start time, so Awake must run first.
 */
using UnityEngine;

public class HeroTargetSkill : MonoBehaviour {
	public float SkillMoveSpeed = 5.0f;
	/// <summary>
	/// The run ends on the first frame whose elapsed time exceeds PlayTime. For example, with 1.5
	/// it moves on frames up to 1.5 s after SetSkill.
	/// </summary>
	public float PlayTime;

	private bool IsStart;
	private float StartTime;
	private GameObject TargetObject;
	private Transform RootTransform;
	private LeaderAction pLeaderAction;
	private MonsterAction pMonsterAction;
	private SupporterAction pSupporterAction;
	private PvpAction pPvpAction;
	private RealTimeArenaAction pRTAction;
	private CREATURE_TYPE ObjectType;

	void Awake () {
		IsStart = false;
		// The root comes from the parent MonsterAction, but the tag alone decides which action
		// component is cached. With an unknown tag, every cached action stays null and ObjectType
		// is left unassigned.
		RootTransform = this.gameObject.GetComponentInParent<MonsterAction> ().transform;
		if (RootTransform.tag.Equals ("LEADER")) {
			ObjectType = CREATURE_TYPE.LEADER_TYPE;
			pLeaderAction = RootTransform.GetComponent<LeaderAction>();
		}else if(RootTransform.tag.Equals ("SUPPORTER")){
			ObjectType = CREATURE_TYPE.SUPPORTER_TYPE;
			pSupporterAction = RootTransform.GetComponent<SupporterAction>();
		}else if(RootTransform.tag.Equals ("PET")){
			ObjectType = CREATURE_TYPE.PET_TYPE;
			pSupporterAction = RootTransform.GetComponent<SupporterAction>();
		}else if(RootTransform.tag.Equals ("MONSTER")){
			ObjectType = CREATURE_TYPE.MONSTER_TYPE;
			pMonsterAction = RootTransform.GetComponent<MonsterAction>();
		}else if(RootTransform.tag.Equals ("PVP_MYTEAM")){
			ObjectType = CREATURE_TYPE.PVP_MYTEAM;
			pPvpAction = RootTransform.GetComponent<PvpAction>();
		}else if(RootTransform.tag.Equals ("PVP_ENEMYTEAM")){
			ObjectType = CREATURE_TYPE.PVP_ENEMYTEAM;
			pPvpAction = RootTransform.GetComponent<PvpAction>();
		}else if(RootTransform.tag.Equals ("RTA_MYTEAM")){
			ObjectType = CREATURE_TYPE.RTA_MYTEAM;
			pRTAction = RootTransform.GetComponent<RealTimeArenaAction>();
		}else if(RootTransform.tag.Equals ("RTA_ENEMYTEAM")){
			ObjectType = CREATURE_TYPE.RTA_ENEMYTEAM;
			pRTAction = RootTransform.GetComponent<RealTimeArenaAction>();
		}else{
			Debug.Log("--- HeroTargetSKill TYPE Serch ERROR ---");
		}
	}

	void Update () {
		if (IsStart == false) {
			return;
		}
		if (Time.time - StartTime > PlayTime) {
			IsStart = false;
			return;
		}
		// LookAt rotates the root itself, so the move call below heads toward the target. The
		// target's position is read again each frame, so the creature follows a moving leader.
		RootTransform.LookAt (TargetObject.transform.position);
		if (ObjectType == CREATURE_TYPE.LEADER_TYPE) {
			pLeaderAction.UpdateTargetSkillMove (SkillMoveSpeed);
		} else if (ObjectType == CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE) {
			pSupporterAction.UpdateTargetSkillMove (SkillMoveSpeed);
		} else if (ObjectType == CREATURE_TYPE.MONSTER_TYPE) {
			pMonsterAction.UpdateTargetSkillMove (SkillMoveSpeed);
		} else if (ObjectType == CREATURE_TYPE.PVP_MYTEAM || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM) {
			pPvpAction.SetTarget_Move(SkillMoveSpeed);
		} else if (ObjectType == CREATURE_TYPE.RTA_MYTEAM || ObjectType == CREATURE_TYPE.RTA_ENEMYTEAM) {
			pRTAction.SetTarget_Move(SkillMoveSpeed);
		}
	}
	
	public void SetSkill(){
		IsStart = true;
		// The target is the manager's leader object at the moment of the call.
		TargetObject = ManagerCS.instance.LeaderObject;
		StartTime = Time.time;
	}
}
