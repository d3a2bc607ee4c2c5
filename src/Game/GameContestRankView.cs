/*
 * Plays the end-of-contest comparison between the player and an opponent as one coroutine
 * sequence, then passes the earned fans to the global fans panel. ShowScore calls Init to give
 * each side its style's sprites and text colors and slides the panels in. It then works out scores
 * and fans from the injected models and, for each fly-icon index, fills a category bar, flies an
 * icon to the score label and grows a rank bar. It sets the win flag, plays the winner's rank
 * animation, then runs AddBattlerFansEffect alongside AddPlayerFansEffect, waiting only for the
 * player one.
 */
namespace Game
{
	using TabTale;
	using ZenmeNia;
	using System;
	using System.Collections;
	using UnityEngine;
	using System.Collections.Generic;
	using UnityEngine.UI;

	public class GameContestRankView : GameView
	{	
		[SerializeField]
		private Image PlayerBG, BattlerBG;
		[SerializeField]
		private Image PlayerTextBG, BattlerTextBG;
		[SerializeField]
		private Text PlayerText, BattlerText;
		[SerializeField]
		private Sprite m_BalletSpr;
		[SerializeField]
		private Sprite m_HiphopSpr;
		[SerializeField]
		private Sprite m_BalletTextBG;
		[SerializeField]
		private Sprite m_HiphopTextBG;
		//DanceScore
		[SerializeField]
		private UnityEngine.GameObject m_PlayerRankMask, m_PlayerScoreRank;
		[SerializeField]
		private Text m_PlayerScore, m_PlayerName;

		[SerializeField]
		private UnityEngine.GameObject m_BattlerRankMask, m_BattlerScoreRank;
		[SerializeField]
		private Text m_BattlerScore, m_BattlerName;

		[SerializeField]
		private UnityEngine.GameObject m_RankFontBG, m_RankBackBG;
		[SerializeField]
		private ParticleSystem m_PlayerParticle, m_BattlerParticle;
		[SerializeField]
		private Animation m_PlayerRankParticle, m_BattlerRankParticle;

		[SerializeField]
		private UnityEngine.GameObject m_PlayerSkillObj;
		[SerializeField]
		private UnityEngine.GameObject[] m_PlayerFlyIcons;
		[SerializeField]
		private ParticleSystem[] m_PlayerTralling;
		[SerializeField]
		private ParticleSystem[] m_PlayerBoom;
		[SerializeField]
		private Image[] m_PlayerProcess;
		[SerializeField]
		private Text[] m_PlayerTexts;

		[SerializeField]
		private UnityEngine.GameObject m_BattlerSkillObj;
		[SerializeField]
		private UnityEngine.GameObject[] m_BattlerFlyIcons;
		[SerializeField]
		private ParticleSystem[] m_BattlerTralling;
		[SerializeField]
		private ParticleSystem[] m_BattlerBoom;
		[SerializeField]
		private Image[] m_BattlerProcess;
		[SerializeField]
		private Text[] m_BattlerTexts;

		[SerializeField]
		private GameDanceResultFansControl m_GlobalResult;

		[Inject]
		public GameDanceData DanceData { get; set; }

		void Start()
		{
		}

		public void Init()
		{
			// The two styles are mirrored: the player gets the current role's background, text
			// plate and text color, and the opponent gets the other style's set.
			if (gameGlobalData.curRole == GameRoleID.Ballet) 
			{
				PlayerBG.sprite = m_BalletSpr;
				BattlerBG.sprite = m_HiphopSpr;
				PlayerTextBG.sprite = m_BalletTextBG;
				BattlerTextBG.sprite = m_HiphopTextBG;
				PlayerText.color = new Color (0.8745098f, 0.25490198f, 0.5882353f);
				BattlerText.color = new Color (0.37254903f, 0.6156863f, 1f);
			}
			else
			{
				PlayerBG.sprite = m_HiphopSpr;
				BattlerBG.sprite = m_BalletSpr;
				PlayerTextBG.sprite = m_HiphopTextBG;
				BattlerTextBG.sprite = m_BalletTextBG;
				PlayerText.color = new Color (0.37254903f, 0.6156863f, 1f);
				BattlerText.color = new Color (0.8745098f, 0.25490198f, 0.5882353f);
			}
		}

