using UnityEngine;

/// <summary>
/// The hair or water blown by the dryer: beginStart loops the blow clip, beginEnd stops it.
/// </summary>
public class HairMoveAnimationControl : MonoBehaviour
{
	[SerializeField]
	private Animation m_Animation;
	[SerializeField]
	private string m_BlowClip = "hair_blow";

	public void beginStart()
	{
		m_Animation[m_BlowClip].wrapMode = WrapMode.Loop;
		m_Animation.Play(m_BlowClip);
	}

	public void beginEnd()
	{
		m_Animation.Stop(m_BlowClip);
	}
}
