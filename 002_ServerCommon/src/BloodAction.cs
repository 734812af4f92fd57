/*
 * Drives a life-steal projectile that flies from a source object to a target and then reports the
 * steal. Init stores both objects, computes the absorbed amount and starts a randomized curved
 * flight through the attached EffectAction. Update recomputes the aim point each frame and
 * switches to direct homing after curveTime. Once within 0.8 units, it calls SetLifeStealEffect on
 * the source's component for the matching BloodActionType, spawns a Blood_ray effect parented to
 * the target and destroys itself.
 */
using UnityEngine;

public class BloodAction : MonoBehaviour {

	GameObject StartObj;
	GameObject TargetObj;

	NavMeshAgent TargetNavMesh;
	
	float mSpeed;
	
	float Distance;

	float sTime;

	int AbsorbValue;

	Vector3 TargetPoint;
	
	float curveTime;

	bool IsAbsorb;	//흡수 여부

	BLOOD_ACTION_TYPE BloodActionType;

	// PvpObject타입일 경우 사용하는 index
	int GiverIdx;

	void Awake()
	{
		BloodActionType = BLOOD_ACTION_TYPE.NONE;
		mSpeed = 0.3f;
		curveTime = 1f;
		// sTime is taken here in Awake, so curveTime counts from when the object is created, not
		// from the Init call.
		sTime = Time.time;
		IsAbsorb = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(TargetObj == null) return;
		Transform t = TargetObj.transform;
		// Aims at a point above the target's position, raised by the agent height times the
		// target's x scale, minus 2. This needs the target to carry the NavMeshAgent that Init
		// fetches.
		TargetPoint = t.position + UnityEngine.Vector3.up * (TargetNavMesh.height * t.localScale.x - 2.0f);	

		Distance = Vector3.Distance(transform.position, TargetPoint);

		if(Time.time - sTime > curveTime)
		{
			// Once set, IsAbsorb stays true. From then on the EffectAction curve is switched off
			// every frame and the effect homes in, with its step growing by 0.02 per frame, so how
			// fast it speeds up depends on frame rate.
			IsAbsorb = true;
			transform.GetComponent<EffectAction>().setEffectMove(false, 0f, 0f, 0f, 0, 0);
		}
		
		if(IsAbsorb)
		{
			transform.LookAt(TargetPoint);
			transform.position = Vector3.MoveTowards(transform.position, TargetPoint, mSpeed);
			mSpeed += 0.02f;
		}
		
		// Distance was measured before this frame's move, so this check uses the position from the
		// start of the frame.
		if(Distance <= 0.8f)
		{
			if(StartObj != null)
			{
				if(BloodActionType == BLOOD_ACTION_TYPE.LEADER)
				{
					StartObj.GetComponent<LeaderAction>().SetLifeStealEffect(TargetObj, AbsorbValue);
				}
				else if(BloodActionType == BLOOD_ACTION_TYPE.MONSTER)
				{
					StartObj.GetComponent<MonsterAction>().SetLifeStealEffect(TargetObj, AbsorbValue);
				}
				else if(BloodActionType == BLOOD_ACTION_TYPE.PVP)
				{
					StartObj.GetComponent<PvpAction>().SetLifeStealEffect(TargetObj, AbsorbValue, GiverIdx);
				}
                else if (BloodActionType == BLOOD_ACTION_TYPE.RTA)
                {
                    StartObj.GetComponent<RealTimeArenaAction>().SetLifeStealEffect(TargetObj, AbsorbValue, GiverIdx);
                }
                else
                {
                    Debug.LogWarning("Life Steal Effect Object Action Type is NONE.");
                }
				
				SetBloodEffectObject(TargetObj.transform);
				Destroy(this.gameObject);
			}
			else
			{
				SetBloodEffectObject(TargetObj.transform);
				Destroy(this.gameObject);
			}
		}
	}
	
	public void Init(GameObject _start, GameObject _target, BLOOD_ACTION_TYPE _bloodActionType, int _absorbBase, float _absorbPower, float _curveTime = 1.0f, int _uIdx = -1)
	{
		GiverIdx = _uIdx;
		
		StartObj = _start;
		TargetObj = _target;

		BloodActionType = _bloodActionType;
		// In a real-time arena game, the RTA branch is used whatever type the caller passed.
		if(ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
		{
			BloodActionType = BLOOD_ACTION_TYPE.RTA;
		}

		// Adds 0.5 and then rounds up. For example, base 200 and power 15 give 30 + 0.5 = 30.5,
		// which rounds to 31.
		AbsorbValue = Mathf.CeilToInt(((float)_absorbBase * (float)_absorbPower)/100.0f + 0.5f);

		curveTime = _curveTime;

		TargetNavMesh = _target.GetComponent<NavMeshAgent>();
		
		float Cx = Random.Range(149.0f,210.0f);
		float Cy = Random.Range(-10.0f,-50.0f);
		
		transform.GetComponent<EffectAction>().setEffectAction(30.0f, false);
		transform.GetComponent<EffectAction>().setEffectMove(true, 0.0f, 13.0f, 0.0f, Cx, Cy);
		transform.GetComponent<EffectAction>().setEffectMissile(TargetObj, true, true);
	}

	void SetBloodEffectObject(Transform _targetTrans)
	{
		GameObject bloodRay = Resources.Load("Re_Effect/buff/Blood_ray") as GameObject;
		if(bloodRay == null) return;
		
		Vector3 pos = bloodRay.transform.position;
		Quaternion rot = bloodRay.transform.rotation;
		Vector3 scale = bloodRay.transform.localScale;
		
		GameObject buffObject = Instantiate(bloodRay, _targetTrans.position, _targetTrans.rotation) as GameObject;
		buffObject.transform.position += pos;
		buffObject.transform.localScale = scale;
		buffObject.transform.localRotation = rot;
		buffObject.transform.parent = _targetTrans;
		
		EffectBuffAction eba = buffObject.GetComponent<EffectBuffAction>();
		
		if(eba != null)
		{
			eba.SetBuffEffectData(this.gameObject, pos);
		}
	}
}