		/// <summary>
		/// EnterDanceTime counts finished contests; it selects scripted scores for the first four
		/// and adds a fans bonus that grows each run.
		/// </summary>
		[Inject]
		public GameRecordStateModel recordStateModel{ get; set; }
		/// <summary>
		/// Indices 0 to 2 of playerScores are always written, so m_PlayerFlyIcons needs at least
		/// three entries. Every other per-index array, player and battler, is read at each index
		/// below m_PlayerFlyIcons.Length, so each must be at least that long.
		/// </summary>
		public IEnumerator ShowScore(string battlerName)
		{
			Init ();
			// Bars, names and score labels stay hidden until the panels have finished sliding in.
			m_PlayerRankMask.SetActive (false);
			m_BattlerRankMask.SetActive (false);
			m_PlayerName.gameObject.SetActive (false);
			m_BattlerName.gameObject.SetActive (false);
			m_PlayerScoreRank.SetActive (false);
			m_BattlerScoreRank.SetActive (false);

			m_RankFontBG.SetActive (true);
			m_RankBackBG.SetActive (true);
			// Both panels start below their rest position and are tweened to local y 0 over 0.6 s,
			// which the first wait matches.
			m_RankFontBG.transform.localPosition = new Vector3 (0f, -3.24f, 0f);
			m_RankBackBG.transform.localPosition = new Vector3 (0f, -510f, 0f);

			// The skill panels start at x -100 and 100, swap sides once the panels are in, and
			// swap back after the count.
			m_PlayerSkillObj.transform.localPosition = new Vector3 (-100f, 195f, 0f);
			m_BattlerSkillObj.transform.localPosition = new Vector3 (100f, 195f, 0f);

			TallenorAudio.PlaySound (TallenorAudioID.Dance_ScoreRaising, false);

			LeanTween.moveLocalY (m_RankFontBG, 0f, 0.6f);
			LeanTween.moveLocalY (m_RankBackBG, 0f, 0.6f);

			yield return new WaitForSeconds (0.6f);

			m_PlayerRankMask.SetActive (true);
			m_PlayerScoreRank.SetActive (true);
			m_BattlerRankMask.SetActive (true);
			m_BattlerScoreRank.SetActive (true);
			m_PlayerName.text = "You";
			m_BattlerName.text = battlerName;
			m_PlayerName.gameObject.SetActive (true);
			m_BattlerName.gameObject.SetActive (true);


			LeanTween.moveLocalX (m_PlayerSkillObj, 100f, 0.5f);
			LeanTween.moveLocalX (m_BattlerSkillObj, -100f, 0.5f);

			yield return new WaitForSeconds (0.5f);

			float[] playerScores = new float[m_PlayerFlyIcons.Length];
			float[] battlerScores = new float[m_BattlerFlyIcons.Length];

			int playerScore = 0;
			int battlerScore = 0;
			int playerFans = 0;
			int battlerFans = 0;

			int curPlayerFans = 0;
			int curBattlerFans = 0;
			float UnitFans = 0f;
			float HightScore = 0f;

			// EnterDanceTime 0 to 3 index the scripted arrays, so each needs at least four
			// entries. Later runs use real scores, and the opponent gets (playerScore + random
			// 125..279) / 2 in integer division, e.g. (200 + 150) / 2 = 175.
			if (recordStateModel.EnterDanceTime < 4) 
			{
				playerScores[0] = gameGlobalData.PlayerFTUEDUScore[recordStateModel.EnterDanceTime];
				playerScores[1] = gameGlobalData.PlayerFTUEFitnessScore[recordStateModel.EnterDanceTime];
				playerScores[2] = gameGlobalData.PlayerFTUEShowScore[recordStateModel.EnterDanceTime];
				playerScore = (int)(playerScores[0] + playerScores[1] + playerScores[2]);

				battlerScore = gameGlobalData.BattlerFTUEScore[recordStateModel.EnterDanceTime];
			}
			else
			{
				playerScores[0] = gameGlobalData.PlayerDUScore;
				playerScores[1] = gameGlobalData.PlayerFitnessScore;
				playerScores[2] = gameGlobalData.PlayerDanceScore;
				playerScore = (int)(playerScores[0] + playerScores[1] + playerScores[2]);

				battlerScore = (int)(playerScore + UnityEngine.Random.Range (125, 280)) / 2;
			}

			// The increment comes before the fans formula, so the first contest already earns the
			// 100-fan bonus.
			recordStateModel.EnterDanceTime++;

			// For example, playerScore 240 after the first contest gives 1800 * 240 / 300 + 100 =
			// 1540. The opponent is scaled by the same fans-per-point ratio: 1540 / 240 * 175 =
			// 1122.
			playerFans = (int)(1800 * playerScore / 300f) + (100 * recordStateModel.EnterDanceTime);
			battlerFans = (int)(playerFans / (float)playerScore * battlerScore);

			// Only the side with more fans gets the 20% bonus, and a tie goes to the opponent;
			// 1540 becomes 1848.
			if (playerFans > battlerFans) 
			{
				playerFans = (int)(playerFans * 1.2f);	
			} else 
			{
				battlerFans = (int)(battlerFans * 1.2f);
			}

			// This value is the fans count at full bar height, e.g. (1800 + 100) * 1.1 = 2090
			// after the first contest.
			HightScore = (1800 + (100 * recordStateModel.EnterDanceTime)) * 1.1f;

			// The opponent total is split into three categories with the remainder in the last,
			// e.g. 175 gives 58, 58, 59.
			battlerScores [0] = battlerScore / 3;
			battlerScores [1] = battlerScore / 3;
			battlerScores [2] = (battlerScore / 3) + (battlerScore % 3);

			// Fans per score point after the bonus, e.g. 1848 / 240 = 7.7. Both sides' rank bars
			// use this player-based ratio.
			UnitFans = (playerFans / (float)playerScore);
			for (int i = 0; i < m_PlayerFlyIcons.Length; ++i)
			{
				// Category scores are read as out of 100, so a score of 80 fills the bar to 0.8.
				LeanTween.value (gameObject, 0, playerScores [i], 0.5f).setOnUpdate ((float percent) => {
					int a = (int)percent;
					m_PlayerTexts [i].text = a.ToString () + "/100";
					m_PlayerProcess[i].fillAmount = percent / 100;
				});

				LeanTween.value (gameObject, 0, battlerScores [i], 0.5f).setOnUpdate ((float percent) => {
					int a = (int)percent;
					m_BattlerTexts [i].text = a.ToString () + "/100";
					m_BattlerProcess[i].fillAmount = percent / 100;
				});

				yield return new WaitForSeconds (0.5f);

				// The label's position goes from main-camera world space through screen space into
				// UI-camera world space, so the icon can fly to it.
				Vector3 playerScreenPos = Camera.main.WorldToScreenPoint (m_PlayerScore.transform.position);
				Vector3 playerUIPos = TallenorMainController.UICamera.ScreenToWorldPoint (playerScreenPos);
				Vector3 battlerScreenPos = Camera.main.WorldToScreenPoint (m_BattlerScore.transform.position);
				Vector3 battlerUIPos = TallenorMainController.UICamera.ScreenToWorldPoint (battlerScreenPos);
				LeanTween.move (m_PlayerFlyIcons [i], playerUIPos, 0.5f);
				LeanTween.scale (m_PlayerFlyIcons [i], Vector3.zero, 0.5f);

				LeanTween.move (m_BattlerFlyIcons [i], battlerUIPos, 0.5f);
				LeanTween.scale (m_BattlerFlyIcons [i], Vector3.zero, 0.5f);

				m_PlayerTralling [i].Play ();
				m_BattlerTralling [i].Play ();

				yield return new WaitForSeconds (0.5f);

				// The icon returns to its local origin but keeps the zero scale from the tween, so
				// it stays invisible.
				m_PlayerFlyIcons [i].transform.localPosition = Vector3.zero;
				m_BattlerFlyIcons [i].transform.localPosition = Vector3.zero;

				m_PlayerTralling [i].Stop ();
				m_BattlerTralling [i].Stop ();

				m_PlayerBoom [i].Play ();
				m_BattlerBoom [i].Play ();

				float height = 0;
				m_PlayerParticle.Play();
				m_BattlerParticle.Play();

				// The bar height is fans / HightScore * RankScoreHeight, and the rank marker sits
				// at half that height. For example, 80 points * 7.7 = 616 fans gives 616 / 2090 ≈
				// 0.29 of full height.
				LeanTween.value (gameObject, curPlayerFans, curPlayerFans + (playerScores [i] * UnitFans), 0.5f).setOnUpdate ((float percent) => {
					height = percent / HightScore * GameDanceData.RankScoreHeight;
					m_PlayerRankMask.GetComponent<RectTransform> ().SetHeight (height);
					m_PlayerScoreRank.transform.localPosition = new Vector3 (m_PlayerScoreRank.transform.localPosition.x, height / 2f, 0f);

					int a = (int)percent;
					m_PlayerScore.text = a.ToString ();
				});

				LeanTween.value (gameObject, curBattlerFans, curBattlerFans + (battlerScores [i] * UnitFans), 0.5f).setOnUpdate ((float percent) => {
					height = percent / HightScore * GameDanceData.RankScoreHeight;
					m_BattlerRankMask.GetComponent<RectTransform> ().SetHeight (height);
					m_BattlerScoreRank.transform.localPosition = new Vector3 (m_BattlerScoreRank.transform.localPosition.x, height / 2f, 0f);

					int a = (int)percent;
					m_BattlerScore.text = a.ToString ();
				});

				yield return new WaitForSeconds (0.5f);

				// The truncated step is added so the next category's tween starts where this one
				// ended.
				curPlayerFans += (int)(playerScores [i] * UnitFans);
				curBattlerFans += (int)(battlerScores [i] * UnitFans);
				m_PlayerParticle.Stop();
				m_BattlerParticle.Stop();
			}

			// The labels are set to the computed totals, since the sum of truncated per-category
			// steps need not equal them.
			m_PlayerScore.text = playerFans.ToString();
			m_BattlerScore.text = battlerFans.ToString();

			// Only a strictly higher player score sets the flag, and nothing here clears it, so
			// the branch below reads the flag as it stood before when the player does not win.
			if (playerScore > battlerScore) 
			{
				DanceData.IsWin = true;
			}

			if (DanceData.IsWin) 
			{
				m_PlayerRankParticle.gameObject.SetActive (true);
				m_PlayerRankParticle.Play ();
			} 
			else 
			{
				m_BattlerRankParticle.gameObject.SetActive (true);
				m_BattlerRankParticle.Play ();
			}

			LeanTween.moveLocalX (m_PlayerSkillObj, -100f, 0.5f);
			LeanTween.moveLocalX (m_BattlerSkillObj, 100f, 0.5f);

			// The global fans panel slides into view before the fans transfer starts.
			LeanTween.moveLocalY (m_GlobalResult.gameObject, -70f, 0.2f);

			yield return new WaitForSeconds (0.2f);
			{
				// The opponent transfer runs in parallel and is not awaited; ShowScore ends when
				// the player transfer ends.
				StartCoroutine (AddBattlerFansEffect (battlerFans));
				yield return StartCoroutine (AddPlayerFansEffect (playerFans));
			}
		}

