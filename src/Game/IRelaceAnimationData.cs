namespace Game
{
	/// <summary>
	/// A source of the next clip a dance-team character plays when its current one ends (used by
	/// GameReplaceAnimatorControl).
	/// </summary>
	public interface IRelaceAnimationData
	{
		GameAnimationDataModel GetNextAnimData();
	}
}
