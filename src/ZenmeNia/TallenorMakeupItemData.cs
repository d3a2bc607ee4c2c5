namespace ZenmeNia
{
	/// <summary>
	/// One makeup item: its category, its index within the category (used in names and saved
	/// records), the icon sprites of its button and the pattern texture it paints.
	/// </summary>
	public class TallenorMakeupItemData
	{
		public TallenorMakeupCategory Category;

		public int m_Index;

		public string[] m_IconPaths;

		public string m_TexturePath;
	}
}
