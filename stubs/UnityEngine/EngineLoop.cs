// Part of the UnityEngine stand-in (no Unity counterpart): the player loop that the host and the tests drive.
// One Frame(): pending scene load, Start, Update, coroutines, Invoke, tweens, LateUpdate, end-of-frame
// coroutines, destroys; then time moves one fixed Step, so runs repeat exactly.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The fixed time one frame lasts (scaled by Time.timeScale for scaled time).</summary>
        public const float Step = 1f / 30f;

        internal static double s_Time;
        internal static double s_RealTime;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        static bool s_InFrame;

        /// <summary>Called once per frame after Update (the LeanTween stand-in registers here).</summary>
        internal static event Action AfterUpdate;

        /// <summary>Called at the very start of each frame, before Start/Update (input stand-ins register here).</summary>
        internal static event Action BeforeFrame;

        /// <summary>Called by Reset so other stand-ins clear their state.</summary>
        internal static event Action OnReset;

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            // A Frame called from inside a frame's own callbacks returns at once, so frames never
            // nest and time does not move for that call.
            if (s_InFrame) return;
            s_InFrame = true;
            try
            {
                // What input between frames destroyed goes before the next scene loads, as the
                // engine ends the input's frame before loading.
                RunDestroys();
                SceneManager.ApplyPending();
                BeforeFrame?.Invoke();

                // Because of this snapshot, a behaviour registered during this frame gets no
                // Start, Update or LateUpdate until the next Frame.
                MonoBehaviour[] snapshot = s_Behaviours.ToArray();
                foreach (MonoBehaviour b in snapshot)
                {
                    if (b.m_Started || b.m_Destroyed || !b.m_Awoken || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    Messages.Call(b, "Start");
                }
                foreach (MonoBehaviour b in snapshot)
                {
                    if (!b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                    Messages.Call(b, "Update");
                }
                Coroutines.Tick();
                Invokes.Tick();
                AfterUpdate?.Invoke();
                foreach (MonoBehaviour b in snapshot)
                {
                    if (!b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                    Messages.Call(b, "LateUpdate");
                }
                // As the engine: objects destroyed this frame are gone before end-of-frame coroutines resume.
                RunDestroys();
                Coroutines.TickEndOfFrame();
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            finally
            {
                // Time moves in the finally block, so even a frame that throws advances the clock.
                // With timeScale 0.5, Time gains Step/2 (1/60 s) while real time gains a full
                // Step.
                s_Time += Step * s_TimeScale;
                s_RealTime += Step;
                s_FrameCount++;
                s_InFrame = false;
            }
        }

        /// <summary>Runs n frames.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Runs ceil(s / Step) frames.</summary>
        public static void Seconds(float s)
        {
            Frames((int)Math.Ceiling(s / (double)Step - 1e-6));
        }

        /// <summary>For tests: destroys every live object (prefab assets, scene builders and resource
        /// registrations stay), clears coroutines and invokes, puts time back to 0, re-seeds Random
        /// and reloads PlayerPrefs from disk.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsPrefabAsset) DestroyNow(go);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_PendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneManager.ClearPending();
            s_Time = 0;
            s_RealTime = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            Random.Reseed();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }

        /// <summary>Every live root object (scene objects and DontDestroyOnLoad ones; not prefab assets).</summary>
        public static GameObject[] RootObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsPrefabAsset) list.Add(go);
            }
            return list.ToArray();
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        /// <summary>Live (not destroyed, not asset) objects in creation order.</summary>
        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && !go.IsAsset) list.Add(go);
            }
            return list;
        }

        internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        /// <summary>The object and its descendants, depth first (inactive ones skipped unless asked for).</summary>
        internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            if (!includeInactive && !root.activeInHierarchy) return list;
            Collect(root.m_Transform, includeInactive, list);
            return list;
        }

        static void Collect(Transform t, bool includeInactive, List<GameObject> list)
        {
            if (t.m_GameObject.m_Destroyed) return;
            if (!includeInactive && !t.m_GameObject.m_ActiveSelf) return;
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray()) Collect(c, includeInactive, list);
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject o in s_Objects)
            {
                if (o == go) return i;
                if (!o.m_Destroyed && o.m_Transform.m_Parent == null) i++;
            }
            // An object that is not found gives index 0, the same as the first root.
            return 0;
        }

        // ---- messages on activation ----

        internal static void LiveStateChanged(GameObject go, bool wasLive)
        {
            bool now = go.IsLive;
            if (now == wasLive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (GameObject node in Subtree(go, false))
            {
                foreach (Component c in node.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb) Wake(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.IsLive) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.IsLive)
            {
                mb.m_OnEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            List<GameObject> nodes = new List<GameObject>();
            nodes.Add(go);
            foreach (Transform c in go.m_Transform.m_Children.ToArray()) Collect(c, false, nodes);
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
            }
            Coroutines.StopNotRunning();
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) Wake(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_Awoken || mb.m_Destroyed) return;
            if (mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.IsLive)
            {
                mb.m_OnEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            foreach (var p in s_PendingDestroy.ToArray())
            {
                // The 1e-6 slack lets a destroy that is due exactly now run despite double
                // rounding. A zero delay runs at the next RunDestroys, which may come later in the
                // same frame.
                if (p.Value > s_Time + 1e-6) continue;
                s_PendingDestroy.Remove(p);
                if (p.Key) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                // OnDisable runs for the whole live subtree before any OnDestroy. OnDisable goes
                // only to behaviours whose OnEnable was called, and OnDestroy only to awoken ones.
                if (go.IsLive) Deactivate(go);
                List<GameObject> nodes = Subtree(go, true);
                foreach (GameObject node in nodes)
                {
                    foreach (Component c in node.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, "OnDestroy");
                    }
                }
                foreach (GameObject node in nodes)
                {
                    foreach (Component c in node.m_Components) c.m_Destroyed = true;
                    node.m_Destroyed = true;
                }
                Transform t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                Coroutines.StopNotRunning();
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }

        /// <summary>Scene load: destroys every live root not marked DontDestroyOnLoad.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in RootObjects())
            {
                if (!go.m_DontDestroyOnLoad) DestroyNow(go);
            }
            // Entries whose object now tests false are dropped.
            s_PendingDestroy.RemoveAll(p => !p.Key);
        }
    }
}
