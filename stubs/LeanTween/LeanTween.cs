// Stand-in for LeanTween's LeanTween: starts, cancels and runs tweens on GameObjects (global namespace).
// Tweens advance once a frame after Update (scaled time, or unscaled with setIgnoreTimeScale); a tween whose
// object is destroyed stops silently; a cancelled tween does not call onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    static int s_NextId;

    static LeanTween()
    {
        // Tweens advance here from the engine loop's AfterUpdate event, whereas LeanTween runs
        // them from the Update of a hidden object it creates when first used.
        EngineLoop.AfterUpdate += Update;
        EngineLoop.OnReset += () => s_Tweens.Clear();
    }

    static LTDescr Add(GameObject target, LTDescr.Kind kind, Vector3 to, float time)
    {
        LTDescr d = new LTDescr();
        d.m_Kind = kind;
        d.m_Target = target;
        d.m_To = to;
        d.m_Time = time;
        d.uniqueId = ++s_NextId;
        s_Tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Move, to, time); }
    public static LTDescr moveX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0f, 0f), time); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocal, to, time); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time); }
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalZ, new Vector3(to, 0f, 0f), time); }
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Rotate, to, time); }
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.RotateLocal, to, time); }
    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.RotateY, new Vector3(to, 0f, 0f), time); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.RotateZ, new Vector3(to, 0f, 0f), time); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }
    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) { return Add(rectTransform.gameObject, LTDescr.Kind.Scale, to, time); }

    /// <summary>Moves along a bezier path given as groups of four points: start, end control, start control, end.</summary>
    public static LTDescr move(GameObject gameObject, Vector3[] path, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.MovePath, Vector3.zero, time);
        d.m_Path = (Vector3[])path.Clone();
        return d;
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleX, new Vector3(to, 0f, 0f), time); }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time);
        d.m_From = new Vector3(from, 0f, 0f);
        d.m_FromSet = true;
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.ValueColor, Vector3.zero, time);
        d.m_FromColor = from;
        d.m_ToColor = to;
        d.m_FromSet = true;
        return d;
    }

    /// <summary>Stops every tween of that object (their onComplete is not called).</summary>
    public static void cancel(GameObject gameObject)
    {
        s_Tweens.RemoveAll(d => ReferenceEquals(d.m_Target, gameObject));
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        s_Tweens.RemoveAll(d => ReferenceEquals(d.m_Target, gameObject) && d.uniqueId == uniqueId);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return s_Tweens.Exists(d => ReferenceEquals(d.m_Target, gameObject) && d.m_Target);
    }

    static void Update()
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (!s_Tweens.Contains(d)) continue;
            if (!d.m_Target)
            {
                s_Tweens.Remove(d);
                continue;
            }
            float dt = d.m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.m_Delay > 0f)
            {
                d.m_Delay -= dt;
                if (d.m_Delay > 0f) continue;
                dt = -d.m_Delay;
                d.m_Delay = 0f;
            }
            if (!d.m_Started)
            {
                d.m_Started = true;
                if (!d.m_FromSet) Begin(d);
            }
            d.m_Passed += dt;
            float ratio = d.m_Time <= 0f ? 1f : Mathf.Clamp01(d.m_Passed / d.m_Time);
            Apply(d, Ease(d.m_Ease, d.m_Reverse ? 1f - ratio : ratio));
            if (ratio < 1f) continue;
            if (d.m_Loops < 0 || d.m_Loops > 1)
            {
                if (d.m_Loops > 1) d.m_Loops--;
                d.m_Passed = 0f;
                if (d.m_PingPong) d.m_Reverse = !d.m_Reverse;
                continue;
            }
            s_Tweens.Remove(d);
            try
            {
                d.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    static float ClosestAngle(float from, float to)
    {
        return from + Mathf.DeltaAngle(from, to);
    }

    static void Begin(LTDescr d)
    {
        Transform t = d.m_Target.transform;
        switch (d.m_Kind)
        {
            case LTDescr.Kind.Move: d.m_From = t.position; break;
            case LTDescr.Kind.MoveX: d.m_From = new Vector3(t.position.x, 0f, 0f); break;
            case LTDescr.Kind.MoveY: d.m_From = new Vector3(t.position.y, 0f, 0f); break;
            case LTDescr.Kind.MoveLocal: d.m_From = t.localPosition; break;
            case LTDescr.Kind.MoveLocalX: d.m_From = new Vector3(t.localPosition.x, 0f, 0f); break;
            case LTDescr.Kind.MoveLocalY: d.m_From = new Vector3(t.localPosition.y, 0f, 0f); break;
            case LTDescr.Kind.MoveLocalZ: d.m_From = new Vector3(t.localPosition.z, 0f, 0f); break;
            case LTDescr.Kind.Rotate:
                d.m_From = t.eulerAngles;
                d.m_To = new Vector3(ClosestAngle(d.m_From.x, d.m_To.x), ClosestAngle(d.m_From.y, d.m_To.y), ClosestAngle(d.m_From.z, d.m_To.z));
                break;
            case LTDescr.Kind.RotateLocal:
                d.m_From = t.localEulerAngles;
                d.m_To = new Vector3(ClosestAngle(d.m_From.x, d.m_To.x), ClosestAngle(d.m_From.y, d.m_To.y), ClosestAngle(d.m_From.z, d.m_To.z));
                break;
            case LTDescr.Kind.RotateY: d.m_From = new Vector3(t.eulerAngles.y, 0f, 0f); break;
            case LTDescr.Kind.RotateZ: d.m_From = new Vector3(t.eulerAngles.z, 0f, 0f); break;
            case LTDescr.Kind.Scale: d.m_From = t.localScale; break;
            case LTDescr.Kind.ScaleX: d.m_From = new Vector3(t.localScale.x, 0f, 0f); break;
        }
    }

    static void Apply(LTDescr d, float k)
    {
        Transform t = d.m_Target.transform;
        Vector3 v = d.m_From + (d.m_To - d.m_From) * k;
        float x = v.x;
        switch (d.m_Kind)
        {
            case LTDescr.Kind.Move: t.position = v; break;
            case LTDescr.Kind.MovePath: t.position = PathPoint(d.m_Path, k); break;
            case LTDescr.Kind.MoveX: t.position = new Vector3(x, t.position.y, t.position.z); break;
            case LTDescr.Kind.MoveY: t.position = new Vector3(t.position.x, x, t.position.z); break;
            case LTDescr.Kind.MoveLocal: t.localPosition = v; break;
            case LTDescr.Kind.MoveLocalX: t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z); break;
            case LTDescr.Kind.MoveLocalY: t.localPosition = new Vector3(t.localPosition.x, x, t.localPosition.z); break;
            case LTDescr.Kind.MoveLocalZ: t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, x); break;
            case LTDescr.Kind.Rotate: t.eulerAngles = v; break;
            case LTDescr.Kind.RotateLocal: t.localEulerAngles = v; break;
            case LTDescr.Kind.RotateY: t.eulerAngles = new Vector3(t.eulerAngles.x, x, t.eulerAngles.z); break;
            case LTDescr.Kind.RotateZ: t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, x); break;
            case LTDescr.Kind.Scale: t.localScale = v; break;
            case LTDescr.Kind.ScaleX: t.localScale = new Vector3(x, t.localScale.y, t.localScale.z); break;
            case LTDescr.Kind.ValueColor:
                Color c = new Color(
                    d.m_FromColor.r + (d.m_ToColor.r - d.m_FromColor.r) * k,
                    d.m_FromColor.g + (d.m_ToColor.g - d.m_FromColor.g) * k,
                    d.m_FromColor.b + (d.m_ToColor.b - d.m_FromColor.b) * k,
                    d.m_FromColor.a + (d.m_ToColor.a - d.m_FromColor.a) * k);
                Call(d.m_OnUpdateColor, c);
                return;
        }
        if (d.m_Kind == LTDescr.Kind.Value) Call(d.m_OnUpdate, x);
    }

    static Vector3 PathPoint(Vector3[] p, float k)
    {
        int segments = p.Length / 4;
        if (segments == 0) return p.Length > 0 ? p[p.Length - 1] : Vector3.zero;
        float f = Mathf.Clamp01(k) * segments;
        int i = Mathf.Min(segments - 1, (int)f);
        float u = f - i;
        Vector3 a = p[i * 4], c2 = p[i * 4 + 1], c1 = p[i * 4 + 2], b = p[i * 4 + 3];
        float w = 1f - u;
        return a * (w * w * w) + c1 * (3f * w * w * u) + c2 * (3f * w * u * u) + b * (u * u * u);
    }

    static void Call<T>(Action<T> action, T value)
    {
        if (action == null) return;
        try
        {
            action(value);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>The easing curves (0..1 in, 0..1 out, overshooting for back / elastic).</summary>
    internal static float Ease(LeanTweenType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return -t * (t - 2f);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case LeanTweenType.easeInExpo: return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case LeanTweenType.easeOutExpo: return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case LeanTweenType.easeInOutBack:
            {
                float s2 = s * 1.525f;
                float u = t * 2f;
                if (u < 1f) return 0.5f * (u * u * ((s2 + 1f) * u - s2));
                u -= 2f;
                return 0.5f * (u * u * ((s2 + 1f) * u + s2) + 2f);
            }
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInBounce: return 1f - Bounce(1f - t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) * 0.5f : Bounce(2f * t - 1f) * 0.5f + 0.5f;
            case LeanTweenType.easeOutElastic:
                if (t == 0f || t == 1f) return t;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
            case LeanTweenType.easeInElastic:
                if (t == 0f || t == 1f) return t;
                return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
            // Any ease type not handled above plays linear in this stub, whereas LeanTween gives
            // types such as easeInOutQuart, easeInCirc or easeSpring curves of their own.
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
