/*
 * Chains lightning bolts from the leader to up to MaxTargetNumber nearby live enemies, one every
 * SkillDelayTime seconds. SetSkill gathers the targets and fires the first bolt at once; Update
 * fires the rest. Every bolt starts from the same point, half a unit above the leader's position
 * as captured in SetSkill. Each bolt is yawed toward its target and stretched along z to the
 * target's distance. The target list is cleared when the chain ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightningNovaSkill : MonoBehaviour {
	public float SkillDelayTime = 0.15f;
	/// <summary>
	/// This cap includes the first bolt. With 5 and eight targets, indices 0 to 4 fire, and
	/// SkillNumber reaching 5 stops the chain.
	/// </summary>
	public int MaxTargetNumber = 5;

	public EffectData[] EffectSetting;

	private bool IsSetSkill;
	private List<GameObject> TargetMonster;
	private LeaderAction pLeaderAction;
	private Vector3 StartPosition;
	private Vector3 TargetPosition;
	private float SkillDelayStartTime;
	private int SkillNumber;
	private float TargetDestance;
	private float TargetDegree;

	/// <summary>
	/// SetSkill relies on pLeaderAction, which is assigned only here.
	/// </summary>
	void Start () {
		IsSetSkill = false;
		pLeaderAction = this.gameObject.GetComponentInParent<LeaderAction> ();
	}

	void Update () {
		if(IsSetSkill == false){
			return;
		}
		// The index advances before the bounds checks, so index 0, already fired in SetSkill, is
		// not fired again.
		if(Time.time - SkillDelayStartTime > SkillDelayTime){
			SkillNumber ++;
			if(SkillNumber >= TargetMonster.Count){
				IsSetSkill = false;
				TargetMonster.Clear();
				return;
			}else if(SkillNumber >= MaxTargetNumber){
				IsSetSkill = false;
				TargetMonster.Clear();
				return;
			}
			TargetPosition = TargetMonster[SkillNumber].transform.position;
			TargetDestance = Vector3.Distance (StartPosition, TargetPosition);
			// Atan2(dx, dz) measures yaw from +z toward +x, matching a y rotation. For example, a
			// target 3 units right and 3 ahead gives 45°.
			TargetDegree = Mathf.Atan2 (TargetPosition.x - StartPosition.x, TargetPosition.z - StartPosition.z) * Mathf.Rad2Deg;
			setEffect();
			SkillDelayStartTime = Time.time;
		}
	}

	public void SetSkill(){
		TargetMonster = getTargetMonster ();	
		// This origin is fixed for the whole chain, even if the leader moves.
		StartPosition = pLeaderAction.transform.position + new Vector3(0.0f, 0.5f, 0.0f);
		// With no targets, one 10-unit bolt still fires along the leader's facing and the skill
		// stays idle.
		if (TargetMonster.Count == 0) {
			IsSetSkill = false;
			TargetPosition = Vector3.zero;
			TargetDestance = 10.0f;
			TargetDegree = pLeaderAction.transform.eulerAngles.y;
		} else {
			IsSetSkill = true;
			TargetPosition = TargetMonster[0].transform.position;
			TargetDestance = Vector3.Distance (StartPosition, TargetPosition);
			TargetDegree = Mathf.Atan2 (TargetPosition.x - StartPosition.x, TargetPosition.z - StartPosition.z) * Mathf.Rad2Deg;
		}
		setEffect ();
		SkillNumber = 0;
		SkillDelayStartTime = Time.time;
	}
	void setEffect(){
		for (int i = 0; i < EffectSetting.Length; i++) {
			// The z component of the scale carries the bolt's length.
			EffectSetting [i].setScaleEffect (StartPosition, new Vector3(0.0f, TargetDegree, 0.0f), new Vector3 (0.0f, 0.0f, TargetDestance));
		}
	}

	/// <summary>
	/// Keeps enemies within 10 units of the leader, in EnemyList order, not sorted by distance.
	/// Monsters must have HP above 0 and must be neither in shadow mode nor reservation-ready.
	/// Goblins need only HP above 0 and to be in range. Objects with neither component are skipped.
	/// MinDistance acts as the maximum range.
	/// </summary>
	List<GameObject> getTargetMonster(){
		List<GameObject> pReturnTargetMonster = new List<GameObject> ();
		if (ManagerCS.instance.EnemyList.Count <= 0) {
			Debug.Log("getTargetMonster = EnemyList.Count = 0");
			return pReturnTargetMonster;
		}
		float Distance = 0.0f;
		float MinDistance = 10.0f;
		GameObject TargetObject = null;

		for(int i = 0; i < ManagerCS.instance.EnemyList.Count; i++){
			TargetObject = ManagerCS.instance.EnemyList[i];
			if(TargetObject == null){
				continue;
			}
			MonsterAction pAction = TargetObject.GetComponent<MonsterAction>();
			if(pAction != null){
				if(TargetObject.GetComponent<MonsterAction>().MonsterHP <= 0){
					continue;
				}
				if(TargetObject.GetComponent<MonsterAction>().GetShadowMode() == true){
					continue;
				}
				if(TargetObject.GetComponent<MonsterAction>().GetReservationReady() == true){
					continue;
				}
				Distance = Vector3.Distance(pLeaderAction.transform.position, TargetObject.transform.position);
				if(Distance > MinDistance){
					continue;
				}
				pReturnTargetMonster.Add(TargetObject);
			}else{
				GoblinAction GoblinAction = TargetObject.GetComponent<GoblinAction>();
				if(GoblinAction != null){
					if(GoblinAction.GoblinHP <= 0){
						continue;
					}
					Distance = Vector3.Distance(pLeaderAction.transform.position, TargetObject.transform.position);
					if(Distance > MinDistance){
						continue;
					}
					pReturnTargetMonster.Add(TargetObject);
				}
			}
		}

		return pReturnTargetMonster;
	}
}
