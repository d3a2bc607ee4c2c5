/*
 * Navigation button that slides its parent to local y m_TargerY over 0.3 s when clicked, and sets
 * the panel mask's raycastTarget true until the tween completes. It also listens for item finishes
 * and clicks itself when the opposite half of the items is done, unless all items are done.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GameClinicNavControlView : TallenorUINormalButton
	{
		[Inject]
		public GameClinicItemFinishSignal mItemFinishSignal { get; set; }

		[Inject]
		public GameClinicData mClinicData { get; set; }

		[SerializeField]
		ClinicNavDir m_Dir;

		[SerializeField]
		float m_TargerY;

		[SerializeField]
		Image m_PanleMask;

		#region Zenmenia interface

		protected override void AddListeners()
		{
			base.AddListeners();

			mItemFinishSignal.AddListener(OnItemFinish);
		}

		protected override void RemoveListeners()
		{
			mItemFinishSignal.RemoveListener(OnItemFinish);

			base.RemoveListeners();
		}

		protected override void OnClick()
		{
			base.OnClick();

			m_PanleMask.raycastTarget = true;

			LeanTween.moveLocalY(transform.parent.gameObject, m_TargerY, 0.30f).onComplete = () =>
			{
				m_PanleMask.raycastTarget = false;
			};
		}

		#endregion
	
		#region Delegate

		void OnItemFinish(GameClinicItemId pID)
		{
			if (mClinicData.AllItemFinish())
			{
				return;
			}

			// A Bottom button fires when the top items are done; a Top button fires when the
			// bottom items are done.
			if (mClinicData.TopItemFinish() && m_Dir == ClinicNavDir.Bottom)
			{
				OnClick();
			}
			else if (mClinicData.BottomItemFinish() && m_Dir == ClinicNavDir.Top)
			{
				OnClick();
			}
		}

		#endregion
	}
}
