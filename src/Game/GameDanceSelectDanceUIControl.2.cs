using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// The dance-move selection panel: knows the row of move slots (GameDanceSelectSkillItemButton),
	/// picks the slot a tapped move goes to or the slot a dragged move is dropped on, and shows the
	/// "SkillDone" and "ShowCurSkill" buttons once a slot holds a move.
	/// </summary>
	public class GameDanceSelectDanceUIControl : GameView
	{
		/// <summary>
		/// The move slots in order; empty means the slots under this object.
		/// </summary>
		[SerializeField]
		private GameDanceSelectSkillItemButton[] m_SelectSkillItems = null;

		/// <summary>
		/// The "SkillDone" button.
		/// </summary>
		[SerializeField]
		private GameObject m_PlayDanceButton = null;

		/// <summary>
		/// The "ShowCurSkill" (preview) button.
		/// </summary>
		[SerializeField]
		private GameObject m_ShowSkillButton = null;

		private GameDanceSelectSkillItemButton[] SelectSkillItems
		{
			get
			{
				if (m_SelectSkillItems == null || m_SelectSkillItems.Length == 0)
				{
					m_SelectSkillItems = GetComponentsInChildren<GameDanceSelectSkillItemButton>(true);
				}
				return m_SelectSkillItems;
			}
		}

		/// <summary>
		/// The first empty slot (a tapped move goes there; a locked one opens the store), or null
		/// when every slot holds a move.
		/// </summary>
		public GameDanceSelectSkillItemButton GetLastSelectSkill()
		{
			GameDanceSelectSkillItemButton[] slots = SelectSkillItems;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i] != null && !slots[i].IsFill)
				{
					return slots[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The slot whose rect holds the screen point, or null.
		/// </summary>
		public GameDanceSelectSkillItemButton GetTouchSelectSkillItem(Vector2 screenPos)
		{
			Camera camera = TallenorMainController.Instance != null ? TallenorMainController.UICamera : null;
			GameDanceSelectSkillItemButton[] slots = SelectSkillItems;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i] == null || !slots[i].gameObject.activeInHierarchy)
				{
					continue;
				}
				RectTransform rect = slots[i].GetComponent<RectTransform>();
				if (rect != null && RectTransformUtility.RectangleContainsScreenPoint(rect, screenPos, camera))
				{
					return slots[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Shows the done and preview buttons while at least one slot holds a move.
		/// </summary>
		public void ShowPlayDanceButton()
		{
			bool anyFilled = false;
			GameDanceSelectSkillItemButton[] slots = SelectSkillItems;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i] != null && slots[i].IsFill)
				{
					anyFilled = true;
					break;
				}
			}
			if (m_PlayDanceButton != null)
			{
				m_PlayDanceButton.SetActive(anyFilled);
			}
			if (m_ShowSkillButton != null)
			{
				m_ShowSkillButton.SetActive(anyFilled);
			}
		}
	}
}
