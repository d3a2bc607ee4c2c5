using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A copy of a texture's pixels, read once when a brush, mask or pattern is made, so the
	/// texture may be unloaded afterwards (callers do Resources.UnloadAsset right after). A null
	/// or empty texture reads as one opaque white pixel.
	/// </summary>
	public class TallenorMakeupPixels
	{
		private readonly int m_Width;
		private readonly int m_Height;
		private readonly Color32[] m_Pixels;

		public TallenorMakeupPixels(Texture2D texture)
		{
			Color32[] pixels = null;
			if (texture != null && texture.width > 0 && texture.height > 0)
			{
				pixels = texture.GetPixels32();
			}

			if (pixels != null && pixels.Length >= texture.width * texture.height)
			{
				m_Width = texture.width;
				m_Height = texture.height;
				m_Pixels = pixels;
			}
			else
			{
				m_Width = 1;
				m_Height = 1;
				m_Pixels = new Color32[] { new Color32(255, 255, 255, 255) };
			}
		}

		/// <summary>
		/// Nearest pixel at texture coordinates (u, v), each 0..1 from the bottom-left corner;
		/// coordinates outside are clamped to the edge.
		/// </summary>
		public Color32 Sample(float u, float v)
		{
			int x = Mathf.Clamp((int)(u * m_Width), 0, m_Width - 1);
			int y = Mathf.Clamp((int)(v * m_Height), 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}
	}
}
