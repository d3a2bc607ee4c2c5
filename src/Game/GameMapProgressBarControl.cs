/*
 * Shows the current role's cached stars as a "count/max" label and a fill bar, and sets the count
 * to the max when the Dancepack is owned. Each cache-star signal plays a star particle and a
 * sound, adds one star up to the max, saves it and tweens the bar. Once the saved count reaches
 * the max, the tween dispatches the full signal and turns on the full effect. Role-change and
 * store-update signals re-run Init. Removing listeners first folds pending new stars of two roles
 * into their saved counts.
 */
namespace Game {
	using ZenmeNia;
	using UnityEngine.UI;
	using UnityEngine;

	public class GameMapProgressBarControl : TabTale.GameView {
		[SerializeField]
		Text progressNum;

		[SerializeField] public GameObject fullEffect;

		[SerializeField] private GameObject m_StarObject;
		[SerializeField] Image ProgressMainImage;

		/// <summary>
		/// Kept as a float so that dividing by mMaxStar gives a fractional fill; 5 of 20 gives
		/// 0.25.
		/// </summary>
		float mCacheStarCount;
		float mMaxStar;
		#region DIInject
		[Inject]
		public GameGlobalData globalData{ set; get; }

		[Inject] 
		public  GameCurrentRoleChangeSignal CurRoleChange{ set; get;}

		[Inject] 
		public  TallenorStoreUpdateStateSignal updateStoreStateSingal{ set; get;}
		#endregion
		#region ListenEvent
		protected override void AddListeners ()
		{
			base.AddListeners ();
			CurRoleChange.AddListener (Init);
			updateStoreStateSingal.AddListener (Init);
			TallenorSignals.MapCacheStarAddSignal.AddListener (OnCacheStarAdd);

		}
		protected override void RemoveListeners ()
		{
			// Runs before the listeners are removed, so the stored counts are updated whenever
			// this view stops listening.
			NewStarUpdate ();
			CurRoleChange.RemoveListener (Init);
			updateStoreStateSingal.RemoveListener (Init);
			TallenorSignals.MapCacheStarAddSignal.RemoveListener (OnCacheStarAdd);
			base.RemoveListeners ();
		}
		#endregion
		void Start()
		{ 
			Init ();
		}

		void Init()
		{
			mMaxStar = globalData.getMaxStar;
			mCacheStarCount = globalData.curRoleInfos.cacheStarNum;
			if (TallenorStoreControl.Instance.IsPurchased (TallenorStoreID.Dancepack)) {
				mCacheStarCount = mMaxStar;
				globalData.curRoleInfos.cacheStarNum = globalData.getMaxStar;
				globalData.SaveRoleInfos ();
			}
			progressNum.text = string.Format ("{0}/{1}", mCacheStarCount.ToString (), mMaxStar);
			ProgressMainImage.fillAmount = mCacheStarCount / mMaxStar;
		}

		#region CacheStar
		void OnCacheStarAdd()
		{
			ZenmeNia.TallenorLoad.InstantiateOrCreate ("Particle_Star_ProcessBar", m_StarObject.transform, TallenorLoad.TransStayOption.Non);
			ZenmeNia.TallenorAudio.PlaySound (TallenorAudioID.Coins_Drop, false);
			if (!LeanTween.isTweening (m_StarObject))
			{
				
				LeanTween.scale (m_StarObject, Vector3.one * 1.3f, 0.5f).setLoopPingPong ().setRepeat (2);
			}
			// At the max the particle and sound still play, but nothing is saved or tweened.
			if (mCacheStarCount >= globalData.getMaxStar)
			{
				return;
			}

			// Stops a running fill tween so the new one starts from the fill reached so far.
			LeanTween.cancel (ProgressMainImage.gameObject);
			mCacheStarCount ++;
			if (mCacheStarCount >= globalData.getMaxStar)
			{
				mCacheStarCount = globalData.getMaxStar;
			}
			globalData.curRoleInfos.cacheStarNum = (int)mCacheStarCount;
			globalData.SaveRoleInfos ();
			progressNum.text = string.Format ("{0}/{1}", mCacheStarCount.ToString (), mMaxStar);
			float tPreFillAmount = ProgressMainImage.fillAmount;
			float tCurFillAmount = mCacheStarCount / mMaxStar;
			// Duration grows with the fill gained: going from 0.25 to 0.3 takes 0.05 * 0.3 = 0.015
			// seconds.
			float tTime = (tCurFillAmount - tPreFillAmount) * 0.3f;
			LeanTween.value (ProgressMainImage.gameObject, tPreFillAmount, tCurFillAmount, tTime).setOnUpdate((float value)=>{
				ProgressMainImage.fillAmount = value;
				// Tests the saved count, so once it is full this fires on every update of the
				// tween.
				if (globalData.curRoleInfos.cacheStarNum >= globalData.getMaxStar)
				{
					TallenorSignals.MapCacheStarFullSignal.Dispatch ();
					LightEnable (true);
				}
			});
		}

		public void LightEnable(bool pState)
		{
			// Shows the effect only when asked and the count is at the max; any other case hides
			// it.
			if (pState && mCacheStarCount >= globalData.getMaxStar)
			{
				fullEffect.SetActive (true);
			} else {
				fullEffect.SetActive (false);
			}
		}
		#endregion

		void NewStarUpdate()
		{
			GameRoleDB tBellet = globalData.roleInfos (GameRoleID.Ballet);
			GameRoleDB tHiphop = globalData.roleInfos (GameRoleID.HipHop);
			if (tBellet.hadNewStarList.Count > 0)
			{
				int tStar = 0;
				tBellet.hadNewStarList.ForEach ((SceneStar action) => {
					tStar += action.starcount;
				});
				tBellet.hadNewStarList.Clear ();
				tBellet.cacheStarNum += tStar;
				// Caps the total: 18 cached plus 5 new with a max of 20 stores 20.
				tBellet.cacheStarNum = Mathf.Min (tBellet.cacheStarNum, globalData.getMaxStar);
			}
			if (tHiphop.hadNewStarList.Count > 0)
			{
				int tStar = 0;
				tHiphop.hadNewStarList.ForEach ((SceneStar action) => {
					tStar += action.starcount;
				});
				tHiphop.hadNewStarList.Clear ();
				tHiphop.cacheStarNum += tStar;
				tHiphop.cacheStarNum = Mathf.Min (tHiphop.cacheStarNum, globalData.getMaxStar);
			}
			globalData.SaveRoleInfos ();
		}


	}

	public class SceneStar
	{
		public TallenorSceneID sceneid = new TallenorSceneID ();
		/// <summary>
		/// Each entry counts as one star unless it is set otherwise.
		/// </summary>
		public int starcount = 1;
	}
}
