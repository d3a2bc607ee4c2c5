/*
 * Shared photo studio state: the background entry list, the index of the centred entry, and
 * helpers that capture a camera render, save textures as PNG and load an image file into a
 * Texture2D. Also declares the entry type and the two signals the background views use. The single
 * instance is created lazily on the first Instance access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Game {
public enum PhotoAssetsType {
	/// <summary>
	/// Image paths are Resources paths, and Album paths are file paths loaded through a file URL.
	/// </summary>
	Image = 0,
	Album = 1,
}

public class PhotoAssetsData {
	public string imgPath;
	public PhotoAssetsType type;
}

/// <summary>
/// Carries the drag delta and whether the drag has ended.
/// </summary>
public class PhotoStudioBgImageMoveSignal : strange.extensions.signal.impl.Signal<Vector3, bool> {
}

public class PhotoInitBgImageByTypeSignal : strange.extensions.signal.impl.Signal<PhotoBgType, bool> {
}


public class GamePhotoStudioData {
	
	public List<PhotoAssetsData> listPhotoImageData;
	
	private static GamePhotoStudioData _this = null;
	public static GamePhotoStudioData Instance
	{
		get {
			if(_this == null){
				_this = new GamePhotoStudioData();
			}
			return _this;
		}
	}
	
	/// <summary>
	/// Written by whichever background view rests at x 0.
	/// </summary>
	public int PhotoStudioCenterImageIndex { get; set; }
	
	/// <summary>
	/// Renders the camera once into a temporary RenderTexture with a 24-bit depth buffer and reads
	/// it into a new RGB24 texture. It then resets the camera target and the active render texture
	/// to null and frees the RenderTexture. The caller owns the result.
	/// </summary>
	public Texture2D TakeCameraScreenCapture(Camera pCamera, int pImageWidth, int pImageHeight) {
		RenderTexture rt = new RenderTexture(pImageWidth, pImageHeight, 24);
		pCamera.targetTexture = rt;
		pCamera.Render();
		RenderTexture.active = rt;
		
		Texture2D pictureTaken = new Texture2D(pImageWidth, pImageHeight, TextureFormat.RGB24, false);
		pictureTaken.ReadPixels(new Rect(0, 0, pImageWidth, pImageHeight), 0, 0);
		pictureTaken.Apply();
		
		pCamera.targetTexture = null;
		RenderTexture.active = null;
		rt.Release();
		Texture2D.Destroy(rt);
		return pictureTaken;
	}
	
	public Texture2D TempScreenCaptureTexture {get;set;}
	
	public bool processSaveImage {get;set;}
	
	public int curAlbumImageIndex {get;set;}
	
	public string TempTextureName
	{
		get{
			return "ShowRecordTexture_";
		}
	}
	
	public string characterAvatarImagePath {
		get {
			return "characterAvatarImage";
		}
	}
	
	public string characterAvatarImagePathForSmall {
		get {
			return "characterAvatarImageSamll";
		}
	}
	
	public string characterAvatarImagePathForBig {
		get {
			return "characterAvatarImageBig";
		}
	}
	
	public void SaveTextureToPersistentDataPath(Texture2D pTargetTexture, string pTextureName) {
		byte[] pPerTextureData = pTargetTexture.EncodeToPNG();
		File.WriteAllBytes(GetTexturePersistentDataPath(pTextureName), pPerTextureData);		
	}
	
	public string GetTexturePersistentDataPath(string pTextureName) {
		// Example: "avatar" gives persistentDataPath + "/avatar.png". ".png" is always appended.
		string targetTexturePath = Application.persistentDataPath + "/" + pTextureName + ".png";
		return targetTexturePath;
	}
	
	public void SaveTextureToTemporaryCachePath(Texture2D pTargetTexture, string pTextureName) {
		byte[] pPerTextureData = pTargetTexture.EncodeToPNG();
		File.WriteAllBytes(GetTextureTemporaryCachePath(pTextureName), pPerTextureData);
	}
	
	public string GetTextureTemporaryCachePath(string pTextureName) {
		string targetTexturePath = Application.temporaryCachePath + "/" + pTextureName + ".png";
		return targetTexturePath;
	}
	
	
	/// <summary>
	/// The callback runs after the WWW is disposed and receives null when loading failed.
	/// </summary>
	public IEnumerator ProcessDownloadImage(string pImagePath, System.Action<Texture2D> pImageCallBack) {
		string pHeaderPath = Application.platform == RuntimePlatform.Android ? "file://" : "file://";
		pImagePath = pHeaderPath + pImagePath;
		Texture2D pPreViewTexture = null;
		using (WWW www = new WWW(pImagePath)) {
			yield return www;
			
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogError(www.error);
				//回调为null表示下载失败 图片加载失败的表现就交给接口处理
				pPreViewTexture = null;
			}else{
				pPreViewTexture = www.texture;
			}
		}
		
		pImageCallBack(pPreViewTexture);
	}
}
}
