// Stand-in for UnityEngine.EventSystems' event data: BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }

        public void Reset()
        {
            used = false;
        }
    }

    /// <summary>
    /// Unity's RaycastResult also carries module, distance, depth, world position and more; this
    /// stub keeps only gameObject, index and screenPosition.
    /// </summary>
    public struct RaycastResult
    {
        GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }
        public int index;
        public Vector2 screenPosition;

        public void Clear()
        {
            this = new RaycastResult();
        }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unity's InputButton also has Right and Middle; only Left exists here.
        /// </summary>
        public enum InputButton
        {
            Left = 0
        }

        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }

        public int pointerId { get; set; } = -1;

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }

        public GameObject pointerEnter { get; set; }

        public GameObject pointerPress { get; set; }

        public GameObject rawPointerPress { get; set; }

        public GameObject pointerDrag { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }

        public RaycastResult pointerPressRaycast { get; set; }

        public bool eligibleForClick { get; set; }

        public bool dragging { get; set; }

        public int clickCount { get; set; }

        public float clickTime { get; set; }

        public InputButton button { get; set; }

        public override string ToString()
        {
            return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>pointerPress</b>: " + pointerPress;
        }
    }
}
