using UnityEngine;

/// <summary>
/// One animator state a character can play: the clip (state) name, the voice or sound played with
/// it ("" for none) and whether it repeats. Instances are compared by reference, so each field of
/// the animation tables is its own entry.
/// </summary>
public class CCAnimationData
{
	public string clipName;
	public string audio;
	public WrapMode wrapMode;

	public CCAnimationData(string pClipName, string pAudio, WrapMode pWrapMode)
	{
		clipName = pClipName;
		audio = pAudio;
		wrapMode = pWrapMode;
	}
}
