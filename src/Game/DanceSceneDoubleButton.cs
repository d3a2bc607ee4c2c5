using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
	/// <summary>
	/// A catwalk note that takes two taps; the second one scores.
	/// </summary>
	public class DanceSceneDoubleButton : DanceSceneButton
	{
		private bool m_FirstTap;

		public void setButtonPosition(GameNoteMiniGameData.NoteData data, Vector3 goldPos, DanceButtonType buttonType)
		{
			SetButtonPosition(data, goldPos, buttonType);
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			if (!m_FirstTap)
			{
				m_FirstTap = true;
				return;
			}
			Hit();
		}
	}
}
