using System.Collections;
using strange.extensions.command.impl;
using UnityEngine;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Hands the photo at the signal's path to the device's photo album, then lets the studio
	/// save again. No album hook exists off the device: as the album pick does there, it answers
	/// after a second, and only reports that.
	/// </summary>
	public class PhotoAlbumSaveImageCommand : Command
	{
		[Inject]
		public string imagePath { get; set; }

		public override void Execute()
		{
			Retain();
			TallenorMainController.Instance.StartCoroutine(ProcessSaveImage());
		}

		private IEnumerator ProcessSaveImage()
		{
			yield return new WaitForSeconds(1);
			Debug.Log("Photo album unavailable: " + imagePath + " not saved to the album");
			GamePhotoStudioData.Instance.processSaveImage = false;
			Release();
		}
	}
}
