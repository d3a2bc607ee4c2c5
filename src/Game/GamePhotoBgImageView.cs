/*
 * Shows one background of a sideways-swiped photo studio carousel in a RawImage. When
 * PhotoInitBgImageByTypeSignal names this view's PhotoBgType, the view moves onto the visible row,
 * sizes itself to the canvas, takes its entry from GamePhotoStudioData.listPhotoImageData and
 * listens to PhotoStudioBgImageMoveSignal. Other types park it at y 1000 and stop listening. Drag
 * deltas move it directly, a drag end sets a target one image width away or back, and Update eases
 * toward it. A view pushed too far past one side jumps three widths to the other side and takes
 * the entry three places along.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using TabTale;
using UnityEngine.UI;

namespace Game {
public class GamePhotoBgImageView : TabTale.GameView
{
	
	
	/// <summary>
	/// Index into listPhotoImageData. At first sizing it also picks the slot, x = imageWidth *
	/// (selfBgIndex - 1), so 0, 1 and 2 sit left, centre and right.
	/// </summary>
	public int selfBgIndex = 0;
	PhotoBgType selfBgType;
	
	[Inject]
	public PhotoStudioBgImageMoveSignal PhotoStudioBgImageMoveSignal {get;set;}
	
	[Inject]
	public PhotoInitBgImageByTypeSignal PhotoInitBgImageByTypeSignal {get;set;}
	
	public PhotoAssetsData tallenorAssetData {get;set;}
	
	Vector3 targetMovePos;
	Vector3 recordPos;
	
	RawImage selfImage;
	/// <summary>
	/// Fallback sizes until InitImageScale reads the canvas. Both feed the UV crop and the swipe
	/// distances.
	/// </summary>
	float imageWidth = 1366;
	float imageHeight = 768;
	
	/// <summary>
	/// Set only after the canvas aspect has matched the screen, so sizing is retried on each later
	/// init until then.
	/// </summary>
	bool initImageScale;
	bool isSelfType;
	
	protected override void OnRegister() {
		base.OnRegister();
		
		selfImage = this.GetComponent<RawImage>();
		selfImage.color = Color.white;
		PhotoInitBgImageByTypeSignal.AddListener(InitBgImageEvent);
	}
	
	protected override void OnUnRegister() {
		PhotoStudioBgImageMoveSignal.RemoveListener(OnPosMoveEvent);
		
		if (selfImage != null) {
			if (selfImage.texture != null) {
				Resources.UnloadAsset(selfImage.texture);
			}
			selfImage.texture = null;
			selfImage = null;
		}
		PhotoInitBgImageByTypeSignal.RemoveListener(InitBgImageEvent);
		base.OnUnRegister();
	}
	
	void InitBgImageEvent(PhotoBgType pType, bool pNeedOrder) {
		isSelfType = pType == selfBgType;
		
		Vector3 termPos = this.transform.localPosition;
		// y 1000 moves views of other types off the visible row instead of disabling them.
		termPos.y = isSelfType ? 0 : 1000;
		this.transform.localPosition = termPos;
		
		if (isSelfType) {
			PhotoStudioBgImageMoveSignal.AddListener(OnPosMoveEvent);
			InitImageScale();
			if (pNeedOrder) {
				// Pixel x is clamped to a slot step: x -1366 gives -1, 0 gives 0, 1366 gives 1.
				// With centre index 0, a step of -1 wraps to the last entry.
				int changeIndex = Mathf.Clamp((int)this.transform.localPosition.x, -1, 1);
				//根据首次位置index进行修正
				this.selfBgIndex = GamePhotoStudioData.Instance.PhotoStudioCenterImageIndex + changeIndex;
				if (this.selfBgIndex < 0) {
					//首次位置在左侧
					this.selfBgIndex = GamePhotoStudioData.Instance.listPhotoImageData.Count - 1;
				} else if (this.selfBgIndex == GamePhotoStudioData.Instance.listPhotoImageData.Count) {
					//首次位置在右侧
					this.selfBgIndex = 0;
				}
			}
			ChangeImageBgByIndex();
		} else {
			PhotoStudioBgImageMoveSignal.RemoveListener(OnPosMoveEvent);
		}
	}
	
	void InitImageScale() {
		if (initImageScale) {
			return;
		}
		CanvasScaler view = GetComponentInParent<CanvasScaler>();
		imageWidth = view.GetComponent<RectTransform>().GetWidth();
		float imageH = view.GetComponent<RectTransform>().GetHeight();
		this.imageHeight = this.GetComponent<RectTransform>().GetHeight();
		float viewScale = imageH / imageWidth;
		float deviceScale = (float)Screen.height / (float)Screen.width;
		
		// If the canvas rect's aspect differs from the screen's, nothing is sized and the flag
		// stays false.
		if (Mathf.Abs(viewScale - deviceScale) > 0.001f) {
			//比例产生变化 不调整
			return;
		}
		
		initImageScale = true;
		
		this.GetComponent<RectTransform>().offsetMin = new Vector2(-imageWidth / 2, -imageH / 2);
		this.GetComponent<RectTransform>().offsetMax = new Vector2(imageWidth / 2, imageH / 2);
		Vector3 newPos = new Vector3(imageWidth * (selfBgIndex - 1), this.transform.localPosition.y, 0);
		this.transform.localPosition = newPos;
		
		Vector3 initPos = this.transform.localPosition;
		initPos.y = isSelfType ? 0 : 1000;
		this.transform.localPosition = initPos;
		
		recordPos = this.transform.localPosition;
		targetMovePos = this.transform.localPosition;
		
		// The view resting at x 0 publishes its index as the centre that later ordered inits build
		// on.
		if (this.transform.localPosition.x == 0) {
			GamePhotoStudioData.Instance.PhotoStudioCenterImageIndex = selfBgIndex;
		}
		
	}
	
	
	void InitShowTexUv() {
		if (selfImage.texture == null) {
			return;
		}
		// Crops to fill the view by shrinking the UV rect, centred, on whichever axis overflows.
		bool isTextureNeedCutW = (float)selfImage.texture.height / (float)selfImage.texture.width > imageHeight / imageWidth;
		Rect tuv = new Rect(0, 0, 1, 1);
		if (isTextureNeedCutW) {
			// Example: a 1000x1000 texture in a 1366x768 view is 1366 tall when its width fits, so
			// the uv height is 768/1366 ≈ 0.56 and y ≈ 0.22.
			float scaleW = imageWidth / selfImage.texture.width * selfImage.texture.height;
			//控制 uv.height
			tuv.height = imageHeight / scaleW;
			tuv.y = Mathf.Abs(1 - tuv.height) / 2;
		} else {
			float scaleH = imageHeight / selfImage.texture.height * selfImage.texture.width;
			//控制uv.width
			tuv.width = imageWidth / scaleH;
			tuv.x = Mathf.Abs(1 - tuv.width) / 2;
		}
		selfImage.uvRect = tuv;
	}
	
	void ChangeImageBgByIndex() {
		// isChangeTex is 1 after a jump to the left side and -1 after a jump to the right, so the
		// index moves three entries. It is otherwise 0. One wrap by the list count follows: 1 - 3
		// = -2 becomes 6 with 8 entries.
		selfBgIndex -= isChangeTex * 3;
		if (selfBgIndex < 0) {
			selfBgIndex += GamePhotoStudioData.Instance.listPhotoImageData.Count;
		} else if (selfBgIndex >= GamePhotoStudioData.Instance.listPhotoImageData.Count) {
			selfBgIndex -= GamePhotoStudioData.Instance.listPhotoImageData.Count;
		}
		tallenorAssetData = GamePhotoStudioData.Instance.listPhotoImageData[selfBgIndex];
		
		ChangeBgImage();
	}
	
	/// <summary>
	/// isAdapting is true while Update eases; isProcessEnd ignores repeated end events; moveDir is
	/// the last committed swipe direction, and CorrectPos clears it.
	/// </summary>
	bool isAdapting;
	int isChangeTex;
	bool hasCorrectPos;
	bool isProcessEnd = false;
	int moveDir = 0;
	
	void Update() {
		if (isAdapting) {
			// Snaps once |x| is within one unit of |target x|, and otherwise lerps with factor
			// deltaTime * 10.
			if (Mathf.Abs(Mathf.Abs(transform.localPosition.x) - Mathf.Abs(targetMovePos.x)) < 1) {
				isAdapting = false;
				this.transform.localPosition = targetMovePos;
				recordPos = this.transform.localPosition;
				if (targetMovePos.x == 0) {
					GamePhotoStudioData.Instance.PhotoStudioCenterImageIndex = selfBgIndex;
				}
				
			} else {
				if (moveDir > 0) {
					if (transform.localPosition.x > imageWidth + Screen.width * 0.3f) {
						CorrectPos(false);
					}
				}
				if (moveDir < 0) {
					if (transform.localPosition.x < -imageWidth - Screen.width * 0.3f) {
						CorrectPos(true);
					}
				}
				this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, targetMovePos, Time.deltaTime * 10);
			}
		}
	}
	
	void OnPosMoveEvent(Vector3 pDeltaPos, bool isEnd) {
		if (isEnd) {
			
			Resources.UnloadUnusedAssets();
			
			if (isProcessEnd) {
				return;
			}
			isProcessEnd = true;
			
			isAdapting = true;
			
			// A release more than 30% of the screen width commits a swipe, moving target and rest
			// by one width (+1366 for a rightward delta). Shorter releases spring back to rest.
			if (Mathf.Abs(pDeltaPos.x) > Screen.width * 0.3f) {
				int moveStep = pDeltaPos.x > 0 ? 1 : -1;
				moveDir = moveStep;
				targetMovePos = recordPos;
				targetMovePos.x += imageWidth * moveStep;
				
				recordPos = targetMovePos;
			} else {
				targetMovePos = recordPos;
			}
			
		} else {
			isProcessEnd = false;
			
			// During a drag the delta is applied at once and easing stops, so the view follows the
			// drag exactly.
			targetMovePos = this.transform.localPosition;
			targetMovePos.x += pDeltaPos.x * 1;
			this.transform.localPosition = targetMovePos;
			if (pDeltaPos.x > 0) {
				// Example with width and screen both 1366: past x 1775.8 the view jumps 4098 to
				// the left.
				if (transform.localPosition.x > imageWidth + Screen.width * 0.3f) {
					CorrectPos(false);
				}
			}
			if (pDeltaPos.x < 0) {
				if (transform.localPosition.x < -imageWidth - Screen.width * 0.3f) {
					CorrectPos(true);
				}
			}
			
			isAdapting = false;
		}
	}
	
	
	void CorrectPos(bool pIsMoveLeft) {
		int pStep = pIsMoveLeft ? 1 : -1;
		moveDir = 0;
		// Position, target and rest shift together, so easing that is in progress keeps its
		// remaining distance.
		this.transform.localPosition += imageWidth * 3 * Vector3.right * pStep;
		targetMovePos += imageWidth * 3 * Vector3.right * pStep;
		recordPos += imageWidth * 3 * Vector3.right * pStep;
		isChangeTex = -pStep;
		ChangeBgUIImage();
	}
	
	void ChangeBgUIImage() {
		if (isChangeTex == 0) {
			return;
		}
		
		ChangeImageBgByIndex();
		// Reset so the next ChangeImageBgByIndex call from an init does not shift the index again.
		isChangeTex = 0;
	}
	
	void ChangeBgImage() {
		Texture2D tempBg = null;
		Debug.LogWarning(transform.name + " " + tallenorAssetData.type);
		// Image entries load synchronously from Resources, and Album entries load from a file URL
		// by coroutine. The old texture is replaced only once a new one has loaded.
		if (tallenorAssetData.type == PhotoAssetsType.Image) {
			tempBg = Resources.Load(tallenorAssetData.imgPath, typeof(Texture2D)) as Texture2D;
			if (tempBg != null && selfImage != null) {
				CleanDeleteTexture();
				selfImage.texture = tempBg;
				InitShowTexUv();
			}
		} else if (tallenorAssetData.type == PhotoAssetsType.Album) {
			StartCoroutine(ProcessDownloadImageByAlbum());
		}
	}
	
	IEnumerator ProcessDownloadImageByAlbum() {
		Texture2D pTexture = null;
		string pHeadString = Application.platform == RuntimePlatform.Android ? "file://" : "file://";
		string pIconPath = pHeadString + tallenorAssetData.imgPath;
		WWW www = new WWW(pIconPath);
		yield return www;
		
		// On a load error the current texture stays.
		if (www.error != null) {
			Debug.LogWarning("www error : " + www.error);
		} else {
			pTexture = www.texture;
		}
		
		if (pTexture != null && selfImage != null) {
			CleanDeleteTexture();
			selfImage.texture = pTexture;
			InitShowTexUv();
		}
		www.Dispose();
	}
	
	void CleanDeleteTexture() {
		if (selfImage != null && selfImage.texture != null) {
			selfImage.texture = null;
		}
	}
}
}
