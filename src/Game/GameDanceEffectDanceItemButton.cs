namespace Game
{
	/// <summary>
	/// An item of the dance effect panel in the player's dance turn: a tap dispatches GameDanceEffectDanceItemClickSignal
	/// with this button (its m_Index picks the effect).
	/// </summary>
	public class GameDanceEffectDanceItemButton : GameDanceEffectItemButton
	{
		[Inject]
		public GameDanceEffectDanceItemClickSignal danceEffectDanceItemClickSignal { get; set; }

		protected override void OnClick()
		{
			danceEffectDanceItemClickSignal.Dispatch(this);
		}
	}
}
