// Stand-in for FingerGestures' gesture and event data: Gesture, TapGesture, DragGesture, PinchGesture,
// SwipeGesture, FingerDownEvent, FingerUpEvent, ContinuousGesturePhase and SwipeDirection (global namespace).
using System;
using UnityEngine;

public enum ContinuousGesturePhase
{
    None = 0,
    Started = 1,
    Updated = 2,
    Ended = 3
}

[Flags]
public enum SwipeDirection
{
    None = 0,
    Right = 1,
    Left = 2,
    Up = 4,
    Down = 8
}

public class Gesture
{
    public Vector2 Position { get; set; }

    public Vector2 StartPosition { get; set; }

    public float StartTime { get; set; }
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }

    public Vector2 DeltaMove { get; set; }

    public Vector2 TotalMove
    {
        get { return Position - StartPosition; }
    }
}

public class PinchGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }

    public float Delta { get; set; }
}

public class SwipeGesture : Gesture
{
    public SwipeDirection Direction { get; set; }

    public Vector2 Move
    {
        get { return Position - StartPosition; }
    }

    public float Velocity { get; set; }
}

public class FingerDownEvent
{
    public Vector2 Position { get; set; }
}

public class FingerUpEvent
{
    public Vector2 Position { get; set; }

    public float TimeHeldDown { get; set; }
}
