/*
 * Orbits a camera up and down around a character point as the user drags, keeping its distance
 * fixed and clamping the pitch between -25 and 40 degrees. Start records that distance, the
 * look-at point and the camera's original local pose; OnDrag moves the camera along a circle in
 * its local Y–Z plane and aims it at the look-at point; OnDisable restores the recorded pose and
 * resets the angle.
 */
using UnityEngine;
public class DragCameraWithMouse : MonoBehaviour 
{
	public GameObject		TargetCamera;
	public GameObject		CharcterPoint;

	private Vector3			LookAtPosition;
	private Vector3			LookAtLocalPosition;
	private Vector3			SaveTargetCameraVector;
	private Quaternion		SaveTargetCameraRotation;

	private float			MinAngle;
	private float			MaxAngle;
	private float			LenthZ;  //설정되는 카메라 Z좌표차, 최소값이 0

	private float			NowDegree;   //지금 각도 도수

	void Start()
	{
		MaxAngle = 40f;
		MinAngle = -25f;
		NowDegree = 0f;

		if(CharcterPoint != null && TargetCamera != null)
			{
				// Missing references or equal Z leave LenthZ at 0, which makes OnDrag and
				// OnDisable return early.
				LenthZ = Mathf.Abs(TargetCamera.transform.localPosition.z - CharcterPoint.transform.localPosition.z);	
				// The look-at point keeps the camera's x and y at the character's depth; it is
				// taken once, so later character moves are not followed.
				LookAtPosition = new Vector3(TargetCamera.transform.position.x,TargetCamera.transform.position.y,CharcterPoint.transform.position.z);
				LookAtLocalPosition = new Vector3(TargetCamera.transform.localPosition.x,TargetCamera.transform.localPosition.y,CharcterPoint.transform.localPosition.z);	
				SaveTargetCameraVector = TargetCamera.transform.localPosition;
				SaveTargetCameraRotation = TargetCamera.transform.localRotation;
			}
	}

	void OnDisable()
	{
		if(LenthZ == 0)return;

		if(TargetCamera != null)
			{
				TargetCamera.transform.localPosition = SaveTargetCameraVector;
				TargetCamera.transform.localRotation = SaveTargetCameraRotation;
			}

		NowDegree = 0f;
	}

	void OnDrag(Vector2 delta) 
	{
		if(CharcterPoint == null || TargetCamera == null )
		{
			Debug.LogWarning("DragCameraWithMouse Data Null Error");
			return;
		}

		if(LenthZ==0)return;
		
		float adjustDegree = NowDegree - delta.y*0.5f;  // 몇도 조정되는지

		// Clamps the pitch: NowDegree 35 with delta.y -20 gives 35 + 10 = 45, cut to 40.
		if(adjustDegree>MaxAngle)
			{
				adjustDegree = MaxAngle;	
			}
		else
		if(adjustDegree < MinAngle)
			{
				adjustDegree = MinAngle;
			}
	
		NowDegree = adjustDegree;

		// Keeps the camera on a circle of radius LenthZ around the local look-at point: at 0
		// degrees it sits LenthZ below that Z at the original height; at 30 degrees it rises
		// 0.5·LenthZ and sits 0.866·LenthZ back.
		float newWidthLocalY =LookAtLocalPosition.y+ Mathf.Sin(adjustDegree*Mathf.Deg2Rad)*LenthZ;
		float newLenthLocalZ =LookAtLocalPosition.z- Mathf.Cos(adjustDegree*Mathf.Deg2Rad)*LenthZ;
		TargetCamera.transform.localPosition = new Vector3(TargetCamera.transform.localPosition.x,newWidthLocalY,newLenthLocalZ);
		// Aims using the world look-at point, while the position above is set in local space.
		TargetCamera.transform.LookAt(LookAtPosition);
	}

}
