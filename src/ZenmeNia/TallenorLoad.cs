using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Makes objects from prefabs in Resources and puts them under a parent.
	/// </summary>
	public static class TallenorLoad
	{
		/// <summary>
		/// Non keeps the new object's world placement when it is parented; Local keeps the
		/// prefab's local position, rotation and scale under the new parent.
		/// </summary>
		public enum TransStayOption
		{
			Non,
			Local
		}

		public static GameObject Instantiate(string prefabPath, Transform parent = null, TransStayOption option = TransStayOption.Non)
		{
			GameObject prefab = Resources.Load<GameObject>(prefabPath);
			if (prefab == null)
			{
				Debug.LogError("TallenorLoad: no prefab at " + prefabPath);
				return null;
			}
			return Instantiate(prefab, parent, option);
		}

		public static T Instantiate<T>(string prefabPath, Transform parent = null, TransStayOption option = TransStayOption.Non) where T : Component
		{
			GameObject instance = Instantiate(prefabPath, parent, option);
			return instance == null ? null : instance.GetComponent<T>();
		}

		/// <summary>
		/// Like Instantiate, but a path with no prefab gives an empty object named after it.
		/// </summary>
		public static GameObject InstantiateOrCreate(string prefabPath, Transform parent, TransStayOption option = TransStayOption.Non)
		{
			GameObject prefab = Resources.Load<GameObject>(prefabPath);
			if (prefab != null)
			{
				return Instantiate(prefab, parent, option);
			}
			GameObject created = new GameObject(prefabPath.Substring(prefabPath.LastIndexOf('/') + 1));
			SetParent(created, parent, option);
			return created;
		}

		public static T InstantiateOrCreate<T>(string prefabPath, Transform parent, TransStayOption option = TransStayOption.Non) where T : Component
		{
			return InstantiateOrCreate(prefabPath, parent, option).GetOrAddComponent<T>();
		}

		public static T InstantiateOrCreate<T>(GameObject prefab, Transform parent, TransStayOption option = TransStayOption.Non) where T : Component
		{
			return Instantiate(prefab, parent, option).GetOrAddComponent<T>();
		}

		public static GameObject Instantiate(GameObject prefab, Transform parent, TransStayOption option)
		{
			GameObject instance = Object.Instantiate(prefab);
			instance.name = prefab.name;
			SetParent(instance, parent, option);
			return instance;
		}

		public static void SetParent(GameObject child, Transform parent, TransStayOption option)
		{
			SetParent(child.transform, parent, option);
		}

		public static void SetParent(Transform child, Transform parent, TransStayOption option)
		{
			child.SetParent(parent, option == TransStayOption.Non);
		}

		public static T GetOrAddComponent<T>(this GameObject target) where T : Component
		{
			T component = target.GetComponent<T>();
			return component != null ? component : target.AddComponent<T>();
		}

		public static T GetOrAddComponent<T>(this Component target) where T : Component
		{
			return target.gameObject.GetOrAddComponent<T>();
		}
	}
}
