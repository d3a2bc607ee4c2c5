using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Paints brush stamps onto canvas layers and shows the result on a material. Each layer id
	/// (SetCurrentCanvasLayer) owns a w by h canvas that starts in the clear colour. Paint(uv)
	/// stamps the current brush at uv times the canvas size, shaped by the brush alpha, limited by
	/// the mask alpha, coloured from the pattern, and blended over the current layer (or erases it
	/// in erase mode); a stroke fills the gap to its last point with stamps at most
	/// Brush.PointMaxSpacing apart until PaintEnd. After each change the layers are composed in
	/// id order over the base (the clear colour, or the material's own main texture for the kits
	/// made on a GameObject or a bare Material) and the result is set on the target texture
	/// property.
	/// </summary>
	public class TallenorMakeupPaintKit
	{
		public TallenorMakeupBrush CurrentBrush;
		public TallenorMakeupMask CurrentPaintMask;
		public TallenorMakeupPattern CurrentPattern;

		/// <summary>
		/// While true, stamps take alpha away from the current layer instead of adding paint.
		/// </summary>
		public bool IsEraseMode;

		/// <summary>
		/// Replaces the default blend of a stamp pixel when set: (layer colour, mask alpha, brush
		/// alpha, brush colour, pattern colour) gives the new layer colour. It is called for every
		/// canvas pixel the stamp covers, also where mask or brush alpha is 0. Not used in erase
		/// mode.
		/// </summary>
		public Func<Color32, byte, byte, Color32, Color32, Color32> PaintPixelFunc;

		private readonly Material m_Material;
		private readonly string m_TextureProperty;
		private readonly int m_Width;
		private readonly int m_Height;
		private readonly Color32 m_ClearColor;
		private readonly Color32[] m_Base;
		private readonly SortedDictionary<int, Color32[]> m_Layers = new SortedDictionary<int, Color32[]>();

		private Color32[] m_CurrentLayer;
		private bool m_HasLastPoint;
		private Vector2 m_LastPoint;
		private Texture2D m_Output;

		/// <summary>
		/// A kit on the main texture of the target's renderer material (the renderer on the target
		/// or, failing that, below it).
		/// </summary>
		public TallenorMakeupPaintKit(GameObject target)
			: this(FindMaterial(target))
		{
		}

		/// <summary>
		/// A kit on the material's main texture: the canvas has that texture's size (512 by 512
		/// without one) and the paint is composed over a copy of its pixels.
		/// </summary>
		public TallenorMakeupPaintKit(Material material)
		{
			m_Material = material;
			m_TextureProperty = null;
			m_ClearColor = new Color32(0, 0, 0, 0);

			Texture2D original = material != null ? material.mainTexture as Texture2D : null;
			Color32[] pixels = null;
			if (original != null && original.width > 0 && original.height > 0)
			{
				pixels = original.GetPixels32();
			}
			if (pixels != null && pixels.Length >= original.width * original.height)
			{
				m_Width = original.width;
				m_Height = original.height;
				m_Base = pixels;
			}
			else
			{
				m_Width = 512;
				m_Height = 512;
				m_Base = Fill(m_Width * m_Height, new Color32(255, 255, 255, 255));
			}
			SetCurrentCanvasLayer(0);
		}

		/// <summary>
		/// A kit on the material's texture property texProp: a w by h canvas composed over the
		/// clear colour.
		/// </summary>
		public TallenorMakeupPaintKit(Material material, string texProp, int w, int h, Color clear)
		{
			m_Material = material;
			m_TextureProperty = texProp;
			m_Width = Mathf.Max(1, w);
			m_Height = Mathf.Max(1, h);
			m_ClearColor = clear;
			m_Base = Fill(m_Width * m_Height, m_ClearColor);
			SetCurrentCanvasLayer(0);
		}

		/// <summary>
		/// Makes layer id the one that Paint and ResetCurrentLayer work on, creating it in the clear
		/// colour on first use. Ends the current stroke.
		/// </summary>
		public void SetCurrentCanvasLayer(int id)
		{
			Color32[] layer;
			if (!m_Layers.TryGetValue(id, out layer))
			{
				layer = Fill(m_Width * m_Height, m_ClearColor);
				m_Layers.Add(id, layer);
			}
			m_CurrentLayer = layer;
			m_HasLastPoint = false;
		}

		/// <summary>
		/// Stamps the current brush at texture coordinates uv, and between the stroke's last point
		/// and this one, then shows the result. Without a brush nothing happens.
		/// </summary>
		public void Paint(Vector2 uv)
		{
			if (CurrentBrush == null)
			{
				return;
			}

			Vector2 point = new Vector2(uv.x * m_Width, uv.y * m_Height);
			if (m_HasLastPoint)
			{
				Vector2 spacing = CurrentBrush.PointMaxSpacing;
				float dx = Mathf.Abs(point.x - m_LastPoint.x) / Mathf.Max(1f, spacing.x);
				float dy = Mathf.Abs(point.y - m_LastPoint.y) / Mathf.Max(1f, spacing.y);
				int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Max(dx, dy)));
				for (int i = 1; i <= steps; i++)
				{
					float t = (float)i / steps;
					Stamp(new Vector2(m_LastPoint.x + (point.x - m_LastPoint.x) * t, m_LastPoint.y + (point.y - m_LastPoint.y) * t));
				}
			}
			else
			{
				Stamp(point);
			}

			m_LastPoint = point;
			m_HasLastPoint = true;
			ApplyToTarget();
		}

		/// <summary>
		/// Ends the stroke: the next Paint starts a new one with no line from this point.
		/// </summary>
		public void PaintEnd()
		{
			m_HasLastPoint = false;
		}

		/// <summary>
		/// Clears the current layer to the clear colour and shows the result.
		/// </summary>
		public void ResetCurrentLayer()
		{
			Clear(m_CurrentLayer);
			m_HasLastPoint = false;
			ApplyToTarget();
		}

		/// <summary>
		/// Clears every layer to the clear colour and shows the result.
		/// </summary>
		public void Reset()
		{
			foreach (Color32[] layer in m_Layers.Values)
			{
				Clear(layer);
			}
			m_HasLastPoint = false;
			ApplyToTarget();
		}

		/// <summary>
		/// Composes the base and the layers (in id order, each over the ones below) into one
		/// texture and sets it on the target texture property (the main texture when none was
		/// given).
		/// </summary>
		public void ApplyToTarget()
		{
			Color32[] result = (Color32[])m_Base.Clone();
			foreach (Color32[] layer in m_Layers.Values)
			{
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = Over(layer[i], layer[i].a, result[i]);
				}
			}

			if (m_Output == null)
			{
				m_Output = new Texture2D(m_Width, m_Height);
			}
			m_Output.SetPixels32(result);
			m_Output.Apply();

			if (m_Material == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(m_TextureProperty))
			{
				m_Material.mainTexture = m_Output;
			}
			else
			{
				m_Material.SetTexture(m_TextureProperty, m_Output);
			}
		}

		/// <summary>
		/// One brush stamp centred on a canvas point (in pixels).
		/// </summary>
		private void Stamp(Vector2 center)
		{
			int bw = Mathf.Max(1, Mathf.RoundToInt(CurrentBrush.Size.x));
			int bh = Mathf.Max(1, Mathf.RoundToInt(CurrentBrush.Size.y));
			int x0 = Mathf.RoundToInt(center.x - bw * 0.5f);
			int y0 = Mathf.RoundToInt(center.y - bh * 0.5f);
			int xMin = Mathf.Max(0, x0);
			int yMin = Mathf.Max(0, y0);
			int xMax = Mathf.Min(m_Width, x0 + bw);
			int yMax = Mathf.Min(m_Height, y0 + bh);
			Color32 brushColor = CurrentBrush.Color;

			for (int y = yMin; y < yMax; y++)
			{
				float canvasV = (y + 0.5f) / m_Height;
				float brushV = (y - y0 + 0.5f) / bh;
				for (int x = xMin; x < xMax; x++)
				{
					float canvasU = (x + 0.5f) / m_Width;
					float brushU = (x - x0 + 0.5f) / bw;
					int index = y * m_Width + x;

					byte maskAlpha = CurrentPaintMask != null ? CurrentPaintMask.GetAlpha(canvasU, canvasV) : (byte)255;
					byte brushAlpha = CurrentBrush.GetAlpha(brushU, brushV);
					Color32 layer = m_CurrentLayer[index];

					if (IsEraseMode)
					{
						int keep = 255 * 255 - maskAlpha * brushAlpha;
						layer.a = (byte)(layer.a * keep / (255 * 255));
						m_CurrentLayer[index] = layer;
						continue;
					}

					Color32 pattern = CurrentPattern != null ? CurrentPattern.GetColor(canvasU, canvasV, brushU, brushV) : new Color32(255, 255, 255, 255);
					if (PaintPixelFunc != null)
					{
						m_CurrentLayer[index] = PaintPixelFunc(layer, maskAlpha, brushAlpha, brushColor, pattern);
						continue;
					}

					// Default: the pattern tinted by the brush colour, its alpha scaled by the
					// brush, the mask and the brush colour's alpha, laid over the layer.
					Color32 paint = new Color32(
						(byte)(pattern.r * brushColor.r / 255),
						(byte)(pattern.g * brushColor.g / 255),
						(byte)(pattern.b * brushColor.b / 255),
						255);
					int alpha = pattern.a * brushColor.a / 255 * brushAlpha / 255 * maskAlpha / 255;
					if (alpha > 0)
					{
						m_CurrentLayer[index] = Over(paint, (byte)alpha, layer);
					}
				}
			}
		}

		/// <summary>
		/// src with alpha srcAlpha laid over dst (the usual "over" blend, straight alpha).
		/// </summary>
		private static Color32 Over(Color32 src, byte srcAlpha, Color32 dst)
		{
			if (srcAlpha == 0)
			{
				return dst;
			}
			if (srcAlpha == 255)
			{
				src.a = 255;
				return src;
			}

			float sa = srcAlpha / 255f;
			float da = dst.a / 255f * (1f - sa);
			float outA = sa + da;
			return new Color32(
				(byte)Mathf.RoundToInt((src.r * sa + dst.r * da) / outA),
				(byte)Mathf.RoundToInt((src.g * sa + dst.g * da) / outA),
				(byte)Mathf.RoundToInt((src.b * sa + dst.b * da) / outA),
				(byte)Mathf.RoundToInt(outA * 255f));
		}

		private void Clear(Color32[] layer)
		{
			for (int i = 0; i < layer.Length; i++)
			{
				layer[i] = m_ClearColor;
			}
		}

		private static Color32[] Fill(int count, Color32 color)
		{
			Color32[] pixels = new Color32[count];
			for (int i = 0; i < count; i++)
			{
				pixels[i] = color;
			}
			return pixels;
		}

		private static Material FindMaterial(GameObject target)
		{
			if (target == null)
			{
				return null;
			}
			Renderer renderer = target.GetComponent<Renderer>();
			if (renderer == null)
			{
				renderer = target.GetComponentInChildren<Renderer>();
			}
			return renderer != null ? renderer.material : null;
		}
	}
}
