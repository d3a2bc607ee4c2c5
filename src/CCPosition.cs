using UnityEngine;

/// <summary>
/// Sets one axis of a transform's world position, keeping the others.
/// </summary>
public static class CCPosition
{
	public static void Set_Y(Transform target, float y)
	{
		Vector3 position = target.position;
		position.y = y;
		target.position = position;
	}
}
