/// <summary>
/// Which story dialog prefab a preset uses.
/// </summary>
public enum StoryPerfabType
{
	Left,
	Right,
	Top,
	Bottom
}
