/*
 * A dance effect stage item that shows its tip until the first dance is entered and reports clicks
 * through a shared signal. Each instance listens to that signal, so a click on any item hides the
 * tip on every item.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game{
	public class GameDanceEffectStageItemButton : TallenorScrollDragButton {

		[SerializeField]
		private Image m_Icon;

		[SerializeField]
		private Image m_Select;

		[SerializeField]
		private GameObject m_Tip;

		public int m_Index;

		[InjectAttribute]
		public GameDanceEffectStageItemClickSignal  danceEffectStageItemClickSignal {get;set;}

		[InjectAttribute]
		public GameGlobalData gameData{get;set;}

		protected override void AddListeners(){
			base.AddListeners ();
			danceEffectStageItemClickSignal.AddListener (HideTip);
		}

		protected override void RemoveListeners(){
			danceEffectStageItemClickSignal.RemoveListener (HideTip);
			base.RemoveListeners ();
		}

		protected override void Start ()
		{
			// The tip is shown only while EnterDanceTime is still zero; otherwise it keeps its
			// scene state.
			if ((gameData.recordStateModel.EnterDanceTime == 0) && (m_Tip != null)) {
				m_Tip.gameObject.SetActive (true);
			}
			base.Start ();
		}

		protected override bool IsTouchEnabled {
			get {
				// Touches are refused while m_InDrag is set, so dragging the list does not also
				// register as a click.
				if (m_InDrag) {
					return false;
				}
				return base.IsTouchEnabled;
			}
		}

		protected override void OnClick ()
		{
			danceEffectStageItemClickSignal.Dispatch (this);
		}

		private void HideTip(GameDanceEffectStageItemButton button){
			if (m_Tip != null) {
				m_Tip.SetActive (false);
			}
		}

	}
}
