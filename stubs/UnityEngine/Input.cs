// Stand-in for UnityEngine's Input: one pointer (mouse button 0 = finger 0) that PointerInput presses,
// moves and releases; Down/Up are true during the frame that follows the press/release. No keys are ever pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 rawPosition { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector2 s_Position;
        static Vector2 s_Delta;
        static bool s_Held;
        static int s_DownFrame = -1;
        static int s_UpFrame = -1;

        static Input()
        {
            EngineLoop.OnReset += () =>
            {
                s_Held = false;
                s_DownFrame = -1;
                s_UpFrame = -1;
                s_Delta = Vector2.zero;
            };
        }

        internal static void Press(Vector2 position)
        {
            s_Position = position;
            s_Delta = Vector2.zero;
            s_Held = true;
            s_DownFrame = EngineLoop.s_FrameCount;
        }

        internal static void Move(Vector2 position)
        {
            s_Delta = position - s_Position;
            s_Position = position;
        }

        internal static void Release(Vector2 position)
        {
            s_Delta = position - s_Position;
            s_Position = position;
            s_Held = false;
            s_UpFrame = EngineLoop.s_FrameCount;
        }

        public static Vector3 mousePosition
        {
            get { return s_Position; }
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_DownFrame == EngineLoop.s_FrameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_UpFrame == EngineLoop.s_FrameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Mouse0 && GetMouseButtonDown(0);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key == KeyCode.Mouse0 && GetMouseButtonUp(0);
        }

        /// <summary>
        /// The index is ignored and a touch comes back even when none is down; Unity throws when
        /// the index is not below touchCount.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            TouchPhase phase = s_DownFrame == EngineLoop.s_FrameCount ? TouchPhase.Began
                : s_UpFrame == EngineLoop.s_FrameCount ? TouchPhase.Ended
                : s_Delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = s_Position, rawPosition = s_Position, deltaPosition = s_Delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        D = 100,
        N = 110,
        W = 119,
        X = 120,
        Mouse0 = 323
    }
}
