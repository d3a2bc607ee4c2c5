namespace Game
{
	/// <summary>
	/// The device language. English is the default for every locale that is not named.
	/// </summary>
	public enum TallenorLanguage
	{
		English,
		ChineseSimplified,
		ChineseTraditional,
		Japanese,
		Korean,
		Russia,
		French,
		Italien,
		German,
		Spanish,
		Portuguese
	}
}
