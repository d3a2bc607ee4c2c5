namespace Game
{
	/// <summary>
	/// Every scene the framework can enter; the enum name is also the engine scene's name.
	/// </summary>
	public enum TallenorSceneID
	{
		None,
		CoverPage,
		Intro,
		Map,
		Home,
		Makeup,
		Dressup,
		DressupBallet,
		DressupHiphop,
		Hairsalon,
		Spa,
		Clinic,
		Photo,
		Dance,
		GYM
	}
}
