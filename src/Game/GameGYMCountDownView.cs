/*
 * Plays a four-step animated countdown on a UI Image each time the object is enabled, then hides
 * the object. OnEnable starts a coroutine that, for each step, swaps the sprite, resizes the Image
 * to fit it, doubles the RectTransform's scale with a sound, and shrinks it back before the next
 * step. Deactivating the object at the end means the next enable replays the whole sequence.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game
{
    public class GameGYMCountDownView : GameView
    {
        /// <summary>
        /// Needs at least four entries, which are shown in the order index 2, 1, 0, then 3.
        /// </summary>
        public Sprite[] countDownSprites;
        public float totalTime = 3.2f;
        private void OnEnable()
        {
            StartCoroutine("StartCountDown");
        }

        /// <summary>
        /// Each of the four steps is a grow and a shrink of `time` seconds, eight phases in all, so
        /// the run lasts totalTime; with 3.2, each phase is 0.4 seconds.
        /// </summary>
        IEnumerator StartCountDown()
        {
            var time = totalTime / 8;
            // Resets the scale so that a replay starts at normal size even if the last run was cut
            // off mid-tween.
            transform.localScale = Vector3.one;
            GetComponent<Image>().sprite = countDownSprites[2];
            GetComponent<Image>().SetNativeSize();
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one *2f, time);
            TallenorAudio.PlaySound(TallenorAudioID.Gym_Count);
            yield return new WaitForSeconds(time);
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1f, time);
            yield return new WaitForSeconds(time);


            GetComponent<Image>().sprite = countDownSprites[1];
            GetComponent<Image>().SetNativeSize();
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one *2f, time);
            TallenorAudio.PlaySound(TallenorAudioID.Gym_Count);
            yield return new WaitForSeconds(time);
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1f, time);
            yield return new WaitForSeconds(time);


            GetComponent<Image>().sprite = countDownSprites[0];
            GetComponent<Image>().SetNativeSize();
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 2f, time);
            TallenorAudio.PlaySound(TallenorAudioID.Gym_Count);
            yield return new WaitForSeconds(time);
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1f, time);
            yield return new WaitForSeconds(time);

            GetComponent<Image>().sprite = countDownSprites[3];
            GetComponent<Image>().SetNativeSize();
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 2f, time);
            TallenorAudio.PlaySound(TallenorAudioID.Gym_Count);
            yield return new WaitForSeconds(time);
            LeanTween.scale(GetComponent<RectTransform>(), Vector3.one * 1f, time);
            yield return new WaitForSeconds(time);

            gameObject.SetActive(false);
        }
    }
}
