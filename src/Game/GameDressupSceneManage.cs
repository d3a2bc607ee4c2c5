/*
 * Runs the dressup scene: it picks the ballet or hip-hop role from the scene ID, dresses and
 * animates it, and reacts to category clicks, item clicks, drags and pinches. The injected UI
 * control builds the category buttons and dispatches the first category click, which reaches
 * OnCategoryBtnClick here. That handler stores m_CurCategory, which the camera moves, pinch limits
 * and sock rule read later. Item clicks add progress, play an animation and a particle effect, and
 * update the outfit. The camera stays on a path between the far, near and shoes positions, and
 * drags rotate the role or move the camera up and down within limits that widen as the camera
 * zooms in.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using System.Collections.Generic;

namespace Game
{
    public class GameDressupSceneManage : GameGenericSceneBase
    {
        [Inject]
        public TallenorDressupData dressupData { get; set; }

        [Inject]
        public DragGestureSignal dragGestureSignal { get; set; }

        [Inject]
        public TallenorDressupCategoryBtnClickSignal categoryBtnClickSignal { get; set; }

        [Inject]
        public TallenorDressupItemBtnClickSignal itemBtnClickSignal { get; set; }

        [Inject]
        public ProcessBarAddSignal m_ProcessAddSignal { get; set; }

        [Inject]
        public GameGlobalData m_GameData { get; set; }

        [Inject]
        public ProcessBarFinishedSignal processFinishSignal { get; set; }

        [Inject]
        public GameFingerGestureControl fingerGestureControl { get; set; }

        /// <summary>
        /// Category ID of the last clicked category button. It stays empty until the first category
        /// click, and camera targets, pinch limits and the sock rule all compare against it.
        /// </summary>
        private string m_CurCategory = string.Empty;
        /// <summary>
        /// True until the hand guide has been shown once. HideGuide does nothing while it is true,
        /// so the guide can't be hidden before it exists.
        /// </summary>
        private bool firstPlay = true;

        protected override void Start()
        {
            // Item IDs that have already added progress. It is created fresh on every Start, so
            // progress counts again each time the scene starts.
            m_UsedDressList = new List<string>();
            base.Start();
            // The home button stays hidden until the dressup scene has been finished at least
            // once.
            if (GlobalData.GetSceneFinishedCount(TallenorSceneID.Dressup) == 0)
            {
                mHomeButton.SetActive(false);
            }
        }

        [SerializeField]
        private TallenorUITweenScaleButton m_NextButton;

        [SerializeField]
        private GameObject mHomeButton;

        protected override void initUI()
        {
            base.initUI();
            // At flow step 0 the next scene is set to the map instead of whatever the base class
            // chose.
            if (GlobalData.recordStateModel.FlowStep == 0)
            {
                m_NextSceneID = TallenorSceneID.Map;
            }
        }

        //角色
        private GameReplaceAnimatorControl mReplaceAnimcCtrl;
        private CapsuleCollider mCollider;
        private List<string> m_UsedDressList;

        private GameObject mRotateGuide;

        /// <summary>
        /// 场景内角色初始化，需继承
        /// 注意此函数执行结束时，角色必须已创建
        /// </summary>
        protected override void initCharacter()
        {
            // Multi-touch is needed for the pinch zoom. cleanCharacter turns it back off.
            Input.multiTouchEnabled = true;
            // The role is chosen from the scene ID before base.initCharacter runs, so the base
            // class creates that role. Any scene other than DressupBallet gets HipHop.
            if (m_SceneID == TallenorSceneID.DressupBallet)
            {
                gameGlobalData.curRole = GameRoleID.Ballet;
            }
            else
            {
                gameGlobalData.curRole = GameRoleID.HipHop;
            }

            base.initCharacter();
            m_CurRole.gameObject.SetActive(true);

            // Looks up the animator entry whose role and scene both match the current ones, and
            // uses it as the role's animation data and controller.
            var tSceneRoleAnimator = gameGlobalData.SceneRoleAnimator.Find(t => gameGlobalData.curRole == t.roleID && m_SceneID == t.sceneID);
            m_CurRole.Animation.SetAnimationData(tSceneRoleAnimator.AnimatorControl);
            m_CurRole.Animation.SetAnimatorController(tSceneRoleAnimator.AnimatorControlPath);
            m_CurRole.Animation.SetAutoSwithEnable(true);
            m_CurRole.Animation.SwitchAnimation();


            //重设位置
            m_CurRole.gameObject.transform.localPosition = new Vector3(0.3f, 0, 0);
            m_CurRole.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            //添加碰撞器
            CapsuleCollider tCapsuleCollider = m_CurRole.gameObject.AddComponent<CapsuleCollider>();
            // Capsule centred on the role's pivot, 0.25 radius and 1.8 high. PlayEnd finds and
            // destroys it with GetComponent.
            tCapsuleCollider.center = new Vector3(0, 0, 0);
            tCapsuleCollider.radius = 0.25f;
            tCapsuleCollider.height = 1.8f;

          
            // The camera starts at the far position. This matches the "else" target in
            // ResetCameraAndCharacterTrans and one end of the pinch range.
            Camera.main.transform.localPosition = mMainCameraFarPos;

            //角色控制器
            roleControl.CurRole = m_CurRole;
            m_CurRole= m_CurRole;
         

            // Builds the category buttons for this scene. Once they are built, the UI control
            // dispatches the first category's click, which reaches OnCategoryBtnClick.
            base.GetComponent<TallenorDressupUIControl>().Init(dressupData.GetSceneID(m_SceneID));

            canDrag = true;

            ShowRotateGuide();
          
        }


        /// <summary>
        /// 清理角色模型
        /// </summary>
        protected override void cleanCharacter()
        {
            Input.multiTouchEnabled = false;
            if (mEffectObject != null)
            {
                GameObject.Destroy(mEffectObject);
                mEffectObject = null;
            }
            if (mCollider != null)
            {
                GameObject.Destroy(mCollider);
                mEffectObject = null;
            }
            base.cleanCharacter();
        }

        /// <summary>
        /// The first call creates the arrow under this object at a fixed local offset and 0.6
        /// scale. Later calls only reactivate the cached instance.
        /// </summary>
        private void ShowRotateGuide()
        {
            if (mRotateGuide == null)
            {
                mRotateGuide = TallenorLoad.InstantiateOrCreate("character_rotate_arrow", this.transform, TallenorLoad.TransStayOption.Local);
                mRotateGuide.transform.localPosition = new Vector3(0.321f, 0, 0.122f);
                mRotateGuide.transform.localScale = Vector3.one * 0.6f;
            }
            else
            {
                mRotateGuide.SetActive(true);
            }

        }

        private void HideRotateGuide()
        {
            if (mRotateGuide != null)
            {
                mRotateGuide.SetActive(false);
            }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            dragGestureSignal.AddListener(OnSceneDrag);
            categoryBtnClickSignal.AddListener(OnCategoryBtnClick);
            itemBtnClickSignal.AddListener(OnItemBtnClick);
            processFinishSignal.AddListener(OnSceneFinished);
            fingerGestureControl.AddPinchListener(ProcessPinchGesture);
        }

        protected override void RemoveListeners()
        {
            dragGestureSignal.RemoveListener(OnSceneDrag);
            categoryBtnClickSignal.RemoveListener(OnCategoryBtnClick);
            itemBtnClickSignal.RemoveListener(OnItemBtnClick);
            processFinishSignal.RemoveListener(OnSceneFinished);
            fingerGestureControl.RemovePinchListener(ProcessPinchGesture);
            base.RemoveListeners();
        }

        /// <summary>
        /// Removes the collider that initCharacter added and hides the role once play has ended.
        /// </summary>
        protected override void PlayEnd()
        {
            base.PlayEnd();
            CapsuleCollider cap = m_CurRole.GetComponent<CapsuleCollider>();
            if (cap != null)
            {
                Destroy(cap);
            }
            m_CurRole.gameObject.SetActive(false);
        }

        private void OnCategoryBtnClick(TallenorDressupCategoryButton pbutton)
        {
            // The category has to be stored before ResetCameraAndCharacterTrans runs, because that
            // method picks its camera target from it. ShowGuide waits 0.5 s, so HideGuide runs
            // first. On the first click firstPlay is still true and HideGuide returns without
            // doing anything.
            m_CurCategory = pbutton.DressupCategoryData.CategoryID;
            StartCoroutine(ShowGuide());
            HideGuide();
            ResetCameraAndCharacterTrans();

        }

        private void ResetCameraAndCharacterTrans()
        {
            // Recomputes the pinch direction for the new category before tweening. Each branch
            // moves the camera over 0.8 s: shoes goes to the low near position, accessories and
            // hair decorations go to the high near position, and every other category goes back to
            // the far view.
            ResetCameraDir();
            FaceToCamera();
            if (m_CurCategory == "shoes")//鞋子不用拉远
            {
                CCAction.Move(Camera.main.gameObject, mMainCameraNearShoesPos, 0.8f, LeanTweenType.easeInOutQuad);
            }
            else if (m_CurCategory == "accessories"
             || m_CurCategory == "hairdeco")
            {
                CCAction.Move(Camera.main.gameObject, mMainCameraNearPos, 0.8f, LeanTweenType.easeInOutQuad);
            }
            else
            {
                CCAction.Move(Camera.main.gameObject, mMainCameraFarPos, 0.8f, LeanTweenType.easeInOutQuad);
            }
        }

        private void OnItemBtnClick(TallenorDressupItemButton pbutton)
        {
             FaceToCamera();
            // The category comes from the item's holder parent, not from m_CurCategory. That
            // parent ID picks the animation and the effect.
            string pCategory = pbutton.DressupItemData.LinkedDressItemHolder.ParentHolder.id;
            PlayCharacterAnimation(dressupData.GetCategoryData(pCategory, dressupData.GetSceneID(m_SceneID)).m_Animation);
            PlayDressEffect(pCategory);

            HideGuide();
            // Progress is added only the first time an item ID is used. Sibling index 2, 3, 5 or 6
            // gives 35. Index 0, 1, 4 or 7 (index mod 3 equal to 1, or index 0) gives 35 only
            // while the dressup scene has never been finished, and 25 otherwise.
            if (!m_UsedDressList.Contains(pbutton.DressupItemData.id))
            {
                m_UsedDressList.Add(pbutton.DressupItemData.id);
                if (pbutton.transform.GetSiblingIndex() > 0 
                    && pbutton.transform.GetSiblingIndex() % 3 != 1 )
                {
                    m_ProcessAddSignal.Dispatch(35);
                }
                else if (GlobalData.GetSceneFinishedCount(TallenorSceneID.Dressup) == 0)
                {
                    
                    m_ProcessAddSignal.Dispatch(35);                   
                }
                else
                {
                    m_ProcessAddSignal.Dispatch(25);
                }
            }

            gameGlobalData.ChangeHair(m_CurRole);//根据穿的服饰类型来部分换装
            // Uses the clicked category, not the item's holder. Choosing a tutu or tights triggers
            // the sock check.
            if (m_CurCategory == "tutus" || m_CurCategory == "tights")//芭蕾和紧身衣要求袜子
            {
                AddSocks();
            }
            gameGlobalData.AddHiphopPantsCloth(m_CurRole);//街舞需要根据角色穿的服饰类型来部分添加裤子
            GameCenterData.Instance.SetFashionDesignerAchievements(pbutton.DressupItemData.id);
        }

        /// <summary>
        /// 为芭蕾舞角色添加袜子
        /// </summary>
        void AddSocks()
        {
            // Socks are added only when no tights are worn and at least one tutu is. The first
            // tutu ID is turned into a sock ID by text replacement, for example "tutus_02" becomes
            // "socks_02".
            var tCategoryItems = m_CurRole.Dress.GetDressItemsByCategory("tights");
            if (tCategoryItems.Count == 0)
            {
                List<string> tutus = m_CurRole.Dress.GetDressIdsByCategory("tutus");
                if (tutus.Count > 0)
                {
                    string id = tutus[0].Replace("tutus", "socks");
                    m_CurRole.Dress.AddDressItem(id);
                }
            }
        }

        private IEnumerator ShowGuide()
        {
            // Runs half a second after a category click. From the second call on, firstPlay is
            // false and it stops here.
            yield return new WaitForSeconds(0.5f);
            if (!firstPlay)
                yield break;
            TallenorDressupItemButton[] buttons = gameObject.GetComponentsInChildren<TallenorDressupItemButton>();

            // The guide is placed on the second item button found under this object.
            guideManage = TallenorLoad.Instantiate<CCGuideManager>("UI_Guide", buttons[1].transform, TallenorLoad.TransStayOption.Non);
            guideManage.ShowHandClick(buttons[1].transform.position);
            firstPlay = false;
        }

        private void HideGuide()
        {
            // The check on firstPlay stops a hide during the first click's 0.5 s delay. Clearing
            // guideManage makes later calls return early.
            if (firstPlay)
                return;
            if (guideManage == null)
                return;
            guideManage.HideHandClick();
            guideManage = null;
        }

        #region Finish
        private void OnSceneFinished()
        {
            // Reveals the next button and plays its tween when the progress bar signals it is
            // finished.
            m_NextButton.gameObject.SetActive(true);
            m_NextButton.ShowTweenButton();
        }
        #endregion

        #region Gesture

        bool canDrag;
        CCGuideManager guideManage;
        /// <summary>
        /// 手势空间检测
        /// </summary>
        [SerializeField]
        private Collider m_UICollider;
        /// <summary>
        /// Set at the start of each drag or pinch when the touch hits the UI collider. It blocks
        /// that gesture's updates and is cleared when the gesture ends.
        /// </summary>
        private bool isUGUITouched;
        private bool m_IsDragRotating;
        private bool m_IsDragMoveing;

        private Vector3 m_CameraMoveDir;
        private GameObject mEffectObject;
        private Vector3 mMainCameraFarPos = new Vector3(-0.02f, 0.67f, 2.98f);
        private Vector3 mMainCameraNearPos = new Vector3(0.15f, 0.97f, 1.5f);
        private Vector3 mMainCameraNearShoesPos = new Vector3(0.15f, 0.3f, 1.5f);
        /// <summary>
        /// Vertical bounds used by CheckCameraPosY: the high limit when fully zoomed in and the
        /// span down to the shoes height.
        /// </summary>
        private float Drag_Max_Y = 0.97f;
        private float Drag_Min_Y = 0.3f;
        private string tParticlesystem = "DressParticlesystem";

        void OnSceneDrag(DragGesture pDragGesture)
        {
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // The drag mode is fixed at the start: a mostly horizontal first move rotates
                    // the role, and anything else moves the camera vertically. Rotating also hides
                    // the rotate arrow and stops any running action on the role.
                    isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
                    m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                    m_IsDragMoveing = !m_IsDragRotating;

                    if (m_IsDragRotating)
                    {
                        HideRotateGuide();
                        CCAction.Stop(m_CurRole.gameObject);
                    }
                    break;

                case ContinuousGesturePhase.Updated:
                    // Updates are ignored while the touch began on the UI, while LeanTween is
                    // animating the role (for example a face-to-camera turn), or while rotation is
                    // off globally.
                    if (!isUGUITouched
                        && !LeanTween.isTweening(m_CurRole.gameObject)
                        && m_GameData.canRotate)
                    {
                        if (m_IsDragRotating)
                        {
                            // Turns the role half a degree per unit of horizontal movement, in the
                            // opposite direction: a move of 20 turns it by -10 degrees.
                            m_CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                        }

                        else if (m_IsDragMoveing)
                        {
                            // A vertical move of 40 lowers the camera by 0.2 before DragCheckY
                            // clamps it.
                            Camera.main.transform.AddLocal_Y(-pDragGesture.DeltaMove.y * 0.005f);
                            DragCheckY();
                        }
                    }
                    break;

                case ContinuousGesturePhase.Ended:
                    isUGUITouched = false;
                    break;
            }
        }

        /// <summary>
        /// The allowed height depends on how far the camera has moved from far z 2.98 toward near z
        /// 1.5. At the far end both limits equal 0.67, so the camera can't move up or down. At z
        /// 1.5 the range is 0.30 to 0.97. At z 2.24 (halfway) it is 0.485 to 0.82.
        /// </summary>
        void DragCheckY()
        {
            float tLength = mMainCameraFarPos.z - mMainCameraNearPos.z;
            float tCurLength = mMainCameraFarPos.z - Camera.main.transform.localPosition.z;

            float tCurY = (mMainCameraNearPos.y - mMainCameraFarPos.y) * tCurLength / tLength;
            float tCurNearShoesY = (mMainCameraNearShoesPos.y - mMainCameraFarPos.y) * tCurLength / tLength;

            float maxY = tCurY + mMainCameraFarPos.y;
            float minY = tCurNearShoesY + mMainCameraFarPos.y;

            float tCurClampY = Mathf.Clamp(Camera.main.transform.localPosition.y, minY, maxY);

            Camera.main.transform.SetLocal_Y(tCurClampY);
        }

        #endregion

        Vector3 GetNearPos()
        {
            if (m_CurCategory == "shoes")
            {
                return mMainCameraNearShoesPos;
            }
            else
            {
                return mMainCameraNearPos;
            }
        }

        void ResetCameraDir()
        {
            m_CameraMoveDir = mMainCameraFarPos - GetNearPos();
        }

        /// <summary>
        /// Clamps between x and y in either order, because near and far components aren't always
        /// ascending: near x is 0.15 and far x is -0.02.
        /// </summary>
        float CheckValue(float value, float x, float y)
        {
            float min, max;
            if (x > y)
            {
                min = y;
                max = x;
            }
            else
            {
                min = x;
                max = y;
            }

            value = Mathf.Clamp(value, min, max);
            return value;
        }

        /// <summary>
        /// Uses the same bounds as DragCheckY but reads the world position and Drag_Max_Y and
        /// Drag_Min_Y. With t = 0.5 (z 2.24), tMax is 0.97 - 0.5*0.3 = 0.82 and tMin is 0.82 -
        /// 0.67*0.5 = 0.485.
        /// </summary>
        void CheckCameraPosY()
        {
            float t = (mMainCameraFarPos.z - Camera.main.transform.position.z) / (mMainCameraFarPos.z - mMainCameraNearPos.z);
            float y = Camera.main.transform.position.y;
            float tDeltaY = Drag_Max_Y - Drag_Min_Y;
            float tMax = Drag_Max_Y - (1 - t) * (Drag_Max_Y - mMainCameraFarPos.y);
            float tMin = tMax - tDeltaY * t;
            y = Mathf.Clamp(y, tMin, tMax);
            CCPosition.Set_Y(Camera.main.transform, y);
        }

        void ProcessPinchGesture(PinchGesture gesture)
        {
            switch (gesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // A pinch that starts off the UI stops any running camera tween so the manual
                    // zoom isn't overridden.
                    isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
                    if (!isUGUITouched)
                    {
                        CCAction.Stop(Camera.main.gameObject);
                    }
                    break;

                case ContinuousGesturePhase.Updated:
                    if (!isUGUITouched)
                    {
                        var t_NearPos = GetNearPos();
                        var t_CurPos = Camera.main.transform.localPosition;
                        // Moves along the far-to-near axis set by ResetCameraDir, scaled by frame
                        // time. Each axis is then clamped to the box between the category's near
                        // position and the far position, and the height is tightened by
                        // CheckCameraPosY.
                        t_CurPos -= m_CameraMoveDir * gesture.Delta * Time.deltaTime * 0.15f;
                        t_CurPos.x = CheckValue(t_CurPos.x, t_NearPos.x, mMainCameraFarPos.x);
                        t_CurPos.y = CheckValue(t_CurPos.y, t_NearPos.y, mMainCameraFarPos.y);
                        t_CurPos.z = CheckValue(t_CurPos.z, t_NearPos.z, mMainCameraFarPos.z);
                        Camera.main.transform.position = t_CurPos;
                        CheckCameraPosY();
                    }
                    break;

                case ContinuousGesturePhase.Ended:
                    isUGUITouched = false;
                    break;
            }
        }

        #region Action
        /// <summary>
        /// An item category without its own animation falls back to the role's dressup clip: ballet
        /// or hip-hop. The animation is only played when it differs from the current one, so
        /// clicking more items of one category doesn't restart it.
        /// </summary>
        void PlayCharacterAnimation(CCAnimationData animData)
        {
            CCAnimationData animationData = null;
            if (GlobalData.curRole == GameRoleID.Ballet)
                animationData = gameAnimatorData.CA_Dressup_Ballet_Unlike;
            else if (GlobalData.curRole == GameRoleID.HipHop)
                animationData = gameAnimatorData.CA_Dressup_Hiphop_Unlike;

            if (animData == null)
                animData = animationData;

            if (animData != m_CurRole.Animation.CurrAnimData)
            {
                m_CurRole.Animation.Play(animData);
            }
        }


        /// <summary>
        /// The previous effect is removed by name as well as by reference, because only one named
        /// effect should stay under the character. A category with no case gets no new effect.
        /// </summary>
        void PlayDressEffect(string pCategoryID)
        {
            // Any effect already named DressParticlesystem under the role is removed first, even
            // for categories that won't spawn a new one.
            Transform tPS = m_CurRole.transform.Find(tParticlesystem);
            if ((bool)tPS)
            {
                GameObject.Destroy(tPS.gameObject);
            }
            string tPath = string.Empty;
            switch (pCategoryID)
            {
                case "shoes":
                    tPath = "Particle_shoes";
                    break;
                case "top":
                case "jackets":
                case "leotards":
                    tPath = "Particle_top";
                    break;
                case "pants":
                case "skirts":
                case "tights":
                    tPath = "particle_bottom";
                    break;
                case "tutus":
                    tPath = "Particle_suit";
                    break;
                default:
                    break;

            }
            if (string.IsNullOrEmpty(tPath))
                return;

            if (mEffectObject != null)
            {
                GameObject.Destroy(mEffectObject);
                mEffectObject = null;
            }


            mEffectObject = TallenorLoad.InstantiateOrCreate(tPath, m_CurRole.transform, TallenorLoad.TransStayOption.Local);
            // The fixed name lets the next call find and remove this effect by name.
            mEffectObject.name = tParticlesystem;

        }
        #endregion

        #region 镜头控制

        public void MakeCharacterFaceToCamera()
        {
            CCAction.Stop(m_CurRole.gameObject);
            // Only the horizontal direction is kept, so the role turns around its vertical axis
            // only. The tween takes one second per 360 degrees, so a 90 degree turn lasts 0.25 s.
            // Differences of 0.1 degrees or less are skipped.
            Vector3 tDirection = Camera.main.transform.position - m_CurRole.transform.position;
            tDirection.y = 0;

            Quaternion tQuaternion = Quaternion.LookRotation(tDirection);

            float tAngle = Quaternion.Angle(m_CurRole.transform.rotation, tQuaternion);
            if (tAngle > 0.1f)
            {
                LeanTween.rotateY(m_CurRole.gameObject, tQuaternion.eulerAngles.y, tAngle / 360).setEase(LeanTweenType.easeOutQuad);
            }
        }
        #endregion

        protected override bool OnBackButtonPress()
        {
            // At flow step 0 the method returns true without calling the base back-button
            // handling.
            if (gameGlobalData.recordStateModel.FlowStep == 0) return true;
            return base.OnBackButtonPress();
        }
    }
}
