/*
 * Unity component that only holds camera settings for an area, editable in the Inspector.
 */
using UnityEngine;

public class AreaInfo : MonoBehaviour {

    public CAMERA_TYPE CameraType;

    public float	Camera_Distance;

    public float	Camera_H;
    public float	Camera_V;

}
