// Host side of the Input stand-in: the host presses and releases buttons and keys, moves the mouse and sets touches between frames.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
    public static class InputState
    {
        internal static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        /// <summary>Mouse position in screen pixels (0,0 bottom left).</summary>
        public static Vector3 MousePosition;
        public static bool TouchSupported;
        /// <summary>The touches of the frame; the host sets their phases.</summary>
        public static readonly List<Touch> Touches = new List<Touch>();
        /// <summary>What EventSystem.IsPointerOverGameObject answers.</summary>
        public static bool PointerOverUI;

        /// <summary>Presses a mouse button: held from now, "down" during the next frame.</summary>
        public static void PressMouse(int button) { if (mouseHeld.Add(button)) mouseDown.Add(button); }
        /// <summary>Releases a mouse button: "up" during the next frame.</summary>
        public static void ReleaseMouse(int button) { if (mouseHeld.Remove(button)) mouseUp.Add(button); }
        public static void PressKey(KeyCode key) { if (keysHeld.Add(key)) keysDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (keysHeld.Remove(key)) keysUp.Add(key); }

        /// <summary>Called by Player at the end of each frame: "down" and "up" last one frame.</summary>
        internal static void EndFrame()
        {
            mouseDown.Clear(); mouseUp.Clear();
            keysDown.Clear(); keysUp.Clear();
        }

        /// <summary>Releases everything (Player.Reset).</summary>
        internal static void Reset()
        {
            EndFrame();
            mouseHeld.Clear(); keysHeld.Clear(); Touches.Clear();
            MousePosition = Vector3.zero;
            TouchSupported = false;
            PointerOverUI = false;
        }
    }
}
