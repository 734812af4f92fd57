/*
 * Spawns a copy of Effect_Object on the parent LeaderAction when SetSkill is called, attaches it
 * to the leader and records the spawn time.
 */
using UnityEngine;

public class ChainSkill : MonoBehaviour {
	public GameObject Effect_Object;
	
	public float EffectTime = 1.0f;
	
	private LeaderAction	pLeaderAction;
	
	private bool			isSetSkill;
	private float			RunningTime;
	
	void Awake () {
		// Looks for the LeaderAction on this object and its parents. SetSkill needs it to place
		// and parent the effect.
		pLeaderAction = gameObject.GetComponentInParent<LeaderAction>();
		
		if(pLeaderAction == null)
		{
			Debug.Log("ChainSkill Skill ERROR!!!");
		}
	}
	
	void Update () {
		if(isSetSkill == false)
		{
			return;
		}
	
		if((Time.time - RunningTime) < EffectTime)
		{
			isSetSkill = false;
		}
	}
	
	public void SetSkill()
	{
		isSetSkill = true;
		
		GameObject SkillEffectObj = Instantiate(Effect_Object) as GameObject;
		
		SkillEffectObj.transform.position = pLeaderAction.transform.position + new Vector3(0.1f, 0.6f, 0.1f);
		SkillEffectObj.transform.Rotate(pLeaderAction.transform.eulerAngles);
		// Together these steps keep the leader's yaw and roll and zero the pitch, so the effect
		// stays level before it is parented and flattened by a zero z scale.
		SkillEffectObj.transform.Rotate(360.0f - SkillEffectObj.transform.eulerAngles.x, 0, 0, Space.Self);
		SkillEffectObj.transform.eulerAngles = new Vector3(0, SkillEffectObj.transform.eulerAngles.y, SkillEffectObj.transform.eulerAngles.z);
		SkillEffectObj.transform.parent =  pLeaderAction.transform;
		SkillEffectObj.transform.localScale = new Vector3(0.3f, 0.3f, 0f);
		
		RunningTime = Time.time;
	}
}
