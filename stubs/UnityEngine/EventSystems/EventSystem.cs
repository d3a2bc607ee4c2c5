// Stand-in for UnityEngine.EventSystems' EventSystem: current (made on first use, kept across scenes) and
// IsPointerOverGameObject, which is true while PointerInput dispatches a pointer on a UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        internal static bool s_PointerOverUI;

        public static EventSystem current
        {
            get
            {
                // Unity's current stays null when no EventSystem exists; here, reading it creates
                // one.
                if (!s_Current)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    s_Current = go.AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        protected virtual void OnEnable()
        {
            if (!s_Current) s_Current = this;
        }

        public bool IsPointerOverGameObject()
        {
            return s_PointerOverUI;
        }

        /// <summary>
        /// The pointerId is ignored here, while Unity checks only that pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return s_PointerOverUI;
        }

        public void RaycastAll(PointerEventData eventData, System.Collections.Generic.List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GameObject hit = PointerInput.UIAt(eventData.position);
            if (hit != null) raycastResults.Add(new RaycastResult { gameObject = hit, screenPosition = eventData.position });
        }
    }
}
