// Stand-in for the Unity engine: Input (mouse, touches, buttons, keys), set by the host or a test through EngineHost.
// As the engine does by default (Input.simulateMouseWithTouches), the first touch drives mouse button 0 and mousePosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly bool[] pressed = new bool[3];
        static readonly bool[] before = new bool[3];
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];
        static bool touching;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => pressed[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        /// <summary>
        /// Always true here; Unity reports whether the device supports touch.
        /// </summary>
        public static bool touchSupported => true;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        /// <summary>
        /// Reads only host-set keys, so Mouse0 and Mouse1 don't follow the mouse buttons as in
        /// Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Always 0 and never throws; Unity returns the axis value and throws ArgumentException for
        /// an unknown axis.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;

        internal static void Reset()
        {
            for (int i = 0; i < 3; i++) pressed[i] = before[i] = down[i] = up[i] = false;
            buttons.Clear(); keys.Clear(); keysBefore.Clear(); keysDown.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero;
            touching = false;
        }
        internal static void BeginFrame()
        {
            if (touchList.Length > 0)
            {
                mousePosition = touchList[0].position;
                pressed[0] = touching = touchList[0].phase != TouchPhase.Ended && touchList[0].phase != TouchPhase.Canceled;
            }
            else if (touching) pressed[0] = touching = false;
            for (int i = 0; i < 3; i++) { down[i] = pressed[i] && !before[i]; up[i] = !pressed[i] && before[i]; before[i] = pressed[i]; }
            keysDown.Clear();
            foreach (var k in keys) if (!keysBefore.Contains(k)) keysDown.Add(k);
            keysBefore.Clear(); keysBefore.UnionWith(keys);
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Mouse0 = 323, Mouse1 = 324 }
}