		/// <summary>
		/// Moves the earned fans into the current role's record and into recordStateModel.roleFans
		/// in steps of one tenth, one step per 0.3 s. For example, 1848 gives steps of 184: ten
		/// full steps leave 8, so an eleventh step adds 8. A value of zero or less skips the loop.
		/// </summary>
		private IEnumerator AddPlayerFansEffect(int playerFans)
		{
			GameRoleDB playerInfo = gameGlobalData.roleInfos (gameGlobalData.curRole);

			Vector3 playerFansScreenPos = Camera.main.WorldToScreenPoint(m_PlayerScore.transform.position) ;
			Vector3 playerFansUIPos = TallenorMainController.UICamera.ScreenToWorldPoint(playerFansScreenPos) ;
			int x = playerFans / 10;

			while (playerFans > 0)
			{
				// A particle is placed at the score label and tweened to the global score over 0.2
				// s. The 0.3 s wait lets it arrive before the totals change.
				m_GlobalResult.GetPlayerParticle ().Play ();
				m_GlobalResult.GetPlayerParticle ().transform.position = playerFansUIPos;

				LeanTween.move (m_GlobalResult.GetPlayerParticle ().gameObject, m_GlobalResult.GetPlayerGlobalScore ().position, 0.2f);

				yield return new WaitForSeconds (0.3f);

				if (playerFans > x) 
				{
					playerInfo.fans += x;
					recordStateModel.roleFans += x;
					playerFans -= x;
				} 
				else 
				{
					playerInfo.fans += playerFans;
					recordStateModel.roleFans += playerFans;
					playerFans = 0;
				}
					
				// true refreshes the player side of the global panel.
				m_GlobalResult.UpdateUI (true);
				m_GlobalResult.GetPlayerParticle ().Stop ();
			}
		}

