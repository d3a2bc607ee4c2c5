namespace Game
{
	/// <summary>
	/// The clinic's eight tools and the ailment markers that match them.
	/// </summary>
	public enum GameClinicItemId
	{
		Injector,
		Pill,
		Termomete,
		Stethoscope,
		Spray,
		Corron,
		IceBag,
		Perspective
	}
}
