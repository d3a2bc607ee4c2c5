using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

namespace ZenmeNia
{
	/// <summary>
	/// The dress configuration of one role ("ballet", "hiphop", "boy"): its body model, its
	/// categories and items, the outfit it starts in, its random suits and what each dress-up
	/// scene offers. An item id the configuration does not list gets its category from the id
	/// ("girl_bottom_005_001" → "bottom", renamed by the role's aliases → "pants").
	/// </summary>
	public class TallenorRoleDressHolder
	{
		public string id;

		private string m_ModelPath;
		private string m_Prefix;
		private string m_IconPathFormat;
		private Dictionary<string, string> m_Aliases = new Dictionary<string, string>();
		private Dictionary<string, TallenorRoleDressCategoryHolder> m_Categories = new Dictionary<string, TallenorRoleDressCategoryHolder>();
		private Dictionary<string, TallenorRoleDressItemHolder> m_Items = new Dictionary<string, TallenorRoleDressItemHolder>();
		private List<string> m_DefaultItemIds = new List<string>();
		private Dictionary<string, List<List<string>>> m_Suits = new Dictionary<string, List<List<string>>>();
		private Dictionary<string, TallenorRoleDressSceneHolder> m_Scenes = new Dictionary<string, TallenorRoleDressSceneHolder>();

		private static readonly Regex IdTail = new Regex("(_[0-9]+)+$");

		/// <summary>
		/// An empty role: no listed items, the model at "role/&lt;id&gt;/model".
		/// </summary>
		public TallenorRoleDressHolder(string pId, string pIconPathFormat)
		{
			id = pId;
			m_ModelPath = "role/" + id + "/model";
			m_Prefix = id;
			m_IconPathFormat = pIconPathFormat;
		}

		/// <summary>
		/// Reads one role entry of the configuration; sharedCategories (face items...) are added to
		/// every role.
		/// </summary>
		public TallenorRoleDressHolder(JsonData pRole, JsonData pSharedCategories, string pIconPathFormat)
			: this(GetString(pRole, "id", string.Empty), pIconPathFormat)
		{
			m_ModelPath = GetString(pRole, "model", m_ModelPath);
			m_Prefix = GetString(pRole, "prefix", m_Prefix);

			if (pRole.ContainsKey("aliases"))
			{
				JsonData aliases = pRole["aliases"];
				foreach (string key in aliases.Keys)
				{
					m_Aliases[key] = (string)aliases[key];
				}
			}

			ReadCategories(pSharedCategories);
			if (pRole.ContainsKey("categories"))
			{
				ReadCategories(pRole["categories"]);
			}

			if (pRole.ContainsKey("default"))
			{
				m_DefaultItemIds = ReadIds(pRole["default"]);
			}

			if (pRole.ContainsKey("suits"))
			{
				JsonData suits = pRole["suits"];
				foreach (string suitName in suits.Keys)
				{
					List<List<string>> outfits = new List<List<string>>();
					JsonData suit = suits[suitName];
					for (int i = 0; i < suit.Count; i++)
					{
						outfits.Add(ReadIds(suit[i]));
					}
					m_Suits[suitName] = outfits;
				}
			}

			if (pRole.ContainsKey("scenes"))
			{
				JsonData scenes = pRole["scenes"];
				foreach (string sceneId in scenes.Keys)
				{
					m_Scenes[sceneId] = ReadScene(sceneId, scenes[sceneId]);
				}
			}
		}

		/// <summary>
		/// The Resources path of the body model prefab.
		/// </summary>
		public string ModelPath
		{
			get { return m_ModelPath; }
		}

		/// <summary>
		/// The items a new role wears; a copy.
		/// </summary>
		public List<string> GetDefaultItemIds()
		{
			return new List<string>(m_DefaultItemIds);
		}

		/// <summary>
		/// One outfit drawn at random from the suit (the role's own suit when none is named). A
		/// role without that suit gets its default outfit. Always a new list.
		/// </summary>
		public List<string> GetRandomSuitItemIds(string suit = null)
		{
			string suitName = string.IsNullOrEmpty(suit) ? id : suit;
			List<List<string>> outfits;
			if (!m_Suits.TryGetValue(suitName, out outfits) || outfits.Count == 0)
			{
				return GetDefaultItemIds();
			}
			return new List<string>(outfits[UnityEngine.Random.Range(0, outfits.Count)]);
		}

		/// <summary>
		/// What the dress-up scene offers; an empty holder for a scene the role has no entry for.
		/// </summary>
		public TallenorRoleDressSceneHolder GetDressSceneHolder(string sceneId)
		{
			TallenorRoleDressSceneHolder scene;
			if (sceneId != null && m_Scenes.TryGetValue(sceneId, out scene))
			{
				return scene;
			}
			return new TallenorRoleDressSceneHolder(sceneId);
		}

