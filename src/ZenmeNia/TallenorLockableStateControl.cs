using System;
using System.Collections.Generic;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// The lock on one item (a child of the item's button). The item is open when it is free
	/// (TallenorLockType.Non), bought or unlocked for this visit in its state model, or when its
	/// store product is bought (no product: AllItems). An open item's state is None; a locked item
	/// shows its label: GetFree (rewarded video), Price or Lock (store). TryUnlock plays the video
	/// when one is ready and otherwise opens the mini store of the item's product; a finished video
	/// calls onTempUnlocked, which first marks the item unlocked for this visit.
	/// </summary>
	public class TallenorLockableStateControl : GameView
	{
		public enum LabelState
		{
			Lock,
			GetFree,
			Price,
			None
		}

		[SerializeField]
		protected GameObject m_LockLabel = null;

		[SerializeField]
		protected GameObject m_GetFreeLabel = null;

		[SerializeField]
		protected GameObject m_PriceLabel = null;

		[SerializeField]
		protected Text m_PriceText = null;

		public LabelState m_LabelState = LabelState.Lock;

		protected TallenorLockableItemData m_StateData;

		protected ITallenorLockStateModel m_StateModel;

		private Action m_OnTempUnlocked;

		[Inject]
		public TallenorStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

		[Inject]
		public UpdateRvStatusSignal updateRvStatusSignal { get; set; }

		/// <summary>
		/// Called when a rewarded video for this item finished. Reading it gives a handler that
		/// first marks the item unlocked for this visit and updates the label, then runs the
		/// handler that was set.
		/// </summary>
		public Action onTempUnlocked
		{
			get
			{
				return OnTempUnlocked;
			}
			set
			{
				m_OnTempUnlocked = value;
			}
		}

		/// <summary>
		/// True while the item cannot be used.
		/// </summary>
		public bool IsLocked
		{
			get
			{
				return !IsPurchased;
			}
		}

		/// <summary>
		/// True when the item can be used: free, bought, unlocked for this visit, its product
		/// bought, or no lock data given.
		/// </summary>
		public bool IsPurchased
		{
			get
			{
				if (m_StateData == null || m_StateData.lockType == TallenorLockType.Non)
				{
					return true;
				}
				if (m_StateModel != null && (m_StateModel.IsPurchased(m_StateData.itemId) || m_StateModel.IsTempUnlocked(m_StateData.itemId)))
				{
					return true;
				}
				return TallenorStoreControl.Instance.IsPurchased(StoreProduct);
			}
		}

		/// <summary>
		/// The store product that unlocks the item; AllItems when the data names none.
		/// </summary>
		protected TallenorStoreID StoreProduct
		{
			get
			{
				if (m_StateData == null || m_StateData.storeProductId == TallenorStoreID.None)
				{
					return TallenorStoreID.AllItems;
				}
				return m_StateData.storeProductId;
			}
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			if (storeUpdateStateSignal != null)
			{
				storeUpdateStateSignal.AddListener(UpdateState);
			}
			if (updateRvStatusSignal != null)
			{
				updateRvStatusSignal.AddListener(UpdateState);
			}
		}

		protected override void RemoveListeners()
		{
			if (storeUpdateStateSignal != null)
			{
				storeUpdateStateSignal.RemoveListener(UpdateState);
			}
			if (updateRvStatusSignal != null)
			{
				updateRvStatusSignal.RemoveListener(UpdateState);
			}
			base.RemoveListeners();
		}

		public virtual void InitState(TallenorLockableItemData stateData, ITallenorLockStateModel dataModel)
		{
			m_StateData = stateData;
			m_StateModel = dataModel;
			UpdateState();
		}

		/// <summary>
		/// Sets the label from the lock type and price and shows it while the item is locked: GetFree
		/// only while a rewarded video is ready (UpdateRvStatusSignal asks again), else Lock; an open
		/// item's state is None.
		/// </summary>
		public void UpdateState()
		{
			if (!IsLocked)
			{
				m_LabelState = LabelState.None;
			}
			else if (m_StateData != null && m_StateData.lockType == TallenorLockType.RV && TallenorMainController.AdsControl.RVReady)
			{
				m_LabelState = LabelState.GetFree;
			}
			else if (m_StateData != null && m_StateData.price > 0)
			{
				m_LabelState = LabelState.Price;
			}
			else
			{
				m_LabelState = LabelState.Lock;
			}

			SetActive(m_LockLabel, m_LabelState == LabelState.Lock);
			SetActive(m_GetFreeLabel, m_LabelState == LabelState.GetFree);
			SetActive(m_PriceLabel, m_LabelState == LabelState.Price);
			if (m_PriceText != null && m_StateData != null)
			{
				m_PriceText.text = m_StateData.price.ToString();
			}
		}

		/// <summary>
		/// GetFree: the rewarded video when one is ready, else the mini store; Price: Purchase;
		/// Lock: the mini store of the item's product.
		/// </summary>
		public void TryUnlock()
		{
			if (!IsLocked)
			{
				return;
			}

			switch (m_LabelState)
			{
				case LabelState.GetFree:
					if (TallenorMainController.AdsControl.RVReady)
					{
						Dictionary<string, object> clicks = new Dictionary<string, object>();
						clicks.Add("Clicks", string.IsNullOrEmpty(m_StateData.flurryKey) ? m_StateData.itemId : m_StateData.flurryKey);
						TallenorFlurry.LogEvent("Video_Available_Clicked", clicks);

						TallenorMainController.AdsControl.RequesetRV(this);
					}
					else
					{
						ShowMiniStore();
					}
					break;

				case LabelState.Price:
					if (Purchase())
					{
						UpdateState();
					}
					break;

				default:
					ShowMiniStore();
					break;
			}
		}

		/// <summary>
		/// Buys the item for its price in the state model; false when it has no price.
		/// </summary>
		public virtual bool Purchase()
		{
			if (m_StateData == null || m_StateModel == null || m_LabelState != LabelState.Price)
			{
				return false;
			}
			m_StateModel.PurchaseItem(m_StateData.itemId);
			return true;
		}

		private void ShowMiniStore()
		{
			TallenorMainController.ShowMiniStorePopup(StoreProduct, TallenorMiniStoreOpenType.ItemClickMiniStore);
		}

		private void OnTempUnlocked()
		{
			if (m_StateModel != null && m_StateData != null)
			{
				m_StateModel.TempUnlockItem(m_StateData.itemId);
			}
			UpdateState();
			if (m_OnTempUnlocked != null)
			{
				m_OnTempUnlocked();
			}
		}

		private static void SetActive(GameObject target, bool active)
		{
			if (target != null)
			{
				target.SetActive(active);
			}
		}
	}
}
