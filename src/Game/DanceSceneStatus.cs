namespace Game
{
	/// <summary>
	/// The step of the dance scene; Init (0) until the scene picks its first step.
	/// </summary>
	public enum DanceSceneStatus
	{
		DanceScene_Init,
		DanceScene_Stage,
		DanceScene_SelectDance,
		DanceScene_Dance,
		DanceScene_Finish
	}
}
