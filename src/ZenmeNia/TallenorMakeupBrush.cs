using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A brush stamp: the texture's alpha is the stamp's shape, Size its width and height in canvas
	/// pixels, Color the colour mixed into the pattern. A stroke places a stamp at least every
	/// PointMaxSpacing pixels between two painted points.
	/// </summary>
	public class TallenorMakeupBrush
	{
		private readonly TallenorMakeupPixels m_Pixels;
		private Vector2 m_PointMaxSpacing;

		/// <summary>
		/// Width and height of one stamp in canvas pixels.
		/// </summary>
		public Vector2 Size { get; set; }

		/// <summary>
		/// Mixed into the pattern colour (white leaves the pattern as it is).
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// A brush as big as its texture (64 by 64 for a missing texture), white.
		/// </summary>
		public TallenorMakeupBrush(Texture2D texture)
		{
			m_Pixels = new TallenorMakeupPixels(texture);
			if (texture != null && texture.width > 0 && texture.height > 0)
			{
				Size = new Vector2(texture.width, texture.height);
			}
			else
			{
				Size = new Vector2(64, 64);
			}
			Color = Color.white;
		}

		public TallenorMakeupBrush(Texture2D texture, Vector2 size, Color color)
		{
			m_Pixels = new TallenorMakeupPixels(texture);
			Size = size;
			Color = color;
		}

		/// <summary>
		/// Largest gap between two stamps of a stroke, in canvas pixels. Until set (or when set to
		/// zero) it follows the brush: a quarter of Size.
		/// </summary>
		public Vector2 PointMaxSpacing
		{
			get
			{
				if (m_PointMaxSpacing.x > 0 && m_PointMaxSpacing.y > 0)
				{
					return m_PointMaxSpacing;
				}
				return Size / 4;
			}
			set
			{
				m_PointMaxSpacing = value;
			}
		}

		/// <summary>
		/// A square brush of the given side.
		/// </summary>
		public void SetSize(float size)
		{
			Size = new Vector2(size, size);
		}

		/// <summary>
		/// The stamp's alpha at (u, v), each 0..1 across the stamp.
		/// </summary>
		public byte GetAlpha(float u, float v)
		{
			return m_Pixels.Sample(u, v).a;
		}
	}
}
