using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
	/// <summary>
	/// Puts a sprite loaded from Resources on a UI Image.
	/// </summary>
	public static class TallenorSprite
	{
		/// <summary>
		/// Loads the sprite at path (under Resources) onto the image, sized to the sprite unless
		/// setNativeSize is false.
		/// </summary>
		public static void SetSprite(Image image, string path, bool setNativeSize = true)
		{
			if (image == null || string.IsNullOrEmpty(path))
			{
				return;
			}
			image.sprite = Resources.Load<Sprite>(path);
			if (setNativeSize && image.sprite != null)
			{
				image.SetNativeSize();
			}
		}

		/// <summary>
		/// Loads the sprite at a full Resources path onto the image, keeping the image's size.
		/// </summary>
		public static void SetSpriteWithRealPath(Image image, string path)
		{
			if (image == null || string.IsNullOrEmpty(path))
			{
				return;
			}
			image.sprite = Resources.Load<Sprite>(path);
		}
	}
}
