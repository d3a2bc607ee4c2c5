namespace ZenmeNia
{
	/// <summary>
	/// Older name of the drag directions, compared by value with DragMoveType (NONE = None = 0).
	/// </summary>
	public enum CCSDragType
	{
		NONE = 0,
		HORIZONTAL = 1,
		VERTICAL = 2
	}
}
