using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Paints one category (TallenorMakeupCategoryPaintData_PaintTexture) with a paint kit: the
	/// category's brush and mask on its canvas layer, the current item's texture as the pattern
	/// laid over the whole canvas.
	/// </summary>
	public class TallenorMakeupControlExecutor
	{
		private readonly TallenorMakeupPaintKit m_PaintKit;
		private readonly int m_LayerId;

		/// <summary>
		/// Makes the category's brush, mask and layer the kit's current ones.
		/// </summary>
		public TallenorMakeupControlExecutor(TallenorMakeupPaintKit paintKit, TallenorMakeupCategoryPaintData_PaintTexture paintData)
		{
			m_PaintKit = paintKit;
			m_LayerId = paintData.paintLayerId;
			m_PaintKit.IsEraseMode = false;
			m_PaintKit.CurrentBrush = new TallenorMakeupBrush(Resources.Load<Texture2D>(paintData.paintBrushPath), paintData.BrushSize, Color.white);
			m_PaintKit.CurrentPaintMask = string.IsNullOrEmpty(paintData.paintMaskPath) ? null : new TallenorMakeupMask(Resources.Load<Texture2D>(paintData.paintMaskPath));
			m_PaintKit.SetCurrentCanvasLayer(m_LayerId);
		}

		public void OnCategoryItemChanged(TallenorMakeupItemData item)
		{
			m_PaintKit.CurrentPattern = new TallenorMakeupPattern(Resources.Load<Texture2D>(item.m_TexturePath), TallenorMakeupPattern.FillMode.CanvasArea);
		}

		/// <summary>
		/// One stamp at texture coordinates uv, joined to the stroke's last one.
		/// </summary>
		public void Paint(Vector2 uv)
		{
			m_PaintKit.Paint(uv);
		}

		/// <summary>
		/// The item over the whole mask at once: one canvas-sized stamp at the centre.
		/// </summary>
		public void PaintDirectly()
		{
			TallenorMakeupBrush brush = m_PaintKit.CurrentBrush;
			m_PaintKit.CurrentBrush = new TallenorMakeupBrush(null, new Vector2(512, 512), Color.white);
			m_PaintKit.Paint(new Vector2(0.5f, 0.5f));
			m_PaintKit.PaintEnd();
			m_PaintKit.CurrentBrush = brush;
		}

		public void PaintEnd()
		{
			m_PaintKit.PaintEnd();
		}

		/// <summary>
		/// Wipes the category's layer.
		/// </summary>
		public void ResetLayer()
		{
			m_PaintKit.SetCurrentCanvasLayer(m_LayerId);
			m_PaintKit.ResetCurrentLayer();
		}
	}
}
