/*
 * Shows a freshly captured photo in a popup. Awake fits the frame and photo to the screen's aspect
 * ratio. Start renders the main camera at half resolution, shows the result, writes it as a PNG to
 * a temporary cache path, subscribes to button clicks and scales the popup in. The save-photo
 * button sends that same cache path through the album-save signal, guarded by a shared flag on
 * GamePhotoStudioData, then shrinks the popup and closes it. OnUnRegister removes the click
 * listener added in Start and unloads unused assets.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PhotoStudioPhotoPrefabView : TallenorGenericPopupBase
    {
        [Inject]
        public TallenorUIButtonClickSignal commonIdButtonSignal { get; set; }
        [Inject]
        public PhotoAlbumSaveImageSignal photoAlbumSaveImageSignal { get; set; }

        [Inject]
        public SoundManager soundManager { get; set; }

        public Image mCloseBtnImage;
        public Image mPhotoImageBG;
        public RawImage mPhotoImage;

        protected override void Awake()
        {
            base.Awake ();

            // Width becomes the current height times the screen's width-to-height ratio, so the
            // frame takes the screen's shape. On a 1920x1080 screen, a frame 540 high becomes 960
            // wide.
            var photoBGWidth = (float)Screen.width * ((float)((RectTransform)mPhotoImageBG.rectTransform).GetHeight() / (float)Screen.height);
            ((RectTransform)mPhotoImageBG.rectTransform).SetWidth(photoBGWidth);

            // The photo gets the same aspect-matched width, plus 34 scaled by how much its width
            // grew. For example, a new width of 960 from an old width of 480 adds 68.
            var photoWidth = (float)Screen.width * ((float)((RectTransform)mPhotoImage.rectTransform).GetHeight() / (float)Screen.height);
            ((RectTransform)mPhotoImage.rectTransform).SetWidth(photoWidth + 34 * (photoWidth / ((RectTransform)mPhotoImage.rectTransform).GetWidth()));

            ((RectTransform)mCloseBtnImage.rectTransform).localPosition = new Vector3(photoBGWidth / 2 - 16, ((RectTransform)mCloseBtnImage.rectTransform).localPosition.y, 0);
        }

        protected override void Start()
        {
            base.Start ();
            // The capture is half the screen size in each axis. The texture is both displayed and
            // encoded, and the file written next is what the save button later sends by path.
            var captureTexture = CaptureScreen (Camera.main, (int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f));
            mPhotoImage.texture = captureTexture;
            byte[] fileBytes = captureTexture.EncodeToPNG();
            File.WriteAllBytes(GamePhotoStudioData.Instance.GetTextureTemporaryCachePath("ZenmeNia_SuperModel_PhotoStudio_ZenmeNia"), fileBytes);
            // The listener is added in Start rather than in OnRegister, and OnUnRegister removes
            // it.
            commonIdButtonSignal.AddListener (ProcessButtonClicks);
            prefabViewAppear ();
        }

        protected override void OnRegister()
        {
            base.OnRegister ();
        }

        protected override void OnUnRegister()
        {
            commonIdButtonSignal.RemoveListener (ProcessButtonClicks);
            // Asks Unity to unload assets that are no longer referenced once the popup is torn
            // down.
            Resources.UnloadUnusedAssets ();
            base.OnUnRegister ();
        }

        private void prefabViewAppear()
        {
            Debug.LogWarning ("Photo_ScreenShot_Appear " + Time.unscaledTime);
            // The popup starts at zero scale so the tween grows it into view. Ignoring time scale
            // keeps it animating even when Time.timeScale is 0.
            this.gameObject.transform.localScale = Vector3.zero;

            LeanTween.scale (this.gameObject, Vector3.one, 0.5f).setIgnoreTimeScale (true).setEase (LeanTweenType.easeOutBack);
        }

        public void prefabViewDisAppear()
        {
            StartCoroutine (showDisAppear ());
        }

        IEnumerator showDisAppear()
        {
            LeanTween.scale(this.gameObject, Vector3.zero, 0.5f).setIgnoreTimeScale(true);
            // Waits the same 0.5 s as the tween in unscaled time, so the modal closes only after
            // the shrink finishes, even while the game is paused.
            yield return new WaitForSecondsRealtime(0.5f);
            this.GetComponent<AppModalView>().Close();
        }

        private Texture2D CaptureScreen(Camera pCamera, int pWidth, int pHeight)
        {
            // The 24-bit depth buffer lets the camera depth-test normally during the off-screen
            // render.
            RenderTexture mCaptureScreenTexture = new RenderTexture(pWidth, pHeight, 24);
            mCaptureScreenTexture.isCubemap = false;
            mCaptureScreenTexture.generateMips = false;
            mCaptureScreenTexture.useMipMap = false;

            // Order matters here. The camera first draws into the render texture. That texture is
            // then made active, because ReadPixels copies from the active render target, and Apply
            // uploads the copied pixels.
            pCamera.targetTexture = mCaptureScreenTexture;
            pCamera.Render ();

            RenderTexture.active = mCaptureScreenTexture;
            Texture2D screenTexture2D = new Texture2D (pWidth, pHeight, TextureFormat.RGB24, false);
            screenTexture2D.ReadPixels (new Rect (0, 0, pWidth, pHeight), 0, 0);
            screenTexture2D.Apply ();

            // Returns the camera to drawing on screen and clears the active target before the
            // temporary render texture is released and destroyed. The returned Texture2D keeps its
            // own pixels.
            pCamera.targetTexture = null;
            RenderTexture.active = null;
            mCaptureScreenTexture.Release ();
            Object.Destroy (mCaptureScreenTexture);

            return screenTexture2D;
        }

        private void ProcessButtonClicks(TallenorUINormalButton button)
        {
            // Only buttons flagged to use IDs are handled, and every ID except save-photo falls
            // through to the default branch and is ignored.
            if (button.UseButtonID == true) 
            {
                switch (button.ButtonID) 
                {
                case TallenorUIButtonID.Photo_SavePhoto:
                    // The shared processSaveImage flag blocks a second dispatch while a save is
                    // pending. This class sets the flag but never clears it.
                    if(!GamePhotoStudioData.Instance.processSaveImage)
                    {
                        GamePhotoStudioData.Instance.processSaveImage = true;
                        photoAlbumSaveImageSignal.Dispatch(GamePhotoStudioData.Instance.GetTextureTemporaryCachePath("ZenmeNia_SuperModel_PhotoStudio_ZenmeNia"));
                        prefabViewDisAppear();
                    }
                    break;
                default:
                    break;
                }
            }
        }
    }
}
