using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension helpers that the game calls like engine members.
/// </summary>
public static class CCExtensions
{
	/// <summary>
	/// Calls the action on each element (dictionaries: each key and value pair), in order.
	/// </summary>
	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (T item in items)
		{
			action(item);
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

	public static void AddLocal_Y(this Transform target, float y)
	{
		target.SetLocal_Y(target.localPosition.y + y);
	}

	public static void SetLocal_X(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocal_Y(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void SetHeight(this RectTransform transform, float height)
	{
		transform.sizeDelta = new Vector2(transform.sizeDelta.x, height);
	}

	public static float GetHeight(this RectTransform transform)
	{
		return transform.rect.height;
	}

	public static void SetWidth(this RectTransform transform, float width)
	{
		transform.sizeDelta = new Vector2(width, transform.sizeDelta.y);
	}

	public static float GetWidth(this RectTransform transform)
	{
		return transform.rect.width;
	}

	/// <summary>
	/// The rect's size, for a rect whose anchors sit together.
	/// </summary>
	public static void SetSize(this RectTransform transform, Vector2 size)
	{
		transform.sizeDelta = size;
	}
}
