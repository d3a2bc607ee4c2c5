/// <summary>
/// A catwalk note: tapped once, or twice.
/// </summary>
public enum DanceButtonType
{
	DanceButton_One,
	DanceButton_Double
}
