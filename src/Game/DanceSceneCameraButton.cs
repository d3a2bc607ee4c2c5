using UnityEngine;

namespace Game
{
	/// <summary>
	/// A photo note; it only places itself.
	/// </summary>
	public class DanceSceneCameraButton : MonoBehaviour
	{
		public void SetButtonPosition(GameNoteMiniGameData.NoteData data, Vector3 goldPos)
		{
			transform.localPosition = data.position;
		}
	}
}
