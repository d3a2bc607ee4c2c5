using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// One dress item as the configuration describes it. A role's own item has its category as
	/// ParentHolder and links to itself; a dress-up scene entry has the scene category as
	/// ParentHolder, its own price, lock and order, and links to the role's item.
	/// </summary>
	public class TallenorRoleDressItemHolder
	{
		public string id;
		public int price;
		public TallenorLockType lockType = TallenorLockType.Non;
		public int order;

		private TallenorRoleDressCategoryHolder m_ParentHolder;
		private TallenorRoleDressItemHolder m_LinkedDressItemHolder;
		private string m_IconPath;

		public TallenorRoleDressItemHolder(string pId, TallenorRoleDressCategoryHolder pParent, string pIconPath)
		{
			id = pId;
			m_ParentHolder = pParent;
			m_IconPath = pIconPath;
		}

		public TallenorRoleDressCategoryHolder ParentHolder
		{
			get { return m_ParentHolder; }
		}

		/// <summary>
		/// The role's own item; the holder itself when it is one.
		/// </summary>
		public TallenorRoleDressItemHolder LinkedDressItemHolder
		{
			get { return m_LinkedDressItemHolder != null ? m_LinkedDressItemHolder : this; }
			set { m_LinkedDressItemHolder = value; }
		}

		public string IconPath
		{
			get { return m_IconPath; }
		}

		/// <summary>
		/// Shows the item's icon sprite from Resources on the image.
		/// </summary>
		public void LoadIconImage(Image image)
		{
			if (image == null)
			{
				return;
			}
			image.sprite = Resources.Load<Sprite>(m_IconPath);
		}
	}
}
