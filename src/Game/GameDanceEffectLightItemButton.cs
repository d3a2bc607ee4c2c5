namespace Game
{
	/// <summary>
	/// An item of the light effect panel in the player's dance turn: a tap dispatches GameDanceEffectLightItemClickSignal
	/// with this button (its m_Index picks the effect).
	/// </summary>
	public class GameDanceEffectLightItemButton : GameDanceEffectItemButton
	{
		[Inject]
		public GameDanceEffectLightItemClickSignal danceEffectLightItemClickSignal { get; set; }

		protected override void OnClick()
		{
			danceEffectLightItemClickSignal.Dispatch(this);
		}
	}
}
