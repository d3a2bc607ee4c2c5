/*
 * Slides this UI element sideways toward a world transform set through SetBone. Each LateUpdate
 * projects that transform through the main camera to screen space and back into the UI camera's
 * world, then eases there while keeping its own height.
 */
using UnityEngine;
using TabTale;

namespace Game
{
    public class GameMapHeadTipView : GameView
    {
        private Transform mFollowTran;

        // Use this for initialization
        void Start()
        {

        }

        public void SetBone(Transform pTrans)
        {
            mFollowTran = pTrans;
        }


        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        void LateUpdate()
        {
            if (mFollowTran != null)
            {
                Vector3 screenPos = Camera.main.WorldToScreenPoint(mFollowTran.position);
                Vector3 uiPos = ZenmeNia.TallenorMainController.UICamera.ScreenToWorldPoint(screenPos);
                // Lerp with t = Time.deltaTime covers that fraction of the remaining gap each
                // frame, about 1.7 percent at 60 fps.
                uiPos = Vector3.Lerp(transform.position, uiPos, Time.deltaTime);
                uiPos.y = transform.position.y;

                transform.position = uiPos;
            }
        }



    }

}
