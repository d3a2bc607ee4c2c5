/*
 * Spawns catwalk tap buttons as loaded instances under this view's transform, placed from the
 * injected NoteMiniGameData and the gold anchor's position. ShowWalkButton loops without end,
 * spawning a random single or double button every 1.5 or 2.5 seconds, so the caller must stop it.
 * ShowCameraButton spawns camera buttons three seconds apart and ends by itself after three.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
public class GameNoteMiniGameControl : TabTale.GameView
{
    [Inject]
    public GameNoteMiniGameData NoteMiniGameData { set; get; }

    [SerializeField]
    private Transform m_GoldTrans;
	[SerializeField]
	private Transform m_FansTrans;

	/// <summary>
	/// Resource keys passed to TallenorLoad.Instantiate; the camera key points at the asset named
	/// with "Photo".
	/// </summary>
	static string Contest_Catwalk_Button_Heart = "Catwalk_Button_Heart";
	static string Contest_Catwalk_Button_One = "Catwalk_Button_One";
	static string Contest_Catwalk_Button_Double = "Catwalk_Button_Double";
	static string Contest_Catwalk_Button_Camera = "Catwalk_Button_Photo";


    public IEnumerator ShowWalkButton()
    {
        while (true)
        {
            // Range(0, 2) gives 0 or 1, so the switch covers every case and each button type has
            // even odds.
            var buttonTypeIndex = UnityEngine.Random.Range(0, 2);
            switch (buttonTypeIndex)
            {
                case 0:
                    {
                        var tOneButton = ZenmeNia.TallenorLoad.Instantiate<DanceSceneButton>(Contest_Catwalk_Button_One, transform, ZenmeNia.TallenorLoad.TransStayOption.Non);
                        tOneButton.SetButtonPosition(NoteMiniGameData.GetOneButtonData(), m_GoldTrans.position, global::DanceButtonType.DanceButton_One);
                    }
                    break;
                case 1:
                    {
                        var tDoubleButton = ZenmeNia.TallenorLoad.Instantiate<DanceSceneDoubleButton>(Contest_Catwalk_Button_Double, transform, ZenmeNia.TallenorLoad.TransStayOption.Non);
                        tDoubleButton.setButtonPosition(NoteMiniGameData.GetDoubleButtonData(), m_GoldTrans.position, global::DanceButtonType.DanceButton_Double);
                    }
                    break;
            }
            // The loop has no exit, so the caller must stop the coroutine or destroy the object.
            yield return new WaitForSeconds(CCRandom.Bool ? 1.5f : 2.5f);
        }
    }

	public IEnumerator ShowCameraButton()
	{
		// Time counts only the scheduled waits. Spawns happen at 0, 3 and 6 seconds, and after the
		// third wait time reaches 9 and the loop breaks.
		var waitTime = 9f;
		var time = 0f;
		while (true)
		{
			if(time >= waitTime)
				break;

			var tButton = ZenmeNia.TallenorLoad.Instantiate<DanceSceneCameraButton>(Contest_Catwalk_Button_Camera, transform, ZenmeNia.TallenorLoad.TransStayOption.Non);
			// Camera buttons reuse the single-button position data.
			tButton.SetButtonPosition(NoteMiniGameData.GetOneButtonData(), m_GoldTrans.position);

			var cur = 3f;
			time += cur;
			yield return new WaitForSeconds(cur);
		}
	}
}
}
