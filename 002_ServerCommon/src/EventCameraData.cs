/*
 * Settings for one event camera shot; [Serializable] lets Unity show and save it inside a
 * component.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraData
{
    public float maxTime;
    public GameObject LookObject;
    public bool ShowObjectFront;
    public float nextDistance;
    public float nextCamAngleH;
    public float nextCamAngleV;
    public float nextRotationDamping;
    public float nextMoveDamping;
}
