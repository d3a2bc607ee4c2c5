/*
 * Reveals or hides a model by tweening a _UVCutoff shader value on its child mesh materials over
 * one second, while moving a particle object across it. Awake collects the materials, which Open
 * and Close then drive. isForwardDirection chooses whether the cutoff runs from m_MaxFloat down to
 * 0 or from 0 up, and _Revert takes opposite values in Open and Close. Open also plays a click
 * sound and the particles; Close does neither. Pressing W or X calls Open or Close from Update.
 */
using UnityEngine;

public class ShowModelFadeView : MonoBehaviour
{
    public GameObject effectObj;
    public Vector3 initParticlePos;
    public Vector3 targetParticlePos;
    public bool isForwardDirection = true;

    /// <summary>
    /// Upper end of the cutoff range; every tween runs between this value and 0.
    /// </summary>
    [SerializeField]
    private float m_MaxFloat = 1;

    private Material[] mats;

	// Use this for initialization
	void Awake () {
        MeshRenderer[] pRenders = GetComponentsInChildren<MeshRenderer>();
        mats = new Material[pRenders.Length];
        for (int i = 0; i < mats.Length; i++)
        {
            // Reading material gives each renderer its own material instance, so the shared asset
            // is left unchanged; only the first material of each renderer is driven.
            mats[i] = pRenders[i].material;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Open();
        }
        else if(Input.GetKeyDown(KeyCode.X))
        {
            Close();
        }
	}

    public void Open()
    {
        ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_07);
        if (isForwardDirection)
        {
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].SetFloat("_Revert", 0);
                // The start value is set before the tween so that the first frame already matches
                // where the tween begins.
                mats[i].SetFloat("_UVCutoff", m_MaxFloat);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i].SetFloat("_UVCutoff", value);
                }
            }, m_MaxFloat, 0, 1);
        }
        else
        {
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].SetFloat("_Revert", 1);
                mats[i].SetFloat("_UVCutoff", 0);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i].SetFloat("_UVCutoff", value);
                }
            }, 0, m_MaxFloat, 1);
        }
        PlayParticle();
    }

    public void Close()
    {
        if (isForwardDirection)
        {
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].SetFloat("_Revert", 1);
                mats[i].SetFloat("_UVCutoff", m_MaxFloat);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i].SetFloat("_UVCutoff", value);
                }
            }, m_MaxFloat, 0, 1);
        }
        else
        {
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].SetFloat("_Revert", 0);
                mats[i].SetFloat("_UVCutoff", 0);
            }
            LeanTween.value(gameObject, (float value) =>
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i].SetFloat("_UVCutoff", value);
                }
            }, 0, m_MaxFloat, 1);
        }
    }

    void PlayParticle()
    {
        if (isForwardDirection)
        {
            effectObj.transform.localPosition = initParticlePos;
            // Forward runs from initParticlePos to targetParticlePos; the other direction swaps
            // the two ends.
            LeanTween.moveLocal(effectObj, targetParticlePos, 1f);
        }
        else
        {
            effectObj.transform.localPosition = targetParticlePos;
            LeanTween.moveLocal(effectObj, initParticlePos, 1f);
        }
        // Particle systems under effectObj are looked up again on every call, and all of them are
        // played.
        ParticleSystem[] pParticles = effectObj.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pParticles.Length; i++)
        {
            pParticles[i].Play();
        }
    }
}
