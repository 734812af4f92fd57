/*
 * Plays a timed list of camera settings on the Main Camera's CameraAction. StartCameraAnimation
 * saves the current CameraAction values into OldCamData and applies the first entry. Update then
 * moves through CamEventList, holding each entry for its maxTime, and restores OldCamData after
 * the last entry. SetEventCameraData pushes one entry to CameraAction and can retarget it.
 */
using UnityEngine;

public class EventCameraAction : MonoBehaviour {
	public Camera MainCameraObject;

	public EventCameraData[] CamEventList;

	CameraAction pCameraAction;
	[HideInInspector]public EventCameraData OldCamData;

	bool StartEventMode;
	float EventStartTime;
	int curEventNumber;

	void Start () {
		MainCameraObject = GameObject.Find("Main Camera").GetComponent<Camera>();
		pCameraAction = GameObject.Find("Main Camera").GetComponent<CameraAction>();
	}


	void Awake () {
	
	}


	public void Update () {
		if(MainCameraObject == null){
			StartEventMode = false;
			return;
		}

		if(!StartEventMode)
			return;

		float gap = Time.time - EventStartTime;

		// The timer restarts at each step, so maxTime applies to each entry rather than to the
		// whole list. For example, maxTimes of 2 and 3 switch at 2 s and finish at 5 s.
		if(gap >=  CamEventList[curEventNumber].maxTime){
			EventStartTime = Time.time;
			curEventNumber++;

			if(curEventNumber >= CamEventList.Length){
				StartEventMode = false;
				SetEventCameraData(OldCamData);
				return;
			}
		}
		// The current entry is applied again on every frame, not only when the step changes.
		SetEventCameraData(CamEventList[curEventNumber]);
	}


	public void StartCameraAnimation () {
		// Ignoring a second start keeps OldCamData from being overwritten with values taken from a
		// running event.
		if(StartEventMode)
			return;
	
		StartEventMode = true;

		OldCamData.nextDistance = pCameraAction.NextDistance;
		OldCamData.nextCamAngleH = pCameraAction.NextCameraAngleH;
		OldCamData.nextCamAngleV = pCameraAction.NextCameraAngleV;
		OldCamData.nextRotationDamping = pCameraAction.RotationDamping;
		OldCamData.nextMoveDamping = pCameraAction.MoveDamping;
		OldCamData.LookObject = pCameraAction.FirstTargetObject;

		EventStartTime = Time.time;
		curEventNumber = 0;

		SetEventCameraData(CamEventList[curEventNumber]);
	}


	public void SetEventCameraData (EventCameraData pData) {
		if(pCameraAction == null)
			return;

		if(pData.LookObject != null){
			pCameraAction.SetCamera_OneTarget(pData.LookObject);
			pCameraAction.SetLeaderLookTransform(pData.LookObject);
		}
	
		if(pData.ShowObjectFront){
			// ShowObjectFront makes the horizontal angle relative to LookObject's yaw. For
			// example, a yaw of 300 plus 90 gives 390, which wraps to 30. Only one 360 is
			// subtracted.
			float gap = pData.LookObject.gameObject.transform.rotation.eulerAngles.y + pData.nextCamAngleH;
			if(gap >= 360.0f){
				gap -= 360.0f;
			}
			pCameraAction.SetNextCameraInfo(pData.nextDistance, gap, pData.nextCamAngleV, pData.nextRotationDamping, pData.nextMoveDamping, false);
		}else {
			pCameraAction.SetNextCameraInfo(pData.nextDistance, pData.nextCamAngleH, pData.nextCamAngleV, pData.nextRotationDamping, pData.nextMoveDamping, false);
		}

	}

}
