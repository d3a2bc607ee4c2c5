namespace ZenmeNia
{
	/// <summary>
	/// A popup that only shows something: Popup_Close closes it; views add what their buttons do.
	/// </summary>
	public class TallenorUIPopupView : TallenorGenericPopupBase
	{
	}
}
