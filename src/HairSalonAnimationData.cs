using System.Collections.Generic;
using Game;

/// <summary>
/// The salon client's idle picker: standby and blinking between poses (a smile, a win), and only
/// the idles while poses are off (from the shampoo until the dryer is done).
/// </summary>
public class HairSalonAnimationData : GameSceneRoleAnimatorDataBase
{
	private bool m_PoseEnable = true;

	protected override void Init()
	{
		m_basicData = new List<CCAnimationData> { HairSalonData.Instance.CA_Salon_Standby_loop, HairSalonData.Instance.CA_Salon_Zhayanjing_noloop };
		m_PoseData = new List<CCAnimationData> { HairSalonData.Instance.CA_Salon_Smile, HairSalonData.Instance.CA_Salon_Win };
	}

	public void SetPoseEnable(bool enable)
	{
		m_PoseEnable = enable;
	}

	public override CCAnimationData GetNextAnimData()
	{
		if (!m_PoseEnable)
		{
			return m_basicData[UnityEngine.Random.Range(0, m_basicData.Count)];
		}
		return base.GetNextAnimData();
	}
}
