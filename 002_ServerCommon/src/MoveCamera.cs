using UnityEngine;

/// <summary>
/// Eases the camera toward the target set by SetTarget, a fifth of the remaining gap per frame.
/// </summary>
public class MoveCamera : MonoBehaviour {

	public Camera TargetCamera;

	Vector3 TargetPosition;
	Vector3 TargetAngle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 tmp = TargetCamera.transform.position;

		float Speed = 5.0f;

		// Within 0.1 the axis snaps to the target; e.g. 10 toward 0 goes 8, 6.4, 5.12 and so on.
		if(Mathf.Abs(tmp.x - TargetPosition.x) < 0.1f){
			tmp.x = TargetPosition.x;
		}else {
			tmp.x -= (tmp.x - TargetPosition.x) / Speed;
		}
		if(Mathf.Abs(tmp.y - TargetPosition.y) < 0.1f){
			tmp.y = TargetPosition.y;
		}else {
			tmp.y -= (tmp.y - TargetPosition.y) / Speed;
		}
		if(Mathf.Abs(tmp.z - TargetPosition.z) < 0.1f){
			tmp.z = TargetPosition.z;
		}else {
			tmp.z -= (tmp.z - TargetPosition.z) / Speed;
		}

		TargetCamera.transform.position = tmp;


		// Euler angles come back in 0 to 360, so the gap is taken as the shortest signed angle
		// (a target of -10 is approached from 350 the short way).
		tmp = TargetCamera.transform.eulerAngles;

		if(Mathf.Abs(Mathf.DeltaAngle(tmp.x, TargetAngle.x)) < 0.1f){
			tmp.x = TargetAngle.x;
		}else {
			tmp.x += Mathf.DeltaAngle(tmp.x, TargetAngle.x) / Speed;
		}
		if(Mathf.Abs(Mathf.DeltaAngle(tmp.y, TargetAngle.y)) < 0.1f){
			tmp.y = TargetAngle.y;
		}else {
			tmp.y += Mathf.DeltaAngle(tmp.y, TargetAngle.y) / Speed;
		}
		if(Mathf.Abs(Mathf.DeltaAngle(tmp.z, TargetAngle.z)) < 0.1f){
			tmp.z = TargetAngle.z;
		}else {
			tmp.z += Mathf.DeltaAngle(tmp.z, TargetAngle.z) / Speed;
		}

		TargetCamera.transform.eulerAngles = tmp;
	}


	public void SetTarget (Vector3 _pos, Vector3 _ang) {
		TargetPosition = _pos;
		TargetAngle = _ang;
	}

}
