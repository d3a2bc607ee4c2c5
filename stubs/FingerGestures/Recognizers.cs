// Stand-in for FingerGestures' recognizer and detector components (global namespace): TapRecognizer,
// DragRecognizer, PinchRecognizer, SwipeRecognizer, FingerDownDetector, FingerUpDetector. They are fed by
// FingerInput (from UnityEngine.EventSystems.PointerInput); only active, enabled ones receive.
using System;
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    public bool UseSendMessage = true;
    public bool IsExclusive;
    public int RequiredFingerCount = 1;
    public string EventMessageName;

    protected void Send(object gesture)
    {
        if (UseSendMessage && !string.IsNullOrEmpty(EventMessageName))
        {
            gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
    public event Action<T> OnGesture;

    internal void Raise(T gesture)
    {
        try
        {
            OnGesture?.Invoke(gesture);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Send(gesture);
    }
}

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    /// <summary>Most pixels the finger may move for a tap.</summary>
    public float MoveTolerance = 20f;

    /// <summary>Longest press (seconds) that still is a tap; 0 = no limit.</summary>
    public float MaxDuration;

    public TapRecognizer()
    {
        EventMessageName = "OnTap";
    }
}

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
    public DragRecognizer()
    {
        EventMessageName = "OnDrag";
    }
}

public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
    public PinchRecognizer()
    {
        EventMessageName = "OnPinch";
        RequiredFingerCount = 2;
    }
}

public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture>
{
    /// <summary>Least pixels moved for a swipe.</summary>
    public float MinDistance = 50f;

    /// <summary>Least speed (pixels per second) for a swipe.</summary>
    public float MinVelocity = 500f;

    public SwipeRecognizer()
    {
        EventMessageName = "OnSwipe";
    }
}

public class FingerDownDetector : MonoBehaviour
{
    public event Action<FingerDownEvent> OnFingerDown;

    internal void Raise(FingerDownEvent e)
    {
        try
        {
            OnFingerDown?.Invoke(e);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}

public class FingerUpDetector : MonoBehaviour
{
    public event Action<FingerUpEvent> OnFingerUp;

    internal void Raise(FingerUpEvent e)
    {
        try
        {
            OnFingerUp?.Invoke(e);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
