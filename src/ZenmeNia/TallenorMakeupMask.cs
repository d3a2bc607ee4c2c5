using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Limits where a paint kit paints: the mask texture is stretched over the whole canvas and its
	/// alpha scales every stamp (0 = untouched, 255 = full). Texture2D.whiteTexture allows
	/// everywhere.
	/// </summary>
	public class TallenorMakeupMask
	{
		private readonly TallenorMakeupPixels m_Pixels;

		public TallenorMakeupMask(Texture2D texture)
		{
			m_Pixels = new TallenorMakeupPixels(texture);
		}

		/// <summary>
		/// The mask's alpha at canvas coordinates (u, v), each 0..1.
		/// </summary>
		public byte GetAlpha(float u, float v)
		{
			return m_Pixels.Sample(u, v).a;
		}
	}
}
