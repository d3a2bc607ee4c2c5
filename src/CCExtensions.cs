using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension helpers that the game calls like engine members.
/// </summary>
public static class CCExtensions
{
	public static void ForEach<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Action<KeyValuePair<TKey, TValue>> action)
	{
		foreach (KeyValuePair<TKey, TValue> pair in dictionary)
		{
			action(pair);
		}
	}

	/// <summary>
	/// The first descendant with the name, searched depth-first; null if there is none.
	/// </summary>
	public static Transform FindNode(this Transform parent, string name, bool includeInactive = false)
	{
		foreach (Transform child in parent.GetComponentsInChildren<Transform>(includeInactive))
		{
			if (child != parent && child.name == name)
			{
				return child;
			}
		}
		return null;
	}
}
