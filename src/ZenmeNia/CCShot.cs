using System.IO;
using UnityEngine;

/// <summary>
/// Screenshots: a rect of what a camera (or the screen) shows, saved as PNG files under the
/// persistent data folder and found again by name.
/// </summary>
public static class CCShot
{
	/// <summary>
	/// The rect as a new texture, from the camera's render or, with no camera, from the screen.
	/// </summary>
	public static Texture2D GetScreenShotWithRect(Rect rect, Camera camera, TextureFormat format)
	{
		RenderTexture target = null;
		if (camera != null)
		{
			target = new RenderTexture(Screen.width, Screen.height, 24);
			camera.targetTexture = target;
			camera.Render();
			RenderTexture.active = target;
		}
		Texture2D shot = new Texture2D((int)rect.width, (int)rect.height, format, false);
		shot.ReadPixels(rect, 0, 0);
		shot.Apply();
		if (camera != null)
		{
			camera.targetTexture = null;
			RenderTexture.active = null;
		}
		return shot;
	}

	public static void SaveTextureToPersistentDataPath(Texture2D texture, string name)
	{
		File.WriteAllBytes(GetTexturePersistentDataPath(name), texture.EncodeToPNG());
	}

	public static string GetTexturePersistentDataPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".png");
	}
}
