/*
 * Controls the nose strip step. Dragging a strip hides the plant and stops the blinking guide.
 * When a strip finishes moving onto the nose, a tray is spawned and the strip is sent to its first
 * slot. When the strip later finishes moving off, the tray hides and SpaNextSignal moves past
 * Nosestrip. Both moves erase the nosestrip textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SpaNosestripControl : MonoBehaviour 
{
    List<SpaNosestripButton> buttons;
    SpaPlantControl m_PlantControl;

	public GameObject m_Guide;
	Coroutine m_GuideCoroutine;

    [SerializeField]
    SpaTrayView m_TrayPrefab;
    SpaTrayView m_Tray;

    void Start()
    {
        buttons = new List<SpaNosestripButton>(GetComponentsInChildren<SpaNosestripButton>());
        foreach(SpaNosestripButton item in buttons)
        {
            item.OnDragEnd = HidePlant;
            item.OnMoveEnd = OnMoveEnd;
        }

        // The guide blinks from Start until StopsGuide runs.
        m_GuideCoroutine = StartCoroutine(ShowGuide());

        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }
    void OnDestroy()
    {
		if (m_Tray != null)
        {
			Destroy(m_Tray.gameObject);
            m_Tray = null;
        }
        if(buttons != null)
        {
            foreach(SpaNosestripButton item in buttons)
            {
                if(item != null)
                {
                    Destroy(item.gameObject);
                }
            }
            buttons = null;
        }
    }

    void HidePlant()
    {
        m_PlantControl.Hide();
		StopsGuide();
    }

    void OnMoveEnd(SpaNosestripButton dragButton, bool inUsing)
    {
        if(inUsing)
        {
            GameObject trayInstance = GameObject.Instantiate(m_TrayPrefab.gameObject);
            trayInstance.transform.SetParent(m_PlantControl.transform.parent,false);
            m_Tray = trayInstance.GetComponent<SpaTrayView>();
            m_Tray.Show();
            dragButton.PrepareRemove(m_Tray.GetIconPosTrans(0));
        }
        else if(m_Tray != null)
        {
            m_Tray.Hide(()=>
            {
                dragButton.m_NextSingal.Dispatch(SpaCategory.Nosestrip); 
            });
        }
        SpaData.CharacterControl.EraseTextures(SpaCategory.Nosestrip);
    }

	/// <summary>
	/// Toggles the guide every half second, so it is visible for 0.5 s out of each second.
	/// </summary>
	IEnumerator ShowGuide()
	{
		while(true)
		{
			m_Guide.SetActive(!m_Guide.activeSelf);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// The handle is cleared, so calling this again only hides the guide again.
	/// </summary>
	public void StopsGuide()
	{
		m_Guide.SetActive(false);
		if(m_GuideCoroutine != null)
		{
			StopCoroutine(m_GuideCoroutine);
			m_GuideCoroutine = null;
		}
	}
}
