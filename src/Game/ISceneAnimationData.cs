namespace Game
{
	/// <summary>
	/// A source of the next clip a character plays when its current one ends (idle and pose
	/// switching of CCCharacterAnimation).
	/// </summary>
	public interface ISceneAnimationData
	{
		CCAnimationData GetNextAnimData();
	}
}
