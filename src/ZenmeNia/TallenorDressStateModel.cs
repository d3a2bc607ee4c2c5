namespace ZenmeNia
{
	/// <summary>
	/// Lock record of the dress-up, makeup, hair and dance items (one app-wide instance, saved as
	/// "TallenorDressState").
	/// </summary>
	public class TallenorDressStateModel : TallenorLockableStateModel<TallenorDressStateModel.DressStateData>
	{
		/// <summary>
		/// The saved ids of the dress items bought or unlocked for this visit.
		/// </summary>
		public class DressStateData : TallenorLockableStateData
		{
			public override string GetStateName()
			{
				return "TallenorDressState";
			}

			public override TallenorLockableStateData Create()
			{
				return new DressStateData();
			}
		}
	}
}
