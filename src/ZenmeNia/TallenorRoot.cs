/*
 * Builds the app's strange injection context and hands it out through Binder and GetInstance. Init
 * binds the data models, services and signals as singletons. It then creates the role control,
 * gesture control and story dialog objects as children of the main controller, and wires the
 * gesture recognizers and the purchase signal. Last it creates the global data, starts the audio
 * and starts the record session. Binder and GetInstance both read m_Context, so they throw a
 * NullReferenceException if called before Init has run. Scene modules use the same binder to add
 * and remove their own bindings.
 */
using Game;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The app context: binds every app-wide singleton and signal once, at start-up, and hands them
	/// out by type. Scene modules add and remove their own bindings on top.
	/// </summary>
	public static class TallenorRoot
	{
		/// <summary>
		/// Null until Init, which is the only place that sets it.
		/// </summary>
		private static Context m_Context;

		public static InjectionBinder Binder
		{
			get { return m_Context.injectionBinder; }
		}

		/// <summary>
		/// The name is not used: there is one binding per type.
		/// </summary>
		public static T GetInstance<T>(string name = null)
		{
			// For a ToSingleton binding the first call creates the instance, and every later call
			// returns that same object.
			return m_Context.injectionBinder.GetInstance<T>();
		}

		/// <summary>
		/// Builds the context under the main controller's object. The game's global data is made
		/// last, because its constructor reads the records, the animator data and the dress
		/// configuration.
		/// </summary>
		public static void Init(TallenorMainController controller)
		{
			m_Context = new Context();
			Context.firstContext = m_Context;
			InjectionBinder binder = m_Context.injectionBinder;

			binder.Bind<TallenorGlobalRecordModel>().ToSingleton();
			binder.Bind<GameRecordStateModel>().ToSingleton();
			binder.Bind<GameAnimatorData>().ToSingleton();
			binder.Bind<GameVideoRecordModel>().ToSingleton();
			binder.Bind<GameCenterRecordModel>().ToSingleton();
			binder.Bind<GameCrewRoleData>().ToSingleton();
			binder.Bind<GameItemStateModel>().ToSingleton();
			binder.Bind<TallenorDressStateModel>().ToSingleton();
			binder.Bind<TallenorAssetControl>().ToSingleton();
			binder.Bind<TallenorStoreControl>().ToValue(TallenorStoreControl.Instance);
			binder.Bind<GameHomeData>().ToSingleton();
			binder.Bind<ITallenorMakeupData>().To<GameMakeupData>().ToSingleton();
			binder.Bind<GameIntroData>().ToSingleton();

			binder.Bind<MusicManager>().ToSingleton();
			binder.Bind<SoundManager>().ToSingleton();
			binder.Bind<IModalityManager>().To<ModalityManager>().ToSingleton();
			// One service object is bound under both its class and its interface, so either lookup
			// returns the same instance and shares the same back-button state.
			BackButtonService backButtonService = new BackButtonService();
			binder.Bind<BackButtonService>().ToValue(backButtonService);
			binder.Bind<IBackButtonService>().ToValue(backButtonService);
			binder.Bind<IRateUsService>().To<RateUsService>().ToSingleton();
			binder.Bind<LocationClosedSignal>().ToSingleton();
			binder.Bind<IAPPurchaseDoneSignal>().ToSingleton();
			binder.Bind<NetworkCheck>().ToSingleton();
			binder.Bind<MusicButtonSignal>().ToSingleton();
			binder.Bind<MusicSuccessPlaySignal>().ToSingleton();
			binder.Bind<MusicPickedSongSignal>().ToSingleton();
			binder.Bind<MusicUserDidCancelPickingSignal>().ToSingleton();
			binder.Bind<MusicReceivedMusicStatusSignal>().ToSingleton();
			binder.Bind<MusicSongPlayingFinishSignal>().ToSingleton();
			binder.Bind<MusicSongIsPreparedToPlaySignal>().ToSingleton();
			binder.Bind<MusicGetCountryCodeFinishedSignal>().ToSingleton();
			binder.Bind<MusicCheckAppleMusicsubscriptionFinishedSignal>().ToSingleton();

			binder.Bind<TallenorUIButtonClickSignal>().ToSingleton();
			binder.Bind<TallenorPopupClosedSignal>().ToSingleton();
			binder.Bind<TallenorRemovePopupSignal>().ToSingleton();
			binder.Bind<TallenorStoreUpdateStateSignal>().ToSingleton();
			binder.Bind<HairSalonSwitchAnimationSignal>().ToSingleton();
			binder.Bind<HairSalonPlayCompletePSSignal>().ToSingleton();
			binder.Bind<HairSalonToNextStepSignal>().ToSingleton();
			binder.Bind<HairSalonPutdownHairSignal>().ToSingleton();
			binder.Bind<UpdateRvStatusSignal>().ToSingleton();
			binder.Bind<TapGestureSignal>().ToSingleton();
			binder.Bind<DragGestureSignal>().ToSingleton();
			binder.Bind<TwoFingerDragGestureSignal>().ToSingleton();
			binder.Bind<PinchGestureSignal>().ToSingleton();
			binder.Bind<SwipeGestureSignal>().ToSingleton();
			binder.Bind<DownEventSignal>().ToSingleton();
			binder.Bind<UpEventSignal>().ToSingleton();
			binder.Bind<ProcessBarAddSignal>().ToSingleton();
			binder.Bind<ProcessBarFinishedSignal>().ToSingleton();
			binder.Bind<RoleNameClickSignal>().ToSingleton();
			binder.Bind<RoleNameChangeSignal>().ToSingleton();

			// A component cannot be created with new, so CreateChild adds it to a new child object
			// and the binding holds that exact instance through ToValue.
			binder.Bind<TallenorRoleControl>().ToValue(CreateChild<TallenorRoleControl>(controller, "RoleControl"));
			GameFingerGestureControl fingerGestureControl = CreateChild<GameFingerGestureControl>(controller, "FingerGestures");
			binder.Bind<GameFingerGestureControl>().ToValue(fingerGestureControl);
			// Must come after the gesture signal bindings above, because RelayGestures resolves
			// each signal through GetInstance. The purchase listener likewise needs
			// IAPPurchaseDoneSignal, which is bound earlier.
			RelayGestures(fingerGestureControl);
			GetInstance<IAPPurchaseDoneSignal>().AddListener(OnPurchaseDone);
			// Created as a child but not bound, so it cannot be looked up through this context.
			CreateChild<TallenorStoryDialogManager>(controller, "StoryDialogs");

			GameGlobalData globalData = new GameGlobalData();
			// The same object is bound under two types, so a request for either type returns this
			// one instance.
			binder.Bind<GameGlobalData>().ToValue(globalData);
			binder.Bind<TallenorGlobalData>().ToValue(globalData);

			TallenorAudio.Init(new GameAudioData());
			GetInstance<TallenorGlobalRecordModel>().StartSession();
		}

		/// <summary>
		/// Feeds the app-wide gesture signals from the shared recognizers.
		/// </summary>
		private static void RelayGestures(GameFingerGestureControl fingerGestureControl)
		{
			// Each recognizer callback is the signal's Dispatch, so a tap reaches every listener
			// of the bound TapGestureSignal singleton.
			fingerGestureControl.AddTapListener(GetInstance<TapGestureSignal>().Dispatch);
			fingerGestureControl.AddDragListener(GetInstance<DragGestureSignal>().Dispatch);
			fingerGestureControl.AddTwoFingerDragListener(GetInstance<TwoFingerDragGestureSignal>().Dispatch);
			fingerGestureControl.AddPinchListener(GetInstance<PinchGestureSignal>().Dispatch);
			fingerGestureControl.AddSwipeListener(GetInstance<SwipeGestureSignal>().Dispatch);
			fingerGestureControl.AddDownListener(GetInstance<DownEventSignal>().Dispatch);
			fingerGestureControl.AddUpListener(GetInstance<UpEventSignal>().Dispatch);
		}

		/// <summary>
		/// A completed purchase refreshes at once everything that shows what the store has sold.
		/// </summary>
		private static void OnPurchaseDone(PurchaseIAPResult result)
		{
			// Any other purchase result leaves the store views as they are.
			if (result.result == IAPEventListener.PurchaseResult.COMPLETED)
			{
				GetInstance<TallenorStoreUpdateStateSignal>().Dispatch();
			}
		}

		private static T CreateChild<T>(TallenorMainController controller, string name) where T : Component
		{
			GameObject child = new GameObject(name);
			// Passing false keeps the new object's default local position, rotation and scale
			// relative to the controller, instead of keeping its world placement.
			child.transform.SetParent(controller.transform, false);
			return child.AddComponent<T>();
		}
	}
}
