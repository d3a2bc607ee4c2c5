/*
 * Map button for one target scene. It finds its child parts by name and starts hidden.
 * ShowAppearAnim fills the line and pops the icon and title, then sets the lock and star marks.
 * Once the icon is full size, it flies any newly earned stars for this scene to a target point,
 * then removes them from the role data and saves. A click enters the target scene; for dressup,
 * the scene is picked by the current role.
 */
using UnityEngine;
using TabTale;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Pairs a role with the icon sprite for this button, so the list can be edited in the
	/// Inspector.
	/// </summary>
	[System.Serializable]
	public class SceneEnterSpriteMaping : SerializableMapping <GameRoleID, Sprite>
	{}
	public class GameSceneEnterBtnControl : GameView
	{
		[SerializeField] List<SceneEnterSpriteMaping> m_SpriteMaping;
		/// <summary>
		/// Set per button; it picks the lock's store item, the star count, the new-star entries and
		/// the scene entered on click.
		/// </summary>
		public TallenorSceneID targetSceneId;

		GameRoleID mRoleId;
		Transform mLine;
		Image mLineImage;
		Transform mTitle;
		Transform mIconBtn;
		Transform mLockBtn;
		TallenorUINormalButton mClickBtn;
		Transform mSingleStar;
		Transform mMulitStar;

		[SerializeField] GameObject m_FlyStarPrefabs;
		[SerializeField] Transform m_FlyStarTargetTrans;

		[Inject]
		public GameGlobalData mGlobalData { get; set; }

		protected override void OnUnRegister ()
		{
			// The listener is added in InitUI during Start, so if unregistered before Start, there
			// is none to remove.
			if (mClickBtn != null) {
				mClickBtn.uiButtonClickSignal.RemoveListener (OnButtonClick);
			}
			base.OnUnRegister ();
		}
		protected override void Start ()
		{
			base.Start ();
			Init ();
		}
		void Init ()
		{
			InitUI ();
			ResetUI ();
			RefreshUI ();
		}

		void InitUI ()
		{
			// Children named line, icon, title, icon/star and icon/multistar must exist. Only lock
			// is null-checked.
			mLine = transform.FindChild ("line");
			mLineImage = mLine.GetComponent<Image> ();

			mIconBtn = transform.FindChild ("icon");
			mClickBtn = mIconBtn.GetComponent<TallenorUINormalButton> ();
			mClickBtn.uiButtonClickSignal.AddListener (OnButtonClick);

			mTitle = transform.FindChild ("title");
			mLockBtn = transform.FindChild ("lock");

			mSingleStar = transform.FindChild("icon/star");
			mMulitStar = transform.FindChild ("icon/multistar");
		}
		void ResetUI ()
		{
			mLineImage.fillAmount = 0;
			mIconBtn.gameObject.SetActive (false);
			// Hidden state: empty line, icon off and at zero scale, and the title squashed to zero
			// width.
			mIconBtn.localScale = new Vector3 (0, 0, 0);

			mTitle.localScale = new Vector3 (0, 1, 1);

			mSingleStar.gameObject.SetActive (false);
			mMulitStar.gameObject.SetActive (false);

			if (mLockBtn != null) {
				mLockBtn.gameObject.SetActive (false);
			}
		}

		void RefreshUI ()
		{
			mIconBtn.transform.localScale = Vector3.zero;
			// The icon is active again but stays invisible at zero scale until ShowAppearAnim
			// grows it.
			mIconBtn.gameObject.SetActive (true);

			// While FlowStep is 0, every button except dressup is grayed.
			if (mGlobalData.recordStateModel.FlowStep == 0 && targetSceneId != TallenorSceneID.Dressup)
			{
				SetComponentColor(Color.gray);
			}
				
			mRoleId = mGlobalData.recordStateModel.CurrentRoleID;
			// Checks every mapping; if several match the role, the last one sets the sprite.
			m_SpriteMaping.ForEach (
				t => {
					if (t.Key == mGlobalData.recordStateModel.CurrentRoleID) {

						Image tIcon = mIconBtn.GetComponent<Image> ();
						tIcon.sprite = t.Value;
						tIcon.SetNativeSize ();
					}
				}
			);
		}
		public void SetComponentColor(Color color)
		{
			mLineImage.color = color;
			mTitle.GetComponent<Image>().color = color;
			mIconBtn.GetComponent<Image>().color = color;
		}

		public IEnumerator ShowAppearAnim ()
		{
			RefreshUI ();
			mLine.gameObject.SetActive (true);

			mLineImage.fillAmount = 0;
			LeanTween.value (mLine.gameObject, value => {
				// Clamp01 keeps the fill inside 0..1.
				value = Mathf.Clamp01(value);

				mLineImage.fillAmount = value;
			}, 0, 1, 0.15f);

			// The icon pops 0.1 seconds after the 0.15-second line fill starts. FlyStar waits
			// until the icon reaches full size.
			yield return new WaitForSeconds (0.1f);
			LeanTween.scale (mIconBtn.gameObject, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBack).setOnComplete (()=>{
				StartCoroutine(FlyStar());
			});
			LeanTween.scaleX(mTitle.gameObject, 1, 0.1f);

			// Lock and stars are set at once, before the icon animation ends.
			SetLock ();
			ShowStarUI ();
		}
		public IEnumerator HideAppearAnim ()
		{
			ResetUI ();
			yield break;
		}

		void OnButtonClick (TallenorUINormalButton pBtn)
		{
			// Ignores clicks from any button but this one's icon.
			if(mClickBtn != pBtn)
				return;

			switch (targetSceneId) {
			case TallenorSceneID.Dressup:
				{
					// Dressup has a scene for each role; any other role only logs an error and
					// enters nothing.
					switch (mGlobalData.recordStateModel.CurrentRoleID) {
					case GameRoleID.Ballet:
						TallenorMainController.EnterScene (TallenorSceneID.DressupBallet);
						break;
					case GameRoleID.HipHop:
						TallenorMainController.EnterScene (TallenorSceneID.DressupHiphop);
						break;
					default:
						Debug.LogError ("未找到 ： " + mGlobalData.recordStateModel.CurrentRoleID);
						break;
					}
				}
				break;
			case TallenorSceneID.Photo:
				{
					TallenorMainController.EnterScene (TallenorSceneID.Photo);
				}
				break;
			case TallenorSceneID.Clinic:
				{
					TallenorMainController.EnterScene (TallenorSceneID.Clinic);
				}
				break;
			case TallenorSceneID.Makeup:
				{
					TallenorMainController.EnterScene (TallenorSceneID.Makeup);
				}
				break;
			case TallenorSceneID.Spa:
				{
					TallenorMainController.EnterScene (TallenorSceneID.Spa);
				}
				break;
			case TallenorSceneID.GYM:
				{
					TallenorMainController.EnterScene (TallenorSceneID.GYM);
				}
				break;
			case TallenorSceneID.Hairsalon:
				{
					TallenorMainController.EnterScene (TallenorSceneID.Hairsalon);
				}
				break;
		
			default:
				Debug.LogError ("没指定位置");
				break;
			}
		}

		void SetLock ()
		{
			if (mLockBtn != null) {
				
				// Only Spa, Photo and Clinic can show a lock, and only while their store item is
				// unpurchased; other scenes never do.
				mLockBtn.gameObject.SetActive (false);
				
				switch (targetSceneId) {
				case TallenorSceneID.Spa:
					{

						if (!TallenorStoreControl.Instance.IsPurchased (TallenorStoreID.SPA)) {
							mLockBtn.gameObject.SetActive (true);
						}
					}
					break;
				case TallenorSceneID.Photo:
					{
						if (!TallenorStoreControl.Instance.IsPurchased (TallenorStoreID.Photobooth)) {
							mLockBtn.gameObject.SetActive (true);
						}
					}
					break;
				case TallenorSceneID.Clinic:
					{
						if (!TallenorStoreControl.Instance.IsPurchased (TallenorStoreID.Doctor)) {
							mLockBtn.gameObject.SetActive (true);
						}
					}
					break;
				}
			}
		}

		void ShowStarUI ()
		{
			int tStar = mGlobalData.curRoleInfos.GetSceneStar (targetSceneId);
			// 0 stars shows neither mark, 1 shows the single star, and 2 or more show both.
			if (tStar == 1) {
				mSingleStar.gameObject.SetActive (true);
			}
			else if (tStar > 1) {
				mSingleStar.gameObject.SetActive (true);
				mMulitStar.gameObject.SetActive (true);
			}
		}

		IEnumerator FlyStar ()
		{
			// 判断数据所存的星星数量
			SceneStar tNewSceneStar = mGlobalData.curRoleInfos.hadNewStarList.Find (match => match.sceneid == targetSceneId);
			if (tNewSceneStar == null) {
				yield break;
			}

			// 生成飞星星动画
			for (int i = 0; i < tNewSceneStar.starcount; i++) {
				GameObject tFlyStar = TallenorLoad.Instantiate (m_FlyStarPrefabs, mSingleStar, TallenorLoad.TransStayOption.Non);
				TallenorAudio.PlaySound (TallenorAudioID.Button_Click_05, false);
				// 飞到指定位置后消失
				LeanTween.move (tFlyStar, m_FlyStarTargetTrans.position, 1f).setOnComplete (()=>{
					TallenorSignals.MapCacheStarAddSignal.Dispatch();
					GameObject.Destroy (tFlyStar);
				});
				yield return new WaitForSeconds (0.1f);
			}
			// Waits past the last landing; with 3 stars, clearing happens at 0.3 + 1.2 = 1.5 s.
			yield return new WaitForSeconds (1.2f);
			// Entries are cleared and saved only after the flights, so a coroutine stopped earlier
			// leaves them to fly again next time.
			mGlobalData.curRoleInfos.hadNewStarList.RemoveAll (match => match.sceneid == targetSceneId);
			mGlobalData.SaveRoleInfos ();
		}
	}
}
