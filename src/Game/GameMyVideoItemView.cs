/*
 * Shows one row of the "my videos" list. Create instantiates the row prefab and stores an index
 * into the current role's video list; -1 marks an empty placeholder. For a real index,
 * changeStatus reads the JSON at that position from the model's hip-hop or ballet list and parses
 * it into GameVideoData. The preview loads lazily: GameMyVideoPopup calls SetItemStatus(true) for
 * nearby rows, which loads the saved image from persistent storage through WWW, and
 * SetItemStatus(false) for far rows to drop it. DeleteVideo and PlayVideo write back to the model.
 */
using System;
using System.Collections;
using ZenmeNia;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Video item
    /// </summary>
    public class GameMyVideoItemView : TallenorScrollDragButton
    {
        #region Prefabs Path
        private const string MyVideoItemPrefabsPath = "RecordVideo/VideoItemPrefab";
        #endregion
        [SerializeField]
        RawImage m_ContentImage;
        [SerializeField]
        GameObject m_NewImage;
        [SerializeField]
        Text m_TitleText;
        [SerializeField]
        GameObject m_DeleteBtn;
        [SerializeField]
        GameObject m_PlayBtn;
        [SerializeField]
        GameObject m_EmptyTxt;

        /// <summary>
        /// The position in the current role's video list, or -1 for a placeholder row.
        /// </summary>
        private int m_Index;
        private GameMyVideoPopup m_VideoPopup;
        private GameVideoData recordVideoData;

        [Inject]
        public GameVideoRecordModel recordVideoModel { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        public static GameMyVideoItemView Create(GameMyVideoPopup videoPopup, int index, Transform parent)
        {
            GameMyVideoItemView itemView = TallenorLoad.Instantiate<GameMyVideoItemView>(MyVideoItemPrefabsPath, parent, TallenorLoad.TransStayOption.Non);
            itemView.InitInfo(videoPopup, index);
            return itemView;
        }

        private void InitInfo(GameMyVideoPopup videoPopup, int index)
        {
            m_Index = index;
            m_VideoPopup = videoPopup;
            gameObject.name = "Dance NO." + m_Index;
            Init();
        }

        private void Init()
        {
            if (m_Index == -1)
            {
                m_TitleText.text = GameLocalization.Get(TallenorStoreKey.Empty);
                m_NewImage.SetActive(false);
                m_ContentImage.gameObject.SetActive(false);
                m_DeleteBtn.SetActive(false);
                m_EmptyTxt.SetActive(true);
                m_PlayBtn.SetActive(false);
                loadingImage.SetActive(false);

            }
            else
            {
                m_EmptyTxt.SetActive(false);
                string dancingNum = GameLocalization.Get(TallenorStoreKey.DanceNo);
                // The localized DanceNo text must contain "XX"; the row number goes where it was.
                // "Dance XX" with m_Index 0 gives IndexOf 6, "Dance " after Replace, then "Dance
                // 1". Replace removes every "XX", but the number is inserted only at the first
                // one.
                int index = dancingNum.IndexOf("XX");
                dancingNum = dancingNum.Replace("XX", string.Empty);
                dancingNum = dancingNum.Insert(index, (m_Index + 1).ToString());
                m_TitleText.text = dancingNum;
                loadingImage.SetActive(true);
                changeStatus();
            }
        }

        private IEnumerator InitPreviewTexture()
        {
            // A record with an empty image path loads nothing, and the loading image stays shown.
            if (recordVideoData.m_VideoImagePath == string.Empty)
            {
                yield break;
            }
            // Disposes any earlier request first, because SetItemStatus(true) can start this
            // coroutine again for the same row.
            ReleaseTexture();

            #region url
            string previewTexturePath = "file://" + CCShot.GetTexturePersistentDataPath(recordVideoData.m_VideoImagePath);
            pPreViewTexture = null;
            WWW www = new WWW(previewTexturePath);
            imageWww = www;
            yield return www;
            // On an error the row logs it and ends with no texture, and the loading image is still
            // hidden.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                pPreViewTexture = null;
            }
            else
            {
                pPreViewTexture = www.texture;
            }
            #endregion

            m_ContentImage.texture = pPreViewTexture;
            loadingImage.SetActive(false);
        }

        private string m_CurVideoJson;
        private void changeStatus()
        {
            if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                // m_Index must be a valid position in the list for the current role.
                m_CurVideoJson = recordVideoModel.PlayerHiphopVideoList[m_Index];
            }
            else
            {
                m_CurVideoJson = recordVideoModel.PlayerBalletVideoList[m_Index];
            }
            recordVideoData = JsonMapper.ToObject<GameVideoData>(m_CurVideoJson);

            m_NewImage.SetActive(recordVideoData.m_NewVideo);

        }

        /// <summary>
        /// The popup rebuilds every row after a delete, because the indices of all later entries
        /// shift down by one.
        /// </summary>
        public void DeleteVideo()
        {
            if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                recordVideoModel.RemovePlayerHiphopVideoData(m_Index);
            }
            else
            {
                recordVideoModel.RemovePlayerBalletVideoData(m_Index);
            }
            m_VideoPopup.UpdateMyVideoItems();
        }

        public void PlayVideo()
        {
            // Marks the video as seen and writes its JSON back at the same position. Assigning
            // each list back to its own property sends it through the model's setter, which
            // writing a single element does not.
            recordVideoData.m_NewVideo = false;
            string curVideoData = JsonMapper.ToJson(recordVideoData);
            if (gameGlobalData.curRole == GameRoleID.HipHop)
            {
                recordVideoModel.PlayerHiphopVideoList[m_Index] = curVideoData;
                recordVideoModel.PlayerHiphopVideoList = recordVideoModel.PlayerHiphopVideoList;
            }
            else
            {
                recordVideoModel.PlayerBalletVideoList[m_Index] = curVideoData;
                recordVideoModel.PlayerBalletVideoList = recordVideoModel.PlayerBalletVideoList;
            }
            // Re-reading the entry makes m_CurVideoJson and the New badge reflect the update
            // before ShowVideo receives it.
            changeStatus();
            // Requires a GameRecordManage in the scene.
            FindObjectOfType<GameRecordManage>().ShowVideo(m_CurVideoJson, false);
        }

        protected override void OnUnRegister()
        {
            if (m_ContentImage != null)
            {
                m_ContentImage.texture = null;
                m_ContentImage = null;
            }

            // Destroys the texture loaded from WWW so it isn't kept after the row goes.
            if (pPreViewTexture != null)
            {
                Destroy(pPreViewTexture);
                pPreViewTexture = null;
            }
            ReleaseTexture();
            base.OnUnRegister();
        }

        Texture2D pPreViewTexture;
        WWW imageWww;
        /// <summary>
        /// Does nothing when no request is held; otherwise it disposes the request and asks Unity
        /// to unload unused assets, which scans all loaded assets.
        /// </summary>
        void ReleaseTexture()
        {
            if (imageWww != null)
            {
                imageWww.Dispose();
                imageWww = null;
                Resources.UnloadUnusedAssets();
            }
        }

        public GameObject loadingImage;
        /// <summary>
        /// True starts a fresh load for real rows each time it is called and ignores placeholders.
        /// False acts only if a texture is shown: it clears the texture, releases the request and
        /// shows the loading image again.
        /// </summary>
        public void SetItemStatus(bool pEnable)
        {
            if (pEnable)
            {
                if (m_Index != -1)
                {
                    StartCoroutine(InitPreviewTexture());
                }
            }
            else
            {
                if (m_ContentImage.texture != null)
                {
                    m_ContentImage.texture = null;
                    ReleaseTexture();
                    loadingImage.SetActive(true);
                }
            }
        }
    }
}
