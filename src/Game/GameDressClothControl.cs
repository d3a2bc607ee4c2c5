using TabTale;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Turns the Cloth simulation on this object on or off from a global signal, and records the
	/// last state in TallenorSignals.
	/// </summary>
	public class GameDressClothControl : GameView
	{
		public Cloth DressCloth;
		public GameDressClothControl()
		{
			
		}
		
		protected override void AddListeners()
		{
			base.AddListeners();
			
			TallenorSignals.DressClothStateSignal.AddListener(SetDressCloth);
		}
		
		protected override void RemoveListeners()
		{
			TallenorSignals.DressClothStateSignal.RemoveListener(SetDressCloth);
			base.RemoveListeners();
		}
		
		protected override void Awake()
		{
			base.Awake();
			if (null == DressCloth)
				DressCloth = this.GetComponent<Cloth>();
		}
		
		protected override void Start()
		{
			base.Start();

		}
		
		void Update()
		{
		}

		
		/// <summary>
		/// The global state is stored even when no Cloth is found. A Cloth added later is looked up
		/// again on every call.
		/// </summary>
		void SetDressCloth(bool pState)
		{
			TallenorSignals.DressClothState = pState;
			
			if (null == DressCloth)
				DressCloth = this.GetComponent<Cloth>();
			
			if (null == DressCloth)
				return;
			
			DressCloth.enabled = pState;
		}
		
	}
}
