/*
 * Lets the user pick an album picture and dispatches it as an Album PhotoAssetsData. On Android it
 * asks for storage read permission, opens the album chooser and waits each frame for its success
 * or cancel event. Other platforms wait a second and use a bundled texture path. The command stays
 * retained through the coroutine and is released after dispatch.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using ZenmeNia;
using strange.extensions.command.impl;

namespace Game {
public class RequestPickImageByAlbumCommand : Command
{
	[Inject]
	public ResultPickImageByAlbumSignal resultPickImageSignal { get; set; }

	public PhotoAssetsData tallenorAssetData;
	
	public override void Execute ()
	{
		// Retain keeps the command alive while the coroutine runs on the main controller.
		// OnPickImageFinished releases it.
		Retain();
		
		TallenorMainController.Instance.StartCoroutine(ProcessPickImageByAlbum());
	}
	
	private enum ProcessResult
	{
		None,
		ProcessSucceed,
		ProcessFailed,
		ProcessCancelled,
	};
	
	private ProcessResult mProcessResult;
	
	private string targetImagePath = string.Empty;
	
	IEnumerator ProcessPickImageByAlbum()
	{	
		tallenorAssetData = new PhotoAssetsData();
		
		mProcessResult = ProcessResult.None;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			bool granted = false;
			yield return TallenorMainController.PluginManager.StartCoroutine(TallenorMainController.PluginManager.RequestPremission("android.permission.READ_EXTERNAL_STORAGE",
				GameLocalization.Get("txt_permission_rationale_pick_from_gallery"),
				(passed => {
					granted = passed;
				})));
			
			// If permission is denied, the chooser is skipped and an empty path is dispatched.
			if (granted) {
				EtceteraAndroidManager.albumChooserSucceededEvent += PhotoAlbumImagePicked;
				EtceteraAndroidManager.albumChooserCancelledEvent += PhotoAlbumImagePickCancelled;
				string pictureName = "xxx.jpg";
				EtceteraAndroid.promptForPictureFromAlbum(pictureName);
				if(Application.platform == RuntimePlatform.Android) {
					while(mProcessResult == ProcessResult.None)
					{
						yield return new WaitForEndOfFrame();
					}	
				} else {
					yield return new WaitForSeconds(1);
					string path = Application.dataPath + "/TallenorCommon/CommonTools/Textures/texture_loading_indicator.png";
					PhotoAlbumImagePicked(path);
				}			
				// Handlers are removed so that later chooser events do not reach this finished
				// command.
				EtceteraAndroidManager.albumChooserSucceededEvent -= PhotoAlbumImagePicked;
				EtceteraAndroidManager.albumChooserCancelledEvent -= PhotoAlbumImagePickCancelled;
			}
		}else{
			yield return new WaitForSeconds(1);
			targetImagePath = Application.dataPath + "/TallenorCommon/CommonTools/Textures/texture_loading_indicator.png";
		}
		
		//这里是相册
		tallenorAssetData.type = PhotoAssetsType.Album;
		tallenorAssetData.imgPath = targetImagePath;
		
		OnPickImageFinished();
	}
	
	private void OnPickImageFinished() {
		resultPickImageSignal.Dispatch(tallenorAssetData);
		
		Release();
	}
	
	private void PhotoAlbumImagePicked( string pPath )
	{
		targetImagePath = pPath;
		mProcessResult = ProcessResult.ProcessSucceed;

		//当从相册选择的图片,小于5M时候 拖拽会提示 attempt to invalid texture as input image  
		//为了避免该问题，将图片直接拷贝到persistentDataPath路径下
		targetImagePath = Application.persistentDataPath + "/albumtexture_" + Time.time.ToString() + ".png";
		File.WriteAllBytes(targetImagePath,File.ReadAllBytes(pPath));
	}
	
	private void PhotoAlbumImagePickCancelled()
	{
		// A cancel leaves the path empty for the dispatched entry.
		targetImagePath = string.Empty;
		mProcessResult = ProcessResult.ProcessCancelled;
	}
}
}
