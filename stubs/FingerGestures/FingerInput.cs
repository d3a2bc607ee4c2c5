// Part of the FingerGestures stand-in (no FingerGestures counterpart): turns one finger's down / move / up,
// as fed by UnityEngine.EventSystems.PointerInput, into the recognizers' gestures and the detectors' events.
// A tap is a press that moved at most MoveTolerance; a drag starts on the first move; a swipe is a release
// after at least MinDistance pixels at MinVelocity pixels per second or more. Two fingers (TwoFingers) give a
// pinch (gap change in pixels) or a two-finger drag, each step one frame.
using System.Collections.Generic;
using UnityEngine;

internal static class FingerInput
{
    static Vector2 s_Start;
    static Vector2 s_Last;
    static float s_StartTime;
    static bool s_Dragging;

    static List<T> Live<T>() where T : Behaviour
    {
        List<T> list = new List<T>();
        foreach (T t in Object.FindObjectsOfType<T>())
        {
            if (t.isActiveAndEnabled) list.Add(t);
        }
        return list;
    }

    internal static void Down(Vector2 position)
    {
        s_Start = position;
        s_Last = position;
        s_StartTime = Time.unscaledTime;
        s_Dragging = false;
        foreach (FingerDownDetector d in Live<FingerDownDetector>()) d.Raise(new FingerDownEvent { Position = position });
    }

    internal static void Move(Vector2 position)
    {
        Vector2 delta = position - s_Last;
        s_Last = position;
        ContinuousGesturePhase phase = s_Dragging ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Started;
        s_Dragging = true;
        foreach (DragRecognizer r in Live<DragRecognizer>())
        {
            if (r.RequiredFingerCount > 1) continue;
            r.Raise(new DragGesture { Phase = phase, Position = position, StartPosition = s_Start, DeltaMove = delta, StartTime = s_StartTime });
        }
    }

    internal static void Up(Vector2 position)
    {
        if (position != s_Last) Move(position);
        float held = Time.unscaledTime - s_StartTime;
        if (s_Dragging)
        {
            foreach (DragRecognizer r in Live<DragRecognizer>())
            {
                if (r.RequiredFingerCount > 1) continue;
                r.Raise(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = position, StartPosition = s_Start, DeltaMove = Vector2.zero, StartTime = s_StartTime });
            }
        }
        Vector2 move = position - s_Start;
        foreach (TapRecognizer r in Live<TapRecognizer>())
        {
            if (r.RequiredFingerCount > 1) continue;
            if (move.magnitude > r.MoveTolerance) continue;
            if (r.MaxDuration > 0f && held > r.MaxDuration) continue;
            r.Raise(new TapGesture { Position = position, StartPosition = s_Start, StartTime = s_StartTime });
        }
        float velocity = move.magnitude / Mathf.Max(held, EngineLoop.Step);
        foreach (SwipeRecognizer r in Live<SwipeRecognizer>())
        {
            if (r.RequiredFingerCount > 1) continue;
            if (move.magnitude < r.MinDistance || velocity < r.MinVelocity) continue;
            SwipeDirection dir = Mathf.Abs(move.x) >= Mathf.Abs(move.y)
                ? (move.x > 0f ? SwipeDirection.Right : SwipeDirection.Left)
                : (move.y > 0f ? SwipeDirection.Up : SwipeDirection.Down);
            r.Raise(new SwipeGesture { Position = position, StartPosition = s_Start, Direction = dir, Velocity = velocity, StartTime = s_StartTime });
        }
        foreach (FingerUpDetector d in Live<FingerUpDetector>()) d.Raise(new FingerUpEvent { Position = position, TimeHeldDown = held });
        s_Dragging = false;
    }

    /// <summary>Two fingers at a point: their gap changes by pinch pixels and both move by drag, in so many frames.</summary>
    internal static void TwoFingers(Vector2 position, float pinch, Vector2 drag, int steps)
    {
        Input.Press(position);
        Vector2 last = position;
        for (int i = 0; i <= steps + 1; i++)
        {
            ContinuousGesturePhase phase = i == 0 ? ContinuousGesturePhase.Started : i > steps ? ContinuousGesturePhase.Ended : ContinuousGesturePhase.Updated;
            bool move = phase == ContinuousGesturePhase.Updated;
            Vector2 now = move ? last + drag / steps : last;
            Input.Move(now);
            if (pinch != 0f)
            {
                foreach (PinchRecognizer r in Live<PinchRecognizer>()) r.Raise(new PinchGesture { Phase = phase, Position = now, StartPosition = position, Delta = move ? pinch / steps : 0f });
            }
            if (drag != Vector2.zero)
            {
                foreach (DragRecognizer r in Live<DragRecognizer>())
                {
                    if (r.RequiredFingerCount != 2) continue;
                    r.Raise(new DragGesture { Phase = phase, Position = now, StartPosition = position, DeltaMove = now - last });
                }
            }
            last = now;
            EngineLoop.Frame();
        }
        Input.Release(last);
    }
}
