/*
 * Shakes this object's own transform after each delay listed in InvokeTime. Start launches one
 * coroutine per delay, and each one restarts the shake at full shakePower. LateUpdate adds a
 * random offset scaled by a power that drops by stopPower every frame. The shake stops when
 * shakeTime passes or the power reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Lucas Camera
public class LucasCamera : MonoBehaviour {
	public float shakeTime;
	public float shakePower = 1.0f;
	public float stopPower = 0.05f;
	
	public List<float> InvokeTime;

	bool bShakeMode;
	float ShakeStartTime;
	float curShakePower;

	void Awake () {
		bShakeMode = false;
	}

	void Start () {
		for(int i=0; i<InvokeTime.Count; i+=1){
			StartCoroutine(SetShakeCamera(InvokeTime[i]));
		}
	}
	
	
	void LateUpdate () {
		if(!bShakeMode)
			return;

		//시간 종료시
		if(Time.time - ShakeStartTime >= shakeTime){
			EndShakeCamera();
		}
		else{
			//강도 감소
			curShakePower -= stopPower;

			//강도 종료시
			if(curShakePower <= 0){
				EndShakeCamera();
			}
			else{
				Vector3 tmpV3;
				tmpV3 = new Vector3();
				// Each offset lies between -curShakePower and curShakePower. The offsets are added
				// to the current position, not to a stored rest position.
				tmpV3.x = transform.position.x + Mathf.Sin(Random.Range(0f, 360f)) * curShakePower;
				tmpV3.y = transform.position.y + Mathf.Sin(Random.Range(0f, 360f)) * curShakePower;
				tmpV3.z = transform.position.z + Mathf.Sin(Random.Range(0f, 360f)) * curShakePower;	
				transform.position = tmpV3;
			}
		}
	}


	public IEnumerator SetShakeCamera (float sec) {
		yield return new WaitForSeconds(sec);

		bShakeMode = true;
		ShakeStartTime = Time.time;
		curShakePower = shakePower;
	}

	void EndShakeCamera () {
		bShakeMode = false;
	}
}
