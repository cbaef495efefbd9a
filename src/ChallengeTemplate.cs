/*
 * Drives one challenge card in a menu. MakeMeBeautiful takes a ChallengeData, fits the league
 * buttons to the number of rounds, fills each button's title and date text, then calls MarkLeague
 * for the league whose date window contains the current UTC time, then calls CheckToasts.
 * MarkLeague fills the personal area for one league with a division heading, top or lowest
 * qualifying score, the player's best score with a progress slider and stamp, or a timing message.
 * CheckToasts compares scores with PlayerPrefs flags keyed by challenge ID and queues toasts,
 * shares and OpenGraphCentral actions only while a flag is unset. The mStart/mEnd dates copied
 * onto the buttons are the shared clock state read by FindCurrentLeague and the text helpers, so
 * MakeMeBeautiful must run before them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChallengeTemplate : MonoBehaviour 
{
	/// <summary>
	/// Written by SetAvailability, SetTemplateAvailability and MakeMeBeautiful; it decides the lock
	/// symbol and whether MarkLeague shows scores or only a message.
	/// </summary>
	public ChallengeAvailability mAvailability { get; private set; }
	/// <summary>
	/// Updated only when the data's prerequisites are not met; otherwise it keeps whatever value it
	/// held before.
	/// </summary>
	public int mCost { get; private set; }
	
	public SpriteText mChallengeTitle;

	public SpriteText mPrizeIntro;
	public SpriteText mShortPrize;
	/// <summary>
	/// Set up with at least four entries, since MakeMeBeautiful reads index 3 when remapping. After
	/// a remap it is replaced by an array whose length equals the round count.
	/// </summary>
	public LeagueButton[] mLeagueButtons;
	public SpriteText mDVHdivision;
	
	public GameObject mTopScoreObject;
	public SpriteText mTopScore;
	public SpriteText mTopScoreName;
	
	public GameObject mLowQualObject;
	public SpriteText mLowQual;
	public SpriteText mLowQualName;

	public GameObject mYouWinMessageObject;
	
	public GameObject mBestScoreObject;
	public SpriteText mBestScore;
	public SpriteText mBestScoreName;
	public UISlider mBestScoreSlider;
	public SpriteText mBestScorePercentage;
	public GameObject mShareButton;
	
	public GameObject mOtherMessageObject;
	public SpriteText mOtherMessage;

	public AutoSpriteControlBase mRulesButton;
	public AutoSpriteControlBase mPrizeButton;
	
	public GameObject mSTAMPCurrentlyQualified;
	public GameObject mSTAMPCurrentTopScore;
	public GameObject mSTAMPQualified;
	public GameObject mSTAMPWinner;
	public GameObject mLockedSymbol;
	
	/// <summary>
	/// Starts as true, so until HallOfFame(false) is called the card hides the lock, skips
	/// CheckToasts and shows the winner or participants text.
	/// </summary>
	private bool mIsHallOfFame = true;
	/// <summary>
	/// mQualified, mIsHighest and mIsFinalLeague are recomputed by CheckToasts for the current
	/// league and drive which toasts fire.
	/// </summary>
	private bool mQualified;
	private bool mIsHighest;
	private bool mIsFinalLeague;

	private string mChallengeID;
	
	/// <summary>
	/// ViewPrize reads index 0 as the short prize, 1 as the long text and 2 as an image URL.
	/// </summary>
	private string[] mPrizes;
	private ChallengeData mData;
	public string ChallengeID
	{
		get { return mChallengeID; }
	}
	
	public ChallengeData Data
	{
		get { return mData; }
	}
	
	public double CurrentPersonalBest
	{
		// Returns -1 when there is no data or no division for the current league.
		// FindCurrentLeague is evaluated up to three times, so the result follows the clock at the
		// moment of reading.
		get { return (mData != null && mData.mRounds[FindCurrentLeague()] != null && mData.mRounds[FindCurrentLeague()].Division != null) ? mData.mRounds[FindCurrentLeague()].Division.mOwnScore : -1; }
	}

	void OnEnable()
	{
		// Rebuilds the card each time it is re-enabled, so time-based texts such as "ends in 5h"
		// are refreshed. Nothing happens before the first MakeMeBeautiful call.
		if(mData != null)
			MakeMeBeautiful(mData);
	}
	
	public void SetAvailability(ChallengeAvailability availability)
	{
		mAvailability = availability;
		// Also pushes the value into the data. MakeMeBeautiful reads availability back from the
		// data, so only this setter's value survives a rebuild.
		mData.SetAvailability(availability);
	}

	public void SetTemplateAvailability(ChallengeAvailability availability)
	{
		// Changes only the card. The next MakeMeBeautiful overwrites it with mData.mAvailability.
		mAvailability = availability;
	}
	
	public void MakeMeBeautiful(ChallengeData data)
	{
		mData = data;
		mChallengeID = data.mChallengeID;
		mChallengeTitle.Text = data.mName;
		ClearStamps();

		mLockedSymbol.SetActive(false);
		// Rereads availability from the data, replacing any value set through
		// SetTemplateAvailability or HallOfFame.
		mAvailability = mData.mAvailability;
		
		// The lock is evaluated only for a logged-in player outside the hall of fame. Otherwise it
		// stays hidden from the step above.
		if (!mIsHallOfFame && AccountHandler.IsLoggedIn)
		{
			switch (mAvailability)
			{
			case ChallengeAvailability.AVAILABLE:
				mLockedSymbol.SetActive(false);
				break;
			case ChallengeAvailability.CAN_UNLOCK:
				mLockedSymbol.SetActive(mData.mHasStarted); // show the lock only if the challenge is running.
				break;
			case ChallengeAvailability.CANNOT_UNLOCK:
				mLockedSymbol.SetActive(true);
				break;
			case ChallengeAvailability.HALL_OF_FAME:
				mLockedSymbol.SetActive(false);
				break;
			}
		}

		if (!data.mPrerequisitesMet)
		{
			mCost = data.mCost;
		}

		mPrizes = data.mPrizes;

		// Sized to the round count and used only if the button layout must change.
		LeagueButton[] newButtons = new LeagueButton[data.mRounds.Length];

		// hide all buttons first
		for(int j = 0; j < mLeagueButtons.Length; ++j)
		{
			// Every button starts hidden. The loop further down shows one button per round.
			mLeagueButtons[j].mRootObject.SetActive(false);
		}

		// switch out array contents if the amount of leagues is different
		if(data.mRounds.Length != mLeagueButtons.Length)
		{
			// With 2 rounds, buttons 0 and 3 are used and button 3 moves into slot 1. With 3
			// rounds, buttons 0, 2 and 3 are used, and 3 and 2 each shift one slot left. In both
			// cases the layout's last button stays last in the list. Any other count takes the
			// first N buttons in order.
			if(data.mRounds.Length == 2)
			{
				newButtons[0] = mLeagueButtons[0];
				newButtons[1] = mLeagueButtons[3];

				// SLIGHTLY more sensible: make new button last one in the chain.
				mLeagueButtons[3].mRootObject.transform.localPosition = mLeagueButtons[1].mRootObject.transform.localPosition;
			}
			else if(data.mRounds.Length == 3)
			{
				newButtons[0] = mLeagueButtons[0];
				newButtons[1] = mLeagueButtons[2];
				newButtons[2] = mLeagueButtons[3];

				// SLIGHTLY more sensible: keep first and last in same positions..
				mLeagueButtons[3].mRootObject.transform.localPosition = mLeagueButtons[2].mRootObject.transform.localPosition;
				mLeagueButtons[2].mRootObject.transform.localPosition = mLeagueButtons[1].mRootObject.transform.localPosition;
			}
			else
			{
				for(int i = 0; i < newButtons.Length; ++i)
				{
					newButtons[i] = mLeagueButtons[i];
				}
			}
			// The field is replaced, so later calls see only the remapped buttons.
			mLeagueButtons = newButtons;
		}

		for(int i = 0; i < data.mRounds.Length; ++i)
		{
			mLeagueButtons[i].mRootObject.SetActive(true);
			// Dates must be assigned here before FindCurrentLeague runs below, because it reads
			// mStart/mEnd from the buttons.
			AssignLeagueButtonData(i, data.mRounds[i]);
		}

		// MarkLeague clamps the index again to the range of rounds.
		int league = Mathf.Clamp(FindCurrentLeague(), 0, mLeagueButtons.Length);

		if (!mIsHallOfFame)
		{
			mPrizeIntro.Text = PeldevioLanguageManager.Get("SELECT_CHALLENGE_PRIZE_DESCRIPTION_TITLE");
			mShortPrize.Text = mPrizes.Length > 0 ? mPrizes[0] : PeldevioLanguageManager.Get("SELECT_CHALLENGE_NO_PRIZE");
		}
		else
		{
			// The winner is announced only once the last round's division has ended. The
			// highest-scoring entry in Winners is chosen, and the first one wins a tie. An empty
			// Winners array leaves the name empty.
			if(mData.mRounds[mData.mRounds.Length-1].Division != null && mData.mRounds[mData.mRounds.Length-1].Division.mStatus == DivisionStatus.Ended)
			{
				int highest = -1;
				for(int i = 0; i < mData.Winners.Length; ++i)
				{
					if(highest == -1 || mData.Winners[i].Score > mData.Winners[highest].Score)
						highest = i;
				}

				string winnerName = highest != -1 ? mData.Winners[highest].DisplayName : string.Empty;

				mPrizeIntro.Text = PeldevioLanguageManager.Get("SELECT_CHALLENGE_WINNER_ANNOUNCEMENT") + " " + winnerName;
				mShortPrize.Text = string.Empty;
			}
			else // DivisionStatus.Running
			{
				mPrizeIntro.Text = PeldevioLanguageManager.Get("SELECT_CHALLENGE_PARTICIPANTS_COMPETING") + " ";
				mShortPrize.Text = mPrizes.Length > 0 ? mPrizes[0] : PeldevioLanguageManager.Get("SELECT_CHALLENGE_NO_PRIZE");
			}
		}
		
		// MarkLeague runs before CheckToasts. Both read the dates the loop above set on the
		// buttons.
		MarkLeague(league);
		CheckToasts();
	}

	/// <summary>
	/// Copies a round's dates onto the button for FindCurrentLeague and the timing texts. It also
	/// tags the button's ButtonMarkLeague with its index so that component knows which league it
	/// stands for.
	/// </summary>
	private void AssignLeagueButtonData(int buttonIndex, ChallengeRound data)
	{
		mLeagueButtons[buttonIndex].mStart = data.mStartDate;
		mLeagueButtons[buttonIndex].mEnd = data.mEndDate;
		mLeagueButtons[buttonIndex].mLeagueTitle.Text = data.mName;
		mLeagueButtons[buttonIndex].mLeagueDate.Text = MakeSensibleLeagueDateText(data.mStartDate, data.mEndDate);

		mLeagueButtons[buttonIndex].mRootObject.GetComponentInChildren<ButtonMarkLeague>().mLeague = buttonIndex;
	}

	private void CheckToasts()
	{
		// No toasts, shares or flag updates for hall-of-fame cards or when logged out.
		if(mIsHallOfFame || !AccountHandler.IsLoggedIn)
			return;

		int league = FindCurrentLeague();

		// A challenge counts as new once per challenge ID, and only while its first league is
		// current. The static counter is shared by all cards.
		if(PlayerPrefs.GetInt("Seen" + mChallengeID, 0) == 0 && league == 0)
		{
			++mNewChallenges;
			PlayerPrefs.SetInt("Seen" + mChallengeID, 1);
		}

		if(league < 0 || league >= mData.mRounds.Length)
			return;

		// A missing division gives a qualifying score of 1 and an own score of 0, so the player
		// counts as not qualified. A missing qualifying entry gives a qualifying score of 1.
		double qualScore = mData.mRounds[league].Division != null && mData.mRounds[league].Division.mQualifyingScore != null ? mData.mRounds[league].Division.mQualifyingScore.Score : 1;
		double ownScore = mData.mRounds[league].Division != null ? mData.mRounds[league].Division.mOwnScore : 0;

		if(ownScore >= qualScore)
		{
			mQualified = true;
			// Compared as floats via Approximately. A score of 2 or less never counts as highest.
			mIsHighest = Mathf.Approximately((float)ownScore, (float)mData.mRounds[league].Division.mHighestScore) && ownScore > 2;
		}
		else
		{
			mQualified = false;
			mIsHighest = false;
		}

		mIsFinalLeague = mData.mRounds[league].mType == "Final";

		bool advance = false;
		bool topScore = false;
		bool leagueQualified = false;

		// Announces a league only when its index is above the one stored for this challenge and
		// its division can be played. Storing the index makes each league announce once.
		if(league > PlayerPrefs.GetInt("LastLeague" + mChallengeID, 0) && mData.mRounds[league].Division != null && mData.mRounds[league].Division.mStatus == DivisionStatus.CanPlay)
		{
			PlayerPrefs.SetInt("LastLeague" + mChallengeID, league);
			string leagueName = PeldevioLanguageManager.Get("SELECT_CHALLENGE_QUARTER_FINAL_LEAGUE");
			// The name defaults to quarter final and is switched by comparing the index with the
			// League enum values.
			if(league == (int)League.SemiFinal)
				leagueName = PeldevioLanguageManager.Get("SELECT_CHALLENGE_SEMI_FINAL_LEAGUE");
			else if(league == (int)League.Final)
				leagueName = PeldevioLanguageManager.Get("SELECT_CHALLENGE_FINAL_LEAGUE");

			if(league > 0)
			{
				ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_NEW_LEAGUE_STARTED_TITLE"), PeldevioLanguageManager.Get("TOAST_NEW_LEAGUE_STARTED_DESC_PART_0") + " " + leagueName + " " + PeldevioLanguageManager.Get("TOAST_NEW_LEAGUE_STARTED_DESC_PART_1") + " " + mData.mName + "!");

				string templateName = "CHT_NL";
				Dictionary<string, string> templateData = new Dictionary<string, string>();
				templateData.Add("<league name>", leagueName);
				templateData.Add("<challenge name>", mData.mName);
				// The shared score comes from the previous league's division, the one the player
				// advanced from.
				templateData.Add("<score>", Math.Floor(mData.mRounds[league-1].Division.mOwnScore).ToString());

				SocialManager.ShareOnFacebook(templateName, templateData);

				advance = true;
			}
		}

		// The Qual flag is keyed per challenge and league. It is reset to 0 whenever the player is
		// not qualified, so losing and regaining qualification queues the toast again.
		if(mQualified && league > 0 && mData.mRounds[league].Division.mOwnScore > 1)
		{
			if(PlayerPrefs.GetInt("Qual" + mChallengeID + league, 0) == 0)
			{
				ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_CURRENTLY_QUALIFIED_TITLE"), PeldevioLanguageManager.Get("TOAST_CURRENTLY_QUALIFIED_DESC"));
				PlayerPrefs.SetInt("Qual" + mChallengeID + league, 1);

				leagueQualified = true;
			}
		}
		else
		{
			PlayerPrefs.SetInt("Qual" + mChallengeID + league, 0);
		}

		// The High flag is per challenge and is reset when the player is no longer highest, so
		// regaining the top score toasts again.
		if(mIsHighest && mData.mRounds[league].Division != null)
		{
			if(PlayerPrefs.GetInt("High" + mChallengeID, 0) == 0)
			{
				if(mIsFinalLeague)
					ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_TOP_SCORE_FINAL_TITLE"), PeldevioLanguageManager.Get("TOAST_TOP_SCORE_FINAL_DESC"));
				else
					ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_TOP_SCORE_NOT_FINAL_TITLE"), PeldevioLanguageManager.Get("TOAST_TOP_SCORE_NOT_FINAL_DESC") + " " + mData.mRounds[league].Division.mDivisionNumber);
				PlayerPrefs.SetInt("High" + mChallengeID, 1);

				topScore = true;
			}
		}
		else
		{
			PlayerPrefs.SetInt("High" + mChallengeID, 0);
		}

		// The OpenGraphCentral actions are chained through callbacks so they run in the order
		// Advance, Highscore, Qualify. Each one starts only after the previous callback fires, and
		// any of them may be skipped.
		if(advance)
			OpenGraphCentral.ActOnLeague(OGC.Advance, mChallengeID, league, string.Empty, delegate()
			{
				if(topScore)
					OpenGraphCentral.ActOnChallenge(OGC.Highscore, mChallengeID, string.Empty, delegate()
					{
						if(leagueQualified)
							OpenGraphCentral.ActOnLeague(OGC.Qualify, mChallengeID, league, string.Empty, delegate()
							{

							});
					});
				else if(leagueQualified)
					OpenGraphCentral.ActOnLeague(OGC.Qualify, mChallengeID, league, string.Empty, delegate()
					{

					});
			});
		else if(topScore)
			OpenGraphCentral.ActOnChallenge(OGC.Highscore, mChallengeID, string.Empty, delegate()
			{
				if(leagueQualified)
					OpenGraphCentral.ActOnLeague(OGC.Qualify, mChallengeID, league, string.Empty, delegate()
					{

					});
			});
		else if(leagueQualified)
			OpenGraphCentral.ActOnLeague(OGC.Qualify, mChallengeID, league, string.Empty, delegate()
			{

			});
	}

	/// <summary>
	/// Builds a button's date line. It handles a current league with a countdown, a future league
	/// with its date range, and a past league with its end date.
	/// </summary>
	private string MakeSensibleLeagueDateText(DateTime start, DateTime end)
	{
		DateTime now = DateTime.UtcNow;
		
		// The sum of two signs encodes the time position. Before start it is -2, and exactly at
		// start it is -1. Between start and end it is 0. Exactly at end it is 1, and after end it
		// is 2. So the window is [start, end) and the end instant already counts as past.
		int status = (int)(Mathf.Sign(now.CompareTo(start)) + Mathf.Sign(now.CompareTo(end)));
		
		if(status == 0) // current league
		{
			TimeSpan remaining = end - now;
			
			// Under an hour shows floored minutes, for example 59.9 → "59m". Under 48 hours shows
			// floored hours, for example 30.5 → "30h". Anything longer shows the end date. ENDS_IN
			// and ENDS are fields holding language keys.
			if(remaining.TotalMinutes < 60)
				return PeldevioLanguageManager.Get(ENDS_IN) + " " + Mathf.Floor((float)remaining.TotalMinutes).ToString() + "m";
			if(remaining.TotalHours < 48)
				return PeldevioLanguageManager.Get(ENDS_IN) + " " + Mathf.Floor((float)remaining.TotalHours).ToString() + "h";
			else
				return PeldevioLanguageManager.Get(ENDS) + " " + GetMonth(end.Month) + " " + end.Day.ToString();
		}
		else if(status < 0) // future league
		{
			return GetMonth(start.Month) + " " + start.Day.ToString() + " - " + GetMonth(end.Month) + " " + end.Day.ToString();
		}
		else // past league
		{
			return PeldevioLanguageManager.Get(ENDED) + " " + GetMonth(end.Month) + " " + end.Day.ToString();
		}
	}
	
	/// <summary>
	/// Returns the first non-null button whose [mStart, mEnd) contains the current UTC time. If the
	/// last button has ended, it returns that last index. Before the first start, or in a gap
	/// between leagues, it returns 0. With leagues ending 1 and 10 March, 12 March gives the last
	/// index.
	/// </summary>
	public int FindCurrentLeague()
	{
		DateTime now = DateTime.UtcNow;

		for(int i = 0; i < mLeagueButtons.Length; ++i)
		{
			if(mLeagueButtons[i] != null)
			{
				if(now.CompareTo(mLeagueButtons[i].mStart) >= 0 && now.CompareTo(mLeagueButtons[i].mEnd) < 0)
					return i;
				else if(i == mLeagueButtons.Length-1 && now.CompareTo(mLeagueButtons[i].mEnd) > 0)
					return i;
			}
		}
		
		return 0;
	}
	
	public void MarkLeague(int league)
	{
		mShareButton.SetActive(false);

		// The caller's index may be out of range, so it is forced into 0..rounds-1.
		league = Mathf.Clamp(league, 0, mData.mRounds.Length-1);

		bool zoneOne = false;

		// Only AVAILABLE and HALL_OF_FAME set zoneOne, which shows scores. Every other value
		// leaves it false, so only a timing message is shown.
		switch(mAvailability)
		{
		case ChallengeAvailability.CAN_UNLOCK:
			zoneOne = false;
			break;
		case ChallengeAvailability.CANNOT_UNLOCK:
			zoneOne = false;
			break;
		case ChallengeAvailability.UNAVAILABLE:
			zoneOne = false;
			break;
		case ChallengeAvailability.AVAILABLE:
		case ChallengeAvailability.HALL_OF_FAME:
			zoneOne = true;
			break;
		}

		int currentLeagueIndex = Mathf.Clamp(FindCurrentLeague(), 0, mData.mRounds.Length-1);

		for(int i = 0; i < mLeagueButtons.Length; ++i)
		{
			// Leagues after the current one are greyed out.
			mLeagueButtons[i].mGrayButton.SetActive(i > currentLeagueIndex);
		}
		
		for(int i = 0; i < mLeagueButtons.Length; ++i)
		{
			// The selected league shows its connector instead of its button.
			mLeagueButtons[i].mLeagueButton.SetActive(i != league);
			mLeagueButtons[i].mLeagueConnector.SetActive(i == league);

			if(i < mData.mRounds.Length && mData.mRounds[i].Division != null)
			{
				bool showQualify = false;
				// Only earlier leagues can get the qualify mark. All of them get it while the
				// current league is playable. Otherwise a league gets it only if its qualifying
				// score is at least 2 and own score + 1 reaches it. For example, own 99.5 with
				// qualifying 100 gives 100.5 ≥ 100, so the mark is shown.
				if(i >= currentLeagueIndex)
				{
					showQualify = false; // future league: hide this
				}
				else if(mData.mRounds[currentLeagueIndex].Division != null && mData.mRounds[currentLeagueIndex].Division.mStatus == DivisionStatus.CanPlay)
				{
					showQualify = true; // current league just opened: show this
				}
				else if(mData.mRounds[i].Division.mQualifyingScore == null || mData.mRounds[i].Division.mQualifyingScore.Score < 2)
				{
					showQualify = false; // no qualifying score??: hide this
				}
				else if(mData.mRounds[i].Division.mOwnScore + 1 >= mData.mRounds[i].Division.mQualifyingScore.Score)
				{
					showQualify = true; // newly qualified: show this
				}

				mLeagueButtons[i].mLeagueQualify.SetActive(showQualify);
			}
			else
				mLeagueButtons[i].mLeagueQualify.SetActive(false);
		}
		
		DateTime now = DateTime.UtcNow;
		// Same sign encoding as MakeSensibleLeagueDateText: below 0 is future, 0 is current, above
		// 0 is past.
		int status = (int)(Mathf.Sign(now.CompareTo(mLeagueButtons[league].mStart)) + Mathf.Sign(now.CompareTo(mLeagueButtons[league].mEnd)));
		
		bool loggedIn = WebServiceParameters.Online && AccountHandler.IsLoggedIn;
		ClearStamps();
		ClearLeague();
		
		// With no score zone, or with a division not yet initiated, only the timing text is shown.
		// hasScore is passed as false.
		if(!zoneOne || (mData.mRounds[league].Division != null && !mData.mRounds[league].Division.mInitiaited))
		{
			mOtherMessage.Text = GetPersonalAreaLeagueText(league, status, loggedIn, false);
		}
		else
		{
			// A missing division passes -1, and GetDivisionText returns empty text for any number
			// ≤ 0.
			mDVHdivision.Text = GetDivisionText(league, status, mData.mRounds[league].Division != null ? mData.mRounds[league].Division.mDivisionNumber : -1);
			
			mTopScoreObject.SetActive(false);
			mLowQualObject.SetActive(false);
			
			if(mData.mRounds[league].Division != null)
			{
				// The last league shows the top score and holder. Earlier leagues show the lowest
				// qualifying score, but only when more than one player qualifies.
				if(league == mData.mRounds.Length-1)
				{
					mLowQualObject.SetActive(false);
					mTopScoreObject.SetActive(true);

					mTopScore.Text = mData.mRounds[league].Division != null ? NumberStringFormat.Format((int)Math.Floor(mData.mRounds[league].Division.mHighestScore)) : "0";
					mTopScoreName.Text = mData.mRounds[league].Division != null ? mData.mRounds[league].Division.mHighestPlayerName : string.Empty;
				}
				else if(mData.mRounds[league].mQualifyingPlayers > 1)
				{
					mTopScoreObject.SetActive(false);
					mLowQualObject.SetActive(true);

					if(mData.mRounds[league].Division.mQualifyingScore == null)
					{
						mLowQualName.Text = string.Empty;
						mLowQual.Text = "0";
					}
					else
					{
						mLowQual.Text = NumberStringFormat.Format((int)Math.Floor(mData.mRounds[league].Division.mQualifyingScore.Score));
						mLowQualName.Text = mData.mRounds[league].Division.mQualifyingScore.DisplayName;
					}
				}
			}
			
			mYouWinMessageObject.SetActive(false);
			mBestScoreObject.SetActive(false);
			mOtherMessageObject.SetActive(false);
			
			ChallengeDivision division = mData.mRounds[league].Division;

			// A win needs the division ended, the player's score within 1 of the highest, the
			// highest name equal to the player's display name, and the last league.
			if(division != null && division.mStatus == DivisionStatus.Ended && Math.Abs(division.mHighestScore - division.mOwnScore) < 1 && division.mHighestPlayerName == AccountHandler.DisplayName && league == mData.mRounds.Length-1) // win
			{
				mYouWinMessageObject.SetActive(true);
				mShareButton.SetActive(true);
				PlaceStamp(MenuStamps.WINNER);

				// The ToastWon flag makes the share and the Win action happen once per challenge.
				// The toast is queued only in the action's callback.
				if(PlayerPrefs.GetInt("ToastWon" + mData.mChallengeID, 0) == 0)
				{
					PlayerPrefs.SetInt("ToastWon" + mData.mChallengeID, 1);


					string templateName = "CHT_W";
					string shortPrize = mData.mPrizes.Length > 0 ? mData.mPrizes[0] : PeldevioLanguageManager.Get("SELECT_CHALLENGE_NO_PRIZE");
					Dictionary<string, string> templateData = new Dictionary<string, string>();
					templateData.Add("<challenge name>", mData.mName);
					templateData.Add("<score>", Math.Floor(division.mOwnScore).ToString());
					templateData.Add("<short prize text>", shortPrize);
					
					SocialManager.ShareOnFacebook(templateName, templateData);

					OpenGraphCentral.ActOnPrize(OGC.Win, mData.mChallengeID, string.Empty, delegate()
					{
						ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_WON_THE_CHALLENGE_TITLE"), PeldevioLanguageManager.Get("TOAST_WON_THE_CHALLENGE_DESC_PART_0") + " " + shortPrize + " " + PeldevioLanguageManager.Get("TOAST_WON_THE_CHALLENGE_DESC_PART_1") + " " + mData.mName + "!");
					});
				}
			}
			else if(division != null && division.mOwnScore > 0) // current division: show best score
			{
				// The share button appears only for the current league and never in the hall of
				// fame.
				mBestScoreObject.SetActive(true);
				mShareButton.SetActive(league == currentLeagueIndex && !mIsHallOfFame);
				
				mBestScore.Text = NumberStringFormat.Format((int)Math.Floor(mData.mRounds[league].Division.mOwnScore));
				mBestScoreName.Text = AccountHandler.DisplayName;
				
				double qualScore = division != null ? (division.mQualifyingScore != null ? division.mQualifyingScore.Score : 1) : 1;
				double ourScore = mData.mRounds[league].Division != null ? mData.mRounds[league].Division.mOwnScore : 0;
				// Progress is own score over floored qualifying score. For own 450 and qualifying
				// 600.7, that is 450/600 = 0.75. A non-positive qualifying score counts as full.
				double fillAmount = (qualScore > 0 ? ourScore / Math.Floor(qualScore) : 1);
				
				if(fillAmount < 1)
				{
					mBestScoreSlider.gameObject.SetActive(true);
					mBestScorePercentage.gameObject.SetActive(true);
					mBestScoreSlider.Value = (float)fillAmount;
					// Floors to one decimal. For example, 0.7564 → 756.4 → 756 → "75.6%".
					mBestScorePercentage.Text = (Math.Floor(fillAmount * 1000) / 10).ToString() + "%";
				}
				else
				{
					// A past league shows QUALIFIED except on the last league. A current or future
					// league shows CURRENT_TOP_SCORE when the player is within 1 of the highest
					// and above 1, and CURRENTLY_QUALIFIED otherwise.
					if(status > 0)
					{
						if(league != mData.mRounds.Length-1) // final divisions shouldn't show qualification statuses.
							PlaceStamp(MenuStamps.QUALIFIED);
					}
					else if(division != null && Math.Abs(division.mHighestScore - division.mOwnScore) < 1 && division.mOwnScore > 1)
						PlaceStamp(MenuStamps.CURRENT_TOP_SCORE);
					else
						PlaceStamp(MenuStamps.CURRENTLY_QUALIFIED);

					mBestScoreSlider.gameObject.SetActive(false);
					mBestScorePercentage.gameObject.SetActive(false);
				}
			}
			else
			{
				// No score yet, so the score areas are cleared and a timing message is shown
				// instead. Hall-of-fame cards pass loggedIn as false.
				mDVHdivision.Text = string.Empty;
				mTopScoreObject.SetActive(false);
				mLowQualObject.SetActive(false);
				mOtherMessageObject.SetActive(true);
				mOtherMessage.Text = GetPersonalAreaLeagueText(league, status, (!mIsHallOfFame && loggedIn), false);
			}

			if(mAvailability == ChallengeAvailability.CAN_UNLOCK)
			{
				mOtherMessageObject.SetActive(true);
				mOtherMessage.Text = string.Empty;
			}
		}
	}

	private void PlaceStamp(MenuStamps Stamp)
	{
		// Clears all stamps first, so at most one stamp is visible.
		ClearStamps();

		switch (Stamp)
		{
		case MenuStamps.CURRENTLY_QUALIFIED:
			mSTAMPCurrentlyQualified.SetActive(true);
			break;
		case MenuStamps.CURRENT_TOP_SCORE:
			mSTAMPCurrentTopScore.SetActive(true);
			break;
		case MenuStamps.QUALIFIED:
			mSTAMPQualified.SetActive(true);
			break;
		case MenuStamps.WINNER:
			mSTAMPWinner.SetActive(true);
			break;
		}
	}

	private void ClearStamps()
	{
		mSTAMPCurrentlyQualified.SetActive(false);
		mSTAMPCurrentTopScore.SetActive(false);
		mSTAMPQualified.SetActive(false);
		mSTAMPWinner.SetActive(false);
	}

	private void ClearLeague()
	{
		// Resets the personal area to an empty, visible message.
		mDVHdivision.Text = string.Empty;
		mTopScoreObject.SetActive(false);
		mLowQualObject.SetActive(false);
		mYouWinMessageObject.SetActive(false);
		mBestScoreObject.SetActive(false);
		mOtherMessageObject.SetActive(true);
		mOtherMessage.Text = string.Empty;
	}
	
	/// <summary>
	/// tempus uses the sign encoding from MarkLeague. The last button gets the final-result or
	/// final-standing key, and other leagues get the division number. A future league or a division
	/// number ≤ 0 gives empty text. CUR_STAN_DIV is joined to the number without a space.
	/// </summary>
	private string GetDivisionText(int league, int tempus, int division)
	{
		if(division > 0)
		{
			if(league == mLeagueButtons.Length-1)
			{
				if(tempus > 0) // past
					return PeldevioLanguageManager.Get(FINAL_RESULT);
				else if(tempus == 0) // current
					return PeldevioLanguageManager.Get(CUR_STAN_FIN);
			}
			else
			{
				if(tempus > 0) // past
					return PeldevioLanguageManager.Get(DIVISION) + " #" + division.ToString();
				else if(tempus == 0) // current
					return PeldevioLanguageManager.Get(CUR_STAN_DIV) + division.ToString();
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Returns empty text for the final league or a future league. Otherwise it wraps the user
	/// count with a "qualify" key for a current league or a "qualified" key for a past one.
	/// </summary>
	private string GetQualifyText(long users, int tempus, bool final)
	{
		if(final)
			return string.Empty;
			
		if(tempus < 0) // future
			return string.Empty;
		else if(tempus == 0) // current
			return "(" + users.ToString() + " " + PeldevioLanguageManager.Get(USERS_QUALIFY) + ")";
		else // past
			return "(" + users.ToString() + " " + PeldevioLanguageManager.Get(USERS_QUALIFIED) + ")";
	}
	
	private string GetPersonalAreaLeagueText(int league, int tempus, bool loggedIn, bool hasScore)
	{
		// A current league with no score, outside the hall of fame, asks the player to play. The
		// callers shown always pass hasScore as false.
		if(!hasScore && tempus == 0 && !mIsHallOfFame)
		{
			return PeldevioLanguageManager.Get(PLAY_TO_COMPETE);
		}
		else if(tempus == 0) // current
		{
			// A current league counts down to its end and a future league counts down to its
			// start. Both use the minutes/hours/date thresholds of MakeSensibleLeagueDateText.
			TimeSpan remaining = mLeagueButtons[league].mEnd - DateTime.UtcNow;
			
			if(remaining.TotalMinutes < 60)
				return PeldevioLanguageManager.Get(LEAGUE_ENDS_IN) + " " + Mathf.Floor((float)remaining.TotalMinutes).ToString() + "m";
			if(remaining.TotalHours < 48)
				return PeldevioLanguageManager.Get(LEAGUE_ENDS_IN) + " " + Mathf.Floor((float)remaining.TotalHours).ToString() + "h";
			else
				return PeldevioLanguageManager.Get(LEAGUE_ENDS) + " " + GetMonth(mLeagueButtons[league].mEnd.Month) + " " + mLeagueButtons[league].mEnd.Day.ToString();
		}
		else if(tempus < 0) // future
		{
			TimeSpan remaining = mLeagueButtons[league].mStart - DateTime.UtcNow;
			
			if(remaining.TotalMinutes < 60)
				return PeldevioLanguageManager.Get(LEAGUE_STARTS_IN) + " " + Mathf.Floor((float)remaining.TotalMinutes).ToString() + "m";
			if(remaining.TotalHours < 48)
				return PeldevioLanguageManager.Get(LEAGUE_STARTS_IN) + " " + Mathf.Floor((float)remaining.TotalHours).ToString() + "h";
			else
				return PeldevioLanguageManager.Get(LEAGUE_STARTS) + " " + GetMonth(mLeagueButtons[league].mStart.Month) + " " + mLeagueButtons[league].mStart.Day.ToString();
		}
		else // past
		{
			// Any past league gives the not-participated text.
			return PeldevioLanguageManager.Get(NOT_PARTICIPATE);
		}
	}
	
	private string GetMonth(int month)
	{
		// Maps months 1 to 12 to language keys. Any other value returns a fixed literal instead of
		// a key.
		switch(month)
		{
		case 1:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_JANUARY");
		case 2:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_FEBRUARY");
		case 3:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_MARCH");
		case 4:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_APRIL");
		case 5:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_MAY");
		case 6:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_JUNE");
		case 7:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_JULY");
		case 8:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_AUGUST");
		case 9:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_SEPTEMBER");
		case 10:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_OCTOBER");
		case 11:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_NOVEMBER");
		case 12:
			return PeldevioLanguageManager.Get("SELECT_CHALLENGE_MONTH_DECEMBER");
		default:
			return "Amo";
		}
	}
	
	public void HallOfFame(bool hof)
	{
		// Sets the flag and the card's availability only. MakeMeBeautiful later replaces the
		// availability from the data, but mIsHallOfFame persists.
		mIsHallOfFame = hof;

		SetTemplateAvailability(ChallengeAvailability.HALL_OF_FAME);
	}
	
	public void ViewPrize()
	{
		if(mData != null && mData.mPrizes != null)
		{
			TextScrollPopups.ScrollTextPopupRequest request = new TextScrollPopups.ScrollTextPopupRequest();

			request.ReturnButtonText = PeldevioLanguageManager.Get("BUTTON_OK");
			request.Title = mIsHallOfFame ? PeldevioLanguageManager.Get("POPUP_VIEW_PRIZE_TITLE_A") : PeldevioLanguageManager.Get("POPUP_VIEW_PRIZE_TITLE_B");

			// The long prize text at index 1 is preferred, with the short one at index 0 as
			// fallback. With no prizes, Text is left unset.
			if(mData.mPrizes.Length >= 2)
				request.Text = mData.mPrizes[1];
			else if(mData.mPrizes.Length == 1)
				request.Text = mData.mPrizes[0];

			request.ImageURL = (mData.mPrizes.Length >= 3) ? mData.mPrizes[2] : string.Empty;

			TextScrollPopups.RequestPopup(request);

			// Resets the prize button's visual state half a second after the popup opens.
			Invoke("UnMarkPrize", .5f);
		}
	}
	
	private void UnMarkPrize()
	{
		mPrizeButton.SetState((int)UIButton.State.Normal);
	}
	
	public void ViewRules()
	{
		if(mData != null && mData.mRules != null)
		{
			// The popup shows only when rules exist. The rules button is reset after half a
			// second, like the prize button.
			TextScrollPopups.RequestPopup(new
				TextScrollPopups.ScrollTextPopupRequest()
			{
				ReturnButtonText = PeldevioLanguageManager.Get("BUTTON_OK"),
				Title = PeldevioLanguageManager.Get("POPUP_VIEW_RULES_TITLE"),
				Text = mData.mRules
			});

			Invoke("UnMarkRules", .5f);
		}
	}
	
	private void UnMarkRules()
	{
		mRulesButton.SetState((int)UIButton.State.Normal);
	}

	/// <summary>
	/// Counts challenges first seen in their first league across all cards. CheckToasts increments
	/// it, and nothing here resets it.
	/// </summary>
	public static int mNewChallenges = 0;

	/// <summary>
	/// These hold language keys for PeldevioLanguageManager.Get, not display text.
	/// </summary>
	[HideInInspector]
	public string ENDS;
	[HideInInspector]
	public string ENDS_IN;
	[HideInInspector]
	public string ENDED;
	[HideInInspector]
	public string CUR_STAN_DIV;
	[HideInInspector]
	public string CUR_STAN_FIN;
	[HideInInspector]
	public string DIVISION;
	[HideInInspector]
	public string FINAL_RESULT;
	[HideInInspector]
	public string USERS_QUALIFY;
	[HideInInspector]
	public string USERS_QUALIFIED;
	[HideInInspector]
	public string LEAGUE_STARTS;
	[HideInInspector]
	public string LEAGUE_STARTS_IN;
	[HideInInspector]
	public string LEAGUE_ENDS;
	[HideInInspector]
	public string LEAGUE_ENDS_IN;
	[HideInInspector]
	public string NOT_PARTICIPATE;
	[HideInInspector]
	public string PLAY_TO_COMPETE;

	private static Action p;
}
