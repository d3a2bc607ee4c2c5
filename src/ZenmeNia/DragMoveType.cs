namespace ZenmeNia
{
	/// <summary>
	/// Direction of a drag as TallenorScrollDragButton decides it from the first movement: along the
	/// list scrolls it, across pulls the item out. None (0) means not decided yet.
	/// </summary>
	public enum DragMoveType
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2
	}
}
