namespace Game
{
	/// <summary>
	/// The parts of the stage a dancer can change before a battle.
	/// </summary>
	public enum DanceStageCategory
	{
		DanceStage_None,
		DanceStage_Audio,
		DanceStage_BG,
		DanceStage_Floor,
		DanceStage_Lights,
		DanceStage_Musics
	}
}
