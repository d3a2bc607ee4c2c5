using Game;
using TabTale.Plugins.PSDK;

namespace ZenmeNia
{
	/// <summary>
	/// Answers "is this store product bought" for the whole game by asking the publisher's billing.
	/// One instance (Instance), also injected; a product's store id is its enum name.
	/// </summary>
	public class TallenorStoreControl
	{
		private static TallenorStoreControl s_Instance;

		public TallenorStoreControl()
		{
			if (s_Instance == null)
			{
				s_Instance = this;
			}
		}

		public static TallenorStoreControl Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new TallenorStoreControl();
				}
				return s_Instance;
			}
		}

		/// <summary>
		/// The product id the billing knows the product by.
		/// </summary>
		public static string GetProductId(TallenorStoreID storeID)
		{
			return storeID.ToString();
		}

		public bool IsPurchased(TallenorStoreID storeID)
		{
			if (storeID == TallenorStoreID.None)
			{
				return false;
			}
			return PsdkBilling.IsPurchased(GetProductId(storeID));
		}
	}
}
