using System.Collections.Generic;
using LitJson;

namespace ZenmeNia
{
	/// <summary>
	/// The role and dress configuration (RoleDressConfig.json): one dress holder per role name.
	/// </summary>
	public class TallenorAssetConfigHolder
	{
		public const string DefaultIconPathFormat = "sprites/dress/{0}/{1}";

		private Dictionary<string, TallenorRoleDressHolder> m_RoleDressHolders = new Dictionary<string, TallenorRoleDressHolder>();

		public TallenorAssetConfigHolder(string pJson)
		{
			JsonData config = JsonMapper.ToObject(pJson);
			JsonData shared = config.ContainsKey("sharedCategories") ? config["sharedCategories"] : null;
			string iconPathFormat = config.ContainsKey("iconPath") ? (string)config["iconPath"] : DefaultIconPathFormat;
			JsonData roles = config["roles"];
			for (int i = 0; i < roles.Count; i++)
			{
				TallenorRoleDressHolder holder = new TallenorRoleDressHolder(roles[i], shared, iconPathFormat);
				m_RoleDressHolders[holder.id] = holder;
			}
		}

		/// <summary>
		/// The role's dress holder, or null for a role the configuration does not list.
		/// </summary>
		public TallenorRoleDressHolder GetRoleDressHolder(string roleName)
		{
			TallenorRoleDressHolder holder;
			if (roleName != null && m_RoleDressHolders.TryGetValue(roleName, out holder))
			{
				return holder;
			}
			return null;
		}
	}
}
