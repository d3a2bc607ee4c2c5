/*
 * Prepares the current role for the hair salon. InitCharacter positions the role, hides its own
 * hair and decorations, attaches temporary salon hair and a water effect, and adds mesh colliders
 * to head and body for hit tests. It also switches to the salon animator and spawns a head
 * particle. InitCharacter must run before the other methods, which read m_CurRole. SetHair later
 * swaps the temporary hair for a real dress item, and RemoveTempObjs destroys the particle and
 * colliders. Animation changes arrive through an injected signal subscribed in AddListeners.
 */
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
public class HairSalonRoleControl : GameView
{
    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

    private HairMoveAnimationControl m_MoveHair;
    private HairMoveAnimationControl m_MoveWater;
    private HairSalonDyeWaterHideControl m_DropWater;
    private ParticleSystem m_HairParticle;

    [HideInInspector]
    public GameObject m_FakeHair;
    private TallenorRoleEntity m_CurRole;
    [SerializeField]
    private Transform m_HairRoot;
    [SerializeField]
    private ParticleSystem m_PaintHairParticle;

    public HairSalonDyeWaterHideControl HeadWater
    {
        get
        {
            return m_DropWater;
        }
    }

    public TallenorRoleEntity Role
    {
        get
        {
            return m_CurRole;
        }
    }

    private GameObject m_HairObj;

    private CCCharacterAnimation m_Animation;

    private MeshCollider m_HeadCollider;

    private MeshCollider m_BodyCollider;

    private SkinnedMeshRenderer m_HairRenderer;

    [HideInInspector]
    public Animation hairAnim;

    /// <summary>
    /// Both lists are created in Start and are null before it runs.
    /// </summary>
    [HideInInspector]
    public List<string> curlyAnimList;
    [HideInInspector]
    public List<string> cutHairList;

    public MeshCollider HeadCollider
    {
        get
        {
            return m_HeadCollider;
        }
    }

    public MeshCollider BodyCollider
    {
        get
        {
            return m_BodyCollider;
        }
    }

    public SkinnedMeshRenderer HairRenderer
    {
        get
        {
            return m_HairRenderer;
        }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        switchAnimation.AddListener(SwitchAnimationHandler);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        switchAnimation.RemoveListener(SwitchAnimationHandler);
    }

    protected override void Start()
    {
        base.Start();
        curlyAnimList = new List<string>();
        cutHairList = new List<string>();
    }

    public void InitCharacter()
    {
        m_CurRole = roleControl.CurRole;
        // Shifts the role slightly left of its parent's origin.
        m_CurRole.transform.localPosition = new Vector3(-0.03f, 0f, 0);
        HideDeco();
        // The role's own hair is hidden before the salon hair is attached to the head bone, so the
        // two meshes are not shown together.
        HideRoleHair();
        AddFakeHair();
        AddMoveWater();

        var headRenderer = m_CurRole.Body.GetRenderer(Game.TallenorRoleRendererID.Head);
        // Colliders take the skinned renderers' shared meshes as stored, not the animated pose.
        // HeadCollider and BodyCollider expose them for hit tests.
        m_HeadCollider = headRenderer.gameObject.AddComponent<MeshCollider>();
        m_HeadCollider.sharedMesh = headRenderer.sharedMesh;
        var bodyRenderer = m_CurRole.Body.GetRenderer(Game.TallenorRoleRendererID.Body);
        m_BodyCollider = bodyRenderer.gameObject.AddComponent<MeshCollider>();
        m_BodyCollider.sharedMesh = bodyRenderer.sharedMesh;
        Animator anim = m_CurRole.GetComponentInChildren<Animator>();
        m_CurRole.Animation.SetCrossEnable(true);
        m_CurRole.Animation.SetAnimationData(new HairSalonAnimationData());
        m_CurRole.Animation.SetAnimatorController("hairsalon_animator");
        m_CurRole.Animation.Play(HairSalonData.Instance.CA_Salon_Standby);
        // The particle is parented to the head bone with local placement, so it follows the head.
        m_HairParticle = TallenorLoad.Instantiate<ParticleSystem>("hairParticle", m_CurRole.Body.GetBone(Game.TallenorRoleBoneID.Head), TallenorLoad.TransStayOption.Local);
    }

    public void HideDeco()
    {
        m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", false);
    }

    public void ShowDeco()
    {
        m_CurRole.Dress.SetDressItemsActiveByCategory("hairdeco", true);
    }
    public void HideRoleHair()
    {
        m_CurRole.Dress.SetDressItemsActiveByCategory("hair", false);
    }

    public void ShowRoleHair()
    {
        m_CurRole.Dress.SetDressItemsActiveByCategory("hair", true);
    }

    public void DestroyFakeHair()
    {
        if (m_FakeHair != null)
            Destroy(m_FakeHair);
    }

