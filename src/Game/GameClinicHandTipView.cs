/*
 * Moves the shared hand hint onto one unfinished child tool view when the tip signal fires with
 * true, and withdraws it from all of them on false. It subscribes and unsubscribes through the
 * view's listener hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;

namespace Game
{
	public class GameClinicHandTipView : GameView
	{
		[Inject]
		public GameClinicItemTipSignal tipSingnal { get; set; }

		[SerializeField]
		private Transform m_HandTip;

		protected override void AddListeners()
		{
			base.AddListeners();
			tipSingnal.AddListener(OnTip);
		}

		protected override void RemoveListeners()
		{
			tipSingnal.RemoveListener(OnTip);
			base.RemoveListeners();
		}

		private void OnTip(GameClinicItemId pID, bool pState)
		{
			List<GameClinicSickItemView> tSickItemView = new List<GameClinicSickItemView>(transform.GetComponentsInChildren<GameClinicSickItemView>());
			// Tools already finished are dropped, so the hand only goes to tools still to do. The
			// signal's item id is not used for this choice.
			tSickItemView = tSickItemView.FindAll((GameClinicSickItemView t) => !t.hadFinished);
			int tCount = tSickItemView.Count;
			if (pState)
			{
				if (tCount > 0)
				{
					// The integer Range excludes its upper bound. With three unfinished tools, the
					// index is 0, 1 or 2.
					int tIndex = UnityEngine.Random.Range(0, tCount);
					tSickItemView[tIndex].handTrans = m_HandTip;
				}
			}
			else
			{
				// Hides the hand and detaches it from every unfinished tool, so no tool keeps
				// moving it after the tip ends.
				m_HandTip.gameObject.SetActive(false);
				tSickItemView.ForEach(delegate(GameClinicSickItemView t)
				{
					t.handTrans = null;
				});
			}
		}
	}
}
