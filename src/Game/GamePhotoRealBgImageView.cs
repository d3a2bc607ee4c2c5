/*
 * Shows a live device camera feed in the RawImage on this object as a photo background. Each
 * instance serves one PhotoBgType. When PhotoInitBgImageByTypeSignal names that type, the view
 * moves on screen, recreates the WebCamTexture for its chosen device and starts it; for any other
 * type it moves aside. The texture is static, so all instances share one feed, and starting one
 * camera stops the other. Each frame, Update sizes the rect to the canvas, crops uvRect so the
 * feed fills the canvas without stretching once the camera reports a stable size, and mirrors the
 * transform when the landscape side changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game
{
	//拍照场景 - 照片背景容器图片（相机的画面与图片）
	public class GamePhotoRealBgImageView : GameView
	{
		public PhotoBgType selfBgType;

		private RawImage selfImage;
		/// <summary>
		/// Static, so one feed is shared by every view, and whichever view starts a camera first
		/// destroys the texture left by any other.
		/// </summary>
		private static WebCamTexture webCamTexture;
		private string webCamDeviceName = string.Empty;
		/// <summary>
		/// Holds the feed size seen on the previous frame; webCamScaled marks that the crop has
		/// been computed for that size.
		/// </summary>
		private Vector2 tempWebCamSize = Vector2.zero;
		private bool initImageScale = false;
		private bool isSelfType = false;
		private bool webCamScaled = false;
		/// <summary>
		/// Only the view whose type was signalled last adapts its crop and orientation in Update.
		/// </summary>
		private bool isAdapting = false;
		private ScreenOrientation selfOrientation;
		/// <summary>
		/// Fallback canvas size, used until InitImageScale reads the real one.
		/// </summary>
		private float imageWidth = 1366;
		private float imageHeight = 768;

		[Inject]
		public PhotoInitBgImageByTypeSignal PhotoInitBgImageByTypeSignal{ get; set; }
		
		protected override void OnRegister()
		{
			base.OnRegister();

			selfImage = GetComponent<RawImage>();
			selfImage.color = Color.white;

			PhotoInitBgImageByTypeSignal.AddListener (InitBgImageEvent);

			CheckWebCamDeviceAvailable ();
		}

		protected override void OnUnRegister()
		{
			if (webCamTexture != null) 
			{				
				webCamTexture.Stop();
				Destroy (webCamTexture);
				webCamTexture = null;
			}
				
			PhotoInitBgImageByTypeSignal.RemoveListener (InitBgImageEvent);
				
			base.OnUnRegister();
		}

		//检测摄像头是否可用
		private void CheckWebCamDeviceAvailable()
		{
			// If several devices match, the last one in the list wins. A view of type ImageBg
			// never gets a name, so it never opens a camera.
			foreach (WebCamDevice device in WebCamTexture.devices) 
			{
				if (selfBgType == PhotoBgType.RealBg_FrontCamera && device.isFrontFacing) 
				{
					webCamDeviceName = device.name;
				} 
				else if (selfBgType == PhotoBgType.RealBg_BackCamera && !device.isFrontFacing) 
				{
					webCamDeviceName = device.name;
				}
			}
		}

		//初始化摄像头
		private void PrepareWebCamTexture()
		{			
			if (string.IsNullOrEmpty(webCamDeviceName))
			{
				return;
			}

			if (webCamTexture != null) 
			{
				return;
			}
			// Asks for half the screen size when the width exceeds 1024, so 2048x1536 requests
			// 1024x768. Both halvings depend on the width alone. The camera may deliver another
			// size, and Update measures what it gets.
			int webCamScreenWidth = Screen.width > 1024 ? (int)(Screen.width * 0.5f) : Screen.width;
			int webCamScreenHeight = Screen.width > 1024 ? (int)(Screen.height * 0.5f) : Screen.height;
			int requestedFPS = 12;

			// Clearing these makes Update measure and crop again for the new texture.
			tempWebCamSize = Vector2.zero;
			webCamScaled = false;

			webCamTexture = new WebCamTexture(webCamDeviceName, webCamScreenWidth, webCamScreenHeight, requestedFPS);
		}
			
		//打开或切换摄像头状态
		private void InitBgImageEvent(PhotoBgType pType, bool pNeedOrder)
		{
			// Views of another type are pushed 1000 units up instead of being disabled.
			isSelfType = pType == selfBgType;
			var tempPos = transform.localPosition;
			tempPos.y = isSelfType ? 0 : 1000;
			transform.localPosition = tempPos;

			if (!isSelfType)
			{
				// Switching to an image background releases the camera. Switching to the other
				// camera leaves the texture to that view, which restarts it.
				if (pType == PhotoBgType.ImageBg && webCamTexture != null) 
				{
					webCamTexture.Stop();
					Destroy (webCamTexture);
					webCamTexture = null;
				}
				isAdapting = false;
				return;
			}

			isAdapting = true;
			// Because the texture is static, this also stops a feed started by the other camera
			// view.
			if (webCamTexture != null) 
			{
				webCamTexture.Stop();
				Destroy (webCamTexture);
				webCamTexture = null;
			}

			PrepareWebCamTexture ();

			if (webCamTexture != null) 
			{
				selfImage.texture = webCamTexture;
				webCamTexture.Play();
			}
		}

		private void InitImageScale()
		{
			// Retries every frame until the parent canvas rect has the screen's aspect ratio
			// within 0.001, so sizes are only fixed once the two agree.
			if (initImageScale)
			{
				return;
			}

			CanvasScaler cst = GetComponentInParent<CanvasScaler>();
			imageWidth = cst.GetComponent<RectTransform> ().GetWidth ();
			imageHeight = cst.GetComponent<RectTransform> ().GetHeight ();
			var currentScreenRadio = (float)Screen.height / (float)Screen.width;
			var currentBgRadio = imageHeight / imageWidth;
			if (Mathf.Abs (currentBgRadio - currentScreenRadio) > 0.001f) 
			{
				return;
			}

			initImageScale = true;
			// Stretches the rect to the canvas size plus 2 units on each side. With a 1366x768
			// canvas, offsetMin is (-685, -386) and offsetMax is (685, 386).
			GetComponent<RectTransform>().offsetMin = new Vector2(-imageWidth / 2 - 2, -imageHeight / 2 - 2);
			GetComponent<RectTransform>().offsetMax = new Vector2(imageWidth / 2 + 2, imageHeight / 2 + 2);

			var tempPos = transform.localPosition;
			tempPos.y = isSelfType ? 0 : 1000;
			transform.localPosition = tempPos;
		}

		private void Update()
		{
			InitImageScale();

			if (!isAdapting)
			{
				return;
			}

			if (webCamTexture != null) 
			{
				// A new size resets the crop. The crop is computed only on a later frame whose
				// size matches the previous one, so it waits until the size is the same on two
				// frames in a row.
				if (tempWebCamSize.x != webCamTexture.width || tempWebCamSize.y != webCamTexture.height) 
				{
					tempWebCamSize.x = webCamTexture.width;
					tempWebCamSize.y = webCamTexture.height;
					webCamScaled = false;
				} 
				else if (!webCamScaled) 
				{
					var scaleRect = new Rect(0f, 0f, 1f, 1f);
					// Aspect-fill crop. For example, a 640x480 feed (0.75) on a 1366x768 canvas
					// (about 0.562) is too tall. Scaled to 1366 wide it is 1024.5 high, so the uv
					// height is 768/1024.5 ≈ 0.75 and y is 0.125, showing the middle band.
					if ((float)webCamTexture.height/(float)webCamTexture.width > imageHeight/imageWidth) 
					{	
						//图片被拉得太高
						float scaleWidth = (imageWidth / webCamTexture.width) * webCamTexture.height;
						scaleRect.height = imageHeight / scaleWidth;
						scaleRect.y = Mathf.Abs (1 - scaleRect.height) / 2;
					} 
					else 
					{	
						//图片被拉得太宽
						float scaleWidth = (imageHeight/ webCamTexture.height) * webCamTexture.width;
						scaleRect.width = imageWidth / scaleWidth;
						scaleRect.x = Mathf.Abs (1 - scaleRect.width) / 2;
					}

					selfImage.uvRect = scaleRect;
					webCamScaled = true;
				}
			}

			// Only camera views record the orientation, and only while they are adapting.
			if (selfOrientation == Screen.orientation)
			{
				return;
			}

			CheckFrontCamOritentation ();
			CheckoutBackCamOrientation ();
		}

		//处理横竖屏切换
		private void CheckFrontCamOritentation()
		{
			if (selfBgType != PhotoBgType.RealBg_FrontCamera)
			{
				return;
			}

			selfOrientation = Screen.orientation;

			var tempScale = transform.localScale;
			// LandscapeRight is LandscapeLeft with both axes negated, a half turn. The
			// PluginManager factors multiply each axis. Other orientations keep the current scale
			// but are still recorded.
			switch (selfOrientation) 
			{
			case ScreenOrientation.LandscapeLeft:
				tempScale.x = 1 * TallenorMainController.PluginManager.FrontCamScaleXReverse;
				tempScale.y = 1 * TallenorMainController.PluginManager.FrontCamScaleYReverse;
				break;
			case ScreenOrientation.LandscapeRight:
				tempScale.x = -1 * TallenorMainController.PluginManager.FrontCamScaleXReverse;
				tempScale.y = -1 * TallenorMainController.PluginManager.FrontCamScaleYReverse;
				break;
			}
			transform.localScale = tempScale;
		}

		private void CheckoutBackCamOrientation()
		{
			if (selfBgType != PhotoBgType.RealBg_BackCamera)
			{
				return;
			}

			selfOrientation = Screen.orientation;

			var tempScale = transform.localScale;
			// Here Y takes the opposite sign to X, whereas the front camera gives both axes the
			// same sign.
			switch (selfOrientation) 
			{
			case ScreenOrientation.LandscapeLeft:
				tempScale.x = 1 * TallenorMainController.PluginManager.BackCamScaleXReverse;
				tempScale.y = -1 * TallenorMainController.PluginManager.BackCamScaleYReverse;
				break;
			case ScreenOrientation.LandscapeRight:
				tempScale.x = -1 * TallenorMainController.PluginManager.BackCamScaleXReverse;
				tempScale.y = 1 * TallenorMainController.PluginManager.BackCamScaleYReverse;
				break;
			}
			transform.localScale = tempScale;
		}
	}
}
