using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The colour a paint kit lays down. With FillMode.CanvasArea the pattern is stretched over the
	/// whole canvas (a face-sized texture lines up with the head UVs wherever the brush goes); with
	/// FillMode.BrushArea it is stretched over each brush stamp.
	/// </summary>
	public class TallenorMakeupPattern
	{
		public enum FillMode
		{
			BrushArea,
			CanvasArea
		}

		private readonly TallenorMakeupPixels m_Pixels;
		private readonly FillMode m_FillMode;

		public TallenorMakeupPattern(Texture2D texture, FillMode fillMode)
		{
			m_Pixels = new TallenorMakeupPixels(texture);
			m_FillMode = fillMode;
		}

		/// <summary>
		/// The pattern colour of one stamp pixel: (canvasU, canvasV) is its place on the canvas,
		/// (brushU, brushV) its place in the stamp, all 0..1.
		/// </summary>
		public Color32 GetColor(float canvasU, float canvasV, float brushU, float brushV)
		{
			if (m_FillMode == FillMode.CanvasArea)
			{
				return m_Pixels.Sample(canvasU, canvasV);
			}
			return m_Pixels.Sample(brushU, brushV);
		}
	}
}
