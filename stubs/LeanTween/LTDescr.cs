// Stand-in for LeanTween's LTDescr: one tween (what it drives, from/to, time, easing, delay, loops and callbacks).
// Global namespace. Driven by LeanTween.Update from the engine loop.
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Kind
    {
        Move,
        MovePath,
        MoveX,
        MoveY,
        MoveLocal,
        MoveLocalX,
        MoveLocalY,
        MoveLocalZ,
        Rotate,
        RotateLocal,
        RotateY,
        RotateZ,
        Scale,
        ScaleX,
        Value,
        ValueColor
    }

    internal Kind m_Kind;
    internal GameObject m_Target;
    internal Vector3 m_From;
    internal Vector3 m_To;
    internal Vector3[] m_Path;
    internal Color m_FromColor;
    internal Color m_ToColor;
    internal float m_Time;
    internal float m_Delay;
    internal float m_Passed;
    internal bool m_Started;
    internal bool m_FromSet;
    internal bool m_Reverse;
    internal bool m_PingPong;
    internal int m_Loops;
    internal LeanTweenType m_Ease = LeanTweenType.linear;
    internal bool m_IgnoreTimeScale;
    internal Action<float> m_OnUpdate;
    internal Action<Color> m_OnUpdateColor;

    /// <summary>Called once when the tween ends (not when cancelled).</summary>
    public Action onComplete;

    public int uniqueId { get; internal set; }

    public int id
    {
        get { return uniqueId; }
    }

    public GameObject gameObject
    {
        get { return m_Target; }
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        m_Ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        m_Delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        m_IgnoreTimeScale = useUnScaledTime;
        return this;
    }

    /// <summary>Back and forth for ever.</summary>
    public LTDescr setLoopPingPong()
    {
        m_PingPong = true;
        m_Loops = -1;
        return this;
    }

    /// <summary>Plays that many times in all (-1: for ever); with ping-pong each leg counts.</summary>
    public LTDescr setRepeat(int repeat)
    {
        m_Loops = repeat;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        m_OnUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateColor(Action<Color> onUpdate)
    {
        m_OnUpdateColor = onUpdate;
        return this;
    }
}
