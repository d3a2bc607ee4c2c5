/*
 * Runs song picking and background music for the dance scene. OnClickPickMusicButton checks muting
 * first. CheckStatusAndShowMusicPopup then checks the network, Apple Music availability and
 * authorization, records whether permission was asked, and opens the source popup. Button names
 * sent through musicButtonSignal then open the local library picker, Apple Music search or
 * settings. A picked song is stored on the injected dance data, and havePickedSong then sends
 * every play, stop and pause call to the music manager instead of the scene AudioSource under
 * curMusicParent. The first registered instance becomes the static Instance, and only that
 * instance's unregister clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;
using ZenmeNia;
using TabTale;
using strange.extensions.signal.impl;

/// <summary>
/// Raised with no arguments after a song has been picked, the default background music stopped and
/// all modals closed.
/// </summary>
public class MusicSuccessPlaySignal : Signal
{

}

public class GameMusicControl : GameView
{
    #region Singleton

    private static GameMusicControl m_Instance = null;

    public static GameMusicControl Instance
    {
        get
        {
            return m_Instance;
        }
    }

    #endregion
    #region injection signals
    [Inject]
    public MusicManager musicManager { get; set; }
    [Inject]
    public SoundManager soundManager { get; set; }

    [Inject]
    public Game.GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public MusicButtonSignal musicButtonSignal { get; set; }

    [Inject]
    public NetworkCheck networkCheck { get; set; }

    [Inject]
    public IModalityManager modalityManager { get; set; }

    [Inject]
    public MusicSuccessPlaySignal successPlaySignal { get; set; }

    [Inject]
    public GameGlobalData m_GameData { get; set; }

    [Inject]
    public GameDanceData danceData { get; set; }

    [Inject]
    public MusicPickedSongSignal pickedSongSignal { get; set; }

    [Inject]
    public MusicUserDidCancelPickingSignal userDidCancelSongPicking { get; set; }

    [Inject]
    public MusicSongIsPreparedToPlaySignal songIsPreparedToPlaySignal { get; set; }

    #endregion

    #region Register
    protected override void OnRegister()
    {
        base.OnRegister();
        // Only the first instance claims the singleton; later instances still register, but
        // Instance keeps pointing at the first one.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        // Both conditions nest, so the availability event is logged, and the cached check first
        // runs here, only in the Dance scene.
        if (m_GameData.CurSceneID == TallenorSceneID.Dance)
        if (MusicPluginIsAvailable)
        {
            TallenorFlurry.LogEvent("UM_Upload_Music_Available");
        }
    }

    protected override void OnUnRegister()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
        base.OnUnRegister();
    }
    #endregion

    #region Listeners

    protected override void AddListeners()
    {
        base.AddListeners();

        pickedSongSignal.AddListener(OnPickSongEvent);
        userDidCancelSongPicking.AddListener(OnCancelSongPickEvent);
        songIsPreparedToPlaySignal.AddListener(OnSongIsPreparedToPlay);

        musicButtonSignal.AddListener(ProcessNameButtonClick);
    }

    
    protected override void RemoveListeners()
    {
        pickedSongSignal.RemoveListener(OnPickSongEvent);
        userDidCancelSongPicking.RemoveListener(OnCancelSongPickEvent);
        songIsPreparedToPlaySignal.RemoveListener(OnSongIsPreparedToPlay);
        
        musicButtonSignal.RemoveListener(ProcessNameButtonClick);

        base.RemoveListeners();
    }

    #endregion

    #region check is apple music available on device

    private bool m_MusicPluginIsAvailable;

    public bool MusicPluginIsAvailable
    {
        get
        {
            if (!m_MusicPluginIsChecked)
            {
                // Computed once per instance and cached, and both the service permission and Apple
                // Music availability must hold. A false result is cached as well, so later changes
                // in either are not picked up.
                m_MusicPluginIsAvailable = TallenorGcGpgsService.Instance.IsGcGpgsAllowed && musicManager.MusicIsAppleMusicAvailable();
                m_MusicPluginIsChecked = true;
            }
            return m_MusicPluginIsAvailable;
        }
    }
    private bool m_MusicPluginIsChecked;

    #endregion

    #region Music Picker

    private TallenorUIPopupView m_CurrMusicPopupView;

    /// <summary>
    /// Persistent record key. It is reset to false when authorization fails, so the first-ask
    /// events fire again on the next attempt.
    /// </summary>
    private const string RecordKey_Music_Permission_Asked = "music_permission_asked";

    private IEnumerator CheckStatusAndShowMusicPopup()
    {
        bool noInternet = !networkCheck.HasInternetConnection();
        bool noAppleMusic = !MusicPluginIsAvailable;
        // With no internet or no Apple Music, all checks are skipped and the source popup opens at
        // once, told which one is missing.
        if (!noInternet && !noAppleMusic)
        {
            bool asked = recordStateModel.GetBool(RecordKey_Music_Permission_Asked);
            if (!asked)
            {
                Dictionary<string, object> pFlurryDic = new Dictionary<string, object>();
                pFlurryDic.Add("Scene", "Main Dance Battle");
                TallenorFlurry.LogEvent("UM_Asking_Permission");
            }
            // Waits for the authorization check to finish; the step after it reads the outcome
            // through the AppleMusicAuthorization flag in GameMusicData.
            yield return GameMusicData.Instance.CheckMusicStatus<MusicStatus>(
                GameMusicStatusFlags.AppleMusicAuthorization,
                musicManager.MusicCheckAppleMusicStatus,
                result => result == MusicStatus.Authorized,
                MusicStatus.Authorized,
                MusicStatus.Denied);
            if (!GameMusicData.Instance.ContainAuthorizationStatusFlag(GameMusicStatusFlags.AppleMusicAuthorization))
            {
                recordStateModel.SetData(RecordKey_Music_Permission_Asked, false);
                // If authorization is not granted, the permission popup opens instead of the
                // source popup and the subscription check is skipped.
                ShowMusicPermissionPopup(true);
                yield break;
            }

            // asked was read before the check, so the granted event fires and the key is set only
            // on the first successful ask.
            if (!asked)
            {
                Dictionary<string, object> pFlurryDic = new Dictionary<string, object>();
                pFlurryDic.Add("Scene", "Main Dance Battle");
                TallenorFlurry.LogEvent("UM_Permissions_Granted");
                recordStateModel.SetData(RecordKey_Music_Permission_Asked, true);
            }

            // The subscription result is only recorded here; ProcessNameButtonClick later reads
            // its flag to choose between the in-game search and opening the Music app.
            yield return GameMusicData.Instance.CheckMusicStatus<bool>(
                GameMusicStatusFlags.AppleMusicSubscription,
                musicManager.MusicCheckAppleMusicSubscription,
                result => result,
                true,
                false);
        }
        ShowSelectMusicByPluginPopup(noInternet, noAppleMusic);
    }

    private void OpenLocalMusicPicker()
    {
        // Local library access is checked on every press of the device button, and looping is
        // turned on before the picker opens; a denial opens the permission popup in local library
        // mode.
        StartCoroutine(GameMusicData.Instance.CheckMusicStatus<MusicStatus>(
            GameMusicStatusFlags.LocalLibraryAuthorization,
            musicManager.MusicCheckLocalMusicStatus,
            result => result == MusicStatus.Authorized,
            MusicStatus.Authorized,
            MusicStatus.Denied,
            null,
            success =>
        {
            if (success)
            {
                musicManager.MusicSetLoop(true);
                musicManager.MusicShowLocalMusicPicker();
            }
            else
            {
                ShowMusicPermissionPopup(false);
            }
        }));
    }

    private void OpenAppleMusicSearch()
    {
        // Same flow as OpenLocalMusicPicker, but for Apple Music: the stored country code is
        // passed to the search, and a denial opens the permission popup in Apple Music mode.
        StartCoroutine(GameMusicData.Instance.CheckMusicStatus<MusicStatus>(
            GameMusicStatusFlags.AppleMusicAuthorization,
            musicManager.MusicCheckAppleMusicStatus,
            result => result == MusicStatus.Authorized,
            MusicStatus.Authorized,
            MusicStatus.Denied,
            null,
            success =>
        {
            if (success)
            {
                musicManager.MusicSetLoop(true);
                musicManager.MusicShowAppleMusicSearch(GameMusicData.Instance.CountryCode);
            }
            else
            {
                ShowMusicPermissionPopup(true);
            }
        }));
    }

    private void ShowSelectMusicByPluginPopup(bool noInternet, bool noAppleMusic)
    {
        // Opens the popup as a non-masked modal, then passes both flags to its view.
        IModalHandle pModalHandle = modalityManager.Add(new AppModalHandle(
                    "UIPrefabs/SelectMusicByPluginPopup", IModalMaskType.NonMasked), true, false);
        var pPopupView =
                    pModalHandle.Parent.GetComponentInChildren<GameMusicPopupView>();
        pPopupView.NoInternet = noInternet;
        pPopupView.NoAppleMusic = noAppleMusic;
    }

    private void ShowMusicPermissionPopup(bool isAppleMusic)
    {
        IModalHandle pModalHandle = modalityManager.Add(new AppModalHandle(
            "UIPrefabs/SelectMusicAppleMusicPermissionPopup", IModalMaskType.NonMasked), true, false);
        var pPopupView =
                    pModalHandle.Parent.GetComponentInChildren<GameMusicPermissionPopupView>();
        if (pPopupView != null)
        {
            // true comes from the Apple Music paths and false from the local library path.
            pPopupView.ShowMessageForAppleMusic = isAppleMusic;
        }
    }
    #endregion

    #region MusicManager Delegates

    /**
     * PickedSongEvent
     * 
     * event which is called upon successfuly picking a music from the device library or from AppleMusic
     */
   
    void OnPickSongEvent(MusicSongInfo songInfo)
    {
        Debug.LogError(this.GetType() + "->onPickSongEvent :  " + songInfo);
        // Setting havePickedSong sends all later play, stop and pause calls to the music manager.
        danceData.havePickedSong = true;
        danceData.pickedSongInfo = songInfo;
       if (songInfo.IsSongFromAppleMusic)
        {
            TallenorFlurry.LogEvent("UM_Song_Selected_AppleMusic");
            Dictionary<string, object> pFlurryDic = new Dictionary<string, object>();
            pFlurryDic.Add("Source", "Apple");
            TallenorFlurry.LogEvent("UM_Song_Selected", pFlurryDic);
        }
        else
        {
            TallenorFlurry.LogEvent("UM_Song_Selected_DeviceLibrary");
            Dictionary<string, object> pFlurryDic = new Dictionary<string, object>();
            pFlurryDic.Add("Source", "Device");
            TallenorFlurry.LogEvent("UM_Song_Selected", pFlurryDic);
        }
        // The default background music stops and all modals close before any listener of the
        // success signal runs.
        TallenorAudio.StopBgMusic();
        TallenorMainController.Instance.popManager.CloseAllModals();
        successPlaySignal.Dispatch();
    }

    void OnCancelSongPickEvent(bool isAppleMusic)
    {
        Debug.LogError(this.GetType() + "->onCancelSongPickEvent: apple music: " + isAppleMusic);
    }

    void OnSongIsPreparedToPlay(bool success)
    {
        if (!success)
        {
            // A song that fails to prepare clears the pick and falls back to the default music.
            ResumeDefaultMusic();
        }
    }

    #endregion

    #region Game functions

    public void PlayRecordMusic()
    {
        // With no model name set, the name is chosen by whether a song was picked. After
        // ResumeDefaultMusic clears both, the name becomes opera_stage_music_01 and no song starts
        // here.
        if (string.IsNullOrEmpty(danceData.currMusicModelName))
        {
            danceData.currMusicModelName = danceData.havePickedSong ? "opera_stage_music_unSelect" : "opera_stage_music_01";
        }
        if (danceData.havePickedSong)
        {
            musicManager.MusicSetLoop(true);
            musicManager.MusicPlayBySongInfo(danceData.pickedSongInfo);
        }
    }

    public void ResumeDefaultMusic()
    {
        
        // The pick is cleared before PlayRecordMusic runs, so that method picks the default name
        // and skips the music manager.
        danceData.currMusicModelName = string.Empty;
        danceData.havePickedSong = false;
        danceData.pickedSongInfo = null;
        PlayRecordMusic();
    }

    private void ProcessNameButtonClick(string pButtonName)
    {
        string pStatus = string.Empty;
        Dictionary<string,object> pFlurryDic = new Dictionary<string, object>();
        // Names not listed are ignored. Each popup button logs whether the device is online at the
        // moment of the tap.
        switch (pButtonName)
        {
            case "PickMusicClose":
                pStatus = networkCheck.HasInternetConnection() ? "online" : "offline";
                pFlurryDic = new Dictionary<string, object>();
                pFlurryDic.Add("Status", pStatus);
                TallenorFlurry.LogEvent("UM_Song_list_poup_click_close", pFlurryDic);
                break;
            case "PickMusicByDevice":
                pStatus = networkCheck.HasInternetConnection() ? "online" : "offline";
                pFlurryDic = new Dictionary<string, object>();
                pFlurryDic.Add("Status", pStatus);
                TallenorFlurry.LogEvent("UM_Song_list_poup_click_DeviceLibrary", pFlurryDic);
                OpenLocalMusicPicker();
                break;
            case "PickMusicByAppleMusic":
                pStatus = networkCheck.HasInternetConnection() ? "online" : "offline";
                pFlurryDic = new Dictionary<string, object>();
                pFlurryDic.Add("Status", pStatus);
                TallenorFlurry.LogEvent("UM_Song_list_poup_click_Apple_Music", pFlurryDic);

                // Without a recorded subscription, the Music app is opened by URL instead of the
                // in-game search.
                if (GameMusicData.Instance.ContainAuthorizationStatusFlag(
                                GameMusicStatusFlags.AppleMusicSubscription))
                {
                    OpenAppleMusicSearch();
                }
                else
                {
                    Application.OpenURL("music://");
                }
                break;
            case "PickMusicRequestPermission":
                // Opens the app's system settings page, where a denied permission can be granted.
                musicManager.MusicOpenAppSettings();
                break;
        }
    }

    public void OnClickPickMusicButton()
    {
        TallenorFlurry.LogEvent("UM_Upload_Music_Button_Clicked");
        // When the Music layer is muted, the mute popup is shown and none of the checks run.
        if (soundManager.IsLayerMuted(SoundLayer.Music))
        {
            TallenorMainController.ShowPopup("UIPrefabs/SelectMusicMutePopup", IModalMaskType.NonMasked, TallenorAudioID.None);
            return;
        }
        StartCoroutine(CheckStatusAndShowMusicPopup());
    }

