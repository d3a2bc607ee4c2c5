/*
 * Turns string-only callbacks into typed strange signals for the music feature. Each handler takes
 * at most one string, parses it where needed, logs it under Tag and dispatches the matching
 * injected signal. The local-library and Apple Music variants share one helper and differ only in
 * the bool flag they pass on. No handler keeps state between calls, so the callbacks may arrive in
 * any order.
 */
using System;
using UnityEngine;



namespace TabTale
{
    /// <summary>
    /// Unity interface with the app and music kit.
    /// </summary>
    public class MusicManagerEvents : GameView
    {
		private const string Tag = "MusicManagerEvents";

		[Inject]
		public MusicPickedSongSignal pickedSongSignal { get; set; }

		[Inject]
        public MusicUserDidCancelPickingSignal userDidCancelSongPicking { get; set; }

		[Inject]
        public MusicReceivedMusicStatusSignal receivedMusicStatusSignal { get; set; }

		[Inject]
        public MusicSongPlayingFinishSignal songPlayingFinishSignal { get; set; }
   
		[Inject]
        public MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }
  
		[Inject]
        public MusicGetCountryCodeFinishedSignal getCountryCodeFinishedSignal { get; set; }
      
		[Inject]
        public MusicCheckAppleMusicsubscriptionFinishedSignal checkAppleMusicsubscriptionFinishedSignal { get; set; }
      
        /// <summary>
        /// Local and Apple Music status share the same parsing and the same signal, so listeners
        /// cannot tell the two apart.
        /// </summary>
        private void OnReceivedLocalMusicStatus(String musicStatus)
        {
            OnMusicStatusReceived(musicStatus);
        }

        private void OnReceivedAppleMusicStatus(String musicStatus)
        {
            OnMusicStatusReceived(musicStatus);
        }

        private void OnMusicStatusReceived(String musicStatus)
        {
            // int.Parse throws on non-numeric text, and then no signal is dispatched; the text "2"
            // is sent as (MusicStatus)2.
            var statusInt = int.Parse(musicStatus);

            logger.Log(Tag, "ReceivedLocalMusicStatus : " + statusInt);

            receivedMusicStatusSignal.Dispatch((MusicStatus) statusInt);
        }
              
        private void OnPickedSongFromLocalMusic(String songId)
        {
            OnSongPicked(songId, false);
        }

        public void OnUserDidCancelPicking()
        {
            OnSongPickingCanceled(false);
        }

        private void OnPickedSongFromAppleMusic(String songId)
        {
            OnSongPicked(songId, true);
        }
      
        public void OnUserDidCancelAppleMusic()
        {
            OnSongPickingCanceled(true);
        }
       
        private void OnSongPicked(string songId, bool isAppleMusic)
        {
			logger.Log(Tag, "OnSongPicked: " + songId + ", apple music: " + isAppleMusic);

			// MusicSongInfo.Create bundles the song id and the source flag for listeners.
			pickedSongSignal.Dispatch(MusicSongInfo.Create(songId, isAppleMusic));
        }
       
		void OnSongPickingCanceled(bool isAppleMusic)
        {
			logger.Log(Tag, "OnSongPickingCanceled: apple music: " + isAppleMusic);

			// The bool tells listeners which picker was dismissed.
			userDidCancelSongPicking.Dispatch(isAppleMusic);
        }

        private void OnSongPlayingFinished()
        {
			logger.Log(Tag, "OnSongPlayingFinished. ");

			songPlayingFinishSignal.Dispatch();
        }

        public void OnAppleMusicPlayingSuccess(String result)
        {
			logger.Log(Tag, "OnAppleMusicPlayingSuccess: " + result);

            var boolResult = false;
            // bool.TryParse accepts only true or false text in any case, so "1" or "yes" leaves
            // boolResult false.
            bool.TryParse(result, out boolResult);

			songIsPreparedToPlaySignal.Dispatch(boolResult);

		}

        private void OnGetTheCountryCodeFinished(String countryCode)
        {
			logger.Log(Tag, "OnGetTheCountryCodeFinished: " + countryCode);

			getCountryCodeFinishedSignal.Dispatch(countryCode);
        }
            
        private void OnCheckAppleMusicsubscription(string result)
        {
			logger.Log(Tag, "OnCheckAppleMusicsubscription: " + result);

            var boolResult = false;
            // This uses the same parsing as above, so unparseable text reports false.
            bool.TryParse(result, out boolResult);
			
			checkAppleMusicsubscriptionFinishedSignal.Dispatch(boolResult);
        }
    }
}
