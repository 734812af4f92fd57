/*
 * Runs a three-state zoom through CameraAction.ZoomDistance. State 0 steps curZoomDistance toward
 * MaxZoomLength by ZoomPower each frame. State 1 waits. State 2 steps back toward zero by
 * ReturnPower, then ends and resets ZoomDistance to 0. The sign of MaxZoomLength sets the
 * direction. SetZoomCamera supplies the parameters and always restarts from state 0.
 */
using UnityEngine;

public class ZoomCamera : MonoBehaviour{
	Camera TargetCamera;
	CameraAction action;

	public float MaxZoomLength;
	public float ZoomPower;
	public float ZoomWaitTime;
	public float ReturnPower;

	bool bZoomCameraMode;
	float StartZoomTime;
	float curZoomDistance;
	int curZoomState;

	void Awake () {
		bZoomCameraMode = false;
	}

	void LateUpdate () {
		if(!bZoomCameraMode)
			return;

		switch(curZoomState){
			case 0:	//당기는 중
				// A MaxZoomLength of zero takes the else branch and reaches state 1 on the first
				// frame.
				if(MaxZoomLength < 0){
					curZoomDistance -= ZoomPower;
					if(curZoomDistance <= MaxZoomLength){
						curZoomDistance = MaxZoomLength;
						curZoomState = 1;
					}
				}else {
					curZoomDistance += ZoomPower;
					if(curZoomDistance >= MaxZoomLength){
						curZoomDistance = MaxZoomLength;
						curZoomState = 1;
					}
				}
			break;

			case 1:	//대기
				// The wait is measured from StartZoomTime, so the ramp counts toward ZoomWaitTime.
				// For example, a 1 s wait after a 0.4 s ramp holds for 0.6 s.
				if(Time.time - StartZoomTime >= ZoomWaitTime){
					curZoomState = 2;
				}
			break;

			case 2:	//돌아오는 중
				if(MaxZoomLength < 0){
					curZoomDistance += ReturnPower;
					if(curZoomDistance >= 0){
						//번쩍 종료
						EndZoomCamera();
						return;
					}
				}else {
					curZoomDistance -= ReturnPower;
					if(curZoomDistance <= 0){
						//번쩍 종료
						EndZoomCamera();
						return;
					}
				}
			break;
		}

		// The value is written negated, so a positive MaxZoomLength drives ZoomDistance negative.
		action.ZoomDistance = -curZoomDistance;
	}


	/// <summary>
	/// A call during a running zoom restarts it from distance 0.
	/// </summary>
	public void SetZoomCamera (float _MaxZoomLength, float _ZoomWaitTime, float _ZoomPower, float _ReturnPower) {
		if(TargetCamera == null){
			TargetCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			action = TargetCamera.GetComponent<CameraAction>();
		}

		MaxZoomLength = _MaxZoomLength;
		ZoomWaitTime = _ZoomWaitTime;
		ZoomPower = _ZoomPower;
		ReturnPower = _ReturnPower;

		bZoomCameraMode = true;
		StartZoomTime = Time.time;
		curZoomDistance = 0;
		curZoomState = 0;
		action.ZoomDistance = 0;
	}

	void EndZoomCamera () {
		bZoomCameraMode = false;
		curZoomDistance = 0;
		action.ZoomDistance = 0;
	}

}
