using UnityEngine;

/// <summary>
/// The battle camera. It follows its first target from NextDistance away at the angles
/// NextCameraAngleH (around) and NextCameraAngleV (above), moving there with MoveDamping and
/// turning with RotationDamping. Zoom and shake add to the distance.
/// </summary>
public class CameraAction : MonoBehaviour
{
    public float NextDistance = 10.0f;
    public float NextCameraAngleH;
    public float NextCameraAngleV = 30.0f;
    public float RotationDamping = 1.0f;
    public float MoveDamping = 1.0f;
    public float ZoomDistance;
    public float ShakeDistance;

    public GameObject FirstTargetObject;
    GameObject SecondTargetObject;
    CAMERA_TYPE CameraType = CAMERA_TYPE.ONE_TARGET_CAMERA_TYPE;
    Transform LeaderLookTransform;

    float CurrentDistance = 10.0f;
    float CurrentAngleH;
    float CurrentAngleV = 30.0f;

    public void SetNextCameraInfo(float _Distance, float _AngleH, float _AngleV, float _RotationDamping, float _MoveDamping)
    {
        SetNextCameraInfo(_Distance, _AngleH, _AngleV, _RotationDamping, _MoveDamping, false);
    }

    /// <summary>
    /// With _IsDirect the camera is put at the new place at once instead of moving there.
    /// </summary>
    public void SetNextCameraInfo(float _Distance, float _AngleH, float _AngleV, float _RotationDamping, float _MoveDamping, bool _IsDirect)
    {
        NextDistance = _Distance;
        NextCameraAngleH = _AngleH;
        NextCameraAngleV = _AngleV;
        RotationDamping = _RotationDamping;
        MoveDamping = _MoveDamping;
        if (_IsDirect)
        {
            CurrentDistance = NextDistance;
            CurrentAngleH = NextCameraAngleH;
            CurrentAngleV = NextCameraAngleV;
        }
    }

    public void SetCamera_OneTarget(GameObject _Target)
    {
        CameraType = CAMERA_TYPE.ONE_TARGET_CAMERA_TYPE;
        FirstTargetObject = _Target;
        SecondTargetObject = null;
    }

    /// <summary>
    /// Follows _Target and keeps _LookTarget in view.
    /// </summary>
    public void SetCamera_Tracking(GameObject _Target, GameObject _LookTarget)
    {
        CameraType = CAMERA_TYPE.TRACKING_CAMERA_TYPE;
        FirstTargetObject = _Target;
        SecondTargetObject = _LookTarget;
    }

    /// <summary>
    /// Follows _Target and looks the way it looks.
    /// </summary>
    public void SetCamera_TrackingLockTarger(GameObject _Target)
    {
        CameraType = CAMERA_TYPE.LOCK_ON_CAMERA_TYPE;
        FirstTargetObject = _Target;
        SecondTargetObject = null;
    }

    public void SetLeaderLookTransform(GameObject _Leader)
    {
        LeaderLookTransform = _Leader == null ? null : _Leader.transform;
    }

    /// <summary>
    /// The transform the leader's controls are turned by: the set leader, or the camera itself.
    /// </summary>
    public Transform GetLeaderLookTransform()
    {
        return LeaderLookTransform != null ? LeaderLookTransform : transform;
    }

    void LateUpdate()
    {
        if (FirstTargetObject == null)
            return;

        float rotationStep = Mathf.Clamp01(RotationDamping * Time.deltaTime);
        float moveStep = Mathf.Clamp01(MoveDamping * Time.deltaTime);
        CurrentAngleH = LerpAngle(CurrentAngleH, NextCameraAngleH, rotationStep);
        CurrentAngleV = LerpAngle(CurrentAngleV, NextCameraAngleV, rotationStep);
        CurrentDistance = Mathf.Lerp(CurrentDistance, NextDistance, moveStep);

        Vector3 targetPosition = FirstTargetObject.transform.position;
        float angleH = CurrentAngleH;
        if (CameraType == CAMERA_TYPE.LOCK_ON_CAMERA_TYPE)
            angleH += FirstTargetObject.transform.eulerAngles.y;

        Vector3 lookPosition = targetPosition;
        if (CameraType == CAMERA_TYPE.TRACKING_CAMERA_TYPE && SecondTargetObject != null)
            lookPosition = (targetPosition + SecondTargetObject.transform.position) * 0.5f;

        Quaternion rotation = Quaternion.Euler(CurrentAngleV, angleH, 0.0f);
        float distance = CurrentDistance + ZoomDistance + ShakeDistance;
        transform.position = lookPosition - rotation * Vector3.forward * distance;
        transform.LookAt(lookPosition);
    }

    /// <summary>
    /// Goes from _From toward _To the short way round, by the part _Step of the turn.
    /// </summary>
    static float LerpAngle(float _From, float _To, float _Step)
    {
        float delta = ((_To - _From) % 360.0f + 540.0f) % 360.0f - 180.0f;
        return _From + delta * _Step;
    }
}
