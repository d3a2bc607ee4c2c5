// Part of the UnityEngine stand-in (no Unity counterpart): the coroutine scheduler that EngineLoop runs.
// A coroutine runs up to its first yield when started; null waits a frame, WaitForSeconds scaled time,
// WaitForEndOfFrame the end of the frame, a Coroutine or IEnumerator waits for that inner routine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal enum WaitKind
        {
            NextFrame,
            Time,
            EndOfFrame,
            Custom,
            Child
        }

        static readonly List<Coroutine> s_List = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                // Unity throws this exception to the caller of StartCoroutine. Here it is only
                // logged, and null is returned.
                Debug.LogException(new NullReferenceException("routine is null"));
                return null;
            }
            if (!owner || !owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner ? owner.name : "null") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            s_List.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.m_Done) return;
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            if (c.m_Done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            Wait(c, c.m_Routine.Current);
        }

        static void Wait(Coroutine c, object y)
        {
            c.m_Custom = null;
            c.m_WaitingFor = null;
            c.m_Kind = WaitKind.NextFrame;
            c.m_ResumeFrame = EngineLoop.s_FrameCount + 1;
            switch (y)
            {
                case null:
                    break;
                case WaitForSeconds w:
                    c.m_Kind = WaitKind.Time;
                    c.m_ResumeTime = EngineLoop.s_Time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.m_Kind = WaitKind.EndOfFrame;
                    break;
                case Coroutine child:
                    if (!child.m_Done)
                    {
                        c.m_Kind = WaitKind.Child;
                        c.m_WaitingFor = child;
                    }
                    break;
                case CustomYieldInstruction custom:
                    c.m_Kind = WaitKind.Custom;
                    c.m_Custom = custom;
                    break;
                case IEnumerator inner:
                    Coroutine nested = new Coroutine();
                    nested.m_Owner = c.m_Owner;
                    nested.m_Routine = inner;
                    nested.m_Parent = c;
                    s_List.Add(nested);
                    Step(nested);
                    if (!nested.m_Done)
                    {
                        c.m_Kind = WaitKind.Child;
                        c.m_WaitingFor = nested;
                    }
                    break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_List.Remove(c);
            foreach (Coroutine w in s_List.ToArray())
            {
                if (!w.m_Done && w.m_Kind == WaitKind.Child && w.m_WaitingFor == c) Step(w);
            }
        }

        static bool OwnerRuns(Coroutine c)
        {
            return c.m_Owner && c.m_Owner.gameObject.IsLive;
        }

        internal static void Tick()
        {
            foreach (Coroutine c in s_List.ToArray())
            {
                if (c.m_Done) continue;
                if (!OwnerRuns(c))
                {
                    Kill(c);
                    continue;
                }
                bool ready = false;
                switch (c.m_Kind)
                {
                    case WaitKind.NextFrame:
                        ready = EngineLoop.s_FrameCount >= c.m_ResumeFrame;
                        break;
                    case WaitKind.Time:
                        ready = EngineLoop.s_Time + 1e-6 >= c.m_ResumeTime;
                        break;
                    case WaitKind.Custom:
                        try
                        {
                            ready = !c.m_Custom.keepWaiting;
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                            Kill(c);
                        }
                        break;
                }
                if (ready) Step(c);
            }
        }

        internal static void TickEndOfFrame()
        {
            foreach (Coroutine c in s_List.ToArray())
            {
                if (c.m_Done || c.m_Kind != WaitKind.EndOfFrame) continue;
                if (!OwnerRuns(c))
                {
                    Kill(c);
                    continue;
                }
                Step(c);
            }
        }

        static void Kill(Coroutine c)
        {
            c.m_Done = true;
            s_List.Remove(c);
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null) return;
            Kill(c);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_List.ToArray())
            {
                if (c.m_Owner == owner && c.m_Routine == routine) Kill(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_List.ToArray())
            {
                if (c.m_Owner == owner && c.m_MethodName == methodName) Kill(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_List.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner)) Kill(c);
            }
        }

        /// <summary>Stops the coroutines whose object was deactivated or destroyed.</summary>
        internal static void StopNotRunning()
        {
            foreach (Coroutine c in s_List.ToArray())
            {
                if (!OwnerRuns(c)) Kill(c);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_List) c.m_Done = true;
            s_List.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            internal MonoBehaviour Owner;
            internal string Name;
            internal double Due;
            internal float Rate;
        }

        static readonly List<Entry> s_List = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            s_List.Add(new Entry { Owner = owner, Name = name, Due = EngineLoop.s_Time + time, Rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            s_List.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name));
        }

        internal static void Tick()
        {
            foreach (Entry e in s_List.ToArray())
            {
                if (!s_List.Contains(e)) continue;
                if (!e.Owner)
                {
                    s_List.Remove(e);
                    continue;
                }
                if (EngineLoop.s_Time + 1e-6 < e.Due) continue;
                if (e.Rate > 0f) e.Due += e.Rate;
                else s_List.Remove(e);
                if (e.Owner.gameObject.IsLive) Messages.Call(e.Owner, e.Name);
            }
        }

        internal static void Clear()
        {
            s_List.Clear();
        }
    }
}
