/*
 * Renders the current role's face through a dedicated camera, turns it into transparent PNG
 * avatars in persistent storage, and then shows one in a UI Image. Start launches
 * TakeCharacterAvatarImage. It waits for the role, parents the camera to it, and captures a
 * 200x200 image, which it saves once square and once circle-masked. It then captures and masks an
 * 80x80 image and finally calls SetAvatarImage. The Set methods read those files back through
 * ProcessDownloadImage, whose callback builds the sprite and refreshes the rank text. Every file
 * name includes globalData.curRole, so saving and loading both follow whichever role is current at
 * that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZenmeNia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TabTale;

namespace Game
{
    public class CharacterInfoBarHeadImageControl : GameView
    {
        [Inject]
        public TallenorRoleControl roleControl { get; set; }
        [Inject]
        public GameGlobalData globalData { get; set; }

        /// <summary>
        /// File name stems passed to GetTexturePersistentDataPath, which adds the role suffix and
        /// the .png extension.
        /// </summary>
        public string characterAvatarImagePathForSmall = "characterAvatarImageSamll";
        public string characterAvatarImagePathForBig = "characterAvatarImageBig";
        public string characterAvatarImagePath = "characterAvatarImage";

        [SerializeField]
        private Image m_avatarImage;

        [SerializeField]
        private Camera m_avatarCamera;

        [SerializeField]
        private Text t_RoleRank;


        //get character view texture and save it to use.
        Vector2 mAvatarImageSize = new Vector2(78, 78);
        /// <summary>
        /// These are display sizes (78, 200 and 50 on a side) applied to the target Image's
        /// RectTransform after loading. Capture sizes are separate: 200x200 for big and default,
        /// 80x80 for small, so the small avatar is captured at 80x80 but shown at 50x50.
        /// </summary>
        Vector2 mAvatarBigImageSize = new Vector2(200, 200);
        Vector2 mAvatarSmallImageSize = new Vector2(50, 50);


        /// <summary>
        /// Destroys the capture camera's GameObject, which TakeCharacterAvatarImage reparented
        /// under the role, so it does not stay there after this view unregisters; the image's
        /// sprite reference is dropped as well.
        /// </summary>
        protected override void OnUnRegister()
        {
            if (m_avatarCamera != null) Destroy(m_avatarCamera.gameObject);
            if (m_avatarImage != null && m_avatarImage.sprite != null)
            {
                m_avatarImage.sprite = null;
            }

            base.OnUnRegister();
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(TakeCharacterAvatarImage());
        }

        /// <summary>
        /// Example: stem "characterAvatarImage" with curRole Ballet gives
        /// persistentDataPath/characterAvatarImage_ballet.png, with the role name lowercased.
        /// </summary>
        public string GetTexturePersistentDataPath(string pTextureName)
        {
            string pPreViewTexturePath = Application.persistentDataPath + "/" + string.Format("{0}_{1}", pTextureName, globalData.curRole.ToString().ToLower()) + ".png";
            return pPreViewTexturePath;
        }

        /// <summary>
        /// Encodes the texture's pixels as PNG and overwrites any existing file at the
        /// role-specific path.
        /// </summary>
        public void SaveTextureToPersistentDataPath(Texture2D pTargetTexture, string pTextureName)
        {
            byte[] png = pTargetTexture.EncodeToPNG();

            File.WriteAllBytes(GetTexturePersistentDataPath(pTextureName), png);
        }

        public IEnumerator TakeCharacterAvatarImage()
        {
            // Polls once per frame until the role object exists, then lets one more frame pass
            // before placing the camera.
            while (roleControl.CurRole == null)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();

            m_avatarCamera.gameObject.SetActive(true);
            m_avatarCamera.transform.SetParent(roleControl.transform);
            // Each role needs its own camera offset. A role other than HipHop or Ballet ends the
            // coroutine here with the camera active and parented, saving no files and never
            // calling SetAvatarImage.
            if (globalData.curRole == GameRoleID.HipHop)
            {
                m_avatarCamera.transform.localPosition = new Vector3(-0.03f, 1.09f, 0.6f);
                m_avatarCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else if (globalData.curRole == GameRoleID.Ballet)
            {
                m_avatarCamera.transform.localPosition = new Vector3(0, 1.05f, 0.6f);
                m_avatarCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                yield break;
            }

            // The big file is written before masking, so it keeps the full square capture with its
            // recovered alpha.
            Texture2D pTex = CaptureAlphaScreenBySize(m_avatarCamera, new Rect(0, 0, mAvatarBigImageSize.x, mAvatarBigImageSize.y));
            SaveTextureToPersistentDataPath(pTex, this.characterAvatarImagePathForBig);
            // Circle mask: a pixel is cleared when its squared distance to the centre (100,100)
            // exceeds 10000, meaning it lies more than 100 px away. Example: corner (0,0) gives
            // 20000 and turns transparent, while (100,10) gives 8100 and stays.
            for (int i = 0; i < pTex.width; i++)
            {
                for (int j = 0; j < pTex.height; j++)
                {
                    float pDis = Vector2.SqrMagnitude(new Vector2(pTex.width * 0.5f, pTex.height * 0.5f) - new Vector2(i, j));
                    if (pDis > 10000)
                    {
                        Color pColor = pTex.GetPixel(i, j);
                        pColor.a = 0;
                        pTex.SetPixel(i, j, pColor);
                    }
                }
            }
            SaveTextureToPersistentDataPath(pTex, this.characterAvatarImagePath);

            // A second capture at 80x80 with a radius-40 mask (1600 is 40 squared), saved for
            // SetSmallAvatarImage.
            Texture2D pSmallTex = CaptureAlphaScreenBySize(m_avatarCamera, new Rect(0, 0, 80, 80));
            for (int i = 0; i < pSmallTex.width; i++)
            {
                for (int j = 0; j < pSmallTex.height; j++)
                {
                    float pDis = Vector2.SqrMagnitude(new Vector2(pSmallTex.width * 0.5f, pSmallTex.height * 0.5f) - new Vector2(i, j));
                    if (pDis > 1600)
                    {
                        Color pColor = pSmallTex.GetPixel(i, j);
                        pColor.a = 0;
                        pSmallTex.SetPixel(i, j, pColor);
                    }
                }
            }
            SaveTextureToPersistentDataPath(pSmallTex, this.characterAvatarImagePathForSmall);

            // Loads the masked default file into m_avatarImage, since a null image falls back to
            // it in the callback.
            SetAvatarImage(null);
        }

        public void SetAvatarImage(Image pImage = null)
        {
            // Unity cannot start a coroutine on an inactive object, so nothing is loaded while
            // this view is hidden; the big and small variants do not make this check.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            string pFile = GetTexturePersistentDataPath(characterAvatarImagePath);
            StartCoroutine(ProcessDownloadImage(pFile, ProcessAvatarImageDownload, pImage, mAvatarImageSize));
        }

        public void SetBigAvatarImage(Image pImage = null)
        {
            string pFile = GetTexturePersistentDataPath(characterAvatarImagePathForBig);
            StartCoroutine(ProcessDownloadImage(pFile, ProcessAvatarImageDownload, pImage, mAvatarBigImageSize));
        }

        public void SetSmallAvatarImage(Image pImage = null)
        {
            string pFile = GetTexturePersistentDataPath(characterAvatarImagePathForSmall);
            StartCoroutine(ProcessDownloadImage(pFile, ProcessAvatarImageDownload, pImage, mAvatarSmallImageSize));
        }


        /// <summary>
        /// Callback from ProcessDownloadImage. A null pImage falls back to m_avatarImage, and with
        /// neither present nothing happens. The sprite spans the whole texture with a centred
        /// pivot, the RectTransform is resized to pSize, and the rank label is refreshed on every
        /// load.
        /// </summary>
        void ProcessAvatarImageDownload(Texture2D pTex, Image pImage, Vector2 pSize)
        {
            if (pImage == null) pImage = m_avatarImage;
            if (pImage == null) return;
            pImage.sprite = Sprite.Create(pTex, new Rect(0, 0, pTex.width, pTex.height), Vector3.one * 0.5f);
            RectTransform pTrans = pImage.GetComponent<RectTransform>();
            pTrans.SetSize(pSize);

            t_RoleRank.text = CCTool.RankSuffix(globalData.GetRoleRank());

        }

        /// <summary>
        /// 获得可输出png格式的Alpha
        /// </summary>
        /// <returns>The alpha screen by size.</returns>
        Texture2D CaptureAlphaScreenBySize(Camera pCamera, Rect pRect)
        {
            // Recovers alpha by rendering twice, once over black and once over white. A pixel of
            // colour c and coverage a reads a*c over black and a*c+(1-a) over white, so GetAlpha
            // gives 1+black-white and GetColor divides the black reading by it. Example: a=0.5 and
            // c.r=0.6 read 0.3 and 0.8, so alpha is 1+0.3-0.8=0.5 and red is 0.3/0.5=0.6.
            Texture2D m_OutPutTex;
            Texture2D pWhenBlack = CaptureScreenBySize(pCamera, pRect, Color.black);
            Texture2D pWhenWhite = CaptureScreenBySize(pCamera, pRect, Color.white);

            for (int i = 0; i < pWhenWhite.width; i++)
            {
                for (int j = 0; j < pWhenWhite.height; j++)
                {
                    Color pColorWhenBlack = pWhenBlack.GetPixel(i, j);
                    Color pColorWhenWhite = pWhenWhite.GetPixel(i, j);
                    // Pixels that read as Color.clear in the black capture keep the white
                    // capture's value.
                    if (pColorWhenBlack != Color.clear)
                    {
                        pWhenWhite.SetPixel(i, j, GetColor(pColorWhenBlack, pColorWhenWhite));
                    }
                }
            }

            // The white texture is reused as the result and only the black one is destroyed; the
            // caller owns the returned texture.
            pWhenWhite.Apply();
            m_OutPutTex = pWhenWhite;
            DestroyImmediate(pWhenBlack);
            return m_OutPutTex;
        }

        Texture2D CaptureScreenBySize(Camera pCamera, Rect pRect, Color pCameraBGColor)
        {
            // 创建一个RenderTexture对象
            CameraClearFlags pCameraClearFlags = pCamera.clearFlags;
            // Solid-colour clearing makes the background colour set below the one that shows
            // behind the role in each capture.
            pCamera.clearFlags = CameraClearFlags.Color;
            Texture2D m_texture = new Texture2D((int)pRect.width, (int)pRect.height, TextureFormat.ARGB32, false);
            RenderTexture rt = new RenderTexture((int)pRect.width, (int)pRect.height, 32);
            rt.antiAliasing = 1;
            pCamera.backgroundColor = pCameraBGColor;

            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
            pCamera.targetTexture = rt;
            pCamera.Render();

            //// 激活这个rt, 并从中中读取像素。
            RenderTexture.active = rt;
            // ReadPixels copies from RenderTexture.active, so rt must be made active first; the
            // rect's origin in rt lands at (0,0) of the texture.
            m_texture.ReadPixels(pRect, 0, 0);

            //// 重置相关参数，以使用camera继续在屏幕上显示
            pCamera.targetTexture = null;
            RenderTexture.active = null; // 回收内存，防止内存泄漏   
            DestroyObject(rt);
            rt.Release();
            rt = null;

            // Apply uploads the pixels that were read to the GPU copy of the texture.
            m_texture.Apply();
            // After each capture the camera is left clearing depth only.
            pCamera.clearFlags = CameraClearFlags.Depth;
            return m_texture;
        }

        Color GetColor(Color pColorWhenBlack, Color pColorWhenWhite)
        {
            // Alpha comes from the red channel alone, and the same divisor is used for green and
            // blue.
            float pAlpha = GetAlpha(pColorWhenBlack.r, pColorWhenWhite.r);
            return new Color(pColorWhenBlack.r / pAlpha, pColorWhenBlack.g / pAlpha, pColorWhenBlack.b / pAlpha, pAlpha);
        }

        static float GetAlpha(float pColorWhenZero, float pColorWhenOne)
        {
            return 1 + pColorWhenZero - pColorWhenOne;
        }

        public IEnumerator ProcessDownloadImage(string pImagePath, System.Action<Texture2D, Image, Vector2> pImageCallBack, Image pImage, Vector2 pSize)
        {
            string pHeaderPath = (Application.platform == RuntimePlatform.IPhonePlayer) ? "file://" : "file://";
            pImagePath = pHeaderPath + pImagePath;

            Texture2D pPreViewTexture = null;
            using (WWW www = new WWW(pImagePath))
            {
                yield return www;
                // On a load error the message is logged and the callback is skipped, so the target
                // image keeps its previous sprite.
                if (!String.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error);
                    pPreViewTexture = null;
                }
                else
                {
                    pPreViewTexture = www.texture;
                }
            }

            if (pPreViewTexture != null)
            {
                pImageCallBack(pPreViewTexture, pImage, pSize);
            }
        }

    }


}
