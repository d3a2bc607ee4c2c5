/*
 * Drives one collectible star. The star slides in, plays a drop animation, then flies along a
 * curve to a target transform and reports its value. init runs the drop sequence, and the star
 * flies on its own after about eight seconds; initGym skips straight to the flight. MoveToEnd can
 * be called early, and only its first call has an effect: it fires StartMoveEvent, and after the
 * 0.6-second flight it fires EndMoveEvent with the star's value and destroys the parent object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;

public class GameMoveStar : GameView
{
    /// <summary>
    /// Both events start as empty delegates so that they can be invoked with no subscriber
    /// attached.
    /// </summary>
    public Action<GameMoveStar> StartMoveEvent = delegate { };
    public Action<int> EndMoveEvent = delegate { };

    [HideInInspector]
    public int m_StatusValue;

    [HideInInspector]
    public int KeyIndex;

    Vector3 m_StartPos;
    Transform m_EndTransform;

    [SerializeField]
    ParticleSystem m_DownParticle;

    [SerializeField]
    Image icon;

    bool mIsFinished;

    [HideInInspector]
    public bool IsRemoved = false;

    public bool mIsCanPress { get; set; }

    [HideInInspector]
    public bool isAdded = false;

    private Transform m_Parent;
    Coroutine m_DownCoroutine;

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
    }

    public void SetSprite(string name)
    {
        ZenmeNia.TallenorSprite.SetSprite(icon, name);
    }

    /// <summary>
    /// InitOffset reads and positions the parent before the drop coroutine starts. The coroutine
    /// handle is kept so that MoveToEnd can cut the drop short.
    /// </summary>
    public void init(Vector3 pStartPos, Transform endTransform, int starValue, int index)
    {
        KeyIndex = index;
        m_StartPos = pStartPos;
        m_EndTransform = endTransform;
        m_StatusValue = starValue;
        InitOffset();
        m_DownCoroutine = StartCoroutine(moveStart());
    }

    public void initGym(Vector3 pStartPos, Transform endTransform, int starValue)
    {
        m_StartPos = pStartPos;
        m_EndTransform = endTransform;
        m_StatusValue = starValue;
        m_Parent = transform.parent;
        MoveToEnd();
    }

    private void InitOffset()
    {
        m_Parent = transform.parent;
        // Stars left of -30 flip the parent 180 degrees about the Y axis.
        if (m_StartPos.x < -30f)
        {
            m_Parent.localEulerAngles = new Vector3(0, 180, 0);
        }
        
        float randomOffset = 0;

        // The parent starts outside the star's x and slides to the start x over one second; for
        // example, a star at x 100 starts at 130.
        if (m_StartPos.x > 30f)
        {
            m_Parent.SetLocal_X(130 + randomOffset);
        }
        else if (m_StartPos.x < -30f)
        {
            m_Parent.SetLocal_X(-130 + randomOffset);
        }
        else
        {
            m_Parent.SetLocal_X(65 + randomOffset);
        }

        LeanTween.moveLocalX(m_Parent.gameObject, m_StartPos.x, 1f);
    }

    /// <summary>
    /// The sound plays at 0.27 seconds, the particle at 1 second, and the automatic flight starts
    /// at 8 seconds.
    /// </summary>
    IEnumerator moveStart()
    {
        GetComponentInChildren<Animation>().Play();

        yield return new WaitForSeconds(0.27f);
        ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Coins_Drop);

        yield return new WaitForSeconds(0.73f);
        m_DownParticle.Play();

        yield return new WaitForSeconds(7);
        MoveToEnd();
    }

    public void MoveToEnd()
    {
        if (mIsFinished)
            return;

        mIsFinished = true;

        if (m_DownCoroutine != null)
            StopCoroutine(m_DownCoroutine);

        StartMoveEvent(this);

        StartCoroutine(IMoveToEnd());
    }

    IEnumerator IMoveToEnd()
    {
        StopCoroutine("PlayShake");
       
        m_DownParticle.Play();

        if (m_Parent != null)
            LeanTween.cancel(m_Parent.gameObject);

        GetComponentInChildren<Animation>().Stop();

        // Both control points of the curve sit at the horizontal midpoint, shifted 0.3 to the
        // left, at y 0, so the star arcs between its start and end.
        float x = (transform.position.x + m_EndTransform.position.x) / 2f;
        var MiddlePos = new Vector3(x - 0.3f, 0, transform.position.z);

        Vector3[] paths = {
                        transform.position,MiddlePos,MiddlePos,m_EndTransform.position
                      };

        LeanTween.move(gameObject, paths, 0.6f);
        LeanTween.scale(gameObject, Vector3.one * 0.52f, 0.6f);
        yield return new WaitForSeconds(0.6f);

        if (EndMoveEvent != null)
        {
            EndMoveEvent(m_StatusValue);
        }

        // Destroying the parent also destroys this star along with it.
        isAdded = true;
        Destroy(m_Parent.gameObject);
        ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Coins_Drop);
    }

    IEnumerator PlayShake()
    {
        while (true)
        {
            var time = UnityEngine.Random.Range(3, 5);
            yield return new WaitForSeconds(time);
        }
    }
}
