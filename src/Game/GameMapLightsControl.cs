/*
 * Makes a renderer's _TintColor fade to transparent and back in an endless one-second ping-pong.
 */
using UnityEngine;

namespace Game
{
    public class GameMapLightsControl : MonoBehaviour
    {
        private Renderer mRenderer;

        void Start()
        {
            mRenderer = transform.GetComponent<Renderer>();
            if (mRenderer != null)
            {
                Color32 pColor0 = (Color32)mRenderer.material.GetColor("_TintColor");
                Color32 pColor1 = pColor0;
                pColor1.a = 0;
                // The start delay staggers siblings into three groups: indices 0, 3 and 6 start at
                // once, 1 and 4 after 0.33 s, and 2 and 5 after 0.66 s.
                LeanTween.value(this.gameObject, pColor0, pColor1, 1f).setDelay((transform.GetSiblingIndex() % 3) * 0.33f).setLoopPingPong().setRepeat(int.MaxValue).setOnUpdateColor(
                    (Color color) =>
                    {
                        mRenderer.material.SetColor("_TintColor", color);
                    }
                );
            }
        }
    }
}
