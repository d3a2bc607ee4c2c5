/*
 * Wraps native music functions that are linked into the iOS player. Each public method calls its
 * extern only when running on IPhonePlayer. On other platforms it does nothing, returns false or
 * logs, so those builds never try to resolve the __Internal entry points. The void checks and
 * pickers return nothing to the caller.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class iOSMusicManager {

	/// <summary>
	/// __Internal binds to code statically linked into the app, which exists only in the iOS build.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern bool _musicIsPlaying();

	[DllImport ("__Internal")]
	private static extern void _musicPlay();
	
	[DllImport ("__Internal")]
	private static extern void _musicStop();

	[DllImport ("__Internal")]
	private static extern void _musicPause();

	[DllImport ("__Internal")]
	private static extern void _musicSetLoop(bool loop);

	[DllImport ("__Internal")]
	private static extern void _musicOpenAppSettings();
	
	[DllImport("__Internal")]
	private static extern void _musicShowLocalMusicPicker();

	[DllImport("__Internal")]
	private static extern void _musicCheckLocalMusicStatus();

	[DllImport("__Internal")]
	private static extern void _musicPlayLocalMusicByID(string persistentId);

	// Apple Music

	[DllImport("__Internal")]
	private static extern void _musicShowAppleMusicSearch(string countryCode);

	[DllImport("__Internal")]
	private static extern void _musicCheckAppleMusicStatus();

	[DllImport("__Internal")]
	private static extern bool _musicIsAppleMusicAvailable();

	[DllImport("__Internal")]
	private static extern void _musicPlayAppleMusicByTrackID(string trackId);

	[DllImport("__Internal")]
	private static extern void _musicCheckAppleMusicSubscription();

	[DllImport("__Internal")]
	private static extern void _musicGetTheCountryCode();


	
	public static bool MusicIsPlaying()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			return _musicIsPlaying();

		// Off iOS, playback is always reported as stopped.
		return false;
	}

	/// <summary>
	/// Off iOS, the play, stop, pause, loop and settings calls do nothing.
	/// </summary>
	public static void MusicPlay()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicPlay();
	}
	
	public static void MusicStop()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicStop();
	}

	public static void MusicPause()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicPause();
	}

	public static void MusicSetLoop(bool loop)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicSetLoop(loop);
	}

	public static void MusicOpenAppSettings()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicOpenAppSettings();
	}
	
	/// <summary>
	/// The picker and status calls return nothing, so any result cannot come back through the call
	/// itself.
	/// </summary>
	public static void MusicShowLocalMusicPicker()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicShowLocalMusicPicker();
	}

	public static void MusicCheckLocalMusicStatus()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicCheckLocalMusicStatus();
	}

	public static void MusicPlayLocalMusicByID(string persistentId)
	{
		// Off iOS, the id is only logged, so callers can run unchanged on other platforms.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_musicPlayLocalMusicByID(persistentId);
		else
			Debug.Log("MusicPlayLocalMusicByID: persistentId: " + persistentId);
	}

	public static void MusicShowAppleMusicSearch(string countryCode)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicShowAppleMusicSearch(countryCode);
	}

	public static void MusicCheckAppleMusicStatus()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicCheckAppleMusicStatus();
	}

	public static bool MusicIsAppleMusicAvailable()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			return _musicIsAppleMusicAvailable();

		// Off iOS, availability is random: a Random.value below 0.8 gives true about four times in
		// five. Each draw is logged as an error so it stays visible.
		var random = UnityEngine.Random.value < 0.8f;
		Debug.LogError("MusicIsAppleMusicAvailable: editor random: " + random);
		return random;
	}

	public static void MusicPlayAppleMusicByTrackID(string trackId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicPlayAppleMusicByTrackID(trackId);
		else
			Debug.Log("MusicPlayAppleMusicByTrackID: trackId: " + trackId);
	}
	
	/// <summary>
	/// Off iOS, these requests only log their name.
	/// </summary>
	public static void MusicCheckAppleMusicSubscription()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicCheckAppleMusicSubscription();
		else
			Debug.Log("MusicCheckAppleMusicSubscription.");
	}

	public static void MusicGetTheCountryCode()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_musicGetTheCountryCode();
		else
			Debug.Log("MusicGetTheCountryCode.");
	}
}
