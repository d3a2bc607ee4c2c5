using UnityEngine;

/// <summary>
/// Device queries that only Android answers.
/// </summary>
public static class TallenorCommonAndroid
{
	/// <summary>
	/// The device locale, such as "zh_CN", from java.util.Locale.
	/// </summary>
	public static string GetCurrentLanguage()
	{
		AndroidJavaClass locale = new AndroidJavaClass("java.util.Locale");
		return locale.CallStatic<AndroidJavaObject>("getDefault").Call<string>("toString");
	}
}
