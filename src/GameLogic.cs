/*
 * Runs a shooting session as a chain of static steps over one scene instance. Initialize stores
 * the session data and requests a start. Update, once the tutorial is done, calls NextSet, which
 * plays the start cartoon, and StartSetNow then hands the current GameDataSet to the power bar and
 * arrows. GameDataSetDone scores the shot and plays a goal or fail cartoon, and EndCartoonDone
 * shows the summary or retry screen; RetrySet replays the same shot. SessionDone totals the
 * session once and submits the score, and Update polls that web result to apply rewards and
 * highscores. GameplayControl calls Initialize before loading the scene, and the static fields
 * carry the session into the scene's instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; every static step below reaches scene objects through it, so they need the
	/// gameplay scene loaded.
	/// </summary>
	private static GameLogic Instance = null;

	public string mStartCartoon = "StartCartoon";

	/// <summary>
	/// Empty skips the goal cartoon and goes straight to EndCartoonDone.
	/// </summary>
	public string mGoalCartoon = string.Empty;

	/// <summary>
	/// Empty skips the fail cartoon the same way.
	/// </summary>
	public string mFailCartoon = string.Empty;

	public string mInitiationAnimName = "anim_initiation";

	public CartoonPlayer mCartoonPlayer;

	public Animation mInitiation;

	public GameplayTutorial mTutorial;

	/// <summary>
	/// One per shot, indexed by shot number; when a session has more shots than indicators, the
	/// extra shots are neither marked nor read.
	/// </summary>
	public ShotIndicatorBall[] mIndicators;

	public StartMusic mMusicManager;

	public Camera mGUICam;

	/// <summary>
	/// Escape-press accumulator for the double-press check in Update.
	/// </summary>
	private float mBackTimer;

	/// <summary>
	/// Menu-key accumulator for the same double-press check.
	/// </summary>
	private float mRestartTimer;

	/// <summary>
	/// Static so it survives the scene load; Initialize clears it, so the indicators are set up
	/// once per session.
	/// </summary>
	private static bool mInitializedIndicators;

	/// <summary>
	/// Screen size at Awake, restored after each shot and on destroy when shots run at half
	/// resolution.
	/// </summary>
	private int mOriginalWidth;

	private int mOriginalHeight;

	public static bool mShouldLaunchApplifier;

	/// <summary>
	/// Index of the shot being played; Initialize sets -1 so that the first NextSet moves it to 0.
	/// </summary>
	private static int mShotIndex;

	private static SessionResult mResult;

	private static string mSessionID;

	private static GameSessionData mSessionData;

	private static Avatar mAvatar;

	/// <summary>
	/// Set by BeginNextSet and consumed by the next Update, so the set starts in a frame where
	/// Instance exists and the tutorial is done.
	/// </summary>
	private static bool mStartOnUpdate;

	/// <summary>
	/// Counts down in Update while positive; reaching zero starts the next set.
	/// </summary>
	private static float mNextShotTimer;

	private bool mPlayedTutorial;

	private bool mTutorialDone;

	/// <summary>
	/// Score of the last shot from LikeServerScoreCalculator.EndShot; zero or less counts as a
	/// miss.
	/// </summary>
	private static double mShotScore;

	/// <summary>
	/// Pending score submission polled in Update; null when none is outstanding.
	/// </summary>
	private static WebResult mScoreValidation;

	private static double mScore;

	private static SessionResult mSessionResult;

	/// <summary>
	/// Guards SessionDone against running twice; Initialize clears it.
	/// </summary>
	private static bool mSessionDone;

	/// <summary>
	/// True while this component holds a spinning-football request, so that each increase is paired
	/// with one decrease.
	/// </summary>
	private bool mScoreValSpinBall;

	/// <summary>
	/// A null or empty session ID means practice; a non-empty one means a challenge.
	/// </summary>
	public static bool IsPractise
	{
		get
		{
			return string.IsNullOrEmpty(GameLogic.mSessionID);
		}
	}

	/// <summary>
	/// Compared with the session score in Update; a value of zero or less never counts as beaten.
	/// </summary>
	public static double CurrentChallengeHighscore
	{
		get;
		set;
	}

	/// <summary>
	/// Clears any pending submission from an earlier scene, since static fields outlive it.
	/// </summary>
	private void Awake()
	{
		GameLogic.Instance = this;
		this.mOriginalWidth = Screen.width;
		this.mOriginalHeight = Screen.height;
		GameLogic.mScoreValidation = null;
		AmbiencePlayer.Play();
	}

	public static string GetSessionID()
	{
		return GameLogic.mSessionID;
	}

	/// <summary>
	/// Sizes the result's shot array to the session's shot count and starts the calculators for the
	/// session. It only requests the first set; play begins in a later Update.
	/// </summary>
	public static void Initialize(string sessionID, GameSessionData sessionData, Player player)
	{
		GameLogic.mSessionID = sessionID;
		GameLogic.mShotIndex = -1;
		GameLogic.mSessionData = sessionData;
		GameLogic.mAvatar = player.mAvatar;
		GameLogic.mResult = new SessionResult();
		GameLogic.mResult.mShots = new ShotResult[sessionData.mShots.Length];
		GameLogic.mResult.mUsedPlayer = player.mGUID;
		BonusData.SetForm((float)WebServiceParameters.Form);
		ComboCalculator.Reset(false);
		LikeServerScoreCalculator.BeginSession(GameLogic.mSessionData.mShots.Length, WebServiceParameters.Form, sessionData.mRoundNumber);
		GameLogic.mInitializedIndicators = false;
		GameLogic.mSessionDone = false;
		GameLogic.BeginNextSet();
	}

	/// <summary>
	/// Callback after the start cartoon, or called directly when there is no cartoon player; hides
	/// the GUI camera for play and starts the initiation animation.
	/// </summary>
	private static void StartCartoonDone()
	{
		if (GameLogic.Instance.mGUICam.enabled)
		{
			GameLogic.Instance.mGUICam.enabled = false;
		}
		GameLogic.Instance.mInitiation.Play();
	}

	/// <summary>
	/// Reads mShotIndex as NextSet left it, so it must follow NextSet for the same shot.
	/// </summary>
	public static void StartSetNow()
	{
		AvatarHandler.Initiate(GameLogic.mAvatar);
		GameLogic.BeginSet(GameLogic.mSessionData.mShots[GameLogic.mShotIndex]);
	}

	/// <summary>
	/// Advances to the next shot, or ends the session once the index passes the last shot. On low
	/// quality the size is halved by integer division first, so a width of 1281 becomes 640;
	/// EndCartoonDone restores it.
	/// </summary>
	private static void NextSet()
	{
		GameLogic.mShotIndex++;
		if (GameLogic.mShotIndex >= GameLogic.mSessionData.mShots.Length)
		{
			GameLogic.SessionDone();
		}
		else
		{
			if (GameplayQuality.ResolutionIsLow)
			{
				Screen.SetResolution(Mathf.RoundToInt(GameLogic.Instance.mOriginalWidth / 2), Mathf.RoundToInt(GameLogic.Instance.mOriginalHeight / 2), true);
			}
			if (GameLogic.mShotIndex < GameLogic.Instance.mIndicators.Length)
			{
				GameLogic.Instance.mIndicators[GameLogic.mShotIndex].Change(ScoreSummaryManager.ShotIndicator.CURRENT);
			}
			LikeServerScoreCalculator.BeginShot(GameLogic.mShotIndex, GameLogic.mSessionData.mShots[GameLogic.mShotIndex].mDirections.Length);
			ComboCalculator.Reset(true);
			PowerBar.Reset();
			FootballHandler.Reset();
			GameplayBackground.Reset();
			AvatarHandler.Hide();
			if (GameLogic.Instance.mCartoonPlayer != null)
			{
				GameLogic.Instance.mCartoonPlayer.Play(GameLogic.Instance.mStartCartoon, new Action(GameLogic.StartCartoonDone));
				// Music starts only on the cartoon path.
				GameLogic.Instance.mMusicManager.PlayMusic();
			}
			else
			{
				GameLogic.StartCartoonDone();
			}
		}
	}

	/// <summary>
	/// The power bar gets one step per arrow direction of this set.
	/// </summary>
	private static void BeginSet(GameDataSet set)
	{
		PowerBar.Initiate(set.mDirections.Length, LikeServerScoreCalculator.PowerTarget);
		ArrowHandler.CreateNewSet(set);
	}

	/// <summary>
	/// Called when a set finishes: the shot score picks the goal or the fail cartoon, and both
	/// paths end in EndCartoonDone.
	/// </summary>
	public static void GameDataSetDone()
	{
		GameLogic.mShotScore = LikeServerScoreCalculator.EndShot();
		if (GameLogic.mShotScore > 0.0)
		{
			if (!string.IsNullOrEmpty(GameLogic.Instance.mGoalCartoon))
			{
				GameLogic.Instance.mCartoonPlayer.Play(GameLogic.Instance.mGoalCartoon, new Action(GameLogic.EndCartoonDone));
			}
			else
			{
				GameLogic.EndCartoonDone();
			}
		}
		else if (!string.IsNullOrEmpty(GameLogic.Instance.mFailCartoon))
		{
			GameLogic.Instance.mCartoonPlayer.Play(GameLogic.Instance.mFailCartoon, new Action(GameLogic.EndCartoonDone));
		}
		else
		{
			GameLogic.EndCartoonDone();
		}
	}

	/// <summary>
	/// Undoes the per-shot setup by restoring full resolution and the GUI camera. A challenge miss
	/// goes to the retry screen; anything else, including a practice miss, goes to the score
	/// summary. Both paths pass along the per-shot indicator states.
	/// </summary>
	public static void EndCartoonDone()
	{
		if (GameplayQuality.ResolutionIsLow)
		{
			Screen.SetResolution(GameLogic.Instance.mOriginalWidth, GameLogic.Instance.mOriginalHeight, true);
		}
		if (!GameLogic.Instance.mGUICam.enabled)
		{
			GameLogic.Instance.mGUICam.enabled = true;
		}
		GameLogic.ConfigScoreSummary();
		bool isChallengeMiss = !string.IsNullOrEmpty(GameLogic.mSessionID) && GameLogic.mShotScore <= 0.0;
		if (isChallengeMiss)
		{
			MenuManager.GoToMenuScreen("_08Retry");
			ScoreSummaryManager.ShotIndicator[] shotIndicators = new ScoreSummaryManager.ShotIndicator[GameLogic.mSessionData.mShots.Length];
			// Shots past the indicators have none to read and keep the default look.
			for (int i = 0; i < shotIndicators.Length && i < GameLogic.Instance.mIndicators.Length; i++)
			{
				shotIndicators[i] = GameLogic.Instance.mIndicators[i].mLastIndicate;
			}
			ScoreSummaryManager.IndicateShots(shotIndicators);
		}
		else
		{
			ScoreSummaryManager.ShotIndicator[] shotIndicators = new ScoreSummaryManager.ShotIndicator[GameLogic.mSessionData.mShots.Length];
			for (int j = 0; j < shotIndicators.Length && j < GameLogic.Instance.mIndicators.Length; j++)
			{
				shotIndicators[j] = GameLogic.Instance.mIndicators[j].mLastIndicate;
			}
			ScoreSummaryManager.IndicateShots(shotIndicators);
			MenuManager.GoToMenuScreen("_09ScoreSummary");
		}
	}

	/// <summary>
	/// Builds the score screen. The summary shows after the last shot or on a challenge miss; with
	/// 5 shots, index 4 qualifies. When it shows, a challenge miss sets up the retry screen and
	/// every other case ends the session here, before the calculator values below are read.
	/// </summary>
	public static void ConfigScoreSummary()
	{
		ScoreSummaryManager.ScoreScreenConfig scoreScreenConfig = new ScoreSummaryManager.ScoreScreenConfig();
		scoreScreenConfig.showSummary = (GameLogic.mShotIndex >= GameLogic.mSessionData.mShots.Length - 1 || (!string.IsNullOrEmpty(GameLogic.mSessionID) && GameLogic.mShotScore <= 0.0));
		if (GameLogic.mShotIndex < GameLogic.Instance.mIndicators.Length)
		{
			// Marks the finished shot as a goal or a fail; shots past the indicator count are not
			// marked.
			GameLogic.Instance.mIndicators[GameLogic.mShotIndex].Change((GameLogic.mShotScore <= 0.0) ? ScoreSummaryManager.ShotIndicator.FAIL : ScoreSummaryManager.ShotIndicator.GOAL);
		}
		bool isChallengeMiss = !string.IsNullOrEmpty(GameLogic.mSessionID) && GameLogic.mShotScore <= 0.0;
		if (scoreScreenConfig.showSummary)
		{
			if (isChallengeMiss)
			{
				ScoreSummaryManager.ShotIndicator[] shotIndicators = new ScoreSummaryManager.ShotIndicator[GameLogic.mSessionData.mShots.Length];
				for (int i = 0; i < shotIndicators.Length && i < GameLogic.Instance.mIndicators.Length; i++)
				{
					shotIndicators[i] = GameLogic.Instance.mIndicators[i].mLastIndicate;
				}
				RetryController.SetRetryScreen(shotIndicators, PriceManager.Get("7a393b14fabb4b0987f6e7e8f08377a8"));
			}
			else
			{
				GameLogic.SessionDone();
			}
		}
		scoreScreenConfig.isChallenge = !string.IsNullOrEmpty(GameLogic.mSessionID);
		// Left empty; EndCartoonDone passes the per-shot states separately through IndicateShots.
		scoreScreenConfig.showShots = new ScoreSummaryManager.ShotIndicator[0];
		scoreScreenConfig.challengeTitle = SelectChallengeManager.CurrentlySelectedChallengeName;
		// Supporter points are floored, so 12.9 shows as 12.
		scoreScreenConfig.supporterPoints = Mathf.FloorToInt((float)LikeServerScoreCalculator.GetGainedSupporterPoints());
		scoreScreenConfig.showShotScores = LikeServerScoreCalculator.GetShotScores();
		scoreScreenConfig.powerScore = LikeServerScoreCalculator.GetPowerScore();
		scoreScreenConfig.precisionScore = LikeServerScoreCalculator.GetPrecisionScore();
		scoreScreenConfig.goalScore = LikeServerScoreCalculator.GetGoalScore();
		scoreScreenConfig.showFormBonus = LikeServerScoreCalculator.GetFormBonus();
		ScoreSummaryManager.ShowScore(scoreScreenConfig);
	}

	/// <summary>
	/// Steps the index back by one so that the next NextSet lands on the same shot: at index 2 this
	/// gives 1, and NextSet returns it to 2.
	/// </summary>
	public static void RetrySet()
	{
		GameLogic.mShotIndex--;
		GameLogic.BeginNextSet();
	}

	/// <summary>
	/// Totals the session and submits it only when the result holds a first shot and the total is
	/// above zero. Practice totals also go into the local highscore list here, because a practice
	/// session has no session ID to submit with.
	/// </summary>
	public static void SessionDone()
	{
		// A session ends once, even when it is left from the score summary after its last shot.
		if (GameLogic.mSessionDone)
		{
			return;
		}
		GameLogic.mSessionDone = true;
		GameLogic.mScore = LikeServerScoreCalculator.EndSession();
		GameLogic.mSessionResult = LikeServerScoreCalculator.GetResult();
		if (GameLogic.mSessionResult.mShots != null && GameLogic.mSessionResult.mShots[0] != null && GameLogic.mScore > 0.0)
		{
			GameLogic.Instance.TryScoreSubmit();
			if (GameLogic.IsPractise)
			{
				// Floors and then rounds, so 987.6 is recorded as 987.
				HighscoreHandler.TestScore(Mathf.RoundToInt((float)Math.Floor(GameLogic.mScore)), "Practice");
			}
		}
	}

	/// <summary>
	/// Only raises a flag; Update starts the set on its next frame.
	/// </summary>
	public static void BeginNextSet()
	{
		GameLogic.mStartOnUpdate = true;
	}

	private void TutorialDone()
	{
		this.mTutorialDone = true;
	}

	private void Update()
	{
		// The first frame starts the tutorial, or marks it done at once when none is assigned;
		// nothing below runs until it is done.
		if (!this.mPlayedTutorial)
		{
			this.mPlayedTutorial = true;
			if (this.mTutorial != null)
			{
				this.mTutorial.Begin(new Action(this.TutorialDone));
			}
			else
			{
				this.TutorialDone();
			}
		}
		if (!this.mTutorialDone)
		{
			return;
		}
		// The first indicator shows as current and the rest as remaining, once per session.
		if (!GameLogic.mInitializedIndicators)
		{
			GameLogic.mInitializedIndicators = true;
			for (int i = 0; i < GameLogic.Instance.mIndicators.Length; i++)
			{
				if (i == 0)
				{
					GameLogic.Instance.mIndicators[i].Change(ScoreSummaryManager.ShotIndicator.CURRENT);
				}
				else
				{
					GameLogic.Instance.mIndicators[i].Change(ScoreSummaryManager.ShotIndicator.REMAIN);
				}
			}
		}
		if (GameLogic.mNextShotTimer > 0f)
		{
			GameLogic.mNextShotTimer -= Time.deltaTime;
			if (GameLogic.mNextShotTimer <= 0f)
			{
				GameLogic.mNextShotTimer = 0f;
				GameLogic.NextSet();
			}
			else
			{
				// While the timer runs, the background and the ball are held in their reset state.
				GameplayBackground.Reset();
				FootballHandler.Reset();
			}
		}
		if (GameLogic.mStartOnUpdate)
		{
			GameLogic.mStartOnUpdate = false;
			FootballHandler.Reset();
			GameplayBackground.Reset();
			GameLogic.NextSet();
		}
		// Each press adds 0.3 and the total decays by frame time, so one press never reaches 0.32.
		// A second press within about 0.28 s does, and the game returns to the menu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.mBackTimer += 0.3f;
			if (this.mBackTimer >= 0.32f)
			{
				LoadingController.Load("Menu");
			}
		}
		// Same double-press rule for the menu key, which reloads the current scene.
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			this.mRestartTimer += 0.3f;
			if (this.mRestartTimer >= 0.32f)
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
		if (this.mBackTimer > 0f)
		{
			this.mBackTimer = Mathf.Max(0f, this.mBackTimer - Time.deltaTime);
		}
		if (this.mRestartTimer > 0f)
		{
			this.mRestartTimer = Mathf.Max(0f, this.mRestartTimer - Time.deltaTime);
		}
		// Shows one spinning-football indicator while the submission is pending, but only after
		// the summary screen is up and has finished counting and configuring.
		if (GameLogic.mScoreValidation != null && !GameLogic.mScoreValidation.IsDone && !ScoreSummaryManager.CountingScore && !this.mScoreValSpinBall && MenuManager.IsScreenActive("_09ScoreSummary") && !ScoreSummaryManager.ShouldConfig)
		{
			SpinningFootballManager.IncreaseSpinningFootball();
			this.mScoreValSpinBall = true;
		}
		// Results are applied only after the score count-up finishes. Success updates the wallet
		// and the supporter score from whichever keys the reply holds; failure offers a popup to
		// give up or retry. The field is cleared either way, so each reply is handled once.
		if (GameLogic.mScoreValidation != null && GameLogic.mScoreValidation.IsDone && !ScoreSummaryManager.CountingScore)
		{
			if (this.mScoreValSpinBall)
			{
				SpinningFootballManager.DecreaseSpinningFootball();
				this.mScoreValSpinBall = false;
			}
			if (GameLogic.mScoreValidation.Success)
			{
				ChallengeUpdater.ForceUpdateAllOnNextCheck();
				if (GameLogic.mScoreValidation.Data.ContainsKey("Points"))
				{
					Wallet.SetPoints(int.Parse(GameLogic.mScoreValidation.Data["Points"].ToString()));
				}
				if (GameLogic.mScoreValidation.Data.ContainsKey("SupporterTitleScore"))
				{
					SupporterTitleHandler.UpdateScore(double.Parse(GameLogic.mScoreValidation.Data["SupporterTitleScore"].ToString()));
				}
				if (GameLogic.mScoreValidation.Data.ContainsKey("Credits"))
				{
					int serverCredits = int.Parse(GameLogic.mScoreValidation.Data["Credits"].ToString());
					// Credits are only raised, never lowered; with 150 from the server and 100
					// held, the toast reports 50.
					if (serverCredits > Wallet.Credits)
					{
						int creditsGained = serverCredits - Wallet.Credits;
						Wallet.SetCredits(serverCredits);
						ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_DAILY_REWARD_TILE"), PeldevioLanguageManager.Get("TOAST_DAILY_REWARD_DESC_PART_0") + " " + creditsGained.ToString() + " " + PeldevioLanguageManager.Get("TOAST_DAILY_REWARD_DESC_PART_1"));
					}
				}
				// Floors and then rounds, so 1234.9 becomes 1234.
				int roundedScore = Mathf.RoundToInt((float)Math.Floor(GameLogic.mScore));
				bool isNewHighscore = HighscoreHandler.TestScore(roundedScore, (!GameLogic.IsPractise) ? SelectChallengeManager.CurrentlySelectedChallengeName : "Practice");
				// A stored challenge highscore of zero or less never counts as beaten, and a new
				// challenge best takes the place of the personal-highscore toast.
				bool isNewChallengeHighscore = GameLogic.mScore > GameLogic.CurrentChallengeHighscore && GameLogic.CurrentChallengeHighscore > 0.0;
				if (isNewHighscore && !isNewChallengeHighscore)
				{
					ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_NEW_PERSONAL_HIGHSCORE_TITLE"), PeldevioLanguageManager.Get("TOAST_NEW_PERSONAL_HIGHSCORE_DESC"));
					Dictionary<string, string> tags = new Dictionary<string, string>();
					tags.Add("<score>", roundedScore.ToString());
					SocialManager.ShareOnFacebook("HSH_NH", tags);
				}
				if (isNewChallengeHighscore)
				{
					ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGE_HIGHSCORE_TITLE"), PeldevioLanguageManager.Get("TOAST_NEW_CHALLENGE_HIGHSCORE_DESC"));
					if (SupporterTitleHandler.SupporterTitleScore >= 600.0)
					{
						SocialManager.ShareOnFacebook("HIGHSCORE");
					}
				}
			}
			else
			{
				ChoicePopups.RequestPopup(new ChoicePopups.ChoicePopupRequest
				{
					A_ButtonText = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_BUTTON_A"),
					A_Choice = new ChoicePopups.ChoiceDelegate(this.GiveUpScoreSubmit),
					B_ButtonText = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_BUTTON_B"),
					B_Choice = new ChoicePopups.ChoiceDelegate(this.TryScoreSubmit),
					Title = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_TITLE"),
					Text = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_DESC") + " " + PeldevioLanguageManager.Get(GameLogic.mScoreValidation.Error),
					Error = true,
					Small = true
				});
			}
			GameLogic.mScoreValidation = null;
		}
	}

	/// <summary>
	/// When offline, shows a popup whose second button calls this method again. When online,
	/// submits only for a logged-in challenge session; a null result leaves nothing pending, so
	/// Update has nothing to poll.
	/// </summary>
	public void TryScoreSubmit()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			ChoicePopups.RequestPopup(new ChoicePopups.ChoicePopupRequest
			{
				A_ButtonText = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_BUTTON_A"),
				A_Choice = new ChoicePopups.ChoiceDelegate(this.GiveUpScoreSubmit),
				B_ButtonText = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_BUTTON_B"),
				B_Choice = new ChoicePopups.ChoiceDelegate(this.TryScoreSubmit),
				Title = PeldevioLanguageManager.Get("POPUP_SCORE_SUBMIT_FAIL_TITLE"),
				Text = PeldevioLanguageManager.Get("POPUP_NO_INTERNET_DESC"),
				Error = true,
				Small = true
			});
		}
		else if (AccountHandler.IsLoggedIn && !string.IsNullOrEmpty(GameLogic.mSessionID))
		{
			WebResult webResult = WebServices.SubmitScore(GameLogic.mSessionID, GameLogic.mScore, GameLogic.mSessionResult);
			if (webResult != null)
			{
				GameLogic.mScoreValidation = webResult;
				this.mScoreValSpinBall = false;
				GameLogic.mShouldLaunchApplifier = true;
			}
		}
	}

	/// <summary>
	/// Popup choice that drops the submission; it does nothing.
	/// </summary>
	public void GiveUpScoreSubmit()
	{
	}

	/// <summary>
	/// Restores full resolution in case the scene is left mid-shot at half resolution, and stops
	/// the ambience and music.
	/// </summary>
	private void OnDestroy()
	{
		Screen.SetResolution(this.mOriginalWidth, this.mOriginalHeight, true);
		AmbiencePlayer.Stop();
		EliasMusicManager.FadeOutAllMusic();
	}
}
