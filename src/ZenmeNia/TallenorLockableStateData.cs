using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// The saved lock record: the ids of the items bought and of those unlocked for this visit.
	/// Each subclass names its record (GetStateName, also the file name).
	/// </summary>
	public abstract class TallenorLockableStateData : IStateData
	{
		public List<string> purchasedItems = new List<string>();

		public List<string> tempUnlockedItems = new List<string>();

		public abstract string GetStateName();

		/// <summary>
		/// A new empty record of the same kind.
		/// </summary>
		public virtual TallenorLockableStateData Create()
		{
			return (TallenorLockableStateData)System.Activator.CreateInstance(GetType());
		}

		public string ToLogString()
		{
			return string.Format("{0}: purchased [{1}], temp unlocked [{2}]", GetStateName(),
				string.Join(", ", purchasedItems), string.Join(", ", tempUnlockedItems));
		}

		public IStateData Clone()
		{
			TallenorLockableStateData copy = Create();
			copy.purchasedItems = new List<string>(purchasedItems);
			copy.tempUnlockedItems = new List<string>(tempUnlockedItems);
			return copy;
		}
	}
}
