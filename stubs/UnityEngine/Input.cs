// Stand-in for the engine's input (Input, KeyCode, Touch, TouchScreenKeyboard): no device here; nothing is pressed and nothing touches.
namespace UnityEngine
{
    /// <summary>
    /// Every query returns no input, and ResetInputAxes does nothing, unlike Unity, which reads the
    /// devices each frame.
    /// </summary>
    public static class Input
    {
        static readonly Touch[] s_NoTouches = new Touch[0];

        public static Touch[] touches { get { return s_NoTouches; } }
        public static int touchCount { get { return s_NoTouches.Length; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static void ResetInputAxes() { }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        W = 119,
        Z = 122
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public class TouchScreenKeyboard
    {
        public static bool visible { get { return false; } }
        public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }
    }
}
