/*
 * Static signals and one static flag shared through the class itself rather than injection. The
 * clinic drag view dispatches ClinicScenePanleMaskStateSingle true on drag start and false on drag
 * end and after move-back.
 */
using strange.extensions.signal.impl;

public class TallenorSignals
{
	public static Signal<string, bool> ClinicScenePlayCharacterSound = new Signal<string, bool>();//播放角色音效
	public static Signal<bool> ClinicScenePanleMaskStateSingle = new Signal<bool>();

	public static Signal TallenorCloseAllStoryDialog = new Signal();

	public static Signal<bool> DressClothStateSignal = new Signal<bool>();

	public static bool DressClothState = false;

	public static Signal MapCacheStarAddSignal = new Signal();
	public static Signal MapCacheStarFullSignal = new Signal();

}
