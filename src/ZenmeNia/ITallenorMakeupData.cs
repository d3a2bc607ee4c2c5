using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// The makeup table's data: the category tabs in display order and the items of each category.
	/// The game's GameMakeupData implements it and is bound app-wide under this interface.
	/// </summary>
	public interface ITallenorMakeupData
	{
		/// <summary>
		/// All categories in tab order.
		/// </summary>
		List<TallenorMakeupCategoryData> GetCategoryList();

		/// <summary>
		/// The entry of one category, or null when the category has none.
		/// </summary>
		TallenorMakeupCategoryData GetCategoryData(TallenorMakeupCategory pCategory);

		/// <summary>
		/// The items of one category, or null when it has none.
		/// </summary>
		List<TallenorMakeupItemData> GetItemList(TallenorMakeupCategory pCategory);

		/// <summary>
		/// The head material's texture property a paint layer is shown in; empty for a layer
		/// painted on its renderer's own main texture.
		/// </summary>
		string GetMaterialProperty(TallenorMakeupPaintLayer layer);
	}
}
