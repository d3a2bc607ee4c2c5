namespace ZenmeNia
{
	/// <summary>
	/// The canvas a makeup category paints on.
	/// </summary>
	public enum TallenorMakeupPaintLayer
	{
		Head,
		Head_Layer1,
		Head_Layer2,
		EyeLash
	}
}
