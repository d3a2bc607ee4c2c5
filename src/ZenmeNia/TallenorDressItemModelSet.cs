using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// One item a role wears: its configuration, the object made from its model under the role,
	/// and that object's skinned renderers. Hiding the item deactivates the object.
	/// </summary>
	public class TallenorDressItemModelSet
	{
		private TallenorRoleDressItemHolder m_ItemHolder;
		private GameObject m_ItemObject;
		private List<SkinnedMeshRenderer> m_ItemRenderers;
		private bool m_IsActive = true;

		public TallenorDressItemModelSet(TallenorRoleDressItemHolder pItemHolder, GameObject pItemObject, List<SkinnedMeshRenderer> pRenderers)
		{
			m_ItemHolder = pItemHolder;
			m_ItemObject = pItemObject;
			m_ItemRenderers = pRenderers;
		}

		public TallenorRoleDressItemHolder ItemHolder
		{
			get { return m_ItemHolder; }
		}

		public GameObject ItemObject
		{
			get { return m_ItemObject; }
		}

		public List<SkinnedMeshRenderer> ItemRenderers
		{
			get { return m_ItemRenderers; }
		}

		public bool IsActive
		{
			get { return m_IsActive; }
			set
			{
				m_IsActive = value;
				if (m_ItemObject != null)
				{
					m_ItemObject.SetActive(value);
				}
			}
		}
	}
}
