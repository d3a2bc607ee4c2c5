using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// One dress category of a role ("hair", "tutus", "accessories"...) or of a dress-up scene. A
	/// role wears one item of a category at a time unless the category is marked multiple.
	/// </summary>
	public class TallenorRoleDressCategoryHolder
	{
		public string id;
		public bool multiple;
		public List<TallenorRoleDressItemHolder> items = new List<TallenorRoleDressItemHolder>();

		public TallenorRoleDressCategoryHolder(string pId, bool pMultiple = false)
		{
			id = pId;
			multiple = pMultiple;
		}
	}
}
