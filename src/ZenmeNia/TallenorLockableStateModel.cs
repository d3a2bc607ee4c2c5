using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// Keeps a lock record (T) saved like every TabTale.StateModel: JSON under
	/// Application.persistentDataPath, named by the record; every change is saved at once.
	/// </summary>
	public class TallenorLockableStateModel<T> : StateModel<T>, ITallenorLockStateModel where T : TallenorLockableStateData, new()
	{
		public bool IsPurchased(string itemId)
		{
			EnsureLists();
			return itemId != null && _data.purchasedItems.Contains(itemId);
		}

		public bool IsTempUnlocked(string itemId)
		{
			EnsureLists();
			return itemId != null && _data.tempUnlockedItems.Contains(itemId);
		}

		public void PurchaseItem(string itemId)
		{
			if (itemId == null || IsPurchased(itemId))
			{
				return;
			}
			_data.purchasedItems.Add(itemId);
			Save();
		}

		public void TempUnlockItem(string itemId)
		{
			if (itemId == null || IsTempUnlocked(itemId))
			{
				return;
			}
			_data.tempUnlockedItems.Add(itemId);
			Save();
		}

		/// <summary>
		/// Locks again every item that a rewarded video unlocked.
		/// </summary>
		public void ClearTempUnlockFlags()
		{
			EnsureLists();
			if (_data.tempUnlockedItems.Count == 0)
			{
				return;
			}
			_data.tempUnlockedItems.Clear();
			Save();
		}

		/// <summary>
		/// A record read from an old or partial file may lack a list.
		/// </summary>
		private void EnsureLists()
		{
			if (_data.purchasedItems == null)
			{
				_data.purchasedItems = new List<string>();
			}
			if (_data.tempUnlockedItems == null)
			{
				_data.tempUnlockedItems = new List<string>();
			}
		}
	}
}
