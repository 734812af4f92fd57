/*
 * Instantly moves the parent monster forward by TargetLength when SetSkill is called, then keeps
 * IsStart up until the monster is within 0.2 units of the stored offset or one second passes.
 */
using UnityEngine;

public class BlinkSkill : MonoBehaviour 
{
	public float TargetLength = 1;
	private Vector3 TargetPosition;
	private bool IsStart;
	private float StartTime;
	private Transform RootTransform;
		
	void Awake () 
	{
		IsStart = false;
		RootTransform = gameObject.GetComponentInParent<MonsterAction>().transform;
	}

	
	void Update () 
	{
		if(!IsStart)
			return;
		
		float nLength = Vector3.Distance(RootTransform.position,TargetPosition);
		if(nLength <= 0.2f)	// 도착 지점이랑 현재 몬스터의 거리가 0.2보다 가까우면 도착
			IsStart = false;
		
		if(Time.time - StartTime > 1.0f)
			IsStart = false;
	}
	public void SetSkill()
	{
		IsStart = true;
		// An offset, not a world point: length 3 facing +Z gives (0,0,3).
		TargetPosition = RootTransform.forward * TargetLength;
		StartTime = Time.time;
		RootTransform.Translate(TargetPosition, Space.World);
	}
	
}
