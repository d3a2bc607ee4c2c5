using System;
using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Paints makeup on a role's face. Init gives the head a MeshCollider and one paint kit per
	/// paint layer (the head material's detail textures, or the head's or eyelash's own texture);
	/// SetCategoryData and SetItemData choose what paints. Each TallenorMakeupPaintSignal stamps
	/// where its screen point hits the head (the eyelash for eyelashes); a miss ends the stroke.
	/// TallenorMakeupPaintEndSignal ends the stroke, MakeupClearSignal wipes a category's layer.
	/// </summary>
	public abstract class TallenorMakeupControl : GameView
	{
		[Inject]
		public ITallenorMakeupData makeupData { get; set; }

		[Inject]
		public TallenorMakeupPaintSignal makeupPaintSignal { get; set; }

		[Inject]
		public TallenorMakeupPaintEndSignal makeupPaintEndSignal { get; set; }

		[Inject]
		public MakeupClearSignal makeupClearSignal { get; set; }

		/// <summary>
		/// Called with the current item after each stamp.
		/// </summary>
		public Action<TallenorMakeupItemData> OnPaintCallback;

		protected TallenorMakeupItemData m_CurrItemData;

		protected TallenorMakeupControlExecutor m_CurrControlExecutor;

		private TallenorMakeupCategoryData m_CurrCategoryData;
		private TallenorRoleBody m_Body;
		private readonly Dictionary<TallenorMakeupPaintLayer, TallenorMakeupPaintKit> m_PaintKits = new Dictionary<TallenorMakeupPaintLayer, TallenorMakeupPaintKit>();
		private bool m_Painted;

		protected override void AddListeners()
		{
			base.AddListeners();
			makeupPaintSignal.AddListener(OnPaint);
			makeupPaintEndSignal.AddListener(OnPaintEnd);
			makeupClearSignal.AddListener(OnClear);
		}

		protected override void RemoveListeners()
		{
			makeupPaintSignal.RemoveListener(OnPaint);
			makeupPaintEndSignal.RemoveListener(OnPaintEnd);
			makeupClearSignal.RemoveListener(OnClear);
			base.RemoveListeners();
		}

		public void Init(TallenorRoleBody body)
		{
			m_Body = body;
			SkinnedMeshRenderer head = body.GetRenderer(TallenorRoleRendererID.Head);
			MeshCollider collider = head.GetComponent<MeshCollider>();
			if (collider == null)
			{
				collider = head.gameObject.AddComponent<MeshCollider>();
			}
			collider.sharedMesh = head.sharedMesh;

			m_PaintKits.Clear();
			foreach (TallenorMakeupPaintLayer layer in Enum.GetValues(typeof(TallenorMakeupPaintLayer)))
			{
				SkinnedMeshRenderer renderer = layer == TallenorMakeupPaintLayer.EyeLash ? body.GetRenderer(TallenorRoleRendererID.Eyelash) : head;
				string property = makeupData.GetMaterialProperty(layer);
				m_PaintKits[layer] = string.IsNullOrEmpty(property)
					? new TallenorMakeupPaintKit(renderer.gameObject)
					: new TallenorMakeupPaintKit(renderer.material, property, 512, 512, new Color(1, 1, 1, 0));
			}
		}

		public void SetCategoryData(TallenorMakeupCategoryData data)
		{
			m_CurrCategoryData = data;
			m_CurrControlExecutor = new TallenorMakeupControlExecutor(m_PaintKits[data.PaintLayer], (TallenorMakeupCategoryPaintData_PaintTexture)data.PaintData);
		}

		public void SetItemData(TallenorMakeupItemData item)
		{
			m_CurrItemData = item;
			m_CurrControlExecutor.OnCategoryItemChanged(item);
		}

		/// <summary>
		/// Stamps where the screen point hits the head (the eyelash's baked collider for
		/// eyelashes); a miss ends the stroke.
		/// </summary>
		private void OnPaint(Vector2 screenPos, TallenorMakeupCategory category)
		{
			if (m_CurrControlExecutor == null || m_CurrItemData == null || m_CurrItemData.Category != category)
			{
				return;
			}
			TallenorRoleRendererID target = category == TallenorMakeupCategory.Eyelash ? TallenorRoleRendererID.Eyelash : TallenorRoleRendererID.Head;
			RaycastHit hit = CCCollider.GetColliderHit(m_Body.GetRenderer(target).GetComponent<MeshCollider>(), screenPos);
			if (hit.collider == null)
			{
				m_CurrControlExecutor.PaintEnd();
				return;
			}
			m_CurrControlExecutor.Paint(hit.textureCoord);
			m_Painted = true;
			PlayPaintEffect();
			if (OnPaintCallback != null)
			{
				OnPaintCallback(m_CurrItemData);
			}
		}

		private void OnPaintEnd(TallenorMakeupCategory category)
		{
			if (m_CurrControlExecutor != null)
			{
				m_CurrControlExecutor.PaintEnd();
			}
			if (m_Painted)
			{
				m_Painted = false;
				PlayPaintEndEffect();
			}
		}

		/// <summary>
		/// Wipes the layer of the current category (the clear tool's list is that category's).
		/// </summary>
		private void OnClear(TallenorMakeupCategory category)
		{
			if (m_CurrControlExecutor != null && m_CurrCategoryData.Category == category)
			{
				m_CurrControlExecutor.ResetLayer();
			}
		}

		/// <summary>
		/// After each stamp: the face reacts.
		/// </summary>
		public virtual void PlayPaintEffect()
		{
			PlayFaceEffect();
		}

		/// <summary>
		/// After a stroke that painted.
		/// </summary>
		public virtual void PlayPaintEndEffect()
		{
		}

		protected virtual void PlayFaceEffect()
		{
		}
	}
}
