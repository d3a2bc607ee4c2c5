using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
	/// <summary>
	/// A catwalk note. A tap in the first, second or last third of its tap time scores perfect,
	/// cool or good and sends the hit on; left to run out it scores a miss. Either way it goes.
	/// </summary>
	public class DanceSceneButton : GameView, IPointerClickHandler
	{
		[Inject]
		public TShowSendScoreSignal scoreSignal { get; set; }

		[Inject]
		public GymSendClickSuccessSignal clickSuccessSignal { get; set; }

		private DanceButtonType m_ButtonType;

		private float m_TapTime = 1.5f;

		private float m_Elapsed;

		private bool m_Done;

		public void SetButtonPosition(GameNoteMiniGameData.NoteData data, Vector3 goldPos, DanceButtonType buttonType)
		{
			transform.localPosition = data.position;
			m_TapTime = data.tapTime;
			m_ButtonType = buttonType;
		}

		private void Update()
		{
			m_Elapsed += Time.deltaTime;
			if (m_Elapsed >= m_TapTime)
			{
				Send(GameGlobalData.CoinPerMiss);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Hit();
		}

		protected void Hit()
		{
			if (m_Done)
			{
				return;
			}
			float part = m_Elapsed / m_TapTime;
			clickSuccessSignal.Dispatch(transform);
			Send(part < 1f / 3f ? GameGlobalData.CoinPerPerfect : part < 2f / 3f ? GameGlobalData.CoinPerCool : GameGlobalData.CoinPerGood);
		}

		private void Send(int score)
		{
			if (m_Done)
			{
				return;
			}
			m_Done = true;
			scoreSignal.Dispatch(m_ButtonType, score);
			Destroy(gameObject);
		}
	}
}