		public TallenorRoleDressCategoryHolder GetCategoryHolder(string categoryId)
		{
			TallenorRoleDressCategoryHolder category;
			if (!m_Categories.TryGetValue(categoryId, out category))
			{
				category = new TallenorRoleDressCategoryHolder(categoryId);
				m_Categories.Add(categoryId, category);
			}
			return category;
		}

		/// <summary>
		/// The item's configuration; an item the configuration does not list is added to the
		/// category its id names.
		/// </summary>
		public TallenorRoleDressItemHolder GetItemHolder(string itemId)
		{
			TallenorRoleDressItemHolder item;
			if (!m_Items.TryGetValue(itemId, out item))
			{
				item = AddItem(itemId, GetCategoryHolder(GetCategoryIdFromItemId(itemId)));
			}
			return item;
		}

		/// <summary>
		/// "ballerina_socks_012_002" → "socks"; "girl_bottom_005_001" → "bottom", then the role's
		/// alias ("pants"); "eyeball_003" → "eyeball"; an id without that shape is its own
		/// category ("helmet_hair").
		/// </summary>
		public string GetCategoryIdFromItemId(string itemId)
		{
			string name = IdTail.Replace(itemId, string.Empty);
			if (name.StartsWith(m_Prefix + "_", StringComparison.Ordinal))
			{
				name = name.Substring(m_Prefix.Length + 1);
			}
			else if (name.Length < itemId.Length && name.IndexOf('_') > 0)
			{
				// Another role's prefix ("girl_hair_002_001" on a crew "hiphop" bone).
				name = name.Substring(name.IndexOf('_') + 1);
			}
			string alias;
			if (m_Aliases.TryGetValue(name, out alias))
			{
				return alias;
			}
			return name;
		}

		private void ReadCategories(JsonData pCategories)
		{
			if (pCategories == null || !pCategories.IsArray)
			{
				return;
			}
			for (int i = 0; i < pCategories.Count; i++)
			{
				JsonData categoryData = pCategories[i];
				TallenorRoleDressCategoryHolder category = GetCategoryHolder(GetString(categoryData, "id", string.Empty));
				if (categoryData.ContainsKey("multiple"))
				{
					category.multiple = (bool)categoryData["multiple"];
				}
				if (categoryData.ContainsKey("items"))
				{
					foreach (string itemId in ReadIds(categoryData["items"]))
					{
						if (!m_Items.ContainsKey(itemId))
						{
							AddItem(itemId, category);
						}
					}
				}
			}
		}

		/// <summary>
		/// Scene entries are { "id", "lockType": "Non"|"RV"|"IAP", "price" }; their order is their
		/// place in the list.
		/// </summary>
		private TallenorRoleDressSceneHolder ReadScene(string pSceneId, JsonData pScene)
		{
			TallenorRoleDressSceneHolder scene = new TallenorRoleDressSceneHolder(pSceneId);
			foreach (string categoryId in pScene.Keys)
			{
				TallenorRoleDressCategoryHolder sceneCategory = new TallenorRoleDressCategoryHolder(categoryId);
				JsonData entries = pScene[categoryId];
				for (int i = 0; i < entries.Count; i++)
				{
					JsonData entry = entries[i];
					TallenorRoleDressItemHolder roleItem = GetItemHolder(GetString(entry, "id", string.Empty));
					TallenorRoleDressItemHolder sceneItem = new TallenorRoleDressItemHolder(roleItem.id, sceneCategory, roleItem.IconPath);
					sceneItem.LinkedDressItemHolder = roleItem;
					sceneItem.order = i;
					sceneItem.price = entry.ContainsKey("price") ? (int)entry["price"] : 0;
					sceneItem.lockType = (TallenorLockType)Enum.Parse(typeof(TallenorLockType), GetString(entry, "lockType", "Non"));
					sceneCategory.items.Add(sceneItem);
				}
				scene.CategoryItemHolderDic[categoryId] = sceneCategory.items;
			}
			return scene;
		}

		private TallenorRoleDressItemHolder AddItem(string itemId, TallenorRoleDressCategoryHolder category)
		{
			TallenorRoleDressItemHolder item = new TallenorRoleDressItemHolder(itemId, category, string.Format(m_IconPathFormat, id, itemId));
			item.order = category.items.Count;
			category.items.Add(item);
			m_Items[itemId] = item;
			return item;
		}

		private static List<string> ReadIds(JsonData pIds)
		{
			List<string> ids = new List<string>();
			for (int i = 0; i < pIds.Count; i++)
			{
				ids.Add((string)pIds[i]);
			}
			return ids;
		}

		private static string GetString(JsonData pData, string pKey, string pDefault)
		{
			if (pData.ContainsKey(pKey) && pData[pKey] != null && pData[pKey].IsString)
			{
				return (string)pData[pKey];
			}
			return pDefault;
		}
	}
}
