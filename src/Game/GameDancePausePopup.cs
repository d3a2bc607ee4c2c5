/*
 * A pause popup that freezes game time and pauses whichever audio is running. On close it restores
 * both, and if the back-to-map button was pressed it enters the map scene. Init records which
 * audio source was active, so ClosePopup resumes that same one.
 */
using UnityEngine;
using ZenmeNia;
namespace Game 
{
	public class GameDancePausePopup : TallenorGenericPopupBase
	{
		[Inject]
		public GameDanceData danceData{ get; set;}
		[Inject]
		public TabTale.MusicManager musicManager{ get; set;}

		private bool mBackToMap = false;
		private bool m_CurPlayMusicSong;

		protected override void Init(){
			TallenorMainController.Instance.TouchEnable = true;
			m_CurPlayMusicSong = musicManager.MusicIsPlaying ();

			if (m_CurPlayMusicSong) {
				musicManager.MusicPause ();
			} else {
				TallenorAudio.PauseBgMusic (true);
			}
			Time.timeScale = 0;
			base.Init();
		}
		protected override void OnButtonClickWithButtonName(string buttonName){
			base.OnButtonClickWithButtonName(buttonName);
			if (buttonName == "DancePauseBackMap") {
				mBackToMap = true;
			}
			CloseBtnClick ();
		}

		protected override void ClosePopup(){
			base.ClosePopup ();
			// Restored before any scene change, so the map scene does not start with time frozen.
			Time.timeScale = 1;
			if (m_CurPlayMusicSong) {
				musicManager.MusicPlay ();
			} else {
				TallenorAudio.PauseBgMusic (false);
			}
			if (mBackToMap) {
				TallenorMainController.EnterScene (TallenorSceneID.Map);
			}
		}
	}
}
