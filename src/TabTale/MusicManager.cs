/*
 * A music service whose every call gives a fixed answer. Playback calls do nothing, status checks
 * resolve to Denied or false, the country code resolves to EN, and the pickers at once report the
 * user cancelling. Init, run after injection, creates a persistent GameObject named iOSMusic
 * carrying MusicManagerEvents, through which those cancel and playback results are raised. It must
 * therefore run before any method that uses _musicManagerEvents.
 */
using UnityEngine;
using RSG;

namespace TabTale
{
	public class MusicManager
	{
		private MusicManagerEvents _musicManagerEvents;

		public MusicManager()
		{
		}

		[Inject]
		public MusicReceivedMusicStatusSignal receivedMusicStatusSignal { get; set; }

		[Inject]
		public MusicCheckAppleMusicsubscriptionFinishedSignal checkAppleMusicsubscriptionFinishedSignal { get; set; }

		[Inject]
		public MusicGetCountryCodeFinishedSignal getCountryCodeFinishedSignal { get; set; }

		private System.Action < MusicStatus > OnReceivedStatus;
		private System.Action < bool > OnReceivedSubscriptionStatus;
		private System.Action<string> OnGetCountryCodeFinished;

		[PostConstruct]
		public void Init()
		{
			GameObject eventsObject = new GameObject();
			eventsObject.name = "iOSMusic";
			Object.DontDestroyOnLoad(eventsObject);
			_musicManagerEvents = eventsObject.AddComponent<MusicManagerEvents>();
		}

		public bool MusicIsPlaying()
		{
			// Always false, so callers such as the pause popup take their background-music path
			// instead.
			return false;
		}

		public void MusicPlay()
		{

		}

		public void MusicStop()
		{

		}

		public void MusicPause()
		{

		}

		public void MusicSetLoop(bool loop)
		{

		}

		public void MusicOpenAppSettings()
		{

		}

		public void MusicPlayBySongInfo(MusicSongInfo songInfo)
		{
			// Only Apple Music songs produce a callback, a playback result of the string false;
			// other songs get no response at all.
			if (songInfo.IsSongFromAppleMusic)
			{
				_musicManagerEvents.OnAppleMusicPlayingSuccess("false");
			}
		}
		
		public Promise<MusicStatus> MusicCheckLocalMusicStatus()
		{
			// Resolved before it is returned, so handlers attached by the caller run as soon as
			// they are attached.
			Promise<MusicStatus> promise = new Promise<MusicStatus>();
			promise.Resolve(MusicStatus.Denied);
			return promise;
		}
		
		public void MusicShowLocalMusicPicker()
		{
			_musicManagerEvents.OnUserDidCancelPicking();
		}
		
		public Promise<MusicStatus> MusicCheckAppleMusicStatus()
		{
			Promise<MusicStatus> promise = new Promise<MusicStatus>();
			promise.Resolve(MusicStatus.Denied);
			return promise;
		}
		
		public void MusicShowAppleMusicSearch(string countryCode = "")
		{
			_musicManagerEvents.OnUserDidCancelAppleMusic();
		}
		
		public bool MusicIsAppleMusicAvailable()
		{
			return false;
		}
		
		public Promise<bool> MusicCheckAppleMusicSubscription()
		{
			Promise<bool> promise = new Promise<bool>();
			promise.Resolve(false);
			return promise;
		}
		
		public Promise<string> MusicGetTheCountryCode()
		{
			Promise<string> promise = new Promise<string>();
			promise.Resolve("EN");
			return promise;
		}
	}
	
}