#endregion

    #region Dance Play BGMusic
    

    /// <summary>
    /// Nothing plays while the Music layer is muted. A picked song resumes through the music
    /// manager. Otherwise the scene clip restarts from zero at full volume; if it is already
    /// playing, only its volume goes back to 1, which undoes a fade started by StopAnimBgMusic.
    /// </summary>
    public void PlayAnimBgMusic()
    {
        if (soundManager.IsLayerMuted(SoundLayer.Music))
        {
            return;
        }
        if (danceData.havePickedSong)
        {
            musicManager.MusicPlay();
            m_MusicIsStopped = false;
            return;
        }
        if (curMusicParent == null)
        {
            return;
        }
        AudioSource bgMusic = curMusicParent.GetComponentInChildren<AudioSource>();
        if (bgMusic == null)
        {
            return;
        }
        bgMusic.volume = 1f;
        if (bgMusic.isPlaying)
        {
            return;
        }
        bgMusic.time = 0;
        bgMusic.Play();
    }

    public void StopAnimBgMusic(bool pAtOnece = false)
    {
        // Three cases. Without a picked song and without pAtOnece, the scene clip fades from 1 to
        // 0 over one second through ChangeAudioVolume, which stops it at 0. A picked song is
        // stopped at once through the manager whatever pAtOnece is. Otherwise the scene clip stops
        // at once.
        if (!pAtOnece && !danceData.havePickedSong)
        {
            LeanTween.value(this.gameObject, 1, 0, 1).setOnUpdate((float value) => { ChangeAudioVolume(value); });
        }
        else if (danceData.havePickedSong)
        {
            musicManager.MusicStop();
            m_MusicIsStopped = true;
        }
        else
        {
            if (curMusicParent == null)
            {
                return;
            }
            AudioSource bgMusic = curMusicParent.GetComponentInChildren<AudioSource>();
            if (bgMusic == null)
            {
                return;
            }
            bgMusic.Stop();
        }
    }

    /// <summary>
    /// True after a picked song was stopped. PauseAnimBgMusic then skips the music manager and goes
    /// on to the scene clip; PlayAnimBgMusic sets it back to false.
    /// </summary>
    private bool m_MusicIsStopped;

    [SerializeField]
    private GameObject curMusicParent;

    public void PauseAnimBgMusic(bool pPause)
    {
        if (pPause)
        {
            // The Main sound layer is paused or resumed even when the Music layer is muted.
            soundManager.PauseSoundLayer(SoundLayer.Main);
        }
        else
        {
            soundManager.UnPauseSoundLayer(SoundLayer.Main);
        }
        if (soundManager.IsLayerMuted(SoundLayer.Music))
        {
            return;
        }
        if (danceData.havePickedSong && !m_MusicIsStopped)
        {
            if (pPause)
            {
                musicManager.MusicPause();
            }
            else
            {
                musicManager.MusicPlay();
            }
            return;
        }
        if (curMusicParent == null)
        {
            return;
        }
        AudioSource bgMusic = curMusicParent.GetComponentInChildren<AudioSource>();
        if (bgMusic == null)
        {
            return;
        }
        if (pPause)
        {
            bgMusic.Pause();
        }
        else
        {
            bgMusic.Play();
        }
    }

    public void ChangeAudioVolume(float pValue)
    {
        if (curMusicParent == null)
        {
            return;
        }
        AudioSource bgMusic = curMusicParent.GetComponentInChildren<AudioSource>();
        bgMusic.volume = pValue;
        // The fade's last value, 0, stops the clip; a muted Music layer stops it at any value.
        if (pValue == 0)
        {
            bgMusic.Stop();
        }
        if (soundManager.IsLayerMuted(SoundLayer.Music))
        {
            bgMusic.Stop();
        }
    }


    #endregion
}
