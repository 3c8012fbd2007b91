// Stand-in for the Unity engine: UnityEngine.Input (one mouse: the pointer the host sets in
// EngineLoop.MousePosition/MouseHeld between frames, as button 0; no touch).
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return EngineLoop.MousePosition; } }

        public static bool GetMouseButton(int button) { return button == 0 && EngineLoop.MouseHeld; }

        /// <summary>True in the first frame that starts with the button held (Up: released).</summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && EngineLoop.s_HeldNow && !EngineLoop.s_HeldBefore; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && !EngineLoop.s_HeldNow && EngineLoop.s_HeldBefore; }

        public static int touchCount { get { return 0; } }

        public static Touch[] touches { get { return new Touch[0]; } }

        public static bool touchSupported { get { return false; } }

        public static bool multiTouchEnabled { get; set; }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
