using strange.extensions.signal.impl;

/// <summary>
/// A music popup's button, by name: PickMusicClose, PickMusicByDevice, PickMusicByAppleMusic,
/// PickMusicRequestPermission.
/// </summary>
public class MusicButtonSignal : Signal<string>
{
}
