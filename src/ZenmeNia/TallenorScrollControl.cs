using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// An item list: a ScrollRect whose content holds a GridLayoutGroup of TallenorScrollDragButtons.
	/// The list scrolls along DragType; an item dragged the other way leaves the list (under
	/// DragRootObj) and springs back or is inserted again. Items forward the scrolling drags here,
	/// because the item, not the ScrollRect, receives the pointer events.
	/// </summary>
	public class TallenorScrollControl : MonoBehaviour
	{
		[SerializeField]
		private GridLayoutGroup m_GridGroup = null;

		[SerializeField]
		private ScrollRect m_ScrollRect = null;

		/// <summary>
		/// The scroll direction of the list.
		/// </summary>
		[SerializeField]
		private DragMoveType m_DragType = DragMoveType.Vertical;

		/// <summary>
		/// Parent of an item while it is dragged out; null means this object's parent.
		/// </summary>
		[SerializeField]
		private GameObject m_DragRootObj = null;

		/// <summary>
		/// True: a released item is put back into the grid at its place (Insert + UpdateGrid);
		/// false: it slides back.
		/// </summary>
		public bool Enable_Insert_Action = false;

		/// <summary>
		/// True while an item drags the list or is dragged out of it.
		/// </summary>
		public bool InDrag = false;

		public GridLayoutGroup GridGroup
		{
			get
			{
				if (m_GridGroup == null)
				{
					m_GridGroup = GetComponentInChildren<GridLayoutGroup>(true);
				}
				return m_GridGroup;
			}
		}

		public ScrollRect ScrollRect
		{
			get
			{
				if (m_ScrollRect == null)
				{
					m_ScrollRect = GetComponent<ScrollRect>();
					if (m_ScrollRect == null)
					{
						m_ScrollRect = GetComponentInChildren<ScrollRect>(true);
					}
				}
				return m_ScrollRect;
			}
		}

		public DragMoveType DragType
		{
			get
			{
				return m_DragType;
			}
			set
			{
				m_DragType = value;
			}
		}

		public GameObject DragRootObj
		{
			get
			{
				if (m_DragRootObj == null)
				{
					m_DragRootObj = transform.parent != null ? transform.parent.gameObject : gameObject;
				}
				return m_DragRootObj;
			}
		}

		/// <summary>
		/// Removes every item of the grid. They are hidden at once and destroyed at the end of the
		/// frame, so InitSize right after counts only the new items.
		/// </summary>
		public void Clear()
		{
			if (GridGroup == null)
			{
				return;
			}
			Transform content = GridGroup.transform;
			for (int i = content.childCount - 1; i >= 0; i--)
			{
				GameObject child = content.GetChild(i).gameObject;
				child.SetActive(false);
				Destroy(child);
			}
			InDrag = false;
		}

		/// <summary>
		/// Sizes the grid's rect to hold its active items (cells, spacing and padding along the
		/// scroll direction), so the ScrollRect scrolls over all of them.
		/// </summary>
		public void InitSize()
		{
			GridLayoutGroup grid = GridGroup;
			if (grid == null)
			{
				return;
			}
			RectTransform rect = grid.GetComponent<RectTransform>();
			if (rect == null)
			{
				return;
			}

			int count = 0;
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				if (grid.transform.GetChild(i).gameObject.activeSelf)
				{
					count++;
				}
			}

			// Items per line across the scroll direction, as many as fit in the grid's rect.
			bool horizontal = m_DragType == DragMoveType.Horizontal;
			float across = horizontal
				? rect.rect.height - grid.padding.top - grid.padding.bottom + grid.spacing.y
				: rect.rect.width - grid.padding.left - grid.padding.right + grid.spacing.x;
			float step = horizontal ? grid.cellSize.y + grid.spacing.y : grid.cellSize.x + grid.spacing.x;
			int lines = step > 0f ? Mathf.FloorToInt(across / step) : 1;
			lines = Mathf.Max(1, lines);
			int cells = (count + lines - 1) / lines;

			Vector2 size = rect.sizeDelta;
			if (horizontal)
			{
				size.x = grid.padding.left + grid.padding.right + cells * grid.cellSize.x + Mathf.Max(0, cells - 1) * grid.spacing.x;
			}
			else
			{
				size.y = grid.padding.top + grid.padding.bottom + cells * grid.cellSize.y + Mathf.Max(0, cells - 1) * grid.spacing.y;
			}
			rect.sizeDelta = size;
		}

		/// <summary>
		/// Turns the grid layout on (items placed by the grid) or off (items keep their positions,
		/// e.g. while one is dragged out).
		/// </summary>
		public void SetGridEnable(bool enable)
		{
			if (GridGroup != null)
			{
				GridGroup.enabled = enable;
			}
		}

		/// <summary>
		/// Lays the items out again, then leaves the grid on or off.
		/// </summary>
		public void UpdateGrid(bool enable)
		{
			SetGridEnable(false);
			InitSize();
			SetGridEnable(enable);
		}

		/// <summary>
		/// Puts an item back into the grid at a sibling index.
		/// </summary>
		public void Insert(GameObject item, int index)
		{
			if (item == null || GridGroup == null)
			{
				return;
			}
			item.transform.SetParent(GridGroup.transform, false);
			item.transform.SetSiblingIndex(index);
		}

		public void OnDragStart(PointerEventData eventData)
		{
			InDrag = true;
			if (ScrollRect != null && ScrollRect.enabled && eventData != null)
			{
				ScrollRect.OnBeginDrag(eventData);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled && eventData != null)
			{
				ScrollRect.OnDrag(eventData);
			}
		}

		public void OnDragEnd(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled && eventData != null)
			{
				ScrollRect.OnEndDrag(eventData);
			}
			InDrag = false;
		}
	}
}
