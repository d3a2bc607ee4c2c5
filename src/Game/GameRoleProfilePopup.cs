/*
 * Role profile popup. It flies in from a target point, shows the current role's name, rank, fans
 * and level bars, and flies back there to close. On the first open ever, a switch-role tip
 * appears. Choosing switchrole then shows a loading overlay, logs the chosen role and closes the
 * popup. Role-change signals refresh the texts and the avatar. The avatar is copied from the
 * info-bar head control a couple of frames after each show or change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Pairs a role with the sprite used on the switch-role button, so the list can be edited in
	/// the Inspector.
	/// </summary>
	[System.Serializable]
	public class SwitchRoleSpriteMaping : SerializableMapping <GameRoleID, Sprite>
	{}
	public class GameRoleProfilePopup : TallenorGenericPopupBase
	{
		/// <summary>
		/// World point the popup grows from and shrinks back to; it is stored in mInitPosition
		/// during Init.
		/// </summary>
		[SerializeField] Transform mTargetPosition;
		Vector3 mInitPosition;

		[SerializeField] Text m_RoleName;
		[SerializeField] Text m_RoleLevel;
		[SerializeField] Text m_RoleFans;
		[SerializeField] Text m_StyleLevel;
		[SerializeField] Image m_StyleProgress;
		[SerializeField] Text m_FitLevel;
		[SerializeField] Image m_FitProgress;
		[SerializeField] Text m_HipHopLevel;
		[SerializeField] Image m_HipHopProgress;
		[SerializeField] Text m_BalletLevel;
		[SerializeField] Image m_BalletProgress;

		Image m_SwitchRoleImage;
		[SerializeField] TallenorUINormalButton m_SwitchRoleBtn;
		[SerializeField] List<SwitchRoleSpriteMaping> m_SwitchRoleSpriteMaping;


		[SerializeField] Image m_RoleAvatar;

		[SerializeField] GameObject m_LoadingObject;
        
		[SerializeField] GameObject m_SwitchRoleTip;

        /// <summary>
        /// Set only on the open that first shows the switch-role tip; it makes switchrole close the
        /// popup.
        /// </summary>
        bool mIsFirstOpen;
		[Inject]
		public GameGlobalData globalData {get;set;}
		[Inject]
		public GameCurrentRoleChangeSignal CurRoleChangesignal { get; set;}
	
		protected override void Init()
		{
			// Places the scale parent at the target point before base.Init, so ShowPopup starts
			// the fly-in from there.
			mInitPosition = mTargetPosition.position;
			m_ScaleParent.transform.position = mInitPosition;

			// Must be set before UpdateUI, which swaps this image for each role.
			m_SwitchRoleImage = m_SwitchRoleBtn.GetComponent<Image>();
			
			base.Init();
			UpdateUI();
		}
		protected override void AddListeners()
		{
			base.AddListeners();
			
			CurRoleChangesignal.AddListener(OnCurRoleChange);
		}
		protected override void RemoveListeners ()
		{
			// Destroys the avatar sprite's texture and clears the sprite when listeners are
			// removed.
			if(m_RoleAvatar!=null && m_RoleAvatar.sprite != null)
			{
				Destroy(m_RoleAvatar.sprite.texture);
				m_RoleAvatar.sprite = null;

			}
			CurRoleChangesignal.RemoveListener(OnCurRoleChange);
			base.RemoveListeners();
		}
		/// <summary>
		/// 弹出
		/// </summary>
		protected override void ShowPopup()
		{
			base.ShowPopup();

			LeanTween.cancel(m_ScaleParent);
			LeanTween.moveLocal(m_ScaleParent, Vector3.zero, mNormalAniTime)
				.setEase(LeanTweenType.easeInCubic).setIgnoreTimeScale(true);
			LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime)
				.setEase(LeanTweenType.easeInCubic).setIgnoreTimeScale(true).setOnComplete (()=>{
                    // The PlayerPrefs key is set as the tip appears, so the tip shows only once
                    // across sessions.
                    if (!PlayerPrefs.HasKey ("FinishSwitchRoleGuide")) {
                        PlayerPrefs.SetInt ("FinishSwitchRoleGuide", 1);
                        m_SwitchRoleTip.SetActive (true);
                        mIsFirstOpen = true;
                    }
                });

			StartCoroutine(SetAvatar());
		}
		/// <summary>
		/// 关闭
		/// </summary>
		protected override void CloseBtnClick ()
		{
            
			LeanTween.cancel(m_ScaleParent);
			// Closes with a world-space move back to mInitPosition, while opening uses a local
			// move to zero.
			LeanTween.move(m_ScaleParent, mInitPosition, mNormalAniTime)
				.setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true);
			LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime)
				.setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true).setOnComplete(()=>ClosePopup());
		}


		
		void UpdateUI()
		{
			m_RoleName.text = globalData.curRoleInfos.name;
			m_RoleLevel.text = CCTool.RankSuffix(globalData.GetRoleRank());
			m_RoleFans.text = globalData.recordStateModel.roleFans.ToString();

			float curLevel = (float)globalData.curRoleInfos.stylelevel;
			// For example, 3.4 shows "LV.3" and fills the bar to about 0.4.
			float floorLevel = Mathf.Floor(curLevel);
			m_StyleLevel.text = string.Format("LV.{0}", floorLevel);
			m_StyleProgress.fillAmount = curLevel - floorLevel;

			curLevel = (float)globalData.curRoleInfos.fitnesslevel;
			floorLevel = Mathf.Floor(curLevel);
			m_FitLevel.text = string.Format("LV.{0}", floorLevel);
			m_FitProgress.fillAmount = curLevel - floorLevel;

			curLevel = (float)globalData.curRoleInfos.dancelevel;
			floorLevel = Mathf.Floor(curLevel);
			m_HipHopLevel.text = string.Format("LV.{0}", floorLevel);
			m_HipHopProgress.fillAmount = curLevel - floorLevel;

			curLevel = (float)globalData.curRoleInfos.dancelevel;
			floorLevel = Mathf.Floor(curLevel);
			m_BalletLevel.text = string.Format("LV.{0}", floorLevel);
			m_BalletProgress.fillAmount = curLevel - floorLevel;

			// Find returns null if no mapping exists for the role; the button then keeps its
			// current sprite.
			SwitchRoleSpriteMaping tSpriteMapping = m_SwitchRoleSpriteMaping.Find(t=> globalData.recordStateModel.CurrentRoleID == t.Key);
			if(tSpriteMapping != null)
			{
				m_SwitchRoleImage.sprite = tSpriteMapping.Value;
				m_SwitchRoleImage.SetNativeSize();
			}
		}
        protected override void OnButtonClickWithButtonName (string buttonName)
        {
            switch (buttonName) {
            case "gohome":
				{
					// The close animation starts, and the Home scene is entered right away without
					// waiting for it.
					CloseBtnClick ();
					TallenorMainController.EnterScene (TallenorSceneID.Home);
				}
                    break;
            case "switchrole":
                    StartCoroutine(ShowLoading());
                    break;
            default:
                base.OnButtonClickWithButtonName(buttonName);
                break;
            }
        }

		public IEnumerator ShowLoading()
		{
			m_LoadingObject.SetActive(true);

			// The overlay stays for 0.6 seconds of scaled time.
			yield return new WaitForSeconds(0.6f);

			m_LoadingObject.SetActive(false);

            // Only on the first open are the tip hidden, the role logged and the popup closed. The
            // logged role is whatever curRole is after the wait; other opens stay open.
            if (mIsFirstOpen) {
                m_SwitchRoleTip.SetActive (false);
                if(globalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_24a_Selected_Ballerina");
                }
                else if(globalData.curRole == GameRoleID.HipHop)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_24b_Selected_HipHop");
                }
				CloseBtnClick ();
			}
		}

        void OnCurRoleChange()
        {
            UpdateUI();

            StartCoroutine(SetAvatar());
        }

        public IEnumerator SetAvatar()
        {
            //表头备胎处理
            CharacterInfoBarHeadImageControl tHeadCtrl = FindObjectOfType<CharacterInfoBarHeadImageControl>();
            if (tHeadCtrl == null) {
                // With no head control in the scene, the avatar is left unchanged.
                yield break;
            }
            // Waits two end-of-frame points before the head control fills m_RoleAvatar.
            yield return new WaitForEndOfFrame ();
            yield return new WaitForEndOfFrame ();
            tHeadCtrl.SetBigAvatarImage (m_RoleAvatar);
        }
	}
}
