// Stand-in for UnityEngine.Camera and Screen: a plain camera whose screen mapping is the world x/y
// around the screen centre (no projection is drawn here).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var tagged = GameObject.FindWithTag("MainCamera");
                return tagged != null ? tagged.GetComponent<Camera>() : Object.FindObjectOfType<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            return new Vector3(Screen.width / 2f + local.x, Screen.height / 2f + local.y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.TransformPoint(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z));

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
