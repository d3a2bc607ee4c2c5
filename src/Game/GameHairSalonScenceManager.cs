/*
 * Runs the hair salon scene on top of the generic scene base. Awake links the mirror camera to a
 * raw image through a render texture. initCharacter picks the role, shows the salon UI and resets
 * the shared salon data. When the progress bar reports completion, the next button appears.
 * PlayEnd tears the scene down: it restores the role's hair and decorations, removes temporary
 * objects and frees the mirror texture, and cleanCharacter applies the hair to the role before the
 * base cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameHairSalonScenceManager : GameGenericSceneBase
    {
        [SerializeField]
        private HairSalonRoleControl hairRoleControl;

        [SerializeField]
        private GameRoleID m_RoleID;

        [SerializeField]
        private HairSalonUIControl m_UIControl;

		[Inject]
		public ProcessBarFinishedSignal processFinishSignal { get; set; }
		[SerializeField]
		private TallenorUITweenScaleButton m_NextButton;

        public Camera m_MirCam;

        public RawImage m_MirImage;

        private Transform mCharacterTrans;

        private CCCharacterAnimation mAnimCtrl;

        private float process = 0f;

        private Animation fakeHairAnim;

        private RenderTexture mirRT;

        protected override void AddListeners()
        {
            base.AddListeners();
			// RemoveListeners detaches this handler before its own base call, mirroring the order
			// used here.
			processFinishSignal.AddListener(OnSceneFinished);
        }

        protected override void RemoveListeners()
        {
        	processFinishSignal.RemoveListener(OnSceneFinished);
            base.RemoveListeners();
        }

        protected override void Awake()
        {
            base.Awake();
            // The texture is created in Awake so the mirror camera and image are linked before the
            // scene plays; PlayEnd frees it.
            InitRenderTex();
        }

        protected override void PlayEnd()
        {
            // The oil object is held by the HairSalonData singleton, which outlives this scene, so
            // it is destroyed here or it would linger.
            if (HairSalonData.Instance.oil != null)
                GameObject.Destroy(HairSalonData.Instance.oil);
        	m_CurRole.transform.localPosition = Vector3.zero;
			hairRoleControl.ShowRoleHair();
			hairRoleControl.DestroyFakeHair();
			hairRoleControl.ShowDeco();
			hairRoleControl.RemoveTempObjs();

			ReleaseTex();
            base.PlayEnd();
        }

        protected override void initCharacter()
        {
            // Invalid means keep the role already stored in the global data; any other value
            // overrides it before the base call runs.
            if (m_RoleID != GameRoleID.Invalid)
            {
                gameGlobalData.curRole = m_RoleID;
            }

            base.initCharacter();
			m_CurRole.gameObject.SetActive(true);
			hairRoleControl.InitCharacter();
			m_UIControl.Show();
			// The singleton keeps its lists across visits, so Init gives each visit a fresh step
			// list and a zero shampoo count.
			HairSalonData.Instance.Init();
        }

        protected override void cleanCharacter()
        {
        	GlobalData.ChangeHair(m_CurRole);
            base.cleanCharacter();
        }
		private void OnSceneFinished()
		{
			m_NextButton.gameObject.SetActive(true);
			m_NextButton.ShowTweenButton();
		}
		
		private IEnumerator ShowNextButton()
		{
			// Starts at zero scale, waits 0.2 s, grows to full size over 0.8 s with an elastic
			// ease, then starts the button's own scale tween.
			m_NextButton.gameObject.transform.localScale = Vector3.zero;
			yield return new WaitForSeconds(0.2f);
			LeanTween.scale(m_NextButton.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setOnComplete( () => { 
				m_NextButton.PlayTweenScale();
			});
		}
        private void switchAnimationHandler(CCAnimationData animationD, bool autoSwitch)
        {
        }

        private void InitRenderTex()
        {
            // 768×768 with a 24-bit depth buffer; ARGB1555 keeps one alpha bit, so each mirror
            // pixel is fully opaque or fully transparent.
            mirRT = new RenderTexture(768, 768, 24, RenderTextureFormat.ARGB1555);
            mirRT.Create();
            m_MirCam.targetTexture = mirRT;
            m_MirImage.texture = mirRT;
        }

        private void ReleaseTex()
        {
            // Camera and image drop their references before Release and Destroy, so neither keeps
            // pointing at a freed texture.
            m_MirCam.targetTexture = null;
            m_MirImage.texture = null;
            mirRT.Release();
            GameObject.Destroy(mirRT);
        }
    }
}
