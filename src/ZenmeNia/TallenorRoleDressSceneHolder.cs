using System.Collections.Generic;

namespace ZenmeNia
{
	/// <summary>
	/// What a dress-up scene offers for one role: per scene category, the item entries in order.
	/// </summary>
	public class TallenorRoleDressSceneHolder
	{
		public string id;
		public Dictionary<string, List<TallenorRoleDressItemHolder>> CategoryItemHolderDic = new Dictionary<string, List<TallenorRoleDressItemHolder>>();

		public TallenorRoleDressSceneHolder(string pId)
		{
			id = pId;
		}
	}
}
