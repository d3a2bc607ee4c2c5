using UnityEngine;

/// <summary>
/// A grid layout preset for an item list: cell size, padding and spacing, applied to a
/// GridLayoutGroup by CCGridExtensions.SetInfo.
/// </summary>
public class GridInfo
{
	public Vector2 cellSize = new Vector2(100f, 100f);

	public RectOffset padding = new RectOffset(0, 0, 0, 0);

	public Vector2 spacing = Vector2.zero;
}
