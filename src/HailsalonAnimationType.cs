/// <summary>
/// The dryer's blow animation of the salon hair and water: starting or ending.
/// </summary>
public enum HailsalonAnimationType
{
	Start,
	End
}
