namespace ZenmeNia
{
	/// <summary>
	/// Makeup tool categories.
	/// </summary>
	public enum TallenorMakeupCategory
	{
		Undefined,
		Painting,
		Eyeshadow,
		Eyeline,
		Eyelash,
		Eyebrow,
		Eyecolor,
		Cheek,
		Lipstick,
		Lipgloss
	}
}
