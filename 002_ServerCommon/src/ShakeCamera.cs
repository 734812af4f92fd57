/*
 * Shakes the camera by writing CameraAction.ShakeDistance rather than moving a transform.
 * SetShakeCamera finds the Main Camera once and ignores calls while a shake is running. LateUpdate
 * flips the sign every oneShakeFrame frames while the power decays by stopPower. The shake ends at
 * shakeTime or at zero power and resets ShakeDistance to 0.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour{
	public float shakeTime = 3.0f;
	public float shakePower = 1.0f;
	public float stopPower = 0.05f;
	public int oneShakeFrame = 3;

	bool bShakeMode;
	float ShakeStartTime;
	float curShakePower;

	int curCount;

	Camera TargetCamera;
	CameraAction action;

	void Awake () {
		bShakeMode = false;
	}

	void LateUpdate () {
		if(!bShakeMode)
			return;

		//시간 종료시
		if(Time.time - ShakeStartTime >= shakeTime){
			EndShakeCamera();
		}
		else{
			// With oneShakeFrame 3, frames 0–2 push negative and frames 3–5 push positive, and the
			// pattern then repeats.
			if(curCount % (oneShakeFrame*2) < oneShakeFrame){
				action.ShakeDistance = -curShakePower;
			}else {
				action.ShakeDistance = curShakePower;
			}


			//강도 감소
			curShakePower -= stopPower;

			//강도 종료시
			if(curShakePower <= 0){
				EndShakeCamera();
			}
			curCount += 1;
		}
	}


	public void SetShakeCamera () {
		if(TargetCamera == null){
			TargetCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			action = TargetCamera.GetComponent<CameraAction>();
		}

		if(bShakeMode)
			return;

		bShakeMode = true;
		ShakeStartTime = Time.time;
		curShakePower = shakePower;
		curCount = 0;
		
		action.ShakeDistance = 0;
	}

	void EndShakeCamera () {
		bShakeMode = false;
		action.ShakeDistance = 0;
	}
}