    public void AddFakeHair()
    {
        // The salon hair hangs from the "Bip001 Head" bone of the dress rig. Its movement control,
        // renderer and Animation are cached for painting and blow animations.
        Transform headBone = m_CurRole.Dress.GetBone("Bip001 Head");
        m_FakeHair = TallenorLoad.Instantiate("hairforsalon", headBone, TallenorLoad.TransStayOption.Local);
        m_MoveHair = m_FakeHair.GetComponent<HairMoveAnimationControl>();
        m_HairRenderer = m_FakeHair.GetComponentInChildren<SkinnedMeshRenderer>();
        hairAnim = m_FakeHair.GetComponent<Animation>();
    }

    public void AddMoveHair()
    {
        // Reassigns m_FakeHair to the blow-hair instance. After this call, DestroyFakeHair and
        // RemoveMoveHair act on the new object.
        m_FakeHair = TallenorLoad.Instantiate("hair/blow_hair", m_HairRoot, TallenorLoad.TransStayOption.Non);
    }

    public void RemoveMoveHair()
    {
        // Only deactivates the hair, while DestroyFakeHair removes it.
        m_FakeHair.gameObject.SetActive(false);
    }
    GameObject moveWater;
    public void AddMoveWater()
    {
        // moveWater is kept so RemoveMoveWater can destroy it. The movement and hiding controls
        // are looked up anywhere beneath it.
        moveWater = TallenorLoad.Instantiate("moveDropWater", m_HairRoot, TallenorLoad.TransStayOption.Local);
        m_MoveWater = moveWater.GetComponentInChildren<HairMoveAnimationControl>();
        m_DropWater = moveWater.GetComponentInChildren<HairSalonDyeWaterHideControl>();
    }



    public void RemoveMoveWater()
    {
        if (moveWater != null)
            Destroy(moveWater);
    }

    /// <summary>
    /// Start needs both movement controls. End skips the water when Unity reports it null, as after
    /// RemoveMoveWater destroys it.
    /// </summary>
    public void PlayBlowAnimation(HailsalonAnimationType type)
    {
        switch (type)
        {
            case HailsalonAnimationType.Start:
                m_MoveWater.beginStart();
                m_MoveHair.beginStart();
                break;
            case HailsalonAnimationType.End:
                if (m_MoveWater != null)
                    m_MoveWater.beginEnd();
                m_MoveHair.beginEnd();
                break;
        }
    }

    public void PlayFinishedEffect()
    {
        // Simulate(0) rewinds the particle so Play restarts it from the beginning on every call.
        m_HairParticle.Simulate(0f);
        m_HairParticle.Play();
        TallenorAudio.PlaySound(Game.TallenorAudioID.HairSalon_Effect, false);
    }

    public void PlayPaintHairEffect(Color color)
    {
        // Tints the "_TintColor" property on the renderer's material instance, then stops, rewinds
        // and replays so each stroke shows a fresh burst.
        m_PaintHairParticle.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", color);
        m_PaintHairParticle.Stop();
        m_PaintHairParticle.Simulate(0f);
        m_PaintHairParticle.Play();
    }

    private void SwitchAnimationHandler(CCAnimationData animationD, bool autoSwitch)
    {
        m_CurRole.Animation.SetAutoSwithEnable(autoSwitch);
        // The condition is false only when the current animation is CA_Salon_Zhaojingzi and the
        // requested one is that same data. Only that case skips replay. Every other request
        // restarts the animation.
        if (m_CurRole.Animation.CurrAnimData != HairSalonData.Instance.CA_Salon_Zhaojingzi || m_CurRole.Animation.CurrAnimData != animationD)
        {
            m_CurRole.Animation.Play(animationD);
        }
    }

    public void SetHair(string hairID)
    {
        DestroyFakeHair();
        ShowRoleHair();    //sometimes hair exist
        // For example, hairID "girl_hair_003" becomes dress item "girl_hair_003_001".
        string newHairID = string.Format("{0}_001", hairID);
        // Assumes the role has at least one hair item. Only the first hair id is compared. On a
        // match, all hair items in the list are removed before the item is added again.
        List<string> role_dress_ids = m_CurRole.Dress.GetDressIdsByCategory("hair");
        if (role_dress_ids[0].Equals(newHairID))
        {
            m_CurRole.Dress.RemoveDressItem(role_dress_ids, null);
        }
        // When AddDressItem invokes the callback, the first renderer of the loaded model replaces
        // the salon hair renderer for later painting.
        m_CurRole.Dress.AddDressItem(newHairID, (modelSet) =>
        {
            m_HairRenderer = modelSet.ItemRenderers[0];
        });
        PlayFinishedEffect();
    }

    public void RemoveTempObjs()
    {
        // Each object is destroyed only if Unity still reports it alive, so repeated calls are
        // harmless.
        if (m_HairParticle != null)
            Destroy(m_HairParticle.gameObject);
        if (m_HeadCollider != null)
            Destroy(m_HeadCollider);
        if (m_BodyCollider != null)
            Destroy(m_BodyCollider);
    }
}
