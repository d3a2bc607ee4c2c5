/*
 * Shows the versus intro for a dance battle. Init hides every part, including this object, so the
 * object must be activated again before ShowVS runs as a coroutine. In ShowVS the VS mark shrinks
 * from triple size, then the background, a sound and both sliding names follow. The coroutine ends
 * after about 1.5 seconds and leaves everything shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using TabTale;
using ZenmeNia;

using ZenmeNia;
using System.Xml.Serialization;
using Object = UnityEngine.Object;
using UnityEngine.UI;


namespace Game
{
    public class GameDanceVSControl : GameView
    {
        [SerializeField]
        private GameObject m_VSBG;
        [SerializeField]
        private GameObject m_VS;
        [SerializeField]
        private Text m_PlayerName;
        [SerializeField]
        private Text m_BattlerName;

        public void Init()
        {
            m_VSBG.SetActive(false);
            m_VS.SetActive(false);
            m_PlayerName.gameObject.SetActive(false);
            m_BattlerName.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }

        public IEnumerator ShowVS(string playerName, string battlerName)
        {
            m_VS.transform.localScale = Vector3.one * 3;
            m_VS.SetActive(true);
            // Scales from 3 to 1 over 0.5 seconds; the wait that follows matches this tween.
            LeanTween.scale(m_VS, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

            yield return new WaitForSeconds(0.5f);
            m_VSBG.SetActive(true);
            this.m_PlayerName.text = playerName;
            this.m_BattlerName.text = battlerName;
            ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Dance_CardsIn);
            // The names start 700 units out on each side and ease in to 268 over 0.5 seconds,
            // inside the final one-second wait.
            m_PlayerName.transform.localPosition = new Vector3(-700, 0, 0);
            m_BattlerName.transform.localPosition = new Vector3(700, 0, 0);
            m_PlayerName.gameObject.SetActive(true);
            m_BattlerName.gameObject.SetActive(true);

            LeanTween.moveLocalX(m_PlayerName.gameObject, -268, 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(m_BattlerName.gameObject, 268, 0.5f).setEase(LeanTweenType.easeOutBack);

            yield return new WaitForSeconds(1f);
        }
    }
}
