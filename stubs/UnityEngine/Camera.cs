// Part of the Unity engine stand-in: the orthographic camera (Camera) that maps screen points to the world; nothing is drawn.
namespace UnityEngine
{
    public sealed partial class Camera : Behaviour
    {
        static GameObject s_fallback;

        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float aspect => (float)Screen.width / Screen.height;

        // The enabled camera tagged MainCamera; without one in the scene, an engine default camera at (0, 0, -10).
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.LiveObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                if (s_fallback == null)
                {
                    s_fallback = new GameObject("Main Camera") { m_isAsset = true };
                    s_fallback.transform.position = new Vector3(0f, 0f, -10f);
                    s_fallback.AddComponent<Camera>();
                }
                return s_fallback.GetComponent<Camera>();
            }
        }

        internal static void ResetFallback() { s_fallback = null; }

        // world units per screen pixel; the camera looks along +z and is not rotated
        float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * u, cam.y + (position.y - Screen.height / 2f) * u, cam.z + position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((position.x - cam.x) / u + Screen.width / 2f, (position.y - cam.y) / u + Screen.height / 2f, position.z - cam.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
    }

    public static partial class EngineDriver
    {
        static partial void ResetCamera() => Camera.ResetFallback();

        // the screen point of a world point for Camera.main
        public static Vector3 WorldToScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);
    }
}