		/// <summary>
		/// Works like AddPlayerFansEffect, but adds only to the opponent role's record and leaves
		/// recordStateModel.roleFans untouched.
		/// </summary>
		private IEnumerator AddBattlerFansEffect(int battlerFans)
		{
			GameRoleDB battlerInfo = gameGlobalData.roleInfos (gameGlobalData.GetBattleRoleID ());

			Vector3 battlerFansScreenPos = Camera.main.WorldToScreenPoint(m_BattlerScore.transform.position) ;
			Vector3 battlerFansUIPos = TallenorMainController.UICamera.ScreenToWorldPoint(battlerFansScreenPos) ;
			int x = battlerFans / 10;

			while (battlerFans > 0)
			{
				m_GlobalResult.GetBattlerParticle ().Play ();
				m_GlobalResult.GetBattlerParticle ().transform.position = battlerFansUIPos;

				LeanTween.move (m_GlobalResult.GetBattlerParticle ().gameObject, m_GlobalResult.GetBattlerGlobalScore ().position, 0.2f);

				yield return new WaitForSeconds (0.3f);

				if (battlerFans > x) 
				{
					battlerInfo.fans += x;
					battlerFans -= x;
				} 
				else 
				{
					battlerInfo.fans += battlerFans;
					battlerFans = 0;
				}

				m_GlobalResult.UpdateUI (false);
				m_GlobalResult.GetBattlerParticle ().Stop ();
			}

			// After the transfer, the role rank is pushed as league achievements, and
			// recordStateModel.roleFans is sent to the leaderboard.
			int tIndex = gameGlobalData.GetRoleRank ();
			GameCenterData.Instance.SetLeagueAchievements (tIndex);
			GameCenterData.Instance.SendLeaderBoard (recordStateModel.roleFans);
		}

		/// <summary>
		/// Supplies the current role, the scripted and real scores, and the role records that
		/// receive fans.
		/// </summary>
		[Inject]
		public GameGlobalData gameGlobalData{get;set;}
	}
}
