using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies a GridInfo preset to a grid layout.
/// </summary>
public static class CCGridExtensions
{
	public static void SetInfo(this GridLayoutGroup grid, GridInfo info)
	{
		if (grid == null || info == null)
		{
			return;
		}
		grid.cellSize = info.cellSize;
		if (info.padding != null)
		{
			grid.padding = new RectOffset(info.padding.left, info.padding.right, info.padding.top, info.padding.bottom);
		}
		grid.spacing = info.spacing;
	}
}
