namespace ZenmeNia
{
	/// <summary>
	/// One makeup tab: its category, tab icons, the prefab its item buttons are made from, how its
	/// items paint (PaintData) and which head canvas they paint on (PaintLayer).
	/// </summary>
	public class TallenorMakeupCategoryData
	{
		public TallenorMakeupCategory Category;

		public string m_IconNormalPath;
		public string m_IconSelectedPath;
		public string m_ItemPrefabsPath;

		/// <summary>
		/// How an item of this category is painted; callers cast it to the concrete kind, e.g.
		/// TallenorMakeupCategoryPaintData_PaintTexture.
		/// </summary>
		public TallenorMakeupCategoryPaintData PaintData;

		public TallenorMakeupPaintLayer PaintLayer;
	}
}
