using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raycast helpers: whether the touch (or a screen point) hits a collider, the hit itself, and
/// the components on everything under a screen point.
/// </summary>
public static class CCCollider
{
	private const float MaxDistance = 10000f;

	/// <summary>
	/// Whether the current touch (mouse position) hits the collider through the camera.
	/// </summary>
	public static bool IsTouchCollider(Camera camera, Collider collider)
	{
		return IsTouchCollider(camera, collider, (Vector2)Input.mousePosition);
	}

	public static bool IsTouchCollider(Camera camera, Collider collider, Vector2 screenPos)
	{
		return GetHitEnable(collider, screenPos, camera);
	}

	/// <summary>
	/// Where a ray from the main camera through the screen point hits the collider; an empty hit
	/// (collider null) when it misses.
	/// </summary>
	public static RaycastHit GetColliderHit(Collider collider, Vector3 screenPos)
	{
		RaycastHit hit = new RaycastHit();
		Camera camera = Camera.main;
		if (collider == null || camera == null)
		{
			return hit;
		}
		collider.Raycast(camera.ScreenPointToRay(screenPos), out hit, MaxDistance);
		return hit;
	}

	/// <summary>
	/// The first collider under the current touch, seen from the main camera.
	/// </summary>
	public static RaycastHit GetTouchHit()
	{
		RaycastHit hit = new RaycastHit();
		Camera camera = Camera.main;
		if (camera == null)
		{
			return hit;
		}
		Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, MaxDistance);
		return hit;
	}

	/// <summary>
	/// Whether a ray from the camera through the screen point hits the collider.
	/// </summary>
	public static bool GetHitEnable(Collider collider, Vector2 screenPos, Camera camera)
	{
		if (collider == null || camera == null)
		{
			return false;
		}
		RaycastHit hit;
		return collider.Raycast(camera.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f)), out hit, MaxDistance);
	}

	/// <summary>
	/// The T components on every collider under the screen point, nearest first.
	/// </summary>
	public static List<T> GetComponents<T>(Camera camera, Vector3 screenPos) where T : Component
	{
		List<T> result = new List<T>();
		if (camera == null)
		{
			return result;
		}
		RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(screenPos), MaxDistance);
		System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].collider == null)
			{
				continue;
			}
			T component = hits[i].collider.GetComponent<T>();
			if (component != null && !result.Contains(component))
			{
				result.Add(component);
			}
		}
		return result;
	}
}
