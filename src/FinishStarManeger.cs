/*
 * When the view starts, it reads the current role's saved levels, picks which of the three skill
 * bars (style, fitness or dance) the finished scene feeds, adds a level increase and optionally
 * one star, saves them, and then animates the change. Start runs the steps in a fixed order. Init
 * picks the targets. CheckLevelStatus paints the old values. GetCurLevel snapshots the level into
 * both curLevel and lastLevel. InitDifficultyFactor sets the factor that SetAddProcess uses when
 * it raises curLevel. SetCurLevel writes the result back and saves. The PlayEffect coroutine then
 * animates from the old values to the new ones, shows a one-time mentor tip on the first level-up,
 * dispatches the finished signal and closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class FinishStarManeger : GameView {

	public Image flySkillStar;
	public Image flyStar;
	public Transform StyleEndPos;
	public Transform FitnessEndPos;
	public Transform DanceEndPos;
	public Transform StarEndPos;

	public Image styleFillImage;
	public Image fitnessFillImage;
	public Image danceFillImage;


	public Text styleLvText;
	public Text fitnessLvText;
	public Text danceLvText;

	private float addProgress;

	[SerializeField] private Transform skillPanelParent;
	[SerializeField] private Transform starPanelParent;

	[SerializeField] private Text m_StarText;
	[SerializeField] private Image m_StarFillImage;

	[SerializeField] private GameObject m_FirstLevelupTip;
	/// <summary>
	/// Transform the skill star flies to and that pulses on arrival; chosen by scene in Init.
	/// </summary>
	private Transform EndPosition;
	private GameRoleDB roleDB;

	/// <summary>
	/// Bar and label of the one skill this scene raises, chosen in Init and animated in PlayEffect.
	/// </summary>
	private Image curFillImage;
	private Text curText;
	/// <summary>
	/// Levels are fractional: the integer part is the shown level and the fraction is the bar fill,
	/// so 3.4 means "LV.3" with the bar 40% full.
	/// </summary>
	private float curLevel;
	/// <summary>
	/// Level before this scene's increase; CheckLevelUp and the first bar tween compare against it.
	/// </summary>
	private float lastLevel;
	/// <summary>
	/// Seconds the skill bar animation takes, derived from the increase in SetAddProcess.
	/// </summary>
	private float levelDuration;

	/// <summary>
	/// Star count shown in the star counter; with the Dancepack purchased it starts at the maximum.
	/// </summary>
	private int curStar;
	/// <summary>
	/// When false, every star step (counting, logging, the flying star and its panel) is skipped
	/// and only the skill bar is animated.
	/// </summary>
	public bool needFlyStar = true;

	[Inject]
	public GameGlobalData gameData
	{
		get;
		set;
	}
	[Inject]
	public ProcessBarFinishedSignal m_FinishedSingal
	{
		get;
		set;
	}

	[Inject]
	public GameRecordStateModel recordStateModel
	{
		get;
		set;
	}

	[Inject]
	public TallenorStoreControl storeCtrl
	{
		get;
		set;
	}

	/// <summary>
	/// The per-scene increase starts at maxProgress and shrinks with level, but is clamped to no
	/// less than minProgress before difficultyFactor scales it.
	/// </summary>
	private float maxProgress = 0.5f;
	private float minProgress = 0.15f;
	private float difficultyFactor = 1f;
	/// <summary>
	/// Key in recordStateModel marking that the first level-up tip has been shown.
	/// </summary>
	private string DBKey = "firstlevelup";
	private bool isFirstLevelup = true;
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		roleDB = gameData.roleInfos(gameData.curRole);
		Init ();
		// Runs before SetAddProcess so the bars and star counter show the old values that
		// PlayEffect animates from.
		CheckLevelStatus ();
		GetCurLevel ();
		// Must come before SetAddProcess, which multiplies the increase by this factor.
		InitDifficultyFactor ();
		SetAddProcess ();
		SetCurLevel ();
		if (recordStateModel.HasKey (DBKey)) {
			isFirstLevelup = false;
		}
		StartCoroutine (PlayEffect ());
	}

	/// <summary>
	/// Maps the scene to its skill: the dressup, makeup, spa and hair salon scenes feed style, GYM
	/// and Clinic feed fitness, and Dance feeds dance.
	/// </summary>
	private void Init ()
	{
		switch (gameData.CurSceneID) {
		case TallenorSceneID.DressupBallet:
		case TallenorSceneID.DressupHiphop:
		case TallenorSceneID.Makeup:
		case TallenorSceneID.Spa:
		case TallenorSceneID.Hairsalon:
			EndPosition = StyleEndPos;
			TallenorSprite.SetSprite (flySkillStar, "icon_style", false);
			curFillImage = styleFillImage;
			curText = styleLvText;
			break;
		case TallenorSceneID.GYM:
		case TallenorSceneID.Clinic:
			EndPosition = FitnessEndPos;
			TallenorSprite.SetSprite (flySkillStar, "icon_fitness", false);
			curFillImage = fitnessFillImage;
			curText = fitnessLvText;
			break;
		case TallenorSceneID.Dance:
			EndPosition = DanceEndPos;
			// The dance icon depends on the role; for any other role the fly star's sprite is left
			// unchanged.
			if (gameData.curRole == GameRoleID.Ballet) {
				TallenorSprite.SetSprite (flySkillStar, "icon_ballet", false);
			} else if (gameData.curRole == GameRoleID.HipHop) {
				TallenorSprite.SetSprite (flySkillStar, "icon_hiphop", false);
			}
			curFillImage = danceFillImage;
			curText = danceLvText;
			break;
		}

		// The dance skill's end icon always shows the current role's icon, whatever the scene.
		if (gameData.curRole == GameRoleID.Ballet) {
			TallenorSprite.SetSprite (DanceEndPos.GetComponent<Image>(), "icon_ballet", false);
		} else if (gameData.curRole == GameRoleID.HipHop) {
			TallenorSprite.SetSprite (DanceEndPos.GetComponent<Image>(), "icon_hiphop", false);
		}
	}

	/// <summary>
	/// Splits each saved level into its integer part for the "LV.n" label and its fraction for the
	/// fill, e.g. 2.75 gives "LV.2" and a fill of 0.75.
	/// </summary>
	private void CheckLevelStatus ()
	{
		float level = Mathf.Floor (roleDB.stylelevel);
		float process = roleDB.stylelevel - level;
		styleFillImage.fillAmount = process;
		styleLvText.text = "LV." + level;

		level = Mathf.Floor (roleDB.fitnesslevel);
		process = roleDB.fitnesslevel - level;
		fitnessLvText.text = "LV." + level;
		fitnessFillImage.fillAmount = process;
			
		level = Mathf.Floor (roleDB.dancelevel);
		process = roleDB.dancelevel - level;
		danceLvText.text = "LV." + level;
		danceFillImage.fillAmount = process;

		// Star counter as "cur/max", with the fill as their ratio; owning the Dancepack shows it
		// full.
		if (needFlyStar) {
			curStar = roleDB.curStarNum;
			if (storeCtrl.IsPurchased (TallenorStoreID.Dancepack)) {
				curStar = gameData.getMaxStar;
			}
			m_StarText.text = string.Format ("{0}/{1}", curStar, gameData.getMaxStar);
			m_StarFillImage.fillAmount = (curStar * 1.0f) / gameData.getMaxStar;
		}
	}

	private void GetCurLevel ()
	{
		switch (gameData.CurSceneID) {
		case TallenorSceneID.DressupBallet:
		case TallenorSceneID.DressupHiphop:
		case TallenorSceneID.Makeup:
		case TallenorSceneID.Spa:
		case TallenorSceneID.Hairsalon:
			curLevel = roleDB.stylelevel;
			break;
		case TallenorSceneID.GYM:
		case TallenorSceneID.Clinic:
			curLevel = roleDB.fitnesslevel;
			break;
		case TallenorSceneID.Dance:
			curLevel = roleDB.dancelevel;
			break;
		}
		// Copy kept so the pre-increase level survives SetAddProcess raising curLevel.
		lastLevel = curLevel;
	}

	/// <summary>
	/// Writes the raised level back into the role field for this scene's skill, then saves role
	/// infos.
	/// </summary>
	private void SetCurLevel ()
	{
		switch (gameData.CurSceneID) {
		case TallenorSceneID.DressupBallet:
		case TallenorSceneID.DressupHiphop:
		case TallenorSceneID.Makeup:
		case TallenorSceneID.Spa:
		case TallenorSceneID.Hairsalon:
			roleDB.stylelevel = curLevel;
			break;
		case TallenorSceneID.GYM:
		case TallenorSceneID.Clinic:
			roleDB.fitnesslevel = curLevel;
			break;
		case TallenorSceneID.Dance:
			roleDB.dancelevel = curLevel;
			break;
		}

		SaveSkillValue ();
	}

	/// <summary>
	/// Example: curLevel 3.4 gives floor 3 and addv 0.5 - 2*0.05 = 0.4, so with factor 1 the level
	/// becomes 3.8 and the bar animates for 0.8s. At level 10 addv is 0.05: the increase is clamped
	/// up to 0.15, but levelDuration uses the unclamped 0.1s. The factor applies after the clamp,
	/// so 1.5 can push an increase to 0.75.
	/// </summary>
	private void SetAddProcess ()
	{
		float level = Mathf.Floor (curLevel);
		float addv = maxProgress - (level - 1) * 0.05f;
		curLevel = curLevel + Mathf.Clamp (addv, minProgress, maxProgress) * difficultyFactor;
		levelDuration = addv * 2f;

		// Count before the increase; comparing it to curStar tells whether the star count really
		// rose, since it does not rise when already at the maximum.
		int tStar = curStar;
		if (needFlyStar) {
			curStar++;
			if (curStar > gameData.getMaxStar)
				curStar = gameData.getMaxStar;
			roleDB.curStarNum = curStar;

			// Both dressup variants credit a single shared Dressup scene star.
			if (gameData.CurSceneID == TallenorSceneID.DressupBallet || gameData.CurSceneID == TallenorSceneID.DressupHiphop) {
				roleDB.AddSceneStar (TallenorSceneID.Dressup);
			} else {
				roleDB.AddSceneStar (gameData.CurSceneID);
			}

			// FlowStep 0 means the first flow is unfinished; setting it to 1 makes this
			// role-specific event log only once.
			if (gameData.recordStateModel.FlowStep == 0) {
				gameData.recordStateModel.FlowStep = 1;
				if (gameData.curRole == GameRoleID.Ballet) {
					TallenorFlurry.LogEvent ("FirstTimeFlow_7a_DU_Completed_Ballerina");
				} else if (gameData.curRole == GameRoleID.HipHop) {
					TallenorFlurry.LogEvent ("FirstTimeFlow_7b_DU_Completed_HipHop");
				}
			}
			if (gameData.FirstTimeFlowFinished) {
				var parameters = new Dictionary<string, object> ();
				parameters.Add ("scene", GameFlurry.GetSceneFlurryName (gameData.CurSceneID, gameData.curRole, gameData.ActivityOpen));
				TallenorFlurry.LogEvent ("Scene_Completed_After_1st_Time_Flow", parameters);
			}

			// Unlock analytics apply only to players without the Dancepack and only after the
			// first-time flow.
			if (!TallenorStoreControl.Instance.IsPurchased (TallenorStoreID.Dancepack) && gameData.FirstTimeFlowFinished) {
				if (tStar != curStar) {
					var parameters = new Dictionary<string, object> ();
					parameters.Add ("Progress", string.Format ("{0}_of_{1}", curStar, gameData.getMaxStar));
					TallenorFlurry.LogEvent ("Main_Scene_Unlock_Progress", parameters);
					if (curStar == gameData.getMaxStar) {
						TallenorFlurry.LogEvent ("Main_Scene_Unlocked");
					}
				}
				// Already at the maximum before this scene: counts one more completion past full
				// stars, saves it and logs the running count.
				if (tStar == gameData.getMaxStar) {
					gameData.curRoleInfos.Star3ReachedCompletedTimes++;
					gameData.SaveRoleInfos ();
					var parameters2 = new Dictionary<string, object> ();
					parameters2.Add ("Count", gameData.curRoleInfos.Star3ReachedCompletedTimes.ToString ());
					TallenorFlurry.LogEvent ("Scenes_completed_after_3stars_reached", parameters2);
				}
			}
				
		}
	}

	/// <summary>
	/// GymHardLevel 1, 2 and 3 give factors of 0.5, 1 and 1.5; 0 gives 1, and any other value
	/// leaves the previous factor (1 by default).
	/// </summary>
	private void InitDifficultyFactor ()
	{
		switch (gameData.GymHardLevel) {
		case 1:
			difficultyFactor = 0.5f;
			break;
		case 2:
			difficultyFactor = 1f;
			break;
		case 3:
			difficultyFactor = 1.5f;
			break;
		case 0:
			difficultyFactor = 1f;
			break;
		}
	}

	/// <summary>
	/// Timed sequence in which each WaitForSeconds matches the tween length before it. Both stars
	/// drop and spin for about 2s. The star slides into the star counter, then the skill star flies
	/// to its skill icon. Last comes the bar fill.
	/// </summary>
	public IEnumerator PlayEffect ()
	{
		if (needFlyStar) {
			CCAction.MoveLocalY (flyStar.gameObject, 0f, 2f, LeanTweenType.easeOutBounce);
			CCAction.MoveLocalX (flyStar.gameObject, 30f, 2f, LeanTweenType.linear);
			CCAction.RotateToZ (flyStar.gameObject, 180f, 1f, LeanTweenType.linear);
		}
		CCAction.MoveLocalY (flySkillStar.gameObject, 0f, 2f, LeanTweenType.easeOutBounce);
		CCAction.RotateToZ (flySkillStar.gameObject, 180f, 1f, LeanTweenType.linear);
		yield return new WaitForSeconds (1f);
		CCAction.RotateToZ (flyStar.gameObject, 360f, 1f, LeanTweenType.linear);
		CCAction.RotateToZ (flySkillStar.gameObject, 360f, 1f, LeanTweenType.linear);
		TallenorAudio.PlaySound (TallenorAudioID.Coins_Drop);
		yield return new WaitForSeconds (1.1f);

		if (needFlyStar) {
			// Slides the star panel 140 units into view before the star flies to it.
			CCAction.MoveLocalX (starPanelParent.gameObject, 140f, 0.5f, LeanTweenType.linear);
			yield return new WaitForSeconds (0.5f);
			CCAction.MoveX (flyStar.gameObject, StarEndPos.position.x, 0.8f, LeanTweenType.linear);
			CCAction.MoveY (flyStar.gameObject, StarEndPos.position.y, 0.8f, LeanTweenType.easeInQuad);
			CCAction.ScaleTo (flyStar.gameObject, Vector3.one * 0.8f, 0.8f, LeanTweenType.linear);
			yield return new WaitForSeconds (0.8f);

			// On arrival the star is replaced by a particle burst and the counter icon pulses to
			// 1.2x and back over 0.4s, which the following 0.4s wait covers.
			TallenorLoad.InstantiateOrCreate ("Particle_Star_SkillProcessBar", StarEndPos, TallenorLoad.TransStayOption.Non);
			flyStar.gameObject.SetActive (false);
			TallenorAudio.PlaySound (TallenorAudioID.Coins_Drop);
			LeanTween.scale (StarEndPos.gameObject, Vector3.one * 1.2f, 0.2f).setOnComplete (() => {
				LeanTween.scale (StarEndPos.gameObject, Vector3.one, 0.2f);
			});

			yield return new WaitForSeconds (0.4f);
			m_StarText.text = string.Format ("{0}/{1}", curStar, gameData.getMaxStar);
			var tStarProcess = (curStar * 1f) / gameData.getMaxStar;
			// Fill tweens from the old ratio to the new one, capped at 1.
			LeanTween.value (m_StarFillImage.gameObject, (float percent) => {
				if (percent > 1) percent = 1f;
				m_StarFillImage.fillAmount = percent;
			}, m_StarFillImage.fillAmount, tStarProcess, 0.4f);

			yield return new WaitForSeconds (0.4f);
		}

		// Skill panel slides in the same way before the skill star flies.
		CCAction.MoveLocalX (skillPanelParent.gameObject, 140f, 0.2f, LeanTweenType.linear);
		yield return new WaitForSeconds (0.2f);
		CCAction.MoveX (flySkillStar.gameObject, EndPosition.position.x, 0.8f, LeanTweenType.easeInQuad);
		CCAction.MoveY (flySkillStar.gameObject, EndPosition.position.y, 0.8f, LeanTweenType.easeInQuad);
		CCAction.ScaleTo (flySkillStar.gameObject, Vector3.one * 0.8f, 0.8f, LeanTweenType.linear);
		yield return new WaitForSeconds (0.8f);
		TallenorLoad.InstantiateOrCreate ("Particle_Star_SkillProcessBar", EndPosition, TallenorLoad.TransStayOption.Non);

		TallenorAudio.PlaySound (TallenorAudioID.Coins_Drop);

		LeanTween.scale (EndPosition.gameObject, Vector3.one * 1.2f, 0.2f).setOnComplete (() => {
			LeanTween.scale (EndPosition.gameObject, Vector3.one, 0.2f);
		});
		flySkillStar.gameObject.SetActive (false);



		// On level-up the bar first fills to 1 in (1 - old fraction) * 2 seconds, then resets to
		// 0, updates the label and fills to the new fraction in the leftover time. Example: 3.8 to
		// 4.2 with levelDuration 0.8 spends 0.4s reaching full, then 0.4s filling to 0.2.
		if (CheckLevelUp ()) {
			float tempLastProcess = lastLevel - Mathf.Floor (lastLevel);
			float temptime = (1 - tempLastProcess) * 2;

			LeanTween.value (curFillImage.gameObject, (float percent) => {
				if (percent > 1) percent = 1f;
				curFillImage.fillAmount = percent;
			}, curFillImage.fillAmount, 1, temptime).setOnComplete (() => {
				curFillImage.fillAmount = 0;
				levelDuration -= temptime;
				curText.text = string.Format ("LV.{0}", Mathf.Floor (curLevel).ToString ());
				var tLevelProcess = curLevel - Mathf.Floor (curLevel);
				LeanTween.value (curFillImage.gameObject, (float percent) => {
					if (percent > 1) percent = 1f;
					curFillImage.fillAmount = percent;
				}, curFillImage.fillAmount, tLevelProcess, levelDuration);
			});

		} else {
			var tLevelProcess = curLevel - Mathf.Floor (curLevel);
			LeanTween.value (curFillImage.gameObject, (float percent) => {
				if (percent > 1) percent = 1f;
				curFillImage.fillAmount = percent;
			}, curFillImage.fillAmount, tLevelProcess, levelDuration);
		}
		// Reads levelDuration before the level-up completion handler reduces it, so the wait
		// covers the whole original duration of both bar phases.
		yield return new WaitForSeconds (levelDuration);
		yield return new WaitForSeconds (0.5f);

		// Recording DBKey makes Start skip this tip on later runs. The coroutine waits for the
		// dialog, which closes itself after 4 seconds.
		if (isFirstLevelup && CheckLevelUp ()) {
			recordStateModel.SetData (DBKey, 1);

			isFirstLevelup = false;
			m_FirstLevelupTip.SetActive (true);
			var tHead = string.Empty;
			var tTexts = new string[1] {"Tutorial_17_1_mentor"};
			if (gameData.curRole == GameRoleID.Ballet) {
				tHead = "Mentor_ballet";
			} else if (gameData.curRole == GameRoleID.HipHop) {
				tHead = "Mentor_hiphop";
			}
			var tMentorWelcome = TallenorStoryDialogDB.GeneralRight (tHead, tTexts);
			tMentorWelcome.buttonEnable = false;
			tMentorWelcome.tipEnable = true;
			tMentorWelcome.hasMask = true;
			tMentorWelcome.backEvent = true;
			tMentorWelcome.autoClose = true;
			tMentorWelcome.autoCloseTime = 4;
			yield return StartCoroutine (TallenorStoryDialogManager.Instance.ShowDialog (tMentorWelcome));
			m_FirstLevelupTip.SetActive (false);
		}

		// Slides both panels back out, then signals that the progress bar finished and closes the
		// modal.
		CCAction.MoveLocalX (starPanelParent.gameObject, -130f, 0.4f, LeanTweenType.linear);
		CCAction.MoveLocalX (skillPanelParent.gameObject, -130f, 0.4f, LeanTweenType.linear);
		yield return new WaitForSeconds (0.5f);
		m_FinishedSingal.Dispatch ();
		TallenorAudio.PlaySound (TallenorAudioID.Dance_CoinsBling);
		Close ();
	}

	/// <summary>
	/// Only a change in the integer part counts: 3.8 to 4.2 is a level-up, 3.2 to 3.6 is not.
	/// </summary>
	private bool CheckLevelUp ()
	{
		var tPreLevel = Mathf.Floor (lastLevel);
		var tCurLevel = Mathf.Floor (curLevel);
		if (tCurLevel > tPreLevel) {
			return true;
		}
		return false;
	}

	private void SaveSkillValue ()
	{
		gameData.SaveRoleInfos ();
	}

	/// <summary>
	/// Closes the AppModalView component on the same GameObject.
	/// </summary>
	public void Close ()
	{
		GetComponent<AppModalView>().Close();
	}
}
