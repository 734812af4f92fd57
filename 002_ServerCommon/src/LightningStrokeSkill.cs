/*
 * Fires lightning that hops from target to target. The first bolt runs from the leader to the
 * first target, and each later bolt starts at the previous target's position. SetSkill fires the
 * first bolt and Update fires one more every SkillDelayTime seconds, up to MaxTargetNumber. Each
 * bolt also places a collider effect at its end point.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightningStrokeSkill : MonoBehaviour {
	public float SkillDelayTime = 1.1f;
	public int MaxTargetNumber = 5;

	public EffectData[] EffectSetting;
	public EffectData TargetColliderEffect;

	private List<GameObject> TargetMonster;
	private LeaderAction pLeaderAction;
	private Vector3 StartPosition;
	private Vector3 TargetPosition;
	private float SkillDelayStartTime;
	private int SkillNumber;
	private bool IsSetSkill;
	private float TargetDestance;
	private float TargetDegree;
	private int WarroirAttackPower;
	private int WarroirCritical;

	/// <summary>
	/// Without a LeaderAction parent, Update does nothing.
	/// </summary>
	void Awake () {
		IsSetSkill = false;
		pLeaderAction = this.gameObject.GetComponentInParent<LeaderAction> ();
		if (pLeaderAction != null) {

		} else {
			Debug.Log ("Lightning Stroke Skill ERROR!!!");
		}
	}

	void Update () {
		if (pLeaderAction == null) {
			return;
		}
		if(IsSetSkill == false){
			return;
		}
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
			// The previous end point becomes the new start, which makes the bolts hop between
			// targets.
			StartPosition = TargetPosition;
			TargetPosition = TargetMonster[SkillNumber].transform.position;
			TargetDestance = Vector3.Distance (StartPosition, TargetPosition);
			TargetDegree = Mathf.Atan2 (TargetPosition.x - StartPosition.x, TargetPosition.z - StartPosition.z) * Mathf.Rad2Deg;
			setEffect();
			SkillDelayStartTime = Time.time;
		}
	}

	public void SetSkill(){
		StartPosition = pLeaderAction.transform.position;
		// With no targets, one 10-unit bolt fires along the leader's facing and the chain stays
		// idle.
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
		Debug.Log ("Target Monster Length ==="+TargetMonster.Count);
	}
	void setEffect(){
		for (int i = 0; i < EffectSetting.Length; i++) {
			EffectSetting [i].setScaleEffect (StartPosition, new Vector3(0.0f, TargetDegree, 0.0f), new Vector3 (0.0f, 0.0f, TargetDestance));
		}
		if(TargetColliderEffect != null){
			// The collider effect is placed with zero rotation and zero scale.
			TargetColliderEffect.setScaleEffect (TargetPosition, Vector3.zero, Vector3.zero);
		}
	}
}
