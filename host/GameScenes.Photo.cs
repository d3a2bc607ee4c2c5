using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeNia;

namespace Host
{
	/// <summary>
	/// The photo studio: the scene manager with its module, the main camera, a screen-sized canvas
	/// with three picture panels and the front and back camera views, the studio's buttons and a
	/// point of the backdrop beside the dancer; plus the photo pop-up and the photo animators.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void RegisterPhoto()
		{
			SceneManager.Register((int)TallenorSceneID.Photo, TallenorSceneID.Photo.ToString(), BuildPhoto);
			foreach (string controller in new[] { "photo_ballet_animator", "photo_hiphop_animator" })
			{
				Resources.Register(controller, AnimatorController(controller));
			}

			GameObject popup = Prefab("UIPrefabs/PhotoStudio_Photo_Prefab");
			popup.AddComponent<PhotoStudioPhotoPrefabView>();
			Button(popup.transform, "Photo_SavePhoto", TallenorUIButtonID.Photo_SavePhoto);
			SceneData.FillPlaceholders(popup);
			((RectTransform)popup.GetComponent<PhotoStudioPhotoPrefabView>().mPhotoImageBG.transform).sizeDelta = new Vector2(400, 384);
		}

		private static void BuildPhoto()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";

			GameObject root = Inactive("Photo");
			root.AddComponent<GamePhotoModule>();
			GamePhotoSceneManage scene = root.AddComponent<GamePhotoSceneManage>();
			scene.m_SceneID = TallenorSceneID.Photo;
			scene.m_NextSceneID = TallenorSceneID.Map;
			camera.transform.SetParent(root.transform, false);

			Transform canvas = Canvas(root);
			canvas.gameObject.AddComponent<CanvasScaler>();
			((RectTransform)canvas).sizeDelta = new Vector2(Screen.width, Screen.height);
			for (int slot = 0; slot < 3; slot++)
			{
				GameObject panel = Child(canvas, "BgImage" + slot);
				panel.AddComponent<RawImage>().raycastTarget = false; // a backdrop: drags on it reach the scene
				panel.AddComponent<GamePhotoBgImageView>().selfBgIndex = slot;
				((RectTransform)panel.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			}
			foreach (PhotoBgType type in new[] { PhotoBgType.RealBg_FrontCamera, PhotoBgType.RealBg_BackCamera })
			{
				GameObject view = Child(canvas, type.ToString());
				view.AddComponent<RawImage>();
				view.AddComponent<GamePhotoRealBgImageView>().selfBgType = type;
			}
			Button(canvas, "Button_SwitchToCameraImageBg", TallenorUIButtonID.Photo_SwitchToCamera);
			Button(canvas, "Button_ChangeFrontOrBackCamera", TallenorUIButtonID.Photo_ChangeCamera);
			Button(canvas, "Button_SwitchToImageBg", TallenorUIButtonID.Photo_SwitchToImageBg);
			Button(canvas, "Button_PickImageFromAlbum", TallenorUIButtonID.Photo_PickImageByAlbum);
			Button(canvas, "Photo_ScreenShot", TallenorUIButtonID.Photo_ScreenShot);
			Button(canvas, "Photo_ParticleEffect", TallenorUIButtonID.Photo_ParticleEffect);
			Button(canvas, "Common_Ok", TallenorUIButtonID.Common_Ok);

			// Where a finger lands on the backdrop, left of the dancer.
			GameObject backdrop = new GameObject("Backdrop");
			backdrop.transform.SetParent(root.transform, false);
			backdrop.transform.localPosition = new Vector3(1.2f, 1, 0);
			Activate(root);
		}
	}
}
