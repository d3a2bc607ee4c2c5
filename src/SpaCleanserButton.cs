/*
 * A draggable cleanser or mask brush that paints the character's head. A press sets up the shared
 * detail paint kit with this button's category layer, a brush of size 64 and a pattern built from
 * canvasMask. Each drag move takes a point on the icon to screen space, raycasts the head collider
 * and paints at the hit's texture coordinate. Hits near points in SpaData.Instance.m_PaintPosList
 * remove those points; when the list empties, the face effect plays and the category's textures
 * are erased. Drag end restores the eye and drag flags and then either checks the mask step or
 * reveals the nozzle.
 */
using UnityEngine;
using TabTale;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using ZenmeNia;
public class SpaCleanserButton : SpaDragButton 
{
    [SerializeField]
    GameObject m_Shadow;
    [SerializeField]
    public Texture2D brushMask;
    [SerializeField]
    public Texture2D canvasMask;    
    
    [SerializeField]
    SpaCategory m_category;

    [SerializeField]
    GameObject iconImage;

    [SerializeField]
    GameObject m_Point;

    /// <summary>
    /// True once the shared paint point list is empty. It is read at drag start and set while
    /// painting; it stops further hit checks and shows the nozzle at drag end.
    /// </summary>
    bool m_finisehd;
    TallenorMakeupPattern m_Patten;

    SpaMaskControl m_MaskControl;

    Collider m_TargetCollider;

    TallenorMakeupPaintKit  m_MakeupKit;

    /// <summary>
    /// Tracks the looping cleanser sound so that start and stop are each sent once per change.
    /// </summary>
    bool m_InPlaySound = false;

    protected override void Start()
    {
        base.Start();

        this.BackAnimation = true;

        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        m_Patten = new TallenorMakeupPattern(this.canvasMask, TallenorMakeupPattern.FillMode.CanvasArea);


        m_MaskControl = GetComponentInParent<SpaMaskControl>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(m_Patten != null)
            m_Patten = null;

    }
    protected  override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        if (press == true)
        {
            // The paint kit is shared with other tools, so it is set up again on every press.
            InitMainMakeupKitData();
            SpaData.CharacterControl.FaceToCamera();
        }
    }

    void InitMainMakeupKitData()
    {
        m_MakeupKit = SpaData.CharacterControl.DetailPaintKit;
        m_MakeupKit.SetCurrentCanvasLayer(this.m_category.GetPaintLayer());
        m_MakeupKit.IsEraseMode = false;
        m_MakeupKit.CurrentBrush.SetSize(64);
        m_MakeupKit.CurrentPattern = m_Patten;
    }

    protected override void OnCCDragStart(PointerEventData eventData) {
        base.OnCCDragStart(eventData);
        if(iconImage != null)
        {
            iconImage.transform.localEulerAngles = new Vector3(0,180,70);
        }
        if(m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        // Keeps the eyes from opening and turns off scene rotation while painting.
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        m_finisehd = this.IsFinished();
    }
    protected override void OnCCDragMove(PointerEventData eventData) {
        base.OnCCDragMove(eventData);
        Paint();
    }
    protected override void OnCCDragEnd(PointerEventData eventData) {
        base.OnCCDragEnd(eventData);
        PlayAudioEffect (false);
        if(m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        if(iconImage != null)
        {
            iconImage.transform.localEulerAngles = new Vector3(0,180,0);
        }

        // For the mask, the eyes reopen only outside the cucumber state, and SpaMaskControl
        // decides whether the face is done.
        if(m_category == SpaCategory.Mask)
        {
            if( !SpaData.Instance.InCucumberState())
            {
                SpaData.CharacterControl.SetEyeOpenEnable(true);
            }
            if(m_MaskControl != null)
            {
                m_MaskControl.CheckFaceFinished();
            }
            
        }
        else
        {
            SpaData.CharacterControl.SetEyeOpenEnable(true);
            if(m_finisehd)
            {
                m_PlantControl.Hide();
                m_PlantControl.nozzle.Show();
            }
        }
        // Turns rotation back on unless a paste mask is in progress.
        if(!SpaData.Instance.isPasteMask)
        {
            SpaData.Instance.canDrag = true;
        }
    }

    void Paint()
    {
        Vector3 posInScreen;

        // Paints under m_Point when it is set, otherwise under the icon.
        if (m_Point != null) {
            posInScreen = CCTool.GetUIToScreenPos (m_Point.transform.position);
        } else {
            posInScreen = CCTool.GetUIToScreenPos (m_Icon.transform.position);
        }

        RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, posInScreen);
        if(hit.collider != null)
        {
            m_MakeupKit.Paint(hit.textureCoord);
            CheckHitOverPos(hit.textureCoord);
            PlayAudioEffect(true);
        }
        else
        {
            // Leaving the head ends the current stroke and stops the sound.
            m_MakeupKit.PaintEnd();
            PlayAudioEffect(false);
        }

    }

    /// <summary>
    /// Removes at most one paint point per call: the first one within 0.06 UV units of the hit.
    /// Example: a hit at (0.50, 0.50) removes a point at (0.54, 0.53), because its squared distance
    /// 0.0025 is under 0.0036.
    /// </summary>
    void CheckHitOverPos(Vector2 pTargetPos)
    {
        if(m_finisehd)  
            return ;
        List<Vector2> posList = SpaData.Instance.m_PaintPosList;
        for(int i=0;i<posList.Count;i++)
        {
            if(Vector2.SqrMagnitude(posList[i] - pTargetPos) < 0.06f*0.06f )
            {
                posList.RemoveAt(i);
                Debug.LogWarning(SpaCategory.Cleanser + " num " + posList.Count);
                if (!m_finisehd && this.IsFinished())
                {
                    m_finisehd = true;
                    SpaData.CharacterControl.PlayFaceEffect();
                    SpaData.CharacterControl.EraseTextures(m_category);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Finished means every point in the shared SpaData list has been removed.
    /// </summary>
    public bool IsFinished()
    {
        return SpaData.Instance.m_PaintPosList.Count == 0;

    }

    void PlayAudioEffect (bool enable)
    {
        if (enable && !m_InPlaySound) {
            m_InPlaySound = true;
            TallenorAudio.PlayOnTarget (this.gameObject, Game.TallenorAudioID.Spa_Cleanser, true);
        } else if (!enable && m_InPlaySound) {
            m_InPlaySound = false;
            TallenorAudio.StopOnTarget (this.gameObject);
        }
    }
}
