/*
 * Steam tool for the spa. While the button is dragged, steam particles follow an anchor point, and
 * time spent over the character's face fills a progress bar. A full bar erases the Steam texture
 * layer and plays a face effect, and releasing the drag with a full bar dispatches m_NextSingal
 * with m_category. During the drag the character faces the camera, eye opening is disabled and
 * SpaData blocks other drags.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class SpaSteamButton : SpaDragButton
{
    [SerializeField]
    private Sprite m_Spirte_Normal;

    [SerializeField]
    private Sprite m_Spirte_Drag;

    [SerializeField]
    private GameObject m_Shadow;

    [SerializeField]
    private SpaCategory m_category;

    [SerializeField]
    private Image m_Progress;
    [SerializeField]
    private Image m_IconImage;

    [SerializeField]
    private Transform m_ParticlePos;
    private float m_Amount;


    /// <summary>
    /// Called when this instance on drag start.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);

        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }

        m_IconImage.sprite = m_Spirte_Drag;
        BackAnimation = false;

        // Progress restarts from zero on every drag, so steaming must be completed within one
        // continuous drag.
        m_Amount = 0;
        m_Progress.fillAmount = m_Amount;
        m_Progress.gameObject.SetActive(true);

        TallenorAudio.PlayOnTarget(this.gameObject, TallenorAudioID.Spa_Steam, true);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);

        SpaData.Instance.canDrag = false;
    }

    /// <summary>
    /// Called when this instance on drag move.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);

        UpdateParticle();
    }

    /// <summary>
    /// Called when this instance on drag end.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }

        m_IconImage.sprite = m_Spirte_Normal;
        m_Progress.gameObject.SetActive(false);
        SpaData.Particle.HideSteam();

        // Exact comparison works because the clamp stores exactly 1, and a partly filled bar ends
        // the drag without dispatching.
        if (m_Amount == 1)
        {
            m_NextSingal.Dispatch(m_category);
        }

        TallenorAudio.StopOnTarget(this.gameObject);
        SpaData.CharacterControl.SetEyeOpenEnable(true);

        SpaData.Instance.canDrag = true;

    }

    private void Update()
    {
        if (!InDrag)
        {
            return;
        }

        Vector3 pt = CCTool.GetUIToScreenPos(m_ParticlePos.transform.position);

        if (SpaData.CharacterControl.IsTouchFace(pt))
        {
            float lastAmout = m_Amount;
            // The fill rises by 0.4 per second of face contact, so a full bar takes 2.5 seconds,
            // and the clamp makes it land on exactly 1.
            m_Amount += Time.deltaTime * 0.4f;
            m_Amount = Mathf.Clamp(m_Amount, 0, 1f);

            m_Progress.fillAmount = m_Amount;

            // Comparing with the previous value runs the erase and the face effect once, on the
            // frame the bar first fills, and not on later frames that stay at 1.
            if (lastAmout < 1f && m_Amount == 1f)
            {
                SpaData.CharacterControl.EraseTextures(SpaCategory.Steam);
                SpaData.CharacterControl.PlayFaceEffect();
            }
        }
    }

    /// <summary>
    /// Updates the particle.
    /// </summary>
    private void UpdateParticle()
    {
        Vector3 pt = CCTool.GetUIToScreenPos(m_ParticlePos.position);
        SpaData.Particle.ShowSteam(pt);
    }
}
