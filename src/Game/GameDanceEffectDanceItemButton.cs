using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// An item of the dance effect panel in the player's dance turn. A tap dispatches
	/// GameDanceEffectDanceItemClickSignal with this button: the dance effect m_Index follows the
	/// dancers and the tap is recorded. Taps are ignored while the list is dragged; a tap hides the
	/// first-visit tip of every dance item.
	/// </summary>
	public class GameDanceEffectDanceItemButton : TallenorScrollDragButton
	{
		[SerializeField]
		private GameObject m_Tip;

		public int m_Index;

		[Inject]
		public GameDanceEffectDanceItemClickSignal danceEffectDanceItemClickSignal { get; set; }

		[Inject]
		public GameGlobalData gameData { get; set; }

		protected override void AddListeners()
		{
			base.AddListeners();
			danceEffectDanceItemClickSignal.AddListener(HideTip);
		}

		protected override void RemoveListeners()
		{
			danceEffectDanceItemClickSignal.RemoveListener(HideTip);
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
			danceEffectDanceItemClickSignal.Dispatch(this);
		}

		private void HideTip(GameDanceEffectDanceItemButton button)
		{
			if (m_Tip != null)
			{
				m_Tip.SetActive(false);
			}
		}
	}
}
