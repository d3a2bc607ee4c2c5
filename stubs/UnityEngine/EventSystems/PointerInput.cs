// Part of the UnityEngine stand-in (no Unity counterpart): the pointer dispatcher used by the host's tap / drag
// commands and by tests. Every gesture feeds Input (mouse button 0 / one touch) and the FingerGestures stand-in;
// on a UI object (one with a RectTransform or Canvas up its parents) it also sends the pointer events to the
// first object up the parents that handles each of them (IPointerDown/Up/Click, IBeginDrag/IDrag/IEndDrag;
// Button.onClick is a click handler), starting from what its point reaches: a pop-up's screen-wide mask in
// front of it takes it (and is over every touch of the world), and a UI object off the screen can't be touched.
// A tap is: down, one frame, up + click, one frame. A drag is: down, one frame, then each step moves and runs
// one frame, then up, one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>A tap on that object: at its UI rect centre, or at its screen point seen by a camera.</summary>
        public static void Tap(GameObject target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (IsUI(target)) RunUI(target, Vector2.zero, 0);
            else Run(MaskOver(), WorldScreenPoint(target), Vector2.zero, 0);
        }

        /// <summary>A drag from that object by deltaPixels, in so many moves.</summary>
        public static void Drag(GameObject target, Vector2 deltaPixels, int steps = 5)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (IsUI(target)) RunUI(target, deltaPixels, Math.Max(1, steps));
            else Run(MaskOver(), WorldScreenPoint(target), deltaPixels, Math.Max(1, steps));
        }

        /// <summary>Two fingers on that object: a pinch by so many pixels of gap and a drag of both, in so many moves.</summary>
        public static void TwoFingers(GameObject target, float pinch, Vector2 drag, int steps = 5)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            EventSystem.s_PointerOverUI = MaskOver() != null;
            try
            {
                FingerInput.TwoFingers(IsUI(target) ? UIScreenPoint(target) : WorldScreenPoint(target), pinch, drag, Math.Max(1, steps));
            }
            finally
            {
                EventSystem.s_PointerOverUI = false;
            }
        }

        /// <summary>A tap at a screen point: on the topmost UI graphic there, else a finger on the world.</summary>
        public static void TapScreen(Vector2 screenPos)
        {
            Run(UIAt(screenPos), screenPos, Vector2.zero, 0);
        }

        /// <summary>A gesture on a UI object, sent to what its point reaches; at a point off the screen nothing is touched.</summary>
        static void RunUI(GameObject target, Vector2 delta, int steps)
        {
            Vector2 start = UIScreenPoint(target);
            if (start.x < 0f || start.y < 0f || start.x > Screen.width || start.y > Screen.height)
            {
                Debug.LogWarning("PointerInput: " + target.name + " is off the screen at " + start + "; nothing is touched.");
                return;
            }
            Run(Reached(target, start), start, delta, steps);
        }

        static void Run(GameObject ui, Vector2 start, Vector2 delta, int steps)
        {
            EventSystem es = EventSystem.current;
            PointerEventData data = new PointerEventData(es);
            data.pointerId = -1;
            data.button = PointerEventData.InputButton.Left;
            data.position = start;
            data.pressPosition = start;
            data.eligibleForClick = true;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            RaycastResult hit = new RaycastResult { gameObject = ui, screenPosition = start };
            data.pointerCurrentRaycast = hit;
            data.pointerPressRaycast = hit;
            EventSystem.s_PointerOverUI = ui != null;
            try
            {
                Input.Press(start);
                FingerInput.Down(start);
                if (ui != null)
                {
                    data.pointerEnter = ui;
                    data.rawPointerPress = ui;
                    GameObject pressed = Execute<IPointerDownHandler>(ui, h => h.OnPointerDown(data));
                    data.pointerPress = pressed ?? GetEventHandler<IPointerClickHandler>(ui);
                    data.pointerDrag = GetEventHandler<IDragHandler>(ui);
                    if (data.pointerDrag != null) Execute<IInitializePotentialDragHandler>(data.pointerDrag, h => h.OnInitializePotentialDrag(data), false);
                }
                EngineLoop.Frame();

                Vector2 pos = start;
                for (int i = 1; i <= steps; i++)
                {
                    Vector2 next = start + delta * ((float)i / steps);
                    data.delta = next - pos;
                    pos = next;
                    data.position = pos;
                    data.pointerCurrentRaycast = new RaycastResult { gameObject = ui, screenPosition = pos };
                    Input.Move(pos);
                    FingerInput.Move(pos);
                    if (ui != null && data.pointerDrag != null)
                    {
                        if (!data.dragging)
                        {
                            data.dragging = true;
                            data.eligibleForClick = false;
                            Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data), false);
                        }
                        Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data), false);
                    }
                    if (steps > 0 && delta.sqrMagnitude > 0f) data.eligibleForClick = false;
                    EngineLoop.Frame();
                }

                data.delta = Vector2.zero;
                Input.Release(pos);
                FingerInput.Up(pos);
                if (ui != null)
                {
                    if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data), false);
                    GameObject clickHandler = GetEventHandler<IPointerClickHandler>(ui);
                    if (data.eligibleForClick && clickHandler != null && clickHandler == data.pointerPress)
                    {
                        Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data), false);
                    }
                    if (data.dragging && data.pointerDrag != null) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data), false);
                    data.dragging = false;
                }
                EngineLoop.Frame();
            }
            finally
            {
                EventSystem.s_PointerOverUI = false;
            }
        }

        // ---- event routing ----

        static bool Handles<T>(GameObject go) where T : class
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return true;
            }
            return false;
        }

        /// <summary>The first object from go up its parents with an active handler of T.</summary>
        static GameObject GetEventHandler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Handles<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }

        /// <summary>Calls every active T on the handling object (up the parents when climb); returns that object.</summary>
        static GameObject Execute<T>(GameObject go, Action<T> call, bool climb = true) where T : class
        {
            GameObject handler = climb ? GetEventHandler<T>(go) : (go != null && Handles<T>(go) ? go : null);
            if (handler == null) return null;
            foreach (Component c in handler.GetComponents<Component>())
            {
                if (!(c is T h) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handler;
        }

        // ---- where things are on screen ----

        static bool IsUI(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t is RectTransform || t.GetComponent<Canvas>() != null) return true;
            }
            return false;
        }

        static Canvas RootCanvas(Transform t)
        {
            Canvas found = null;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null) found = c;
            }
            return found;
        }

        /// <summary>Screen point of a world point on a UI object: relative to its root canvas, whose centre is the screen centre
        /// (or through the canvas camera for camera / world canvases).</summary>
        static Vector2 UIToScreen(Transform t, Vector3 world)
        {
            Canvas canvas = RootCanvas(t);
            if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay && canvas.worldCamera != null)
            {
                return canvas.worldCamera.WorldToScreenPoint(world);
            }
            Transform root = canvas != null ? canvas.transform : t.root;
            Vector3 local = root.InverseTransformPoint(world);
            float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            return new Vector2(local.x * scale + Screen.width * 0.5f, local.y * scale + Screen.height * 0.5f);
        }

        /// <summary>The inverse of UIToScreen for overlay canvases: the world point on a UI object's canvas under a screen point.</summary>
        internal static Vector3 ScreenToUI(Transform t, Vector2 screen)
        {
            Canvas canvas = RootCanvas(t);
            Transform root = canvas != null ? canvas.transform : t.root;
            float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            Vector3 local = new Vector3((screen.x - Screen.width * 0.5f) / scale, (screen.y - Screen.height * 0.5f) / scale, 0f);
            return root.TransformPoint(local);
        }

        static Vector2 UIScreenPoint(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            Vector3 world = rt != null ? rt.TransformPoint(rt.rect.center) : go.transform.position;
            return UIToScreen(go.transform, world);
        }

        static Vector2 WorldScreenPoint(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            Vector3 world = col != null ? col.bounds.center : go.transform.position;
            Camera cam = Camera.main;
            if (cam == null || !cam.Sees(world))
            {
                foreach (Camera c in Camera.allCameras)
                {
                    if (c.Sees(world))
                    {
                        cam = c;
                        break;
                    }
                }
            }
            if (cam == null)
            {
                Debug.LogWarning("PointerInput: no camera sees " + go.name + "; using the screen centre.");
                return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            }
            return cam.WorldToScreenPoint(world);
        }

        /// <summary>The topmost raycast-target UI graphic under a screen point, or null.</summary>
        internal static GameObject UIAt(Vector2 screenPos)
        {
            GameObject best = null;
            foreach (Transform t in DrawOrder())
            {
                if (Hits(t.GetComponent<Graphic>(), screenPos)) best = t.gameObject;
            }
            return best;
        }

        /// <summary>What a UI gesture aimed at target reaches at its point, as the engine's raycast does: a graphic
        /// spanning the screen drawn in front of it (a pop-up's mask), else, when the target is drawn there itself,
        /// the topmost graphic inside it (a cover over a button), else the target. The host lays out no UI, so other
        /// graphics drawn over that point are not taken to cover it.</summary>
        static GameObject Reached(GameObject target, Vector2 screenPos)
        {
            GameObject reached = target;
            bool drawn = Hits(target.GetComponent<Graphic>(), screenPos);
            bool inFront = false;
            foreach (Transform t in DrawOrder())
            {
                bool inside = t.IsChildOf(target.transform);
                inFront |= inside;
                Graphic g = t.GetComponent<Graphic>();
                if (Hits(g, screenPos) && ((inside && drawn) || (inFront && SpansScreen(g)))) reached = t.gameObject;
            }
            return reached;
        }

        /// <summary>The topmost graphic spanning the screen (a pop-up's mask), which is over every touch of the world; or null.</summary>
        static GameObject MaskOver()
        {
            GameObject mask = null;
            foreach (Transform t in DrawOrder())
            {
                Graphic g = t.GetComponent<Graphic>();
                if (Hits(g, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f)) && SpansScreen(g)) mask = t.gameObject;
            }
            return mask;
        }

        /// <summary>The active objects back to front: a higher root canvas sortingOrder in front, then later in the hierarchy.</summary>
        static List<Transform> DrawOrder()
        {
            List<Transform> all = new List<Transform>();
            foreach (GameObject root in EngineLoop.RootObjects())
            {
                all.AddRange(root.GetComponentsInChildren<Transform>());
            }
            return all.OrderBy(t =>
            {
                Canvas c = RootCanvas(t);
                return c != null ? c.sortingOrder : 0;
            }).ToList();
        }

        static void ScreenRect(Graphic g, out Vector2 min, out Vector2 max)
        {
            Vector3[] corners = new Vector3[4];
            g.rectTransform.GetWorldCorners(corners);
            Vector2 a = UIToScreen(g.transform, corners[0]);
            Vector2 b = UIToScreen(g.transform, corners[2]);
            min = new Vector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
            max = new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        static bool Hits(Graphic g, Vector2 screenPos)
        {
            if (g == null || !g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null || !BlocksRaycasts(g.transform)) return false;
            ScreenRect(g, out Vector2 min, out Vector2 max);
            return screenPos.x >= min.x && screenPos.x <= max.x && screenPos.y >= min.y && screenPos.y <= max.y;
        }

        static bool SpansScreen(Graphic g)
        {
            ScreenRect(g, out Vector2 min, out Vector2 max);
            return min.x <= 0f && min.y <= 0f && max.x >= Screen.width && max.y >= Screen.height;
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
            }
            return true;
        }
    }
}
