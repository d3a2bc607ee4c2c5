namespace Game
{
	/// <summary>
	/// The kinds of effects fired during a battle turn.
	/// </summary>
	public enum DanceEffectCategory
	{
		DanceEffect_None,
		DanceEffect_Dance,
		DanceEffect_Interactive,
		DanceEffect_Light,
		DanceEffect_Stage
	}
}
