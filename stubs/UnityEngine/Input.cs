// Stand-ins for UnityEngine.Input and KeyCode (Unity is not on this machine); the host feeds them.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        LeftShift = 304,
    }

    public static class Input
    {
        internal static bool mouseHeld;
        internal static KeyCode keyUp;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && key == keyUp;
    }
}
