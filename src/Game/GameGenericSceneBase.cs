/*
 * Base scene behaviour that, once loading finishes, plays the scene's background music, shows a
 * purchase popup if the scene is locked, and logs entry analytics. It creates or reuses the main
 * role character. Stored face, skin and hair settings are applied only the first time a role is
 * loaded, and the character is hidden and reset on cleanup. PlayStart starts a per-scene duration
 * timer and sends entry events for every scene except Map, and PlayEnd ends the timer.
 * SendSceneEntry stores the entry source, lock status and progress type in static GameFlurry
 * fields, which SendAppClosed reuses when the app pauses or quits.
 */
using ZenmeNia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class GameGenericSceneBase : TallenorGenericSceneBase
	{
		
		/// <summary>
		/// Filled in initScene from the TallenorRoot instance, after the base scene setup has run.
		/// </summary>
		public GameAnimatorData gameAnimatorData;
		[Inject]
		public GameGlobalData 			gameGlobalData 			{ get; set; }
		[Inject]
		public TallenorRoleControl 			roleControl 			{ get; set; }
		[Inject]
		public TallenorRemovePopupSignal 	removePopup 			{ get; set; }
		[Inject]
		public GameFingerGestureControl fingerGestureControl 	{ get; set; }
		[Inject]
		public GameHomeData 			homeData 				{ get; set; }
		[Inject]
		public TallenorPopupClosedSignal 	popupCloseSignal 		{ get; set; }
		[Inject]
		public TabTale.LocationClosedSignal locationClosedSignal { get; set; }
		[Inject]
		public TabTale.MusicManager 	musicManager 			{ get; set; }

		protected TallenorRoleEntity[] m_Roles;
		public TallenorRoleEntity[] Roles
		{
			get{return m_Roles;}
		}

		/// <summary>
		/// Scene entered when the Common_Ok button is clicked.
		/// </summary>
		public TallenorSceneID 				m_NextSceneID;
		/// <summary>
		/// Null until initCharacter creates the role, and set back to null by cleanCharacter, so
		/// the role is set up at most once per load.
		/// </summary>
		protected TallenorRoleEntity 		m_CurRole;
		/// <summary>
		/// Set true only by AddSceneLock and cleared only in OnPopupClose, once the scene no longer
		/// reports as locked.
		/// </summary>
		protected bool 					m_SceneLock = false;

		/// <summary>
		/// Assigned in PlayStart, so ResumeBGMusic depends on PlayStart having run first.
		/// </summary>
		private TabTale.SoundManager 	soundManager;

		protected override void initScene ()
		{
			base.initScene ();
			gameAnimatorData = TallenorRoot.GetInstance<GameAnimatorData> ();
		}

		protected override void OnLoadingFinished ()
		{
			base.OnLoadingFinished ();
			GlobalData.bgAudioID = GlobalData.GetSceneBG (GlobalData.CurSceneID,gameGlobalData.curRole);
            
            TallenorAudio.PlayBgMusic(GlobalData.GetSceneBG(GlobalData.CurSceneID, gameGlobalData.curRole));

			// Runs before the event data is built, so the "locked"/"unlocked" suffix on the scene
			// name matches the current lock state.
			AddSceneLock();

			string sceneEntryEvent = string.Empty;
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// For example, a scene name X in a locked scene gives "X_locked".
			dic.Add("Scene",string.Format("{0}_{1}",GameFlurry.GetSceneFlurryName(m_SceneID,GlobalData.curRole,GlobalData.ActivityOpen), m_SceneLock ? "locked" :"unlocked"));

			if (GlobalData.curRole == GameRoleID.Ballet) {
				sceneEntryEvent = "Scene_Entries_Ballerina";
			} else if(GlobalData.curRole == GameRoleID.HipHop){
				sceneEntryEvent = "Scene_Entries_HipHop";
			}
			TallenorFlurry.LogEvent(sceneEntryEvent,dic);
            
			// The counter grows only if all of these hold: the first-time flow is done, the role
			// has 3 stars or Dancepack is bought, the scene is neither CoverPage nor Map, and the
			// scene is unlocked. It is saved right away.
			if(GlobalData.FirstTimeFlowFinished)
			{
				if(GlobalData.curRoleInfos.curStarNum == 3 || TallenorStoreControl.Instance.IsPurchased(TallenorStoreID.Dancepack))
				{
					if(m_SceneID != TallenorSceneID.CoverPage && m_SceneID != TallenorSceneID.Map)
					{
						if(!m_SceneLock)
						{
							GlobalData.curRoleInfos.Star3ReachedEnteredTimes ++;
							
							GlobalData.SaveRoleInfos();
							
							Dictionary<string,object> dict = new Dictionary<string,object>();
							dict.Add("Count",GlobalData.curRoleInfos.Star3ReachedEnteredTimes.ToString());
							TallenorFlurry.LogEvent("Scenes_entered_after_3stars_reached",dict);
						}
					}
				}
			}
		}

		protected void AddSceneLock()
		{
			// Can only set the lock flag; clearing it is left to OnPopupClose.
			if(GlobalData.IsSceneLock(GlobalData.CurSceneID))
			{
				m_SceneLock = true;
				TallenorMainController.ShowSceneLockPopup(GlobalData.GetSceneStoreID(GlobalData.CurSceneID));
			}
		}

		protected override void AddListeners ()
		{
			base.AddListeners ();
			popupCloseSignal.AddListener(OnPopupClose);
			
			locationClosedSignal.AddListener( OnLocationClosed );
		}

		protected override void RemoveListeners ()
		{
			base.RemoveListeners ();
			popupCloseSignal.RemoveListener(OnPopupClose);	
			
			locationClosedSignal.RemoveListener( OnLocationClosed );

		}

		protected virtual void OnPopupClose(string key)
		{
			// Only these three popup keys can unlock the scene; any other closed popup is ignored.
			if(key == "MiniStore" || key == "MainStore" || key == "SceneLock")
			{
				if(!GlobalData.IsSceneLock(GlobalData.CurSceneID))
				{
					m_SceneLock = false;
					
					// Map is skipped because PlayStart and PlayEnd never time Map.
					if(GlobalData.CurSceneID != TallenorSceneID.Map)
					{
						// Closes the running duration timer and starts a new one now that the
						// scene is unlocked; both event names are built from the current lock
						// state.
						EndSceneDuration();
						StartSceneDuration();
					}
				}
			}
		}

		protected override void initCharacter ()
		{
			base.initCharacter ();
			if(m_CurRole == null)
			{
				m_CurRole = CreateOrGetMainRole(gameGlobalData.curRole);

				// Hair and pants are applied each time a role is created here, unlike the face
				// settings below.
				gameGlobalData.ChangeHair(m_CurRole);

				gameGlobalData.AddHiphopPantsCloth(m_CurRole);

				roleControl.CurRole = m_CurRole;
			}

		}

		protected TallenorRoleEntity CreateOrGetMainRole(GameRoleID pRoleID)
		{
			TallenorRoleEntity mainRole = null;
			string roleName = gameGlobalData.m_RoleBaseInfoDic[pRoleID];
			// The role's base name is passed as both arguments.
			mainRole = roleControl.GetOrCreateMainRole(roleName,roleName);
			mainRole.transform.localPosition = Vector3.zero;
			mainRole.transform.localEulerAngles = Vector3.zero;
			
			// LoadedRole records which roles already have their face, skin and hair colour
			// applied, so these stored settings are set only on a role's first load.
			if(!gameGlobalData.LoadedRole.Contains(pRoleID))
			{
				gameGlobalData.LoadedRole.Add(pRoleID);
				GameRoleDB roleDB = gameGlobalData.roleInfos(pRoleID);

				homeData.SetEyeBall(mainRole,roleDB.eyeball);
				homeData.SetEyeBrow(mainRole,roleDB.eyebrow);
				homeData.SetEyeSize(mainRole,roleDB.eyesize);
				homeData.SetFaceSize(mainRole,roleDB.facesize);
				homeData.SetMouthSize(mainRole,roleDB.mouthsize);
				homeData.SetNoseSize(mainRole,roleDB.nosesie);
				homeData.SetSkinColor(mainRole,roleDB.skincolor);

				HairColorData.Instance.SetHairMaterial(mainRole,gameGlobalData.roleInfos(pRoleID).hairColorIndex);
			}


			return mainRole;
		}

		protected override void cleanCharacter ()
		{
			if(m_CurRole != null)
			{
				// Resets the role container's transform and hides and stops the role before
				// dropping the reference, then lets the base class clean up.
				roleControl.transform.localPosition = Vector3.zero;
				roleControl.transform.localScale = Vector3.one;
				roleControl.transform.localEulerAngles = Vector3.zero;
				
				m_CurRole.gameObject.SetActive(false);
				m_CurRole.transform.localPosition = Vector3.zero;
				m_CurRole.transform.localEulerAngles = Vector3.zero;

				m_CurRole.Animation.SetAutoSwithEnable(false);
				m_CurRole.Animation.animator.Stop();

				m_CurRole = null;
			}
			base.cleanCharacter ();
		}

		protected override void OnButtonClickWithButtonId (TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
			switch(buttonID)
			{
			case TallenorUIButtonID.Common_Ok:
				// Marks the entry source so that SendSceneEntry in the next scene reports
				// From_Done_Click.
				GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Done_Click;

				TallenorMainController.EnterScene(m_NextSceneID);
				break;

			case TallenorUIButtonID.Common_MainStore:
				TallenorMainController.ShowMainStorePopup(button.transform.position);
				break;
			default:
 				base.OnButtonClickWithButtonId (button, buttonID);
				break;
			}
		}

		public override void Clear ()
		{
			TallenorSignals.TallenorCloseAllStoryDialog.Dispatch();
			// Dialogs, makeup flag and dress state are reset before the base Clear runs.
			GlobalData.flowEnterMakeup = false;
			TallenorSignals.DressClothStateSignal.Dispatch(false);
			base.Clear ();
		}

		public void FaceToCamera()
		{
			if(m_CurRole != null)
			{
				CCAction.Stop(m_CurRole.gameObject);
				Vector3 forward = Camera.main.transform.position - m_CurRole.transform.position;
				// Zeroing y keeps the turn around the vertical axis only.
				forward.y = 0;
				Quaternion mRot = Quaternion.LookRotation(forward);
				
				float rotAngle = Quaternion.Angle(m_CurRole.transform.rotation, mRot);
				if (rotAngle > 0.1f)
				{
					// The tween time grows with the angle: a 180° turn takes 0.5 s, and turns of
					// 0.1° or less are skipped.
					LeanTween.rotateY(m_CurRole.gameObject, mRot.eulerAngles.y, rotAngle / 360.0f).setEase(LeanTweenType.easeOutQuad);
				}
			}	
		}

		protected override void PlayStart ()
		{
			base.PlayStart ();
			if(GlobalData.CurSceneID != TallenorSceneID.Map)
			{
				StartSceneDuration();

				SceneEntryEvent();
				SendSceneEntry();
			}

			// Cached here for ResumeBGMusic.
			soundManager = TallenorRoot.GetInstance<TabTale.SoundManager>();                
            
		}

		protected override void PlayEnd ()
		{
			base.PlayEnd ();
			if(GlobalData.CurSceneID != TallenorSceneID.Map)
			{
				EndSceneDuration();
			}
		}

		void OnApplicationQuit()
		{
			SendAppClosed();
		}
		
		/// <summary>
		/// App_Closed is sent only on pause, not on resume.
		/// </summary>
		void OnApplicationPause(bool isPause)
		{
			if(isPause)
			{
				SendAppClosed();
			}
		}

		protected void StartSceneDuration(string sceneName = "")
		{
			string sceneDurationEvent = sceneName;
			// An empty argument means the name is built from the current scene, such as
			// "<scene>_duration_unlocked".
			if(sceneDurationEvent == string.Empty)
			{
				sceneDurationEvent = GetSceneDurationEventName(GlobalData.CurSceneID);
			}

			TallenorFlurry.TimeStart(sceneDurationEvent);
		}

		protected void EndSceneDuration(string sceneName = "")
		{
			string sceneDurationEvent = sceneName;
			if(sceneDurationEvent == string.Empty)
			{
				sceneDurationEvent = GetSceneDurationEventName(GlobalData.CurSceneID);
			}

			TallenorFlurry.TimeEnd(sceneDurationEvent);
		}

		private string GetSceneDurationEventName(TallenorSceneID sceneID)
		{
			// The suffix depends on whether the scene is locked right now, so a start and end made
			// on either side of an unlock get different names.
			string sceneDurationEvent = GameFlurry.GetSceneFlurryName(sceneID,GlobalData.curRole,GlobalData.ActivityOpen);

			if(GlobalData.IsSceneLock(sceneID))
			{
				sceneDurationEvent += "_duration_locked";
			}
			else
			{
				sceneDurationEvent += "_duration_unlocked";
			}

			return sceneDurationEvent;
		}

		//Game_Duration Session_Number
		[Inject]
		public TallenorGlobalRecordModel GlobalRecordModel { get; set; }

		/// <summary>
		/// Logs Game_Duration, Session_Number and a star count. A non-empty argument is used as the
		/// full event name.
		/// </summary>
		protected void SceneEntryEvent(string sceneLock = "")
		{
			
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("Game_Duration", GlobalRecordModel.GameDuration);
			dic.Add("Session_Number", GlobalRecordModel.SessionNumber);
			int starNum = GlobalData.curRoleInfos.curStarNum;
			// Buying Dancepack reports the star count as "3" whatever the stored count is; for
			// example, 1 star plus the purchase gives "3".
			if(GlobalData.IsPurchased(TallenorStoreID.Dancepack))
			{
				starNum = 3;
			}
			dic.Add("Progress", starNum.ToString());

			string sceneEntryEvent = sceneLock;
			if(sceneEntryEvent == string.Empty)
			{
				sceneEntryEvent = GetSceneEntryEventName(GlobalData.CurSceneID);
			}

			TallenorFlurry.LogEvent(sceneEntryEvent,dic);

		}

		private string GetSceneEntryEventName(TallenorSceneID sceneID)
		{
			string sceneEntryEvent = GameFlurry.GetSceneFlurryName(sceneID,GlobalData.curRole,GlobalData.ActivityOpen);

			if(GlobalData.IsSceneLock(sceneID))
			{
				sceneEntryEvent  += "_entry_locked";
			}
			else
			{
				sceneEntryEvent += "_entry_unlocked";
			}

			return sceneEntryEvent;
		}

		//Scene_Entry
		protected void SendSceneEntry(string pSceneLock = "")
		{
			// Stored statically so that SendAppClosed can report the same status later.
			GameFlurry.m_CurSceneLockStatus = pSceneLock;
			if(GameFlurry.m_CurSceneLockStatus == string.Empty)
			{
				GameFlurry.m_CurSceneLockStatus = GetSceneLockStatus(GlobalData.CurSceneID);
			}

			// A pending special source wins once and is then cleared. CoverPage or Map count as
			// From_Other, and coming from Map counts as From_Map_Click. Otherwise the previous
			// source is kept.
			if(GameFlurry.m_SpecialSceneEntryFrom != SceneEntryFrom.None)
			{
				GameFlurry.m_CurSceneEntryFrom = GameFlurry.m_SpecialSceneEntryFrom;
				GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.None;
			}
			else if(GlobalData.CurSceneID == TallenorSceneID.CoverPage || GlobalData.CurSceneID == TallenorSceneID.Map)
			{
				GameFlurry.m_CurSceneEntryFrom = SceneEntryFrom.From_Other;
			}
			else if(GlobalData.FrontSceneID == TallenorSceneID.Map)
			{
				GameFlurry.m_CurSceneEntryFrom = SceneEntryFrom.From_Map_Click;
			}

			// Progress type is 1 before the first-time flow ends; after that it is 0 for map
			// entries and 2 for all others.
			if(!gameGlobalData.FirstTimeFlowFinished)
			{
				GameFlurry.m_CurProgressType = SceneProgressType.Progress_1;
			}
			else
			{
				if(GameFlurry.m_CurSceneEntryFrom == SceneEntryFrom.From_Map_Click)
				{
					GameFlurry.m_CurProgressType = SceneProgressType.Progress_0;
				}
				else
				{
					GameFlurry.m_CurProgressType = SceneProgressType.Progress_2;
				}
			}

			Dictionary<string, object> dic = new Dictionary<string, object>();
			switch(GameFlurry.m_CurSceneEntryFrom)
			{
			case SceneEntryFrom.From_Done_Click:
				// FunnelSceneCount grows only for Done-click entries, and the progress field below
				// reports the new value.
				GlobalRecordModel.FunnelSceneCount++;
				// For example, "2_X_unlocked" once the first-time flow is finished, or
				// "1_X_unlocked" before that.
				dic.Add("From_Done_Click",(GlobalData.FirstTimeFlowFinished ? "2_" : "1_")+GameFlurry.m_CurSceneLockStatus);
				break;
			case SceneEntryFrom.From_Map_Click:
				dic.Add("From_Map_Click",GameFlurry.m_CurSceneLockStatus);
				break;
			case SceneEntryFrom.From_Invite_Click:
				dic.Add("From_Invite_Click",GameFlurry.m_CurSceneLockStatus);
				break;
			case SceneEntryFrom.From_Other:
				dic.Add("From_Other",GameFlurry.m_CurSceneLockStatus);
				break;
			}
            
			switch(GameFlurry.m_CurProgressType)
			{
			case SceneProgressType.Progress_0:
				dic.Add("0_Progress",GlobalRecordModel.FunnelSceneCount);
				break;
			case SceneProgressType.Progress_1:
				dic.Add("1_Progress",GlobalRecordModel.FunnelSceneCount);
				break;
			case SceneProgressType.Progress_2:
				dic.Add("2_Progress",GlobalRecordModel.FunnelSceneCount);
				break;
			}
            

			TallenorFlurry.LogEvent("Scene_Entry",dic);
		}

		private string GetSceneLockStatus(TallenorSceneID sceneID)
		{
			string sceneLockStatus = GameFlurry.GetSceneFlurryName(sceneID,GlobalData.curRole,GlobalData.ActivityOpen);
			
			if(GlobalData.IsSceneLock(sceneID))
			{
				sceneLockStatus += "_locked";
			}
			else
			{
				sceneLockStatus += "_unlocked";
			}
			
			return sceneLockStatus;
		}

		//App_Closed
		protected void SendAppClosed()
		{
			// Nothing is logged while the stored lock status is empty.
			if(GameFlurry.m_CurSceneLockStatus == string.Empty)
			{
				return;
			}

			Dictionary<string, object> dic = new Dictionary<string, object>();
			// Sends the same fields as Scene_Entry from the stored static state, but does not
			// change FunnelSceneCount.
			switch(GameFlurry.m_CurSceneEntryFrom)
			{
			case SceneEntryFrom.From_Done_Click:
				dic.Add("From_Done_Click",(GlobalData.FirstTimeFlowFinished ? "2_" : "1_")+GameFlurry.m_CurSceneLockStatus);
				break;
			case SceneEntryFrom.From_Map_Click:
				dic.Add("From_Map_Click",GameFlurry.m_CurSceneLockStatus);
				break;
			case SceneEntryFrom.From_Invite_Click:
				dic.Add("From_Invite_Click",GameFlurry.m_CurSceneLockStatus);
				break;
			case SceneEntryFrom.From_Other:
				dic.Add("From_Other",GameFlurry.m_CurSceneLockStatus);
				break;
			}
			
			switch(GameFlurry.m_CurProgressType)
			{
			case SceneProgressType.Progress_0:
				dic.Add("0_Progress",GlobalRecordModel.FunnelSceneCount);
				break;
			case SceneProgressType.Progress_1:
				dic.Add("1_Progress",GlobalRecordModel.FunnelSceneCount);
				break;
			case SceneProgressType.Progress_2:
				dic.Add("2_Progress",GlobalRecordModel.FunnelSceneCount);
				break;
			}

			TallenorFlurry.LogEvent("App_Closed",dic);
		}


		void OnLocationClosed( TabTale.Publishing.LocationResult result)
		{		
			
			Debug.LogError("TallenorAudio.IsOn is : " + TallenorAudio.IsOn + "result is : " + result );
			
			// Counted each time a location closes, before the music is resumed.
			gameGlobalData.ShowCBTime++;
			
			Debug.LogError("showCBtimes:"+gameGlobalData.ShowCBTime);
							
			ResumeBGMusic();
		}
		
		protected void ResumeBGMusic()
		{
			// Music is always stopped first; if audio is off, all sounds are stopped and nothing
			// restarts.
			TallenorAudio.StopBgMusic();
			if (TallenorAudio.IsOn == false) {
				TallenorAudio.StopAll();
				return;	
			}	
			
			soundManager.UnMuteSoundLayer( TabTale.SoundLayer.Main );			
			soundManager.UnMuteSoundLayer( TabTale.SoundLayer.Music );
			
			Debug.LogError("musicManager Is null:" + (musicManager == null));
			
			// Restarts only when no music is playing and a background audio id is set.
			if (musicManager.MusicIsPlaying() != true) {

				Debug.LogError("gameGlobalData is null:" + (gameGlobalData == null));
				Debug.LogError("bgAudioID Is null:" + (gameGlobalData .bgAudioID == null));
				if (string.IsNullOrEmpty (gameGlobalData.bgAudioID) != true) {
					StartCoroutine (PlayBgMusic ());	
				}		
			}	
		}	
		
		IEnumerator PlayBgMusic()
		{
			// Waits for the end of the current frame before starting playback.
			yield return new WaitForEndOfFrame();
			
			TallenorAudio.PlayBgMusic( gameGlobalData.bgAudioID  );
		}
		
	}
}
