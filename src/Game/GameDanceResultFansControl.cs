/*
 * Chooses which GameDanceGlobalResultsControl to show for the current role and forwards to it.
 * Start hides both views and activates the one matching GameGlobalData.curRole; the getters and
 * UpdateUI all go through that chosen view, so they depend on Start having run first. UpdateUI
 * pulses the player's or the battler's score and then refreshes the tallies.
 */
using UnityEngine;
using ZenmeNia;
using Game;

namespace Game
{
public class GameDanceResultFansControl : MonoBehaviour 
{
    [SerializeField]
    private GameDanceGlobalResultsControl m_BalletResultControl;
    [SerializeField]
    private GameDanceGlobalResultsControl m_HiphopResultControl;

    private GameDanceGlobalResultsControl m_CurResultControl;


	// Use this for initialization
	void Start () 
    {
        GameGlobalData globalData = TallenorRoot.GetInstance<GameGlobalData>();

        m_BalletResultControl.gameObject.SetActive(false);
        m_HiphopResultControl.gameObject.SetActive(false);

        // Any role other than Ballet uses the hip-hop view.
        if (globalData.curRole == GameRoleID.Ballet)
        {
            m_CurResultControl = m_BalletResultControl;
        }
        else
        {
            m_CurResultControl = m_HiphopResultControl;
        }

        m_CurResultControl.gameObject.SetActive(true);
	}

    public Transform GetPlayerGlobalScore()
    {
        return m_CurResultControl.m_PlayerScore;
    }
    public Transform GetBattlerGlobalScore()
    {
        return m_CurResultControl.m_BattlerScore;
    }

    public ParticleSystem GetPlayerParticle()
    {
        return m_CurResultControl.m_PlayerParticle;
    }

    public ParticleSystem GetBattlerParticle()
    {
        return m_CurResultControl.m_BattleParticle;
    }

    public void UpdateUI(bool isPlayer)
    {
        if(isPlayer)
        {
            // Scales the score up to 1.4 over 0.2 s, then back to 1 over 0.1 s once the first
            // tween completes.
            LeanTween.scale(m_CurResultControl.m_PlayerScore.gameObject, Vector3.one * 1.4f, 0.2f).setOnComplete(() =>
            {
                LeanTween.scale(m_CurResultControl.m_PlayerScore.gameObject, Vector3.one, 0.1f);
            });
        }
        else
        {
            LeanTween.scale(m_CurResultControl.m_BattlerScore.gameObject, Vector3.one * 1.4f, 0.2f).setOnComplete(() =>
            {
                LeanTween.scale(m_CurResultControl.m_BattlerScore.gameObject, Vector3.one, 0.1f);
            });
        }

        // The numbers refresh at once, without waiting for the pulse to finish.
        m_CurResultControl.UpdateUI();
    }
}
}
