namespace Game
{
	/// <summary>
	/// An item of the interactive effect panel in the player's dance turn: a tap dispatches GameDanceEffectInteractiveItemCliskSignal
	/// with this button (its m_Index picks the effect).
	/// </summary>
	public class GameDanceEffectInteractiveItemButton : GameDanceEffectItemButton
	{
		[Inject]
		public GameDanceEffectInteractiveItemCliskSignal danceEffectInteractiveItemClickSignal { get; set; }

		protected override void OnClick()
		{
			danceEffectInteractiveItemClickSignal.Dispatch(this);
		}
	}
}
