using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Owns the dancers. Main roles are made once, kept under this app-wide object across scenes
	/// and handed out again by name; temp roles belong to the current scene (under the given
	/// parent, or at the scene's top level) and go with it. CurRole is the dancer the current
	/// scene works on.
	/// </summary>
	public class TallenorRoleControl : MonoBehaviour
	{
		[Inject]
		public TallenorAssetControl assetControl { get; set; }

		private Dictionary<string, TallenorRoleEntity> m_MainRoles = new Dictionary<string, TallenorRoleEntity>();

		public TallenorRoleEntity CurRole { get; set; }

		protected virtual void Awake()
		{
			// Under the root it is kept with the root; on its own it keeps itself.
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}

		/// <summary>
		/// The main role named objName, made from the configName role the first time.
		/// </summary>
		public TallenorRoleEntity GetOrCreateMainRole(string configName, string objName)
		{
			TallenorRoleEntity role;
			if (m_MainRoles.TryGetValue(objName, out role) && role != null)
			{
				return role;
			}
			role = CreateRole(configName, objName, transform, true, true);
			m_MainRoles[objName] = role;
			return role;
		}

		/// <summary>
		/// A new role for the current scene. pWearDefault false leaves it in no clothes, for a
		/// caller that dresses it itself.
		/// </summary>
		public TallenorRoleEntity CreateTempRole(string configName, string objName, Transform parent = null, bool pWearDefault = true)
		{
			return CreateRole(configName, objName, parent, false, pWearDefault);
		}

		private TallenorRoleEntity CreateRole(string configName, string objName, Transform parent, bool isMainRole, bool wearDefault)
		{
			TallenorRoleDressHolder holder = GetAssetControl().ConfigHolder.GetRoleDressHolder(configName);
			if (holder == null)
			{
				Debug.LogError("TallenorRoleControl: no role config " + configName);
				holder = new TallenorRoleDressHolder(configName, TallenorAssetConfigHolder.DefaultIconPathFormat);
			}
			GameObject roleObject = new GameObject(objName);
			if (parent != null)
			{
				roleObject.transform.SetParent(parent, false);
			}
			roleObject.transform.localPosition = Vector3.zero;
			roleObject.transform.localEulerAngles = Vector3.zero;
			roleObject.transform.localScale = Vector3.one;
			TallenorRoleEntity role = roleObject.AddComponent<TallenorRoleEntity>();
			role.Init(holder, isMainRole, wearDefault);
			return role;
		}

		private TallenorAssetControl GetAssetControl()
		{
			if (assetControl == null)
			{
				assetControl = TallenorRoot.GetInstance<TallenorAssetControl>();
			}
			return assetControl;
		}
	}
}
