using Game;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace ZenmeNia
{
	/// <summary>
	/// The framework root, kept across scenes: it builds the app context, switches scenes, opens
	/// popups and store popups, and gates touch input.
	/// </summary>
	public class TallenorMainController : MonoBehaviour
	{
		/// <summary>
		/// Rewarded videos and interstitials, asked of the publisher's ad service.
		/// </summary>
		public class TallenorAdsControl
		{
			public bool RVReady
			{
				get { return PSDKMgr.Instance.GetRewardedAdsService().IsAdReady(); }
			}

			/// <summary>
			/// The item is unlocked for this visit only when the video was shown.
			/// </summary>
			public void RequesetRV(TallenorLockableStateControl control)
			{
				if (RVReady && PSDKMgr.Instance.GetRewardedAdsService().ShowAd() && control.onTempUnlocked != null)
				{
					control.onTempUnlocked();
				}
			}

			public bool GetInsterstitialEnable()
			{
				return false;
			}
		}

		public const string MainStorePopupPath = "Store/MainStorePopup";
		public const string MiniStorePopupPath = "Store/MiniStorePopup";
		public const string SceneLockPopupPath = "Store/SceneLockPopup";

		public static TallenorMainController Instance { get; private set; }
		public static TallenorAdsControl AdsControl = new TallenorAdsControl();
		public static TallenorPluginManager PluginManager { get; private set; }

		[SerializeField]
		private Camera m_UICamera;

		private TallenorGenericSceneBase m_CurScene;
		private TallenorSceneModuleBase m_CurModule;
		private bool m_TouchEnable = true;
		private bool m_FingerEnable = true;

		public static Camera UICamera
		{
			get { return Instance.m_UICamera; }
		}

		public IModalityManager popManager
		{
			get { return TallenorRoot.GetInstance<IModalityManager>(); }
		}

		public static bool isPopupShowing
		{
			get { return ((ModalityManager)Instance.popManager).HasOpen; }
		}

		/// <summary>
		/// Off, no button or gesture reacts; scene switches turn it off until the next scene is
		/// ready.
		/// </summary>
		public bool TouchEnable
		{
			get { return m_TouchEnable; }
			set
			{
				m_TouchEnable = value;
				UpdateFingerState();
			}
		}

		public bool IsUITouched
		{
			get { return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(); }
		}

		public void SetFingerEnable(bool enable)
		{
			m_FingerEnable = enable;
			UpdateFingerState();
		}

		private void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			PluginManager = gameObject.AddComponent<TallenorPluginManager>();
			TallenorRoot.Init(this);
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>
		/// Leaves the current scene (its end, clear and clean steps, then its module's bindings),
		/// ends the video unlocks of that visit and loads the engine scene named after the id.
		/// </summary>
		public static void EnterScene(TallenorSceneID sceneID)
		{
			Instance.ChangeScene(sceneID);
		}

		/// <summary>
		/// The popup's object, or null when its prefab is missing.
		/// </summary>
		public static GameObject ShowPopup(string prefabPath, IModalMaskType maskType, TallenorAudioID sound = TallenorAudioID.None)
		{
			TallenorAudio.PlaySound(sound);
			IModalHandle handle = Instance.popManager.Add(new AppModalHandle(prefabPath, maskType), false, false);
			Debug.Log("Popup: " + prefabPath);
			return handle.Parent;
		}

		public static void ShowMainStorePopup(Vector3 position)
		{
			ShowPopup(MainStorePopupPath, IModalMaskType.Masked);
		}

		public static void ShowMiniStorePopup(TallenorStoreID storeID, TallenorMiniStoreOpenType openType)
		{
			Debug.Log("Store: mini store for " + storeID + " (" + openType + ")");
			ShowStorePopup(MiniStorePopupPath, storeID);
		}

		public static void ShowSceneLockPopup(TallenorStoreID storeID)
		{
			Debug.Log("Store: scene locked until " + storeID + " is bought");
			ShowStorePopup(SceneLockPopupPath, storeID);
		}

		/// <summary>
		/// The store popup starts on its next frame, so its product is set before it shows.
		/// </summary>
		private static void ShowStorePopup(string prefabPath, TallenorStoreID storeID)
		{
			GameObject popup = ShowPopup(prefabPath, IModalMaskType.Masked);
			if (popup != null && popup.GetComponent<MiniStoreManager>() != null)
			{
				popup.GetComponent<MiniStoreManager>().MiniStoreID = storeID;
			}
		}

		/// <summary>
		/// Called by a scene once it starts and by a module once it has bound its types.
		/// </summary>
		public void SetCurScene(TallenorGenericSceneBase scene)
		{
			m_CurScene = scene;
		}

		public void SetCurModule(TallenorSceneModuleBase module)
		{
			m_CurModule = module;
		}

		private void ChangeScene(TallenorSceneID sceneID)
		{
			Debug.Log("EnterScene: " + sceneID);
			TouchEnable = false;
			if (m_CurScene != null)
			{
				m_CurScene.LeaveScene();
				m_CurScene = null;
			}
			if (m_CurModule != null)
			{
				m_CurModule.UnloadModule();
				m_CurModule = null;
			}
			TallenorGlobalData globalData = TallenorRoot.GetInstance<TallenorGlobalData>();
			globalData.ClearRvRelease();
			globalData.FrontSceneID = globalData.CurSceneID;
			globalData.CurSceneID = sceneID;
			SceneManager.LoadScene(sceneID.ToString());
		}

		private void UpdateFingerState()
		{
			TallenorRoot.GetInstance<GameFingerGestureControl>().gameObject.SetActive(m_TouchEnable && m_FingerEnable);
		}
	}
}
