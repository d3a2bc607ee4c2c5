using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// An item of the interactive effect panel in the player's dance turn. A tap dispatches
	/// GameDanceEffectInteractiveItemCliskSignal with this button, which records the effect
	/// m_Index. Taps are ignored while the list is dragged; a tap hides the first-visit tip of every
	/// interactive item.
	/// </summary>
	public class GameDanceEffectInteractiveItemButton : TallenorScrollDragButton
	{
		[SerializeField]
		private GameObject m_Tip;

		public int m_Index;

		[Inject]
		public GameDanceEffectInteractiveItemCliskSignal danceEffectInteractiveItemClickSignal { get; set; }

		[Inject]
		public GameGlobalData gameData { get; set; }

		protected override void AddListeners()
		{
			base.AddListeners();
			danceEffectInteractiveItemClickSignal.AddListener(HideTip);
		}

		protected override void RemoveListeners()
		{
			danceEffectInteractiveItemClickSignal.RemoveListener(HideTip);
			base.RemoveListeners();
		}

		protected override void Start()
		{
			// The tip shows only on the first visit to the dance scene.
			if (gameData.recordStateModel.EnterDanceTime == 0 && m_Tip != null)
			{
				m_Tip.SetActive(true);
			}
			base.Start();
		}

		protected override bool IsTouchEnabled
		{
			get
			{
				if (m_InDrag)
				{
					return false;
				}
				return base.IsTouchEnabled;
			}
		}

		protected override void OnClick()
		{
			danceEffectInteractiveItemClickSignal.Dispatch(this);
		}

		private void HideTip(GameDanceEffectInteractiveItemButton button)
		{
			if (m_Tip != null)
			{
				m_Tip.SetActive(false);
			}
		}
	}
}
