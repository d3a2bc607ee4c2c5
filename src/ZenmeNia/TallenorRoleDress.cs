using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZenmeNia
{
	/// <summary>
	/// The clothes a role wears. Each worn item is an object under the role made from the model
	/// prefab "role/&lt;role&gt;/&lt;category&gt;/&lt;item id&gt;", with its skinned renderers. An item
	/// replaces the one worn in its category (except in categories marked multiple). Changes are
	/// finished before the call returns, so callbacks run at once. A role with a record key saves
	/// what it wears after each change while IsRecordActive.
	/// </summary>
	public class TallenorRoleDress
	{
		private const string RecordKeyPrefix = "TallenorRoleDress_";

		private TallenorRoleEntity m_Role;
		private TallenorRoleDressHolder m_DressHolder;
		private string m_RecordKey;
		private bool m_IsRecordActive;
		private List<TallenorDressItemModelSet> m_Items = new List<TallenorDressItemModelSet>();

		/// <summary>
		/// pRecordName names the saved outfit (main roles); null for a role whose outfit is not
		/// saved.
		/// </summary>
		public TallenorRoleDress(TallenorRoleEntity pRole, TallenorRoleDressHolder pDressHolder, string pRecordName)
		{
			m_Role = pRole;
			m_DressHolder = pDressHolder;
			m_RecordKey = string.IsNullOrEmpty(pRecordName) ? null : RecordKeyPrefix + pRecordName;
		}

		public TallenorRoleDressHolder DressHolder
		{
			get { return m_DressHolder; }
		}

		/// <summary>
		/// While false, changes are not saved (e.g. a helmet worn for one scene). Turning it back
		/// on saves what is worn then.
		/// </summary>
		public bool IsRecordActive
		{
			get { return m_IsRecordActive; }
			set
			{
				m_IsRecordActive = value;
				Record();
			}
		}

		/// <summary>
		/// The saved outfit of this role, or null when none was saved.
		/// </summary>
		public List<string> GetRecordedIds()
		{
			if (m_RecordKey == null || !PlayerPrefs.HasKey(m_RecordKey))
			{
				return null;
			}
			string saved = PlayerPrefs.GetString(m_RecordKey, string.Empty);
			return new List<string>(saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
		}

		public void AddDressItem(string id, Action<TallenorDressItemModelSet> onDone = null)
		{
			TallenorDressItemModelSet set = Wear(id);
			Record();
			if (onDone != null)
			{
				onDone(set);
			}
		}

		public void AddDressItem(List<string> ids, Action<List<TallenorDressItemModelSet>> onDone = null)
		{
			List<TallenorDressItemModelSet> sets = new List<TallenorDressItemModelSet>();
			if (ids != null)
			{
				foreach (string id in ids)
				{
					TallenorDressItemModelSet set = Wear(id);
					if (set != null)
					{
						sets.Add(set);
					}
				}
			}
			Record();
			if (onDone != null)
			{
				onDone(sets);
			}
		}

		public void RemoveDressItem(string id, Action onDone = null)
		{
			TakeOff(id);
			Record();
			if (onDone != null)
			{
				onDone();
			}
		}

		public void RemoveDressItem(List<string> ids, Action onDone = null)
		{
			if (ids != null)
			{
				foreach (string id in new List<string>(ids))
				{
					TakeOff(id);
				}
			}
			Record();
			if (onDone != null)
			{
				onDone();
			}
		}

		public TallenorDressItemModelSet GetDressItem(string id)
		{
			return m_Items.Find(t => t.ItemHolder.id == id);
		}

		public bool ItemIsDressed(string id)
		{
			return GetDressItem(id) != null;
		}

		public List<TallenorDressItemModelSet> GetDressItemsByCategory(string category)
		{
			return m_Items.FindAll(t => t.ItemHolder.ParentHolder.id == category);
		}

		public List<string> GetDressIdsByCategory(string category)
		{
			return GetDressItemsByCategory(category).ConvertAll(t => t.ItemHolder.id);
		}

		public List<string> GetAllDressIds()
		{
			return m_Items.ConvertAll(t => t.ItemHolder.id);
		}

		public void SetDressItemsActiveByCategory(string category, bool active)
		{
			GetDressItemsByCategory(category).ForEach(t => t.IsActive = active);
		}

		/// <summary>
		/// A skinned renderer of the role (body or worn item) by its object's name, e.g. "head".
		/// </summary>
		public SkinnedMeshRenderer GetRenderer(string name)
		{
			Transform found = TallenorRoleBody.FindDeep(m_Role.transform, name);
			return found != null ? found.GetComponent<SkinnedMeshRenderer>() : null;
		}

		/// <summary>
		/// A bone of the role by name, e.g. "Bip001 Head".
		/// </summary>
		public Transform GetBone(string name)
		{
			return TallenorRoleBody.FindDeep(m_Role.transform, name);
		}

		public TallenorRoleDressSceneHolder GetDressSceneHolder(string sceneId)
		{
			return m_DressHolder.GetDressSceneHolder(sceneId);
		}

		private TallenorDressItemModelSet Wear(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			TallenorDressItemModelSet worn = GetDressItem(id);
			if (worn != null)
			{
				return worn;
			}
			TallenorRoleDressItemHolder item = m_DressHolder.GetItemHolder(id);
			TallenorRoleDressCategoryHolder category = item.ParentHolder;
			if (!category.multiple)
			{
				foreach (string other in GetDressIdsByCategory(category.id))
				{
					TakeOff(other);
				}
			}

			string path = string.Format("role/{0}/{1}/{2}", m_DressHolder.id, category.id, id);
			GameObject prefab = Resources.Load<GameObject>(path);
			GameObject itemObject = prefab != null ? Object.Instantiate(prefab) : new GameObject();
			itemObject.name = id;
			itemObject.SetActive(true);
			itemObject.transform.SetParent(m_Role.transform, false);
			itemObject.transform.localPosition = Vector3.zero;
			itemObject.transform.localEulerAngles = Vector3.zero;

			List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>(itemObject.GetComponentsInChildren<SkinnedMeshRenderer>(true));
			if (renderers.Count == 0)
			{
				renderers.Add(TallenorRoleBody.EnsureRenderer(itemObject, id));
			}
			foreach (SkinnedMeshRenderer renderer in renderers)
			{
				TallenorRoleBody.EnsureRenderer(renderer.gameObject, id);
			}

			TallenorDressItemModelSet set = new TallenorDressItemModelSet(item, itemObject, renderers);
			m_Items.Add(set);
			return set;
		}

		private void TakeOff(string id)
		{
			TallenorDressItemModelSet worn = GetDressItem(id);
			if (worn == null)
			{
				return;
			}
			m_Items.Remove(worn);
			if (worn.ItemObject != null)
			{
				// Destroy waits for the end of the frame; hidden and renamed now so the role's
				// searches no longer find it.
				worn.ItemObject.SetActive(false);
				worn.ItemObject.name = id + " (removed)";
				Object.Destroy(worn.ItemObject);
			}
		}

		private void Record()
		{
			if (!m_IsRecordActive || m_RecordKey == null)
			{
				return;
			}
			PlayerPrefs.SetString(m_RecordKey, string.Join(",", GetAllDressIds().ToArray()));
			PlayerPrefs.Save();
		}
	}
}
