// Stand-in for UnityEngine.Input: mouse, touches and keys as the host set them for the current frame (UnityStandIn.InputState).
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return InputState.MousePosition; } }
        public static bool GetMouseButton(int button) { return InputState.mouseHeld.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return InputState.mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return InputState.mouseUp.Contains(button); }

        public static bool touchSupported { get { return InputState.TouchSupported; } }
        public static int touchCount { get { return InputState.Touches.Count; } }
        public static Touch[] touches { get { return InputState.Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return InputState.Touches[index]; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKey(KeyCode key) { return InputState.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return InputState.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return InputState.keysUp.Contains(key); }
        public static bool anyKey { get { return InputState.keysHeld.Count > 0 || InputState.mouseHeld.Count > 0; } }
        public static bool anyKeyDown { get { return InputState.keysDown.Count > 0 || InputState.mouseDown.Count > 0; } }
    }
}
