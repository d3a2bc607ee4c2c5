/*
 * Toggles pause: changeStatus(true) freezes game time by setting Time.timeScale to 0 and shows the
 * play icon, while false restores normal speed and the pause icon.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

namespace Game
{
    public class GamePauseButtonView : TallenorUINormalButton
    {

        [SerializeField]
        Sprite m_PauseSpr;
        [SerializeField]
        Sprite m_PlaySpr;
        [SerializeField]
        Image m_IconImage;

        public void changeStatus(bool isPause)
        {
            if (isPause)
            {
                m_IconImage.sprite = m_PlaySpr;
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                m_IconImage.sprite = m_PauseSpr;
            }
        }
    }
}
