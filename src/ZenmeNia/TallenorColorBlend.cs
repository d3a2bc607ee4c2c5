using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Colour blends for painting. ReplaceHue recolours a pixel: its hue becomes hue01, its
	/// saturation max(s, min) * ratio + add from saturationFix (min, ratio, add), its brightness
	/// min(v * ratio * add, max) from lightFix (max, ratio, add); alpha is kept.
	/// </summary>
	public static class TallenorColorBlend
	{
		public static Color32 ReplaceHue(Color32 color, float hue01, Vector3 saturationFix, Vector3 lightFix)
		{
			float h, s, v;
			Color.RGBToHSV(color, out h, out s, out v);
			s = Mathf.Clamp01(Mathf.Max(s, saturationFix.x) * saturationFix.y + saturationFix.z);
			v = Mathf.Clamp01(Mathf.Min(v * lightFix.y * lightFix.z, lightFix.x));
			Color32 result = Color.HSVToRGB(hue01, s, v);
			result.a = color.a;
			return result;
		}
	}
}
