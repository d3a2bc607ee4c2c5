/*
 * Picks the character sprite at Start. It shows the ballet sprite when the global current role is
 * Ballet and the hip hop sprite for any other role, and it does not check the role again later.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

namespace Game
{
	public class GameRateusCharacter : MonoBehaviour
	{
		[SerializeField]
		private Image m_Character;
		[SerializeField]
		private Sprite m_BattletSpr;
		[SerializeField]
		private Sprite m_HiphopSpr;

		private GameGlobalData gameGlobalData;

		void Start ()
		{
			gameGlobalData = TallenorRoot.GetInstance<GameGlobalData>();

			if (gameGlobalData.curRole == GameRoleID.Ballet)
			{
				m_Character.sprite = m_BattletSpr;
			}
			else
			{
				m_Character.sprite = m_HiphopSpr;
			}
		}
		
		void Update ()
		{
		
		}
	}
}
