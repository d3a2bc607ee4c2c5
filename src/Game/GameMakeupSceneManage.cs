/*
 * Runs the makeup scene. It prepares the character: animator data, a body collider, hidden hair
 * decorations and accessories, and default head and eyelash textures. It then reacts to injected
 * signals for scene drags, category clicks, item drags, painting and clear drags.
 * mCurAniData.LoopStandby and the role's auto-switch flag are shared state: drag start handlers
 * set them and the matching drag end handlers reset them. Eyelash painting tracks the touched eye
 * collider, plays a side-specific animation, and rebakes the eyelash mesh collider afterwards so
 * hit tests follow the new pose.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;

namespace Game
{
    public class GameMakeupSceneManage : GameGenericSceneBase {
        /// <summary>
        /// Animation data handed to the role's animator in initCharacter; its LoopStandby flag is
        /// turned on at item or clear drag start and off again when the drag ends.
        /// </summary>
        GameMakeupAnimatorData mCurAniData;
        [SerializeField]
        TallenorUITweenScaleButton m_NextButton;
        [SerializeField]
        Vector3 m_CameraNearPos = new Vector3(-0.06f, 1.57f, 0.51f);
        [SerializeField]
        Vector3 m_CameraFarPos = new Vector3(-0.06f, 1.57f, 0.81f);
        GameMakeupUIControl mGameMakeupUIControl;
        [SerializeField]
        private Collider m_UICollider;
        /// <summary>
        /// Set at drag start when the touch hits m_UICollider, so a drag that began on the UI never
        /// rotates the character; cleared when the drag ends.
        /// </summary>
        bool isUGUITouched;

        /// <summary>
        /// Last clicked category; the clear drag handlers use it to choose between the eye-closing
        /// path and the standby loop.
        /// </summary>
        TallenorMakeupCategory mCurCategory;

        /// <summary>
        /// Eye collider hit by the latest eyelash paint event; it is compared with mLastCollider so
        /// an animation starts only when the touched eye changes. Both are reset to null at drag
        /// end.
        /// </summary>
        MakeupClearColliderTag mCurCollider;
        MakeupClearColliderTag mLastCollider;
        [SerializeField]
        GameObject mEyelashCollordParent;
        /// <summary>
        /// Running eyelash animation coroutine, stopped before a new one starts so two side
        /// animations never overlap.
        /// </summary>
        Coroutine mEyelashCoroutine;

        [Inject]
        public GameAnimatorData animatorData { get; set; }
        
        [Inject]
        public ZenmeNia.DragGestureSignal dragGestureSignal { get; set; }

        [Inject]
        public MakeupCategoryClickSignal makeupCategoryBtnClickSignal { get; set; }

        [Inject]
        public MakeupItemDragStartSignal makeupItemBtnStartDragSignal { get; set; }

        [Inject]
        public ZenmeNia.TallenorMakeupPaintSignal makeupPaintSignal { get; set; }

        [Inject]
        public ZenmeNia.TallenorMakeupPaintEndSignal tallenorMakePaintEndSignal { get; set; }

        [Inject]
        public ProcessBarFinishedSignal processFinishSignal { get; set; }

        [Inject]
        public GameGlobalData m_GameData { get; set; }

        [Inject]
        public MakeupClearDragStartSignal makeupClearDragStartSignal { get; set; }

        [Inject]
        public MakeupClearDragEndSignal makeupClearDragEndSignal { get; set; }
        

        /// <summary>
        /// Every listener added here is removed in RemoveListeners. Base listeners are added first
        /// here and removed last there.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            dragGestureSignal.AddListener(OnSceneDrag);
            makeupCategoryBtnClickSignal.AddListener(OnMakeupCategoryClick);
            makeupItemBtnStartDragSignal.AddListener(OnMakeupItemStartDrag);
            makeupPaintSignal.AddListener(EyelashAnimationControl);
            tallenorMakePaintEndSignal.AddListener(OnItemEndDrag);
            processFinishSignal.AddListener(OnSceneFinished);
            makeupClearDragStartSignal.AddListener(OnClearDragStart);
            makeupClearDragEndSignal.AddListener(OnClearDragEnd);
        }

        protected override void RemoveListeners()
        {
            dragGestureSignal.RemoveListener(OnSceneDrag);
            makeupCategoryBtnClickSignal.RemoveListener(OnMakeupCategoryClick);
            makeupItemBtnStartDragSignal.RemoveListener(OnMakeupItemStartDrag);
            makeupPaintSignal.RemoveListener(EyelashAnimationControl);
            tallenorMakePaintEndSignal.RemoveListener(OnItemEndDrag);
            processFinishSignal.RemoveListener(OnSceneFinished);
            makeupClearDragStartSignal.RemoveListener(OnClearDragStart);
            makeupClearDragEndSignal.RemoveListener(OnClearDragEnd);
            base.RemoveListeners();
        }
        

        protected override void initCharacter()
        {
            base.initCharacter();
            m_CurRole.gameObject.SetActive(true);
            mCurAniData = new GameMakeupAnimatorData();
            m_CurRole.Animation.SetAnimationData(mCurAniData);
            m_CurRole.Animation.SetAnimatorController("_makeup_animator");
            m_CurRole.transform.localPosition = new Vector3(0.315f, 0.0f, 0.0f);
            m_CurRole.transform.localEulerAngles = new Vector3(0.0f, -5.0f, 0.0f);

            // Gives the whole character a capsule collider (radius 0.08, height 1.8) centred on
            // its origin.
            CapsuleCollider _Capcol = m_CurRole.gameObject.AddComponent<CapsuleCollider>();
            _Capcol.center = new Vector3(0.0f, 0.0f, 0.0f);
            _Capcol.radius = 0.08f;
            _Capcol.height = 1.8f;

            m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", false);
            m_CurRole.Dress.SetDressItemsActiveByCategory("accessories",false);

            GlobalData.ClearAllCurRoleMakeupData();

            SkinnedMeshRenderer _headRender = m_CurRole.Dress.GetRenderer("head");
            // Reading .material gives this renderer its own material instance in Unity, so these
            // texture changes affect only this character.
            Material _headMat = _headRender.material;
            _headMat.SetTexture("_MainTex", Resources.Load<Texture>("role/basic/common/textures/head"));
            _headMat.SetTexture("_DetailTex1", Resources.Load<Texture>("role/basic/common/textures/tooth"));
            _headMat.SetTexture("_DetailTex2", Resources.Load<Texture>("role/basic/common/textures/eyeshadow_000"));

            SkinnedMeshRenderer _egeyelashRender = m_CurRole.Dress.GetRenderer("eyelash");
            Material _egeyelashMat = _egeyelashRender.material;
            _egeyelashMat.SetTexture("_MainTex", Resources.Load<Texture>("textures/eyelash/eyelash_001"));

            GlobalData.ChangeHair(m_CurRole);
            // UI setup is a coroutine because it must wait a frame and then the length of the
            // open-eye clip.
            StartCoroutine(InitUI());
        }

        private IEnumerator InitUI() {
            // A first-time-flow event is logged only when flowEnterMakeup is set and the role is
            // Ballet or HipHop; any other role logs nothing.
            if (GlobalData.flowEnterMakeup)
            {
                if (GlobalData.curRole == GameRoleID.Ballet)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_21a_MU_Enter_Ballerina");
                }
                else if (GlobalData.curRole == GameRoleID.HipHop)
                {
                    TallenorFlurry.LogEvent("FirstTimeFlow_21b_MU_Enter_HipHop");
                }
            }
            m_CurRole.Animation.Play(gameAnimatorData.Face_openeye);//眨眼动画先播放
            yield return new WaitForEndOfFrame();
            // The makeup and UI controls are initialised one frame after the open-eye animation is
            // started.
            GetComponent<GameMakeupControl>().Init(m_CurRole.Body);
            mGameMakeupUIControl = GetComponent<GameMakeupUIControl>();
            mGameMakeupUIControl.Init();
            // The eyelash collider is baked only after the open-eye clip has had its full length,
            // so it matches open eyes. Auto-switching is enabled only after that.
            yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(gameAnimatorData.Face_openeye));
            BakeEyelashMesh();
            m_CurRole.Animation.SetAutoSwithEnable(true);
            m_CurRole.Animation.SwitchAnimation();
        }

        /// <summary>
        /// Snapshots the current skinned eyelash pose into a new Mesh and sets it as the
        /// MeshCollider's mesh, adding the collider on first use. A MeshCollider does not follow
        /// skinning, so this is repeated after each eyelash animation.
        /// </summary>
        private void BakeEyelashMesh() {
            SkinnedMeshRenderer _egeyelashRender = m_CurRole.Body.GetRenderer(TallenorRoleRendererID.Eyelash);
            MeshCollider _MeshCol = _egeyelashRender.GetComponent<MeshCollider>();
            if (_MeshCol == null)
            {
                _MeshCol = _egeyelashRender.gameObject.AddComponent<MeshCollider>();
            }
            Mesh _tempMesh = new Mesh();
            _egeyelashRender.BakeMesh(_tempMesh);
            _MeshCol.sharedMesh = _tempMesh;
        }

        protected override void cleanCharacter()
        {
            // Restores the two dress categories hidden in initCharacter and reapplies the hair
            // before the base cleanup; all of this is skipped when there is no role.
            if (m_CurRole != null)
            {
                m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", true);
                m_CurRole.Dress.SetDressItemsActiveByCategory("accessories", true);
                GlobalData.ChangeHair(m_CurRole);
            }
            base.cleanCharacter();
        }

        void OnSceneFinished()
        {
            // Runs when the process bar reports completion; only then does the next button appear.
            m_NextButton.gameObject.SetActive(true);
            m_NextButton.ShowTweenButton();
        }
        
        void OnSceneDrag(DragGesture pDragGesture)
        {
            // Turns the character by -0.5 times the horizontal drag delta around Y; for example, a
            // delta of 20 rotates it -10 degrees. This only happens when rotation is allowed, the
            // drag did not start on the UI, and no LeanTween (such as the face-camera turn) is
            // running on the role.
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    isUGUITouched = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_UICollider);
                    break;
                case ContinuousGesturePhase.Updated:
                    if (m_GameData.canRotate && !isUGUITouched && !LeanTween.isTweening(m_CurRole.gameObject)) {
                        m_CurRole.transform.Rotate(0,  -pDragGesture.DeltaMove.x * 0.5f, 0);
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    isUGUITouched = false;
                    break;
            }
        }
        
        void OnScenePinch(PinchGesture pPinchGesture)
        {
            // Moves the camera along the near-far vector by the pinch delta, scaled by frame time
            // and 0.15, then clamps each axis. With the defaults the vector is (0,0,0.3), so a
            // delta of 10 at deltaTime 0.02 lowers z by 0.009, toward the near position.
            switch (pPinchGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    CCAction.Stop(Camera.main.gameObject);
                    break;
                case ContinuousGesturePhase.Updated:
                    if (!isUGUITouched)
                    {
                        Vector3 _CameraPos = Camera.main.transform.localPosition;
                        _CameraPos -= (m_CameraFarPos - m_CameraNearPos) * pPinchGesture.Delta * Time.deltaTime * 0.15f;
                        _CameraPos.x = CheckValue(_CameraPos.x, m_CameraNearPos.x, m_CameraFarPos.x);
                        _CameraPos.y = CheckValue(_CameraPos.y, m_CameraNearPos.y, m_CameraFarPos.y);
                        _CameraPos.z = CheckValue(_CameraPos.z, m_CameraNearPos.z, m_CameraFarPos.z);
                        Camera.main.transform.position = _CameraPos;
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    break;
            }
        }

        /// <summary>
        /// Clamps value between x and y in either order; for example, CheckValue(0.9, 0.81, 0.51)
        /// returns 0.81.
        /// </summary>
        float CheckValue(float value, float x, float y)
        {
            float _min, _max;
            if (x > y)
            {
                _min = y;
                _max = x;
            }
            else
            {
                _min = x;
                _max = y;
            }
            value = Mathf.Clamp(value, _min, _max);
            return value;
        }

        void OnMakeupCategoryClick(MakeupCategoryButton pButton)
        {
            // Only stores the category and turns the character; the animation is chosen later, on
            // an item drag or a clear drag.
            mCurCategory = pButton.CategoryData.Category;
            MakeCharacterFaceToCamera();
        }

        void OnMakeupItemStartDrag(MakeupItemButton pButton)
        {
            MakeCharacterFaceToCamera();
            
            // LoopStandby is set before the category animation so standby keeps looping while the
            // item is dragged.
            mCurAniData.LoopStandby = true;
            PlayCharacterAnimation(pButton.MakeupItemData.Category, true);
        }

        void OnItemEndDrag(TallenorMakeupCategory _category)
        {
            Debug.LogError("OnItemEndDrag");
            // Undoes the drag start: stops looping, plays the category's end animation, forgets
            // the eyelash colliders and re-enables auto-switching, which eye and eyelash work may
            // have turned off.
            mCurAniData.LoopStandby = false;
            PlayCharacterAnimation(_category,false);
            mCurCollider = null;
            mLastCollider = null;
            m_CurRole.Animation.SetAutoSwithEnable(true);
        }
        //眼睫毛的动作控制

        void EyelashAnimationControl(Vector2 screenPos,TallenorMakeupCategory _ItemCategory)
        {
            // For any category other than eyelash, the collider parent is parked at (0,10,0) and
            // nothing else happens.
            if (_ItemCategory != TallenorMakeupCategory.Eyelash)
            {
                mEyelashCollordParent.transform.localPosition = new Vector3(0, 10, 0);
                return;
            }
            // Only touches that hit an eye-area clear collider go on; the tip is hidden on such a
            // hit.
            MakeupClearColliderTag hitTag = MakeupClearTool.GetTouchClearTag(MakeupClearTag.Eye, screenPos);
            if (hitTag == null)
                return;
            mGameMakeupUIControl.HideTip();
            mLastCollider = mCurCollider;
            mCurCollider = hitTag;
            // Moving within the same collider does nothing, so the eyelash animation restarts only
            // when the touched eye changes.
            if (mCurCollider == mLastCollider)
            {
                return;
            }
            if (mEyelashCoroutine != null)
            {
                StopCoroutine(mEyelashCoroutine);
                mEyelashCoroutine = null;
            }
            // A collider with positive local x counts as the left eye. Both sides freeze
            // auto-switching, move the collider parent ((-10,10,0) for left, (20,10,0) for right)
            // and start the side animation unless it is already current.
            bool _mLeft = mCurCollider.transform.localPosition.x > 0;
            if (_mLeft)
            {
                m_CurRole.Animation.SetAutoSwithEnable(false);
                mEyelashCollordParent.transform.localPosition = new Vector3(-10, 10, 0);
                if (m_CurRole.Animation.CurrAnimData != animatorData.Face_eyelash_left)
                {
                    mEyelashCoroutine = StartCoroutine(PlayEyelashAnim(animatorData.Face_eyelash_left));
                }
            }
            else
            {
                m_CurRole.Animation.SetAutoSwithEnable(false);
                mEyelashCollordParent.transform.localPosition = new Vector3(20, 10, 0);
                if (m_CurRole.Animation.CurrAnimData != animatorData.Face_eyelash_right)
                {
                    mEyelashCoroutine = StartCoroutine(PlayEyelashAnim(animatorData.Face_eyelash_right));
                }
            }
        }

        IEnumerator PlayEyelashAnim(CCAnimationData pAnim)
        {
            if (mEyelashCoroutine != null)
            {
                StopCoroutine(mEyelashCoroutine);
                mEyelashCoroutine = null;
            }
            // Waits for the role's animation to finish, then rebakes the eyelash collider so later
            // hit tests match the new pose.
            yield return StartCoroutine( m_CurRole.Animation.StartPlay(pAnim) );
            BakeEyelashMesh();
        }

        //根据不同的化妆品种类，播放不同的动画
        void PlayCharacterAnimation(TallenorMakeupCategory _category,bool OnStart)
        {
            if (OnStart)
            {
                // On drag start, face categories switch to standby if it is not already playing.
                // Eyeline and eyeshadow close the eyes and freeze auto-switching so they stay
                // closed. Eyelash has no case because EyelashAnimationControl drives it.
                switch (_category) {
                    case TallenorMakeupCategory.Eyebrow:
                    case TallenorMakeupCategory.Eyecolor:
                    case TallenorMakeupCategory.Lipgloss:
                    case TallenorMakeupCategory.Lipstick:
                    case TallenorMakeupCategory.Cheek:
                    case TallenorMakeupCategory.Painting:
                        if (m_CurRole.Animation.CurrAnimData != animatorData.Face_standby)
                        {
                            m_CurRole.Animation.SwitchAnimation();
                        }
                        break;
                    case TallenorMakeupCategory.Eyeline:
                    case TallenorMakeupCategory.Eyeshadow:
                        m_CurRole.Animation.Play(animatorData.Face_closeeye);//闭眼动画先播放
                        m_CurRole.Animation.SetAutoSwithEnable(false);
                        break;
                    

                }
            }
            else
            {
                // On drag end only eye categories need an animation: eyeline and eyeshadow reopen
                // the eyes, and eyelash returns to standby. The others rely on LoopStandby having
                // been cleared.
                switch (_category)
                {
                    case TallenorMakeupCategory.Eyebrow:
                    case TallenorMakeupCategory.Eyecolor:
                    case TallenorMakeupCategory.Lipgloss:
                    case TallenorMakeupCategory.Lipstick:
                    case TallenorMakeupCategory.Cheek:
                    case TallenorMakeupCategory.Painting:
                        break;
                    case TallenorMakeupCategory.Eyeline:
                    case TallenorMakeupCategory.Eyeshadow:
                        m_CurRole.Animation.Play(animatorData.Face_openeye);//睁眼动画先播放
                        break;
                    case TallenorMakeupCategory.Eyelash:
                        m_CurRole.Animation.Play(animatorData.Face_standby);//播放
                        break;
                }
            }
        }

        public void MakeCharacterFaceToCamera()
        {
            // Stops running actions and flattens the camera direction onto the ground plane. It
            // then tweens the Y rotation to face the camera over angle/360 seconds, so a 90 degree
            // turn takes 0.25 s. Differences of 0.1 degrees or less are left alone.
            CCAction.Stop(m_CurRole.gameObject);
            Vector3 _CamDirection = Camera.main.transform.position - m_CurRole.transform.position;
            _CamDirection.y = 0;
            Quaternion _camQ = Quaternion.LookRotation(_CamDirection);
            float _camAngle = Quaternion.Angle(m_CurRole.transform.rotation, _camQ);
            if (_camAngle > 0.1f)
            {
                LeanTween.rotateY(m_CurRole.gameObject, _camQ.eulerAngles.y, _camAngle / 360.0f).setEase(LeanTweenType.easeOutQuad);
            }
        }

        void OnClearDragStart()
        {
            // Mirrors the item drag start, using the last clicked category because a clear drag
            // carries none.
            MakeCharacterFaceToCamera();
            if (mCurCategory == TallenorMakeupCategory.Eyeline || mCurCategory == TallenorMakeupCategory.Eyeshadow)
            {
                m_CurRole.Animation.Play(animatorData.Face_closeeye);//闭眼动画先播放
                m_CurRole.Animation.SetAutoSwithEnable(false);
            } else
            {
                mCurAniData.LoopStandby = true;
                if (m_CurRole.Animation.CurrAnimData != animatorData.Face_standby) {
                    m_CurRole.Animation.SwitchAnimation();
                }
            }
        }

        void OnClearDragEnd()
        {
            // Eye categories resume auto-switching and reopen the eyes; the others just stop
            // looping standby.
            if (mCurCategory == TallenorMakeupCategory.Eyeline || mCurCategory == TallenorMakeupCategory.Eyeshadow)
            {
                m_CurRole.Animation.SetAutoSwithEnable(true);
                m_CurRole.Animation.Play(animatorData.Face_openeye);//睁眼动画
            } else
            {
                mCurAniData.LoopStandby = false;
            }
        }

    }
}
