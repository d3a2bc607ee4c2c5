/*
 * Runs the photo studio scene. It places the main camera, builds the list of background images and
 * lets gestures move, turn and zoom around the character. Background mode changes go out through
 * PhotoInitBgImageByTypeSignal and also toggle which mode buttons are shown. Drags and swipes that
 * miss the character go out through PhotoStudioBgImageMoveSignal. A one-finger drag on the
 * character moves its parent, a two-finger drag rotates the character, and a pinch moves the
 * camera along z. Each gesture tip is hidden after its first use, and that fact is stored in the
 * record model so the tip stays hidden on later visits.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using TabTale;
using ZenmeNia;

namespace Game
{
	//拍照场景管理
	public class GamePhotoSceneManage : GameGenericSceneBase 
	{
		//主相机
		private Camera mMainCamera;
		//可操作角色对象
		private Transform mCharacterTrans;
		//场景根节点
		private Transform mSceneRootTrans;
		//切换相机模式按钮节点
		private GameObject mSwitchCameraModeObj;
		//切换相机前后置按钮节点
		private GameObject mChangeCameraObj;
		//切换场景类型按钮节点
		private GameObject mSwitchImageModeObj;
		//图片选取按钮节点
		private GameObject mPickImageObj;

		private Vector3 mOrignCharacteLocalScale;

		//当前使用的背景类型
		private PhotoBgType mCurPhotoType;
		//当前是否使用的后置摄像头
		private bool mIsBackCamera = true;

		[Inject]
		public SoundManager soundManager { get; set; }
		[Inject]
		public GameRecordStateModel recordStateModel { get; set; }
		[Inject]
		public RequestPickImageByAlbumSignal requestPickImageSignal { get; set; }
		[Inject]
		public ResultPickImageByAlbumSignal resultPickImageSignal { get; set; }

		[Inject]
		public PhotoInitBgImageByTypeSignal PhotoInitBgImageByTypeSignal { get; set; }
		[Inject]
		public PhotoStudioBgImageMoveSignal PhotoStudioBgImageMoveSignal { get; set; }

		[Inject]
		public DragGestureSignal dragGestureSignal { get; set; }
		[Inject]
		public PinchGestureSignal pinchGestureSignal { get; set; }
		[Inject]
		public SwipeGestureSignal swipeGestureSignal { get; set; }
		[Inject]
		public TwoFingerDragGestureSignal twoFingerDragGestureSignal { get; set; }



		/// <summary>
		/// Each one is stopped, detached and destroyed in cleanScene.
		/// </summary>
		public ParticleSystem[] photoParticleEffects;

		//手势提示 对象
		public GameObject oneFingerDragTip;
		//手势提示 对象
		public GameObject TwoFingerDragTip;
		//手势提示 对象
		public GameObject pinchTip;
		//手势提示 对象
		public GameObject bgTip;

		//按钮遮罩
		public GameObject buttonShield;

		//多点触控设定
		private bool multiTouchEnable;

		//场景加载时间
		private float currentTime;

		//场景是否加载完毕
		private bool isLoadFinished = false;
		//当前场景角色的Index值
		private int curRoleIndex;
		//按钮是否可操作
		private bool canTouchUI = false;
		//随机值
		private int mLastRandom = 0;

		/// <summary>
		/// Particle effect created under the character on first use, reused afterwards and
		/// destroyed in cleanCharacter.
		/// </summary>
		private GameObject tEffect;

		//相机缩放比
		private float pRatioX = 100;
		/// <summary>
		/// OnRegister overwrites both values with the screen size divided by 1024x768; they scale
		/// the drag clamp margins.
		/// </summary>
		private float pRatioY = 40;
		//当前点击是否用于拖拽角色
		private bool isOperateCharacter = false;
		//是否点在UGUI上
		private bool isUGUITouched = false;

		//画面点击产生的世界坐标位置(相机坐标系)
		private Vector3 mHitPointPos;
		//画面点击产生的世界坐标偏移位置(场景坐标系)
		private Vector3 mHitPointOffset;


		//手势提示集合
		private List<GameObject> listGestureTips;
		//手势提示集合
		private List<GameObject> listActiveGestureTips;

		private List<bool> randomPosList = new List<bool>();

		//场景初始化
		protected override void initScene() 
		{
			base.initScene ();
			Input.multiTouchEnabled = true;
			// ProcessBgStatus, reached from here, uses the button objects found in OnRegister, so
			// those must already be set when this runs.
			InitBgTexturePath ();
			buttonShield.SetActive(false);
		}

		protected override void initUI()
		{
			base.initUI();
			m_MainController.SetFingerEnable(true);
		}

		//场景加载完毕（用于初始化UI提示等）
		protected override void OnLoadingFinished()
		{
			base.OnLoadingFinished();
			isLoadFinished = true;
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			soundManager.StopSoundLayer(SoundLayer.Music);
			//计算相机缩放比
			pRatioX = Screen.width / 1024f;
			pRatioY = Screen.height / 768f;
			mMainCamera = Camera.main;
			// Starting camera pose. Pinching later changes only local z, clamped to the range 2 to
			// 5.
			mMainCamera.transform.localPosition = new Vector3 (-0.12f, 0.98f, 3.03f);
			mMainCamera.transform.localEulerAngles = new Vector3 (5, -180, 0);
			mSwitchCameraModeObj = GameObject.Find("Button_SwitchToCameraImageBg");
			mChangeCameraObj = GameObject.Find("Button_ChangeFrontOrBackCamera");
			mSwitchImageModeObj = GameObject.Find("Button_SwitchToImageBg");
			mPickImageObj = GameObject.Find("Button_PickImageFromAlbum");
			InitGestureTips ();
			// Saved so OnUnRegister can put the setting back.
			multiTouchEnable = Input.multiTouchEnabled;
			Input.multiTouchEnabled = true;
		}
	
		protected override void AddListeners()
		{
			base.AddListeners();
			pinchGestureSignal.AddListener (ProcessPinchGesture);
			twoFingerDragGestureSignal.AddListener (ProcessTwoFingerDragGesture);
			swipeGestureSignal.AddListener (ProcessSwipeGesture);
			dragGestureSignal.AddListener (ProcessDragGesture);
			resultPickImageSignal.AddListener (ResultPickImageFromAlbum);

		}

		protected override void RemoveListeners()
		{
			pinchGestureSignal.RemoveListener (ProcessPinchGesture);
			twoFingerDragGestureSignal.RemoveListener (ProcessTwoFingerDragGesture);
			swipeGestureSignal.RemoveListener (ProcessSwipeGesture);
			dragGestureSignal.RemoveListener (ProcessDragGesture);
			resultPickImageSignal.RemoveListener (ResultPickImageFromAlbum);
			base.RemoveListeners();
		}

		protected override void cleanScene()
		{
			base.cleanScene();

			if (photoParticleEffects != null)
			{
				// Each non-null effect is stopped, detached and destroyed, and its slot is set to
				// null so a repeated cleanup skips it.
				for (int i = 0; i < photoParticleEffects.Length; i++)
				{
					if (photoParticleEffects[i] == null)
					{
						continue;
					}
					photoParticleEffects[i].Stop();
					photoParticleEffects[i].transform.SetParent (null);
					GameObject.Destroy (photoParticleEffects[i].gameObject);
					photoParticleEffects[i] = null;
				}
			}
			Input.multiTouchEnabled = false;
		}

		protected override void OnUnRegister()
		{
			Input.multiTouchEnabled = multiTouchEnable;
			// The list lives on GamePhotoStudioData.Instance. It is cleared here, and
			// InitBgTexturePath builds a new one the next time the scene starts.
			if (GamePhotoStudioData.Instance.listPhotoImageData != null)
			{
				GamePhotoStudioData.Instance.listPhotoImageData.Clear ();
			}

			mMainCamera = null;
			mCharacterTrans = null;
			mSceneRootTrans = null;
			mSwitchCameraModeObj = null;
			mChangeCameraObj = null;
			mSwitchImageModeObj = null;
			mPickImageObj = null;

			oneFingerDragTip = null;
			TwoFingerDragTip = null;
			pinchTip = null;
			bgTip = null;
			base.OnUnRegister();
		}

		//初始化角色
		protected override void initCharacter() 
		{
			base.initCharacter();
			m_CurRole.gameObject.SetActive(false);
			// The collider lets the drag raycast find the character. It stands along Y (direction
			// 1), is 1.5 high and is centred 0.5 up.
			CapsuleCollider roleCollider = m_CurRole.gameObject.GetOrAddComponent<CapsuleCollider>();
			roleCollider.center = new Vector3(0, 0.5f, 0);
			roleCollider.radius = 0.3f;
			roleCollider.height = 1.5f;
			roleCollider.direction = 1;

			m_CurRole.gameObject.SetActive(true);
			mCharacterTrans = m_CurRole.transform;
			mSceneRootTrans = m_CurRole.transform.parent;
			// Every entry whose role and scene both match is applied in turn, so if several match,
			// the last one wins.
			gameGlobalData.SceneRoleAnimator.ForEach (t => 
			{
				if (gameGlobalData.curRole == t.roleID && m_SceneID == t.sceneID) 
				{
					m_CurRole.Animation.SetAnimationData (t.AnimatorControl);
					m_CurRole.Animation.SetAnimatorController (t.AnimatorControlPath);
					//根据游戏数据表格设定的动画
					m_CurRole.Animation.SetAutoSwithEnable (true);
					m_CurRole.Animation.SwitchAnimation ();
				}
			});
		}

		protected override void cleanCharacter()
		{
			if (tEffect != null) 
			{
				Destroy (tEffect);
			}
			base.cleanCharacter ();
		}

		//按钮点击事件处理
		protected override void OnButtonClickWithButtonId(TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
			// canTouchUI is true for the 0.3 s after a mode button is pressed, and every click is
			// ignored during that time. The screenshot and effect buttons do not start this
			// window.
			if (canTouchUI)
			{
				return;
			}

			switch (buttonID) 
			{
			case TallenorUIButtonID.Photo_SwitchToCamera:
				EnableButtonShield ();
				// The back camera is shown only if the permission callback reports passed. On
				// refusal, the mode and buttons stay as they were.
				StartCoroutine (TallenorMainController.PluginManager.RequestPremission ("android.permission.CAMERA", GameLocalization.Get ("txt_permission_rationale_use_camera"), (bool passed) => 
				{
					if (passed) {
						mIsBackCamera = true;
						mCurPhotoType = PhotoBgType.RealBg_BackCamera;
						ProcessBgStatus (mCurPhotoType);
					}
				}));

				break;
			case TallenorUIButtonID.Photo_ChangeCamera:
				EnableButtonShield ();
				// Toggles between back and front. Since the field starts true, the first change
				// selects the front camera.
				mIsBackCamera = !mIsBackCamera;
				mCurPhotoType = mIsBackCamera ? PhotoBgType.RealBg_BackCamera : PhotoBgType.RealBg_FrontCamera;
				ProcessBgStatus (mCurPhotoType);
				break;
			case TallenorUIButtonID.Photo_SwitchToImageBg:
				EnableButtonShield ();
				ProcessBgStatus (PhotoBgType.ImageBg);			
				break;
			case TallenorUIButtonID.Photo_PickImageByAlbum:
				EnableButtonShield ();
				requestPickImageSignal.Dispatch ();
				break;
			case TallenorUIButtonID.Photo_ScreenShot:
				Debug.LogWarning ("Photo_ScreenShot_Click " + Time.unscaledTime);
				TallenorMainController.ShowPopup ("UIPrefabs/PhotoStudio_Photo_Prefab", IModalMaskType.Masked, TallenorAudioID.None);
				break;

			case TallenorUIButtonID.Photo_ParticleEffect:
				photoSceneEffectController ();
				break;

			default:
				base.OnButtonClickWithButtonId(button, buttonID);
				break;
			}
		}

		private void EnableButtonShield()
		{
			canTouchUI = true;
			// Invoke finds the method by its name string, so renaming DisableButtonShield stops
			// the shield from ever clearing.
			Invoke ("DisableButtonShield", 0.3f);
		}

		private void DisableButtonShield()
		{
			canTouchUI = false;
		}


		//特效动画
		private void photoSceneEffectController()
		{
			// The effect is made once and kept. A press while it is showing is ignored; otherwise
			// it shows for the 2-second tween and then hides.
			if (tEffect == null) 
			{
				tEffect = TallenorLoad.InstantiateOrCreate ("Particle_suit", m_CurRole.transform, TallenorLoad.TransStayOption.Local);
				tEffect.SetActive (false);
			}
			if (!tEffect.activeSelf) 
			{
				tEffect.SetActive (true);
				LeanTween.value (tEffect, 0, 1, 2).onComplete = () => {
					tEffect.SetActive (false);
				};
			}
		}

		private void ProcessBgStatus(PhotoBgType pTargetType, bool pForceOrder = false)
		{
			PhotoInitBgImageByTypeSignal.Dispatch(pTargetType, pForceOrder);
				
			// Image mode shows the switch-to-camera and album buttons. Both camera modes show the
			// change-camera and back-to-image buttons instead.
			if (pTargetType == PhotoBgType.ImageBg)
			{
				mSwitchCameraModeObj.SetActive (true);
				mChangeCameraObj.SetActive (false);
				mSwitchImageModeObj.SetActive (false);
				mPickImageObj.SetActive (true);
			} 
			else
			{
				mSwitchCameraModeObj.SetActive (false);
				mChangeCameraObj.SetActive (true);
				mSwitchImageModeObj.SetActive (true);
				mPickImageObj.SetActive (false);
			}
		}

		//处理拖拽手势
		private void ProcessDragGesture(DragGesture gesture)
		{
			switch(gesture.Phase)
			{
			case ContinuousGesturePhase.Started:
				// Started decides, once per drag, whether the drag moves the character or the
				// background. isUGUITouched is shared with the pinch handler, which also
				// overwrites it at Started.
				isOperateCharacter = false;
				isUGUITouched = m_MainController.IsUITouched;
				if (!isUGUITouched)
				{
					Ray ray = mMainCamera.ScreenPointToRay (gesture.Position);
					RaycastHit hit;
					// The ray reaches up to 1000 units, and the hit must be the character's own
					// transform, which the collider added in initCharacter allows.
					if (Physics.Raycast (ray, out hit, 1000) && hit.transform == mCharacterTrans) {
						isOperateCharacter = true;
						Debug.Log (hit.collider.transform.name);

						//处理拖拽的坐标偏移
						mHitPointPos = GetWorldPos(mMainCamera, gesture.Position, mCharacterTrans.position.z);
						// Replacing x with the character's x keeps the vertical grab offset, but
						// while dragging the character's x lands exactly on the finger's world x.
						mHitPointPos.x = mCharacterTrans.position.x;
						mHitPointOffset = mHitPointPos - mSceneRootTrans.position;
					}
				}
				break;
			case ContinuousGesturePhase.Updated:
				if (!isUGUITouched) 
				{
					if (isOperateCharacter)
					{
						Vector2 scaleVec = gesture.Position;
						// Keeps the finger point inside margins of 40*pRatioX on the left,
						// 100*pRatioX on the right and 40*pRatioY at top and bottom. On a 1024x768
						// screen, x stays within 40 to 924 and y within 40 to 728.
						scaleVec.x = Mathf.Clamp (scaleVec.x, 40 * pRatioX, Screen.width - 100 * pRatioX);
						scaleVec.y = Mathf.Clamp (scaleVec.y, 40 * pRatioY, Screen.height - 40 * pRatioY);
						Vector3 tempPos = GetWorldPos (mMainCamera, scaleVec, mHitPointPos.z) - mHitPointOffset;
						mSceneRootTrans.position = tempPos;
					} 
					else 
					{
						// Sends the per-frame delta with false while dragging; Ended sends the
						// total move with true.
						PhotoStudioBgImageMoveSignal.Dispatch(gesture.DeltaMove, false);
					}
				}
				break;
			case ContinuousGesturePhase.Ended:
				if (!isUGUITouched) 
				{
					if (!isOperateCharacter)
					{
						PhotoStudioBgImageMoveSignal.Dispatch(gesture.TotalMove, true);
						ProcessGestureTips (bgTip);
					}
					ProcessGestureTips (oneFingerDragTip);
				}
				break;
			}
		}

		//处理翻转手势
		private void ProcessSwipeGesture(SwipeGesture gesture)
		{
			if (m_MainController.IsUITouched)
			{
				return;
			}

			// Swipes send a fixed 1000-unit move. Other directions send nothing but still mark the
			// tips as used.
			switch (gesture.Direction)
			{
			case SwipeDirection.Left:
				PhotoStudioBgImageMoveSignal.Dispatch(Vector3.left * 1000, true);
				break;
			case SwipeDirection.Right:
				PhotoStudioBgImageMoveSignal.Dispatch(Vector3.right * 1000, true);
				break;
			}

			ProcessGestureTips (bgTip);
			ProcessGestureTips (oneFingerDragTip);
		}

		//处理双指拖拽手势
		private void ProcessTwoFingerDragGesture(DragGesture gesture)
		{
			if (m_MainController.IsUITouched)
			{
				return;
			}

			switch (gesture.Phase)
			{
			case ContinuousGesturePhase.Started:
				break;
			case ContinuousGesturePhase.Updated:
				if (mCharacterTrans != null)
				{
					// Turns half a degree about Y per pixel of horizontal finger motion, in the
					// opposite sense: 40 px to the right turns by -20 degrees.
					mCharacterTrans.Rotate (0, -gesture.DeltaMove.x * 0.5f, 0);
				}
				break;
			case ContinuousGesturePhase.Ended:
				ProcessGestureTips (TwoFingerDragTip);
				break;
			}
		}

		//处理捏合手势
		private void ProcessPinchGesture(PinchGesture gesture)
		{
			switch (gesture.Phase)
			{
			case ContinuousGesturePhase.Started:
				isUGUITouched = m_MainController.IsUITouched;
				break;
			case ContinuousGesturePhase.Updated:
				if (!isUGUITouched) 
				{
					var tempPos = mMainCamera.transform.localPosition;
					// Moves the camera by Delta*deltaTime*0.1 along local z, so a positive delta
					// lowers z, then clamps z to the range 2 to 5.
					tempPos -= Vector3.forward * gesture.Delta * Time.deltaTime * 0.1f;
					tempPos.z = Mathf.Clamp (tempPos.z, 2, 5);
					mMainCamera.transform.localPosition = tempPos;
				}
				break;
			case ContinuousGesturePhase.Ended:
				if (!isUGUITouched)
				{
					ProcessGestureTips (pinchTip);
				}
				break;
			}
		}

		private Vector3 GetScreenToWorldPos(Camera pTargetCamera, Vector3 pScreenPos)
		{
			Vector3 tempPos = pTargetCamera.ScreenToWorldPoint (pScreenPos);
			return tempPos;
		}

		//鼠标点击位置射线转换到世界坐标
		private Vector3 GetWorldPos(Camera pCamera, Vector2 pScreenPos, float pZ)
		{
			Ray ray = pCamera.ScreenPointToRay(pScreenPos);
			// Intersects the ray with the plane z = pZ. The ray parameter is (pZ - origin.z) /
			// direction.z, so the returned point has z equal to pZ.
			float z = (pZ - ray.origin.z) / ray.direction.z;
			return ray.GetPoint(z);
		}

		//需要修改路径可以在这里统一修改
		private void InitBgTexturePath()
		{			
			GamePhotoStudioData.Instance.listPhotoImageData = new List<PhotoAssetsData>();
			var tempList = GamePhotoStudioData.Instance.listPhotoImageData;

			// Three built-in background names, after which ProcessBgStatus switches to image mode.
			string[] tempArray = new string[] {"dressup_background", "spa-bg", "coverpage_bg"};
			for (int i = 0; i < tempArray.Length; i++)
			{
				PhotoAssetsData tempData = new PhotoAssetsData ();
				tempData.type = PhotoAssetsType.Image;
				tempData.imgPath = tempArray [i];
				tempList.Add (tempData);
			}

			ProcessBgStatus (PhotoBgType.ImageBg);
		}

		private void ResultPickImageFromAlbum(PhotoAssetsData pAssetData)
		{	
			// An empty path from the picker is ignored.
			if (string.IsNullOrEmpty(pAssetData.imgPath))
			{
				return;
			}

			// Inserts the picked image at the centre index, moving the entry that was there one
			// place on, then switches to the image background with the order flag set.
			GamePhotoStudioData.Instance.listPhotoImageData.Insert (GamePhotoStudioData.Instance.PhotoStudioCenterImageIndex, pAssetData);
			ProcessBgStatus (PhotoBgType.ImageBg, true);
		}

		//手势提示
		private void InitGestureTips()
		{
			listGestureTips = new List<GameObject> ();
			listGestureTips.Add (oneFingerDragTip);
			listGestureTips.Add (TwoFingerDragTip);
			listGestureTips.Add (pinchTip);
			listGestureTips.Add (bgTip);

			string tipString = recordStateModel.GetFinishedPhotoGestureTips ();
			foreach (var obj in listGestureTips)
			{
				// Contains is a substring test on the stored string, so a tip whose name appears
				// inside another recorded name is also hidden.
				if (tipString.Contains (obj.name))
				{
					obj.SetActive (false);
				}
			}

			MoveGestureTips ();
		}

		private void ProcessGestureTips(GameObject pObj)
		{
			// Only a visible, not yet recorded tip is recorded, hidden and followed by a re-layout
			// of the others; for any other tip the call does nothing.
			if (!pObj.activeSelf)
			{
				return;
			}
			if (recordStateModel.GetFinishedPhotoGestureTips ().Contains (pObj.name))
			{
				return;
			}

			recordStateModel.SetFinishedPhotoGestureTips (pObj.name);
			pObj.SetActive (false);

			MoveGestureTips ();
		}

		//手势提示的位置计算
		private void MoveGestureTips()
		{
			// Tips line up from x 180 in steps of 100. The two-finger tip goes to 280 if the
			// one-finger tip is showing, otherwise 180. The pinch tip goes to 380, 280 or 180
			// depending on how many of those two are showing. bgTip is not moved, and each move
			// tweens over 0.2 s.
			if (TwoFingerDragTip.activeSelf) 
			{
				float tempX = oneFingerDragTip.activeSelf ? 280 : 180;
				LeanTween.moveLocalX (TwoFingerDragTip, tempX, 0.2f);
			}
			if (pinchTip.activeSelf) 
			{
				float tempX = oneFingerDragTip.activeSelf && TwoFingerDragTip.activeSelf ? 380 : (oneFingerDragTip.activeSelf || TwoFingerDragTip.activeSelf) ? 280 : 180;
				LeanTween.moveLocalX (pinchTip, tempX, 0.2f);
			}
		}
	}
}
