using UnityEngine;
using ZenmeNia;

/// <summary>
/// The hand guide of first-time hints (prefab "UI_Guide"): a finger that moves from one point to
/// another, or a hand that taps on one point. Each is hidden again on the player's first action.
/// </summary>
public class CCGuideManager : MonoBehaviour
{
	/// <summary>
	/// A single drag demo of the finger, played and stopped by the caller.
	/// </summary>
	public class DragGuide
	{
		private readonly CCGuideManager m_Manager;

		public DragGuide(CCGuideManager manager)
		{
			m_Manager = manager;
		}

		public void Play(Vector3 from, Vector3 to)
		{
			m_Manager.ShowFinger(from, to, false);
		}

		public void Stop()
		{
			m_Manager.HideFinger();
		}
	}

	public GameObject m_Finger;

	public GameObject m_HandClick;

	public float m_MoveTime = 1f;

	private DragGuide m_Drag;

	public DragGuide Drag
	{
		get
		{
			if (m_Drag == null)
			{
				m_Drag = new DragGuide(this);
			}
			return m_Drag;
		}
	}

	public static CCGuideManager Create(Transform parent)
	{
		return TallenorLoad.Instantiate<CCGuideManager>("UI_Guide", parent, TallenorLoad.TransStayOption.Non);
	}

	/// <summary>
	/// Moves the finger from one world point to the other, again and again when loop is true.
	/// </summary>
	public void ShowFinger(Vector3 from, Vector3 to, bool loop = true)
	{
		LeanTween.cancel(m_Finger);
		m_Finger.SetActive(true);
		m_Finger.transform.position = from;
		LTDescr move = LeanTween.move(m_Finger, to, m_MoveTime);
		if (loop)
		{
			move.setOnComplete(() => ShowFinger(from, to, true));
		}
	}

	public void HideFinger()
	{
		LeanTween.cancel(m_Finger);
		m_Finger.SetActive(false);
	}

	/// <summary>
	/// The tapping hand on a world point, pulsing until hidden.
	/// </summary>
	public void ShowHandClick(Vector3 position)
	{
		m_HandClick.SetActive(true);
		m_HandClick.transform.position = position;
		LeanTween.scale(m_HandClick, Vector3.one * 0.8f, m_MoveTime * 0.5f).setLoopPingPong();
	}

	public void HideHandClick()
	{
		LeanTween.cancel(m_HandClick);
		m_HandClick.SetActive(false);
	}

	public void Hide()
	{
		HideFinger();
		HideHandClick();
	}
}
