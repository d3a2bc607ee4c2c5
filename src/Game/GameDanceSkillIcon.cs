/*
 * Chooses the icon and flying icon sprites by role at Start: the player's icon shows the current
 * role, and the opponent's shows the other one.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
	public class GameDanceSkillIcon : MonoBehaviour
	{
		[SerializeField]
		private bool m_IsPlayer;

		[SerializeField]
		private Image m_Icon;

		[SerializeField]
		private Image m_FlyIcon;

		[SerializeField]
		private Sprite m_BalletSpr;
		[SerializeField]
		private Sprite m_HipHopSpr;
		private void Start()
		{
			GameGlobalData roData = TallenorRoot.GetInstance<GameGlobalData> ();

			if(m_IsPlayer)
			{
				// Any role other than Ballet is treated as hip hop here.
				if(roData.curRole == GameRoleID.Ballet)
				{
					m_Icon.sprite = m_BalletSpr;
					m_FlyIcon.sprite = m_BalletSpr;
				}
				else
				{
					m_Icon.sprite = m_HipHopSpr;
					m_FlyIcon.sprite = m_HipHopSpr;
				}
			}
			else
			{
				if(roData.curRole == GameRoleID.Ballet)
				{
					m_Icon.sprite = m_HipHopSpr;
					m_FlyIcon.sprite = m_HipHopSpr;
				}
				else
				{
					m_Icon.sprite = m_BalletSpr;
					m_FlyIcon.sprite = m_BalletSpr;
				}
			}
		}
	}
}
