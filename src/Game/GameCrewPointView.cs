/*
 * Marks one preview point as selected. It shows its select child when GameCrewPreviewSwitchSignal
 * carries this point's index, and hides it for any other index.
 */
using UnityEngine;
using TabTale;

namespace Game
{
	public class GameCrewPointView : GameView
	{
		private int mIndex;
		private Transform mSelect;
		
		[Inject]
		public GameCrewPreviewSwitchSignal CrewPreviewSwitchSignal
		{
			get;
			set;
		}
		
		void Awake()
		{
			// The sibling index is shifted down by one, so the third child answers to index 1.
			mIndex = transform.GetSiblingIndex() - 1;
			
			mSelect = transform.FindChild("select");
		}
		
		protected override void AddListeners ()
		{
			base.AddListeners ();
			
			CrewPreviewSwitchSignal.AddListener(OnSelectChange);
		}
		
		protected override void RemoveListeners ()
		{
			CrewPreviewSwitchSignal.RemoveListener(OnSelectChange);
			
			base.RemoveListeners ();
		}
		
		void OnSelectChange(int pIndex)
		{
			mSelect.gameObject.SetActive(pIndex == mIndex);
		}
	}
}
