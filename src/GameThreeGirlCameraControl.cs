/*
 * Lets the player tap a role to move the view in close, then returns the view to the wide shot
 * when asked. A tap casts a ray from the main camera. If it hits a role whose name matches one of
 * three configured names, the main camera and the background camera move together to that role's
 * near position. The role then turns and walks forward, and CameraFinishSignal is sent with that
 * role. NeedCameraSignal runs the same steps in reverse, using the curRole, CharOriRotation and
 * time saved during the approach, and only then allows tapping again.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using ZenmeNia;
using TabTale;

public class CameraFinishSignal : Signal<TallenorRoleEntity> { };
public class NeedCameraSignal : Signal { };

public class GameThreeGirlCameraControl : GameView
{
    [SerializeField]
    private Vector3[] m_NearCameraPos;//相机移动到角色的位置
    [SerializeField]
    private Vector3 m_FarCameraPos;//相机移动到 远处位置
    /// <summary>
    /// Matched by index against m_NearCameraPos: a role whose name equals entry i sends the cameras
    /// to near position i, and only entries 0 to 2 are read.
    /// </summary>
    [SerializeField]
    private string[] m_TallenorNames;
    /// <summary>
    /// Seconds per unit of horizontal distance, not a total duration; MoveCamera multiplies it by
    /// the x distance.
    /// </summary>
    [SerializeField]
    private float m_Duration;
    [SerializeField]
    private Camera m_BgCamera;
    [SerializeField]
    private GameObject m_Randombtn;
    /// <summary>
    /// Duration of the last approach tween, reused by NeedMoveCamera so the return trip takes the
    /// same time.
    /// </summary>
    private float time;
	[Inject]
	public TapGestureSignal tapSignal { get; set; }
	[Inject]
	public CameraFinishSignal finishSignal { get; set; }
	[Inject]
	public NeedCameraSignal needCameraSignal { get; set; }
    private TallenorRoleEntity curRole;
    private Vector3 OriRotation;
    private Vector3 CharOriRotation;//每个角色的原始的 y 值
    /// <summary>
    /// Cleared once a role is hit and set again only when the return tween completes, so taps
    /// during the whole sequence are ignored.
    /// </summary>
    private bool canTap = true;
    protected override void AddListeners()
    {
		base.AddListeners();
        tapSignal.AddListener(OnSceneTap);
        needCameraSignal.AddListener(NeedMoveCamera);
    }

    protected override void RemoveListeners()
    {
		base.RemoveListeners();
        tapSignal.RemoveListener(OnSceneTap);
        needCameraSignal.RemoveListener(NeedMoveCamera);
    }

    protected override void Start()
    {
        base.Start();
        OriRotation = Camera.main.transform.localEulerAngles;
    }
	// 每次点击角色移动相机后不能再次点击角色
    private void OnSceneTap(TapGesture pTapGesture)
    {
        if (canTap)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                TallenorRoleEntity role = hit.collider.GetComponent<TallenorRoleEntity>();
                // curRole takes the hit result even when the collider has no role component;
                // NeedMoveCamera later reads this field.
                curRole = role;
                // canTap is locked only when a role was hit. Roles with names outside m_TallenorNames
                // still lock input even though the camera does not move.
                if (role != null)
                {
                    // Saved so NeedMoveCamera can restore the role's facing after it walks back.
                    CharOriRotation = curRole.transform.localEulerAngles;
                    if (role.name.Equals(m_TallenorNames[0]))
                    {
                        MoveCamera(m_NearCameraPos[0],role);
                    }
                    else if (role.name.Equals(m_TallenorNames[1]))
                    {
                        MoveCamera(m_NearCameraPos[1],role);
                    }
                    else if (role.name.Equals(m_TallenorNames[2]))
                    {
                        MoveCamera(m_NearCameraPos[2],role);
                    }
                    canTap = false;
                }
            }
        }
    }
	// 点击哪个角色 移动到哪个角色 相机的位置
    private void MoveCamera(Vector3 pos ,TallenorRoleEntity role)
    {
        m_Randombtn.SetActive(false);
        // Only the x difference counts: camera at x 0, target x 2 and m_Duration 0.5 give 1
        // second; targets with equal x give 0.
        time = Mathf.Abs((Camera.main.transform.localPosition.x - pos.x)) * m_Duration;
        // The background camera gets the same target and time so both views stay aligned; only the
        // main camera's tween carries the completion callback.
        LeanTween.moveLocal(m_BgCamera.gameObject,pos, time);
        LeanTween.moveLocal(Camera.main.gameObject, pos, time).setOnComplete(() =>
        {
            // Zeroing the rotation sets the role to its default facing before it walks to local z
            // 0.64 over 0.4 s.
            role.transform.localEulerAngles = Vector3.zero;
            role.Animation.Play("com_walk");
            LeanTween.moveLocalZ(role.gameObject, 0.64f, 0.4f).setOnComplete(() =>
            {
                role.Animation.Play("com_standby");
                // Sent only after both the camera move and the walk have finished.
                finishSignal.Dispatch(role);
            });
        });
    }
	// 重新回到远处的位置
    private void NeedMoveCamera()
    {
        // Reverses the approach: the role walks back to z 0 first, then both cameras return to
        // m_FarCameraPos.
        curRole.Animation.Play("com_walk");
        LeanTween.moveLocalZ(curRole.gameObject, 0f, 0.4f).setOnComplete(() =>
        {
            curRole.Animation.Play("com_standby");
            curRole.transform.localEulerAngles = CharOriRotation;
            LeanTween.moveLocal(m_BgCamera.gameObject, m_FarCameraPos, time);
            LeanTween.moveLocal(Camera.main.gameObject, m_FarCameraPos, time).setOnComplete(() =>
            {
                // Tapping and the random button come back only here, so a new tap cannot start
                // another sequence while the return is still running.
                canTap = true;
                m_Randombtn.SetActive(true);
            });
        });
    }

 
}
