// Stand-in for UnityEngine.Input: mouse, touches and keys as the host set them for the current frame (UnityStandIn.InputState).
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return InputState.MousePosition; } }
        public static bool GetMouseButton(int button) { return InputState.mouseHeld.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return InputState.mouseDown.Contains(button); }

        public static bool touchSupported { get { return InputState.TouchSupported; } }
        public static int touchCount { get { return InputState.Touches.Count; } }
        public static Touch[] touches { get { return InputState.Touches.ToArray(); } }

        public static bool GetKeyDown(KeyCode key) { return InputState.keysDown.Contains(key); }
    }
}
