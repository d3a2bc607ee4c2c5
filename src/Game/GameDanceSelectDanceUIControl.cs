using System.Collections;
using TabTale;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// The dance-move selection panel: knows the row of move slots (GameDanceSelectSkillItemButton),
	/// picks the slot a tapped move goes to or the slot a dragged move is dropped on, and shows the
	/// "SkillDone" and "ShowCurSkill" buttons once a slot holds a move. Builds the list of the
	/// dancer's moves, puts a chosen move into its slot and previews the filled slots in turn.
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

		/// <summary>
		/// The list of the dancer's moves.
		/// </summary>
		[SerializeField]
		private TallenorScrollControl m_SkillScroll = null;

		[Inject]
		public GameGlobalData gameGlobalData { get; set; }
		[Inject]
		public GameDanceData danceData { get; set; }
		[Inject]
		public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }

		private Coroutine m_ShowSelectSkill;

		protected override void AddListeners()
		{
			base.AddListeners();
			danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
		}

		protected override void RemoveListeners()
		{
			danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
			base.RemoveListeners();
		}

		public void Init()
		{
			m_SkillScroll.Clear();
			foreach (GameSkillsData skill in gameGlobalData.GetDanceSkills(gameGlobalData.curRole))
			{
				GameDanceSkillListItemButton.Create(this, skill, m_SkillScroll.GridGroup.transform);
			}
			m_SkillScroll.InitSize();
		}

		public void ShowSkillUI()
		{
			transform.localScale = Vector3.zero;
			CCAction.ScaleTo(gameObject, Vector3.one, 0.5f, LeanTweenType.easeOutBack);
		}

		public void HideSkillUI()
		{
			CCAction.ScaleTo(gameObject, Vector3.zero, 0.5f, LeanTweenType.easeInBack);
		}

		/// <summary>
		/// A move tapped with every slot full (no slot) goes nowhere.
		/// </summary>
		private void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton slot)
		{
			if (slot != null)
			{
				slot.AddSkill(button.DanceSkillData, button.m_DragImage.sprite);
			}
		}

		/// <summary>
		/// The filled slots' moves, in slot order, are the dance.
		/// </summary>
		public void SaveSelectSkill()
		{
			foreach (GameDanceSelectSkillItemButton slot in SelectSkillItems)
			{
				if (slot.IsFill)
				{
					danceData.AddSelectSkill(slot.SkillData);
				}
			}
		}

		public void ShowCurSelectSkill()
		{
			StopCurSelectSkill();
			m_ShowSelectSkill = StartCoroutine(ShowSelectSkills());
		}

		public void StopCurSelectSkill()
		{
			if (m_ShowSelectSkill != null)
			{
				StopCoroutine(m_ShowSelectSkill);
				m_ShowSelectSkill = null;
			}
			foreach (GameDanceSelectSkillItemButton slot in SelectSkillItems)
			{
				slot.StopFillTip();
			}
		}

		/// <summary>
		/// The team dances each filled slot's move while the slot fills.
		/// </summary>
		private IEnumerator ShowSelectSkills()
		{
			GameDanceSceneManage scene = FindObjectOfType<GameDanceSceneManage>();
			foreach (GameDanceSelectSkillItemButton slot in SelectSkillItems)
			{
				if (slot.IsFill)
				{
					scene.ShowCurSkill(slot.SkillData);
					slot.StartFillTip();
					yield return new WaitForSeconds(slot.SkillData.m_AniTime);
					slot.StopFillTip();
				}
			}
			m_ShowSelectSkill = null;
		}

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
