/*
 * Runs the cucumber phase of the mask step. Each child SpaPasteButton reports pastes and removals.
 * Once two cucumbers are pasted and the cleanser painting is done, the plant hides and a tray is
 * spawned beside it; when the tray has shown, each cucumber gets its tray slot for removal. When
 * the count falls back to zero, the tray hides and is destroyed, the nozzle shows, and the drag
 * and eye flags are restored.
 */
using UnityEngine;

public class SpaMaskControl : MonoBehaviour 
{
    [SerializeField]
    GameObject m_CucumberParent;
    [SerializeField]
    GameObject m_MaskParent;
    SpaPlantControl m_PlantControl;

    [SerializeField]
    SpaTrayView m_TrayPrefab;
    SpaTrayView m_Tray;

    SpaPasteButton[] m_Cucumbers;

    /// <summary>
    /// Makes sure the tray is spawned only once.
    /// </summary>
    bool m_finisehd=false;
    int m_Cucumbercount = 0;

    void Start()
    {
        m_PlantControl = GetComponentInParent<SpaPlantControl>();

        m_Cucumbers = GetComponentsInChildren<SpaPasteButton>();

        foreach(SpaPasteButton p in m_Cucumbers)
        {
            p.onPasteFinished = (SpaPasteButton button) =>{
                AddCucumber();
                CheckFaceFinished();
            };
            p.onRemoveFinished = (SpaPasteButton button) =>{
                RemoveCucumber();
                if(IsCucumberRemoveFinished ())
                {
                    ShowNozzel();
                    SpaData.Instance.isPasteMask = false;
                    SpaData.Instance.canDrag = true;
                    SpaData.CharacterControl.SetEyeOpenEnable(true);
                }

            };
        }
    }
    void OnDestroy()
    {
		if (m_Tray != null)
        {
			Destroy(m_Tray.gameObject);
            m_Tray = null;
        }
        if(m_Cucumbers != null)
        {
            foreach(SpaPasteButton item in m_Cucumbers)
            {
                if(item != null)
                {
                    Destroy(item.gameObject);
                }
            }
            m_Cucumbers = null;
        }

    }

    public void ShowNozzel()
    {
        if (m_Tray != null)
        {
            m_Tray.Hide(()=>
            {
                Destroy(m_Tray.gameObject);
                m_Tray = null;
            });
        }
        m_PlantControl.nozzle.Show();
    }

    public void CheckFaceFinished()
    {
        // Called both after a paste and at cleanser drag end, so either path can complete the step
        // once both conditions hold.
        if (!SpaData.Instance.IsCleaserFinished())
            return;

        if (!IsCucumberAddFinished())
            return;
        if(m_finisehd)
            return ;
        m_finisehd = true;

        // Clears the static current-drag reference before the plant hides.
        Game.CCDragButton.m_CurDrag = null;

		m_PlantControl.Hide();
        GameObject trayInstance = GameObject.Instantiate(m_TrayPrefab.gameObject);
        trayInstance.transform.SetParent(m_PlantControl.transform.parent,false);
        m_Tray = trayInstance.GetComponent<SpaTrayView>();
        m_Tray.Show(()=>{
            for(int i=0;i<m_Cucumbers.Length;i++)
            {
                m_Cucumbers[i].PrepareRemove(m_Tray.GetIconPosTrans(i));
            }
        });
    }
    void AddCucumber()
    {
        m_Cucumbercount ++;
    }
    void RemoveCucumber()
    {
        m_Cucumbercount --;
    }
    bool IsCucumberAddFinished()
    {
        // Two pastes complete the add phase; removals count back down to zero.
        return m_Cucumbercount >= 2;
    }
    bool IsCucumberRemoveFinished()
    {
        return m_Cucumbercount <= 0;
    }
    public void HideMask()
    {
        m_MaskParent.gameObject.SetActive(false);
        m_MaskParent.transform.SetLocal_X(0);
    }
    public void HideCucumber()
    {
        m_CucumberParent.gameObject.SetActive(false);
    }
}
