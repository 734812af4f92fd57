// Stand-in for NGUI's UICamera.
using UnityEngine;

// The camera that sends the interface its touch and click messages, with the state of the touch being handled.
// The stand-in has no touch input: the state stays as it starts until set.
public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
	}

	// One finger or the mouse.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	// The camera and the touch whose event is being handled (null outside events).
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;
	public static Vector3 lastWorldPosition = Vector3.zero;
	public static int touchCount = 0;
}
