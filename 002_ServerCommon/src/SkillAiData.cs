using UnityEngine;

public class SkillAiData : MonoBehaviour {
	
	/// <summary>
	/// Smaller number means higher priority: 1 is used before 2.
	/// </summary>
	public int SkillPriority = 1;		// 스킬 우선순위 (1순위가 가장 높고 , 높을수록 낮고)
	public float SkillTargetDistance = 5f;	// 이정도 거리 안에들어오면 쓴다
	public float SkillCoolTime = 1f;		// 스킬 쿨타임 쓰고나면 해당 시간안에는 못쓴다.
	[HideInInspector]
	public float CoolStartTime;		// 스킬 쿨타임 시작시간
}
