// Stand-in for the Unity engine (see README.md): the mouse, as the host moves and clicks it.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool clicked;
        internal static float mouseX;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0;
    }
}
