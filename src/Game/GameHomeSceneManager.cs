/*
 * Runs the home scene. On Start it initialises the sibling GameHomeUIControl. On character setup
 * it shows the role with the home animator, hides its hair decorations and accessories, and places
 * it at a fixed pose. Category and item click signals turn the role to the camera, and item clicks
 * also apply the item's index to the matching face or colour setting through homeData. Horizontal
 * drags spin the role around its vertical axis unless the drag began over the UI collider.
 * cleanCharacter shows the hidden categories again before the base cleanup runs.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameHomeSceneManager : GameGenericSceneBase
    {
        [Inject]
        public GameHomeItemBtnClickSignal mItemClickSignal { get; set; }

        [Inject]
        public GameHomeCategoryBtnClickSignal mCategoryClickSignal { get; set; }

        [Inject]
        public DragGestureSignal dragGestureSignal { get; set; }

        [SerializeField]
        private Collider m_UICollider;

        private GameHomeUIControl mUIControl;
        /// <summary>
        /// Set when a drag starts and cleared when it ends, so one check decides the whole drag.
        /// </summary>
        private bool isUGUITouched = false;

        protected override void AddListeners()
        {
            base.AddListeners();
            mItemClickSignal.AddListener(OnHomeItemClicked);
            mCategoryClickSignal.AddListener(OnHomeCategoryClidked);
            dragGestureSignal.AddListener(OnSceneDrag);
        }

        protected override void RemoveListeners()
        {
            mItemClickSignal.RemoveListener(OnHomeItemClicked);
            mCategoryClickSignal.RemoveListener(OnHomeCategoryClidked);
            dragGestureSignal.RemoveListener(OnSceneDrag);
            base.RemoveListeners();
        }

        protected override void Start()
        {
            base.Start();

            mUIControl = GetComponent<GameHomeUIControl>();
            // GameHomeUIControl must be on the same GameObject. Its Init builds the category list,
            // which then selects the first category.
            mUIControl.Init();
        }


        protected override void initCharacter()
        {
            base.initCharacter();

            m_CurRole.gameObject.SetActive(true);
            m_CurRole.Animation.SetAnimatorController("CommonHomeAnimator");
            m_CurRole.Animation.SetAnimationData(new GameHomeAnimatorData());
            m_CurRole.Animation.SetAutoSwithEnable(true);
            m_CurRole.Animation.SwitchAnimation();
            // cleanCharacter undoes this hiding, and ChangeHair is called after the change in both
            // places.
            m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", false);
            m_CurRole.Dress.SetDressItemsActiveByCategory("accessories", false);
            gameGlobalData.ChangeHair(m_CurRole);

            m_CurRole.transform.localPosition = new Vector3(0.01f, 0f, 0f);
            m_CurRole.transform.localEulerAngles = new Vector3(0f, -5f, 0f);
        }

        protected override void cleanCharacter()
        {
            if (m_CurRole != null)
            {
                m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", true);
                m_CurRole.Dress.SetDressItemsActiveByCategory("accessories", true);
                gameGlobalData.ChangeHair(m_CurRole);
            }

            base.cleanCharacter();
        }

        private void OnHomeCategoryClidked(GameHomeCategoryButton pCategory)
        {
            FaceToCamera();
        }

        private void OnHomeItemClicked(GameHomeItemButton pItemBtn)
        {
            FaceToCamera();
            // Categories without a case here only turn the role to the camera.
            switch (pItemBtn.HomeItemData.Category)
            {
                case GameHomeCategory.EyeBall:
                    homeData.SetEyeBall(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
                case GameHomeCategory.EyeBrow:
                    homeData.SetEyeBrow(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
                case GameHomeCategory.SkinColor:
                    homeData.SetSkinColor(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
                case GameHomeCategory.FaceSize:
                    homeData.SetFaceSize(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
                case GameHomeCategory.EyeSize:
                    homeData.SetEyeSize(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
                case GameHomeCategory.NoseSize:
                    homeData.SetNoseSize(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
                case GameHomeCategory.MouthSize:
                    homeData.SetMouthSize(m_CurRole, pItemBtn.HomeItemData.m_Index);
                    break;
            }
        }

        private void OnSceneDrag(DragGesture pDragGesture)
        {
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // Checked once at the start of the gesture, so a drag that starts on the UI
                    // panel never spins the role, even if the finger later leaves the panel.
                    isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
                    break;
                case ContinuousGesturePhase.Updated:
                    // Skipped while any LeanTween runs on the role object, so a drag does not
                    // fight an active tween.
                    if (!isUGUITouched && !LeanTween.isTweening(m_CurRole.gameObject))
                    {
                        // Turns the role half a degree per unit of horizontal movement, with the
                        // sign flipped: a delta of 20 turns it by -10 degrees about Y.
                        m_CurRole.transform.Rotate(0f, -pDragGesture.DeltaMove.x * 0.5f, 0f);
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    isUGUITouched = false;
                    break;
                default:
                    break;
            }
        }

    }
}
