// Stand-in for UnityEngine.Camera and Screen: a plain camera whose screen mapping is the world x/y
// around the screen centre (no projection is drawn here).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            return new Vector3(Screen.width / 2f + local.x, Screen.height / 2f + local.y, local.z);
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
