using System;

/// <summary>
/// The music permissions and subscription found granted (GameMusicData).
/// </summary>
[Flags]
public enum GameMusicStatusFlags
{
	AppleMusicAuthorization = 1,
	AppleMusicSubscription = 2,
	LocalLibraryAuthorization = 4
}
