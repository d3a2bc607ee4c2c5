/*
 * Lists the current role's saved dance videos in a horizontal scroll popup. After the popup is
 * shown, and after a row deletes its video, InitMyVideoItems rebuilds everything. It blocks touch,
 * clears the scroll and waits one frame. It then creates one row per saved video, newest list
 * entry first, adds two empty placeholder rows, and re-enables scrolling and touch. Update waits
 * until the horizontal scroll speed drops below 100. It then tells rows near the scroll rect to
 * load their previews and the others to release theirs; any scroll movement rearms this check.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// show my video
    /// </summary>
    public class GameMyVideoPopup : TallenorGenericPopupBase
    {
        [SerializeField]
        private TallenorScrollControl m_VideoItemScroll;

        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        /// <summary>
        /// Holds the rows created by the last rebuild, in display order; Update walks this list.
        /// </summary>
        private List<GameMyVideoItemView> m_ButtonList = new List<GameMyVideoItemView>();

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            UpdateMyVideoItems();
        }



        /// <summary>
        /// Init List
        /// </summary>
        public void UpdateMyVideoItems()
        {
            StartCoroutine(InitMyVideoItems());
        }

        private IEnumerator InitMyVideoItems()
        {
            // Touch stays off until the rebuild ends, so no row can be tapped while the list is
            // half built.
            TallenorMainController.Instance.TouchEnable = false;
            m_VideoItemScroll.ScrollRect.enabled = false;
            m_VideoItemScroll.Clear();

            //have to wait a moment
            yield return new WaitForEndOfFrame();
            // Picks the list that matches the current role: Ballet, or hip-hop for any other role.
            List<string> itemDataList;

            if (gameGlobalData.curRole == GameRoleID.Ballet)
            {
                itemDataList = recordVideoModel.PlayerBalletVideoList;
            }
            else
            {
                itemDataList = recordVideoModel.PlayerHiphopVideoList;
            }

            //add ItemButton
            m_ButtonList.Clear();
            if (itemDataList != null)
            {
                for (int i = 0; i < itemDataList.Count; i++)
                {
                    // Indices run backwards: with three videos, the rows get 2, 1, 0, so the last
                    // entry in the list is shown first.
                    GameMyVideoItemView button = GameMyVideoItemView.Create(this, itemDataList.Count - 1 - i, m_VideoItemScroll.GridGroup.transform);
                    m_ButtonList.Add(button);
                }
            }
            // Two placeholder rows are always added, even when there are no videos.
            for (int i = 0; i < 2; i++)
            {
                GameMyVideoItemView button = GameMyVideoItemView.Create(this, -1, m_VideoItemScroll.GridGroup.transform);
                m_ButtonList.Add(button);
            }

            m_VideoItemScroll.InitSize();
            m_VideoItemScroll.SetGridEnable(true);
            m_VideoItemScroll.ScrollRect.enabled = true;
            m_VideoItemScroll.ScrollRect.horizontalNormalizedPosition = -10;
            m_VideoItemScroll.ScrollRect.onValueChanged.AddListener(OnScrollRectMove);
            // Clearing the flag makes Update run one visibility pass over the new rows.
            scrollEnd = false;
            TallenorMainController.Instance.TouchEnable = true;
        }
        bool scrollEnd = false;
        private void OnScrollRectMove(Vector2 pPos)
        {
            scrollEnd = false;
        }
        protected override void Clean()
        {
            base.Clean();
            m_VideoItemScroll.ScrollRect.onValueChanged.RemoveListener(OnScrollRectMove);
        }

        /// <summary>
        /// A pass runs once per stop: it sets scrollEnd, and only a scroll change clears it again.
        /// </summary>
        private void Update()
        {
            if (!scrollEnd)
            {
                if (Mathf.Abs(m_VideoItemScroll.ScrollRect.velocity.x) < 100)
                {
                    scrollEnd = true;
                    for (int i = 0; i < m_ButtonList.Count; i++)
                    {

                        // Rows destroyed by the scroll Clear can still sit in the list during the
                        // frame before the rebuild; Unity's null check skips them.
                        if (m_ButtonList[i] == null)
                        {
                            continue;
                        }

                        // Converts the row's world position into the scroll rect's local space;
                        // rows within 1000 units of its origin horizontally load their preview,
                        // and rows further away release it.
                        Vector3 offsetPos = m_VideoItemScroll.ScrollRect.transform.InverseTransformPoint(m_ButtonList[i].transform.position);
                        if (Mathf.Abs(offsetPos.x) < 1000)
                        {
                            m_ButtonList[i].SetItemStatus(true);
                        }
                        else
                        {
                            m_ButtonList[i].SetItemStatus(false);
                        }

                    }
                }
            }
        }
    }
}
