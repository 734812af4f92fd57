// Stand-in for the engine's UnityEngine.Camera: a camera component; nothing is rendered.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in FrameLoop.AllGameObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }

        // half the height of the view in world units
        internal float orthographicSize = 5f;

        // screen pixels to the world on an orthographic camera (the screen's centre is the camera's position)
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Every conversion here projects orthographically, and fieldOfView is kept but never
            // read, whereas Unity projects perspective cameras through it. With a screen height of
            // 600 and a size of 5, a pixel is 10/600 ≈ 0.0167 world units.
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * unitsPerPixel, (position.y - Screen.height * 0.5f) * unitsPerPixel, position.z);
            return transform.TransformPoint(local);
        }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x * pixelsPerUnit + Screen.width * 0.5f, local.y * pixelsPerUnit + Screen.height * 0.5f, local.z);
        }
    }
}
