using UnityEngine;
using ZenmeNia;

/// <summary>
/// Small helpers: screen and UI positions through the UI camera, rank suffixes, sprites from
/// textures.
/// </summary>
public static class CCTool
{
	/// <summary>
	/// The UI world point under a screen point, on the plane z = 0 of the UI.
	/// </summary>
	public static Vector3 GetScreenToUIWorldPos(Vector2 screenPos)
	{
		Camera camera = UICamera;
		if (camera == null)
		{
			return new Vector3(screenPos.x, screenPos.y, 0f);
		}
		float depth = Mathf.Abs(camera.transform.position.z);
		Vector3 world = camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
		world.z = 0f;
		return world;
	}

	/// <summary>
	/// The screen point of a UI world position.
	/// </summary>
	public static Vector3 GetUIToScreenPos(Vector3 uiWorldPos)
	{
		Camera camera = UICamera;
		if (camera == null)
		{
			return uiWorldPos;
		}
		return camera.WorldToScreenPoint(uiWorldPos);
	}

	/// <summary>
	/// 1 → "1st", 2 → "2nd", 3 → "3rd", 4 → "4th", 11–13 → "11th"–"13th", 21 → "21st", …
	/// </summary>
	public static string RankSuffix(int rank)
	{
		int lastTwo = Mathf.Abs(rank) % 100;
		string suffix;
		if (lastTwo >= 11 && lastTwo <= 13)
		{
			suffix = "th";
		}
		else
		{
			switch (lastTwo % 10)
			{
				case 1:
					suffix = "st";
					break;
				case 2:
					suffix = "nd";
					break;
				case 3:
					suffix = "rd";
					break;
				default:
					suffix = "th";
					break;
			}
		}
		return rank + suffix;
	}

	/// <summary>
	/// A sprite over the whole texture, pivot in the middle; null for no texture.
	/// </summary>
	public static Sprite TextureToSprite(Texture2D texture)
	{
		if (texture == null)
		{
			return null;
		}
		return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	private static Camera UICamera
	{
		get
		{
			Camera camera = TallenorMainController.Instance != null ? TallenorMainController.UICamera : null;
			return camera != null ? camera : Camera.main;
		}
	}
}
