/*
 * Relays each entry of the sibling AnimationData's effect list to one positional effect. When an
 * entry's effect starts, the code waits that entry's end time and then spawns EffectSetting at the
 * entry's position. IsPreEffectEnd holds one state per entry: 0 means waiting, 1 means timing, and
 * 2 means done.
 */
using UnityEngine;

public class GuideMissileSkill : MonoBehaviour {
	public EffectData EffectSetting;

	private AnimationEffectData[] AniEffectData;
	private bool isSetSkill;
	private Vector3 StartPosition;
	private Vector3 TargetPosition;
	private float TargetDestance;
	private float TargetDegree;
	private float[] PreEffectTime;
	private byte[] IsPreEffectEnd;

	void Awake(){
		isSetSkill = false;
	}
	void Update () {
		if(isSetSkill == false){
			return;
		}
		for(int i = 0; i < AniEffectData.Length; i++){
			if(AniEffectData[i].isEffect && IsPreEffectEnd[i] == 0){
				PreEffectTime[i] = Time.time;
				IsPreEffectEnd[i] = 1;
			}
			if(Time.time - PreEffectTime[i] > AniEffectData[i].Effect_Data.Effect_EndTime && IsPreEffectEnd[i] == 1){
				
				// The spawn rotation is the sum of the effect transform's angles and its inner
				// object's angles.
				Vector3 EffectRot = AniEffectData[i].Effect_Data.transform.eulerAngles + AniEffectData[i].Effect_Data.Effect_Object.transform.eulerAngles;
				
				EffectSetting.setPositionEffect(AniEffectData[i].Effect_Data.Effect_Position, EffectRot);
				IsPreEffectEnd[i] = 2;
				// The skill stops only once every entry has fired.
				if(System.Array.TrueForAll(IsPreEffectEnd, s => s == 2)){
					isSetSkill = false;
				}
			}
		}
	}

	public void SetSkill(){
		isSetSkill = true;
		// The list is read again on each call and the state arrays are reallocated, so every entry
		// restarts at state 0.
		AniEffectData = this.gameObject.GetComponent<AnimationData> ().EffectSetting;
		PreEffectTime = new float[AniEffectData.Length];
		IsPreEffectEnd = new byte[AniEffectData.Length];
	}
}
