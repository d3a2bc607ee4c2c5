using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The body of a role: the model made from the role's model prefab, with the skinned renderers
	/// "head", "body", "eyeball" and "eyelash" and the bones "Bip001" (root) and "Bip001 Head".
	/// Parts the model lacks are added as child objects so named.
	/// </summary>
	public class TallenorRoleBody
	{
		public const string ModelName = "model";
		public const string RootBoneName = "Bip001";
		public const string HeadBoneName = "Bip001 Head";

		private static readonly string[] RendererNames = { "head", "body", "eyeball", "eyelash" };

		private Transform m_Model;
		private SkinnedMeshRenderer[] m_Renderers = new SkinnedMeshRenderer[RendererNames.Length];
		private Transform m_RootBone;
		private Transform m_HeadBone;

		public TallenorRoleBody(Transform pRole, string pModelPath, string pRoleId)
		{
			GameObject prefab = Resources.Load<GameObject>(pModelPath);
			GameObject model = prefab != null ? Object.Instantiate(prefab) : new GameObject();
			model.name = ModelName;
			model.SetActive(true);
			m_Model = model.transform;
			m_Model.SetParent(pRole, false);
			m_Model.localPosition = Vector3.zero;
			m_Model.localEulerAngles = Vector3.zero;

			m_RootBone = FindOrCreate(m_Model, RootBoneName, m_Model);
			m_HeadBone = FindOrCreate(m_Model, HeadBoneName, m_RootBone);
			for (int i = 0; i < RendererNames.Length; i++)
			{
				Transform part = FindOrCreate(m_Model, RendererNames[i], m_Model);
				m_Renderers[i] = EnsureRenderer(part.gameObject, pRoleId + "_" + RendererNames[i]);
			}
		}

		public Transform Model
		{
			get { return m_Model; }
		}

		public SkinnedMeshRenderer GetRenderer(TallenorRoleRendererID id)
		{
			switch (id)
			{
				case TallenorRoleRendererID.Head:
					return m_Renderers[0];
				case TallenorRoleRendererID.Body:
					return m_Renderers[1];
				case TallenorRoleRendererID.EyeBall:
					return m_Renderers[2];
				case TallenorRoleRendererID.Eyelash:
					return m_Renderers[3];
			}
			return null;
		}

		public Transform GetBone(TallenorRoleBoneID id)
		{
			switch (id)
			{
				case TallenorRoleBoneID.Head:
					return m_HeadBone;
				case TallenorRoleBoneID.Root:
					return m_RootBone;
			}
			return null;
		}

		/// <summary>
		/// The skinned renderer on the object, added if missing, with a mesh named pMeshName if it
		/// has none.
		/// </summary>
		public static SkinnedMeshRenderer EnsureRenderer(GameObject pObject, string pMeshName)
		{
			SkinnedMeshRenderer renderer = pObject.GetComponent<SkinnedMeshRenderer>();
			if (renderer == null)
			{
				renderer = pObject.AddComponent<SkinnedMeshRenderer>();
			}
			if (renderer.sharedMesh == null)
			{
				Mesh mesh = new Mesh();
				mesh.name = pMeshName;
				renderer.sharedMesh = mesh;
			}
			return renderer;
		}

		/// <summary>
		/// Depth-first search of pRoot's descendants (pRoot included) by object name.
		/// </summary>
		public static Transform FindDeep(Transform pRoot, string pName)
		{
			if (pRoot.name == pName)
			{
				return pRoot;
			}
			for (int i = 0; i < pRoot.childCount; i++)
			{
				Transform found = FindDeep(pRoot.GetChild(i), pName);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static Transform FindOrCreate(Transform pRoot, string pName, Transform pParent)
		{
			Transform found = FindDeep(pRoot, pName);
			if (found != null)
			{
				return found;
			}
			GameObject created = new GameObject(pName);
			created.transform.SetParent(pParent, false);
			return created.transform;
		}
	}
}
