namespace ZenmeNia
{
	/// <summary>
	/// The main store popup, opened by the scenes' store button (MiniStoreID None) and closed with
	/// the key "MainStore".
	/// </summary>
	public class TallenorMainStorePopManager : MiniStoreManager
	{
	}
}
