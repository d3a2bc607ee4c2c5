// Stand-in for UnityEngine.UI's ScrollRect: a drag moves the content along the allowed axes;
// the normalized position is kept as set or as moved by drags.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        public Vector2 velocity { get; set; }

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set
            {
                // Only stores the value and raises onValueChanged at once. Unity also moves the
                // content to match and raises the event later in its update.
                m_NormalizedPosition = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            velocity = Vector2.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // Any pointer button drags in this stub, while Unity's ScrollRect drags only with the
            // left button.
            if (!IsActive()) return;
            Vector2 d = eventData.delta;
            if (!horizontal) d.x = 0f;
            if (!vertical) d.y = 0f;
            if (content != null) content.anchoredPosition += d;
            velocity = d / EngineLoop.Step;
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (content != null && view != null)
            {
                Vector2 free = content.rect.size - view.rect.size;
                Vector2 n = m_NormalizedPosition;
                if (horizontal && free.x > 0f) n.x = Mathf.Clamp01(n.x - d.x / free.x);
                if (vertical && free.y > 0f) n.y = Mathf.Clamp01(n.y - d.y / free.y);
                m_NormalizedPosition = n;
            }
            onValueChanged.Invoke(m_NormalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
