/*
 * Sets up the spa scene. On start it locks dragging, finds the plant and category controls among
 * its children, hides the role object if present and initializes the categories, leaving dragging
 * enabled again before Start returns. The injected process-bar signal is subscribed in
 * AddListeners and unsubscribed in RemoveListeners; when it fires, the next button is shown with
 * its tween. initCharacter places the spa character at the origin and registers it in SpaData so
 * the tool buttons can reach it. It then clears the character.
 */
using UnityEngine;
using Game;

namespace Game {
    public class SpaSceneManager : GameGenericSceneBase {

        [SerializeField] private SpaCharacterControl m_CharacterControl;
        [SerializeField] private GameObject bg_Category;
        [SerializeField] private TallenorUITweenScaleButton m_NextButton; 
        [Inject] public ProcessBarFinishedSignal processFinishSignal { get; set; }
        private SpaCategoryControl m_UIControl;
        private SpaPlantControl m_PlantControl;
        private GameSpaAnimationData mSpaAnimationData;

        protected override void Start() {
            base.Start();
			SpaData.Instance.canDrag = false;
			m_PlantControl = GetComponentInChildren<SpaPlantControl> ();
            InitSpa();
        }

        protected override void AddListeners()
        {
            base.AddListeners();

            processFinishSignal.AddListener(OnSceneFinished);
        }

        protected override void RemoveListeners()
        {
            processFinishSignal.RemoveListener(OnSceneFinished);
            // Detached before base cleanup, mirroring AddListeners, where it is attached after
            // base setup.
            base.RemoveListeners();
        }

        private void InitSpa() {
            if (roleControl != null)
                roleControl.gameObject.SetActive(false);
            SpaData.Instance.canDrag = true;
            m_UIControl = GetComponentInChildren<SpaCategoryControl>();
            m_UIControl.InitCategory ();
        }

        protected override void PlayEnd()
        {
            base.PlayEnd();
            if (roleControl != null)
                roleControl.gameObject.SetActive(true);
        }

        protected override void initCharacter()
        {
            base.initCharacter();
            m_CharacterControl.oriEulerAngles = Vector3.zero;
            m_CharacterControl.Init(Vector3.zero, "role");

            SpaData.Instance.m_CharacterControl = m_CharacterControl;
            cleanCharacter();
        }

        private void OnSceneFinished()
        {
            m_NextButton.gameObject.SetActive(true);
            m_NextButton.ShowTweenButton();
        }
    }
}
