using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Paint settings for a category whose items stamp a pattern texture with a brush: the brush
	/// and mask texture paths (Resources), the canvas layer id of the paint kit, and the brush size
	/// in canvas pixels.
	/// </summary>
	public class TallenorMakeupCategoryPaintData_PaintTexture : TallenorMakeupCategoryPaintData
	{
		public string paintBrushPath;

		/// <summary>
		/// Empty when the category paints without a mask.
		/// </summary>
		public string paintMaskPath;

		/// <summary>
		/// Passed to TallenorMakeupPaintKit.SetCurrentCanvasLayer.
		/// </summary>
		public int paintLayerId;

		public Vector2 BrushSize;

		public bool paintBlendColor;

		public bool faceToCameraWhenPaint;
	}
}
