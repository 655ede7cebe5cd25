// Stand-in for UnityEngine.Camera (Unity engine): Camera.main is the first enabled camera whose object is active
// and tagged "MainCamera", as in Unity. Nothing is rendered: the screen/viewport/world conversions are plain
// identity-like mappings (screen point = world point; viewport = screen divided by the screen size).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static Camera s_current;

        public float orthographicSize = 1f;
        public float depth;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.m_enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static void SetupCurrent(Camera cur)
        {
            s_current = cur;
        }

        private float m_aspect = -1f;

        // Width / height; the screen's until set.
        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }

        public int GetScreenWidth()
        {
            return Screen.width;
        }

        public int GetScreenHeight()
        {
            return Screen.height;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position, Vector3.forward);
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3
    }
}
