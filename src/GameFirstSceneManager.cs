/*
 * Runs the startup scene. Awake shows the logo for the current language, and Start builds the
 * permission bit map before LoadInit runs. On Android, when an expansion-file path exists,
 * LoadInit repeats the external-storage request until it is granted, then fetches the main OBB and
 * polls for it. After that it loads scene 1. RequestPremission checks the permission, may show a
 * rationale through ShowAlert and sends the request. It records each denial as a bit in
 * PlayerPrefs, so later calls offer the Settings dialog instead of asking again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Game;

public class GameFirstSceneManager : MonoBehaviour
{
    /// <summary>
    /// Android permission names; RequestPremission acts only on names that are keys of
    /// mPermissionFlagsMapping.
    /// </summary>
    public const string PERMISSION_READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
    public const string PERMISSION_WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    public const string PERMISSION_CAMERA = "android.permission.CAMERA";

    [SerializeField]
    private GameObject m_Logo_EN;
    [SerializeField]
    private GameObject m_Logo_CN;

    /// <summary>
    /// Maps each permission name to a bit in the PlayerPrefs value under PermissionRequestFlag; a
    /// bit is set once that request is denied. Filled in Start, so RequestPremission must not run
    /// earlier.
    /// </summary>
    private Dictionary<string, int> mPermissionFlagsMapping;

    private void Awake()
    {
        // InitLanguage must run before GetLanguage; both Chinese variants get the CN logo, all
        // other languages the EN logo.
        GameLanguageControl.InitLanguage();
        if(GameLanguageControl.GetLanguage() == TallenorLanguage.ChineseSimplified 
			|| GameLanguageControl.GetLanguage() == TallenorLanguage.ChineseTraditional)
        {
            m_Logo_CN.SetActive(true);
            m_Logo_EN.SetActive(false);
        }
        else
        {
            m_Logo_CN.SetActive(false);
            m_Logo_EN.SetActive(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        InitPermissionFlagMapping();

        StartCoroutine(LoadInit());
    }

    IEnumerator LoadInit()
    {
        // Off Android, or with an empty expansion path, it skips straight to the scene load.
        if (GooglePlayDownloader.RunningOnAndroid())
        {
            var expPath = GooglePlayDownloader.GetExpansionFilePath();
            if (!string.IsNullOrEmpty(expPath))
            {
                var res = false;
                // Repeats until the callback reports granted. After a denial the stored bit makes
                // the next pass show Settings/Cancel, and Cancel quits the app.
                while(res == false)
                {
                    yield return StartCoroutine(RequestPremission(PERMISSION_WRITE_EXTERNAL_STORAGE, "Dance Clash needs access to external storage in order to save local game data, such as progress and preferences.", (bool passed) => {
                        if(passed)
                        {
                            res = passed;
                        }
                    }));
                }
                

                // FetchOBB starts the download, then the loop polls every half second with no
                // timeout until the main OBB path is found.
                if (string.IsNullOrEmpty(GooglePlayDownloader.GetMainOBBPath(expPath)))
                {
                    GooglePlayDownloader.FetchOBB();
                    while (string.IsNullOrEmpty(GooglePlayDownloader.GetMainOBBPath(expPath)))
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
        }

        // Waits two frame ends, then loads the scene at build index 1.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        SceneManager.LoadScene (1);
    }

    private void InitPermissionFlagMapping()
    {
        Debug.LogWarning("SystemInfo.operatingSystem is:" + SystemInfo.operatingSystem);
        int majorVersion = 0;
        // Strips the prefix and reads the leading digits. For example, "Android OS 10 / API-29"
        // leaves "10 / API-29", which has two digits and gives 10. A string that does not start
        // with a digit leaves an empty substring, TryParse fails and the value stays 0.
        string tos = SystemInfo.operatingSystem.Replace("Android OS ", string.Empty);
        int digitCount = 0;
        while (digitCount < tos.Length && char.IsDigit(tos[digitCount]))
            digitCount++;
        int.TryParse(tos.Substring(0, digitCount), out majorVersion);
        // The alert theme set here applies to the dialogs ShowAlert later shows.
        if (majorVersion >= 4)
        {
            EtceteraAndroid.initTTS();
            EtceteraAndroid.setAlertDialogTheme(2);
        }

        mPermissionFlagsMapping = new Dictionary<string, int>();
        // Camera uses bit 1 and both storage permissions share bit 2, so a recorded denial of
        // either storage permission marks both.
        mPermissionFlagsMapping.Add(PERMISSION_CAMERA, 1);
        mPermissionFlagsMapping.Add(PERMISSION_READ_EXTERNAL_STORAGE, 1 << 1);
        mPermissionFlagsMapping.Add(PERMISSION_WRITE_EXTERNAL_STORAGE, 1 << 1);
    }

    /// <summary>
    /// Reports the outcome only through pEndAction; a name not in the mapping is reported as false
    /// with no dialog and no request.
    /// </summary>
    public IEnumerator RequestPremission(string pPermission, string pRequestRationale, Action<bool> pEndAction)
    {
        var granted = false;
        Debug.LogWarning("RequestPremission: [" + pPermission + "] " + pRequestRationale);
        if (mPermissionFlagsMapping.ContainsKey(pPermission))
        {
            var wrapper = AndroidPermissionsWrapper.Instance;

            bool shouldShowRationale = false;
            bool shouldRequested = true;
            // There are three cases. An existing grant skips the dialog and the request. If the
            // system asks for a rationale, an OK dialog appears and the request follows. If a
            // denial bit is already stored, a Settings/Cancel dialog appears and no direct request
            // is made.
            if (wrapper.CheckSelfPermission(pPermission))
            {
                granted = true;
                shouldRequested = false;
            }
            else if (wrapper.ShouldShowRequestPermissionRationale(pPermission))
            {
                Debug.Log("RequestPremission: ShouldShowRequestPermissionRationale -> true");
                shouldShowRationale = true;
            }
            else if ((PlayerPrefs.GetInt(GameGlobalData.PermissionRequestFlag) & mPermissionFlagsMapping[pPermission]) != 0)
            {
                shouldShowRationale = true;
                shouldRequested = false;
                Debug.Log("RequestPremission: already request");
            }

            if (shouldShowRationale)
            {
                Debug.Log("RequestPremission: show request rationale");
                var title = "Message";
                var okButton = "OK";
                var cancelButton = string.Empty;
                // An empty cancel label makes ShowAlert use the single-button dialog.
                if (!shouldRequested)
                {
                    okButton = "Settings";
                    cancelButton = "Cancel";
                }
                bool clickOK = false;

                yield return StartCoroutine(ShowAlert(title, pRequestRationale, okButton, cancelButton, (bool ok) => { clickOK = ok; }));

                // After opening the settings page it waits two frames and then requests again,
                // without waiting for the user to return.
                if(!shouldRequested && clickOK)
                {
                    Debug.Log("RequestPremission: OpenAppSettings start");
                    OpenAppSettings();
                    yield return new WaitForEndOfFrame();
                    yield return new WaitForEndOfFrame();
                    shouldRequested = true;
                    Debug.Log("RequestPremission: OpenAppSettings end");
                }
                else if(!shouldRequested && !clickOK)
                {
                    Application.Quit();
                }
            }

            if (shouldRequested)
            {
                Debug.Log("RequestPremission: request start");
                // This local flag is set false by the result callback; it hides the processing
                // field.
                var processing = true;
                Action<string[], bool[]> requestResultEvent = (string[] permissions, bool[] grants) =>
                {
                    // Looks for the requested name in the result arrays; if it is absent, granted
                    // stays false.
                    for(var i = 0; i < permissions.Length; i++)
                    {
                        Debug.Log("RequestPremission: [" + permissions[i] + "]<->[" + pPermission + "]: " + grants[i]);
                        if(permissions[i] == pPermission)
                        {
                            granted = grants[i];
                            break;
                        }
                    }
                    processing = false;
                };

                wrapper.OnRequestPermissionsResultEvent += requestResultEvent;
                wrapper.RequestPermissions(new[] { pPermission });

                // Off Android there is no result callback, so it waits one second and grants at
                // random with half odds.
                if (Application.platform == RuntimePlatform.Android)
                {
                    while (processing)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                    granted = UnityEngine.Random.value < 0.5f;
                    processing = false;
                }

                // Unsubscribing stops a later request's results from writing into this call's
                // locals.
                wrapper.OnRequestPermissionsResultEvent -= requestResultEvent;

                // ORs the permission's bit into the stored flags and saves them. For example,
                // stored 0 with write denied becomes 2, and the next call for either storage
                // permission then takes the already-requested branch unless the system asks for a
                // rationale.
                if(!granted)
                {
                    var recordPermissionRequestFlag = PlayerPrefs.GetInt(GameGlobalData.PermissionRequestFlag);
                    recordPermissionRequestFlag |= mPermissionFlagsMapping[pPermission];
                    PlayerPrefs.SetInt(GameGlobalData.PermissionRequestFlag, recordPermissionRequestFlag);
                    PlayerPrefs.Save();
                }
                Debug.Log("RequestPremission: request end -> granted: " + granted);
            }
        }

        // Every path reaches this call, including names missing from the mapping.
        if (pEndAction != null)
            pEndAction(granted);
    }

    /// <summary>
    /// These fields are shared by all ShowAlert calls and reset at each call's start, so only one
    /// alert can be pending at a time.
    /// </summary>
    bool clickOne = false;

    bool processing = true;

    IEnumerator ShowAlert(string pTitle, string pMessage, string pButtonOne, string pButtonTwo, Action<bool> pEndAction)
    {
        clickOne = false;

        // An empty second label selects the one-button showAlert overload.
        var onlyOneButton = string.IsNullOrEmpty(pButtonTwo);

        processing = true;
        Action<string> clickEvent = (string button) =>
        {
            // Only a click whose label equals the first button counts as OK; a cancel gives false.
            clickOne = button == pButtonOne;
            processing = false;
        };
        Action cancelEvent = () => { clickOne = false; processing = false; };
        EtceteraAndroidManager.alertButtonClickedEvent += clickEvent;
        EtceteraAndroidManager.alertCancelledEvent += cancelEvent;
        if (onlyOneButton)
        {
            EtceteraAndroid.showAlert(pTitle, pMessage, pButtonOne);
        }
        else
        {
            EtceteraAndroid.showAlert(pTitle, pMessage, pButtonOne, pButtonTwo);
        }

        // Off Android there is no dialog callback, so after one second the choice is made at
        // random.
        if (Application.platform == RuntimePlatform.Android)
        {
            while (processing)
            {
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
            clickOne = UnityEngine.Random.value < 0.5f;
            processing = false;
        }

        // Unsubscribes before reporting so later alerts don't trigger these handlers.
        EtceteraAndroidManager.alertButtonClickedEvent -= clickEvent;
        EtceteraAndroidManager.alertCancelledEvent -= cancelEvent;
        if (pEndAction != null)
            pEndAction(clickOne);

    }

    private void OpenAppSettings()
    {
        // Builds an Intent for ACTION_APPLICATION_DETAILS_SETTINGS with a "package:" URI of this
        // app and starts it from the current activity, which opens the app's system settings page.
        // This needs the Android JNI bridge.
        AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject androidActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");

        // 定义一个string变量用来存储Setting对象的常量
        AndroidJavaClass class_Settings = new AndroidJavaClass("android.provider.Settings");
        string ACTION_APPLICATION_DETAILS_SETTINGS = class_Settings.GetStatic<string>("ACTION_APPLICATION_DETAILS_SETTINGS");
        
        // 当前包名
        string packageName = androidActivity.Call<string>("getPackageName");

        // 定义一个Uri对象
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "package:" + packageName);
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", ACTION_APPLICATION_DETAILS_SETTINGS, uriObject);

        // 调用 startActivity 方法，并传入 Intent 对象
        androidActivity.Call("startActivity", intentObject);
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the Escape key is the back button, and pressing it quits the app from this
        // scene.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
