namespace ZenmeNia
{
	/// <summary>
	/// Base of the per-category paint settings held in TallenorMakeupCategoryData.PaintData. It
	/// carries nothing itself; each way of painting is a subclass.
	/// </summary>
	public abstract class TallenorMakeupCategoryPaintData
	{
	}
}
