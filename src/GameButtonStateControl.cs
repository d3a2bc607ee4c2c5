/*
 * Lock-state control for store items. Work asks a locked item to unlock, and when the base class
 * fires onTempUnlocked the item is released: the scene's flag (DanceRVUsed or DURVUsed) is set,
 * paused music resumes, a priced item is purchased, the state refreshes, a particle and a click
 * sound play, and OnReleased is invoked.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;

public class GameButtonStateControl : TallenorLockableStateControl 
{
	/// <summary>
	/// Starts as an empty delegate, so invoking it with no subscriber does nothing.
	/// </summary>
	public Action OnReleased = delegate { };

    public override void InitState(TallenorLockableItemData stateData, ITallenorLockStateModel dataModel) 
    {
        base.InitState(stateData, dataModel);

        onTempUnlocked = () =>
        {
            OnItemRvReleased();
        };
    }

    public LabelState CurLabelState
    {
        get
        {
            return m_LabelState;
        }
    }

    [Inject]
    public MusicManager musicManager { get; set; }

    private bool musicIsPlaying = false;

    public void Work()
    {
        if (IsLocked) 
		{
            // Music is paused only for a GetFree label in the Dance scene while music plays;
            // musicIsPlaying records this so that only music paused here is resumed.
            if (m_LabelState == LabelState.GetFree && gameGlobalData.CurSceneID == Game.TallenorSceneID.Dance && musicManager.MusicIsPlaying())

            {
                Debug.LogError("prepare to pause iPHONE Music");

                musicIsPlaying = true;

                musicManager.MusicPause();
            }
			TryUnlock();
		}
	}

    private void OnItemRvReleased()
    {
        switch (gameGlobalData.CurSceneID)
        {
            case Game.TallenorSceneID.Dance:
                gameGlobalData.DanceRVUsed = true;

                if(musicIsPlaying)
                {
                    musicManager.MusicPlay();
                    musicIsPlaying = false;
                }
                break;

            // These scenes share DURVUsed; scenes not listed set no flag.
            case Game.TallenorSceneID.DressupBallet:
            case Game.TallenorSceneID.Makeup:
            case Game.TallenorSceneID.Home:
            case Game.TallenorSceneID.Hairsalon:
            case Game.TallenorSceneID.DressupHiphop:
                gameGlobalData.DURVUsed = true;
                break;
        }
        Purchase();

        PlayReleasedEffect();
    }
    [Inject]
    public Game.GameGlobalData gameGlobalData { get; set; }

    public override bool Purchase()
    {
        // Only a Price label buys the item through the state model; other labels return false.
        if(m_LabelState == LabelState.Price)
        {
            m_StateModel.PurchaseItem(m_StateData.itemId);
            return true;
        }
        return false;
    }

    private void PlayReleasedEffect()
	{
		UpdateState();

		ZenmeNia.TallenorLoad.Instantiate("particle_getfree", transform, ZenmeNia.TallenorLoad.TransStayOption.Local);
		ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_07);

		OnReleased();
	}
}
