using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pre-game screen: its buttons choose the boosts of the session, and Play starts a practice
/// game or, when signed in, a server session of the selected challenge in its current league,
/// whose chosen boosts are bought before the game loads.
/// </summary>
public class BoostPlayerManager : MonoBehaviour
{
	public BoostPlayerButton[] mBoostButtons;

	/// <summary>
	/// Market item id of each boost button, in the same order.
	/// </summary>
	public string[] mBoostIDs;

	public SelectChallengeManager mSelectChallenge;
	public GameSessionData mPracticeSession;

	/// <summary>
	/// One per League, indexed by its value.
	/// </summary>
	public GameSessionData[] mLeagueSessions;

	/// <summary>
	/// The screen ForPractice and ForChallenge go on to.
	/// </summary>
	public string mNextScreen = "_06Boost";

	/// <summary>
	/// The last session id the server gave; empty before one and for practice.
	/// </summary>
	public static string TmpSessionID { get; private set; } = string.Empty;

	private static bool mPractice = true;
	private bool[] mChosen;
	private List<string> mBoosts;
	private int mBoostPrice;

	void Start()
	{
		mChosen = new bool[mBoostButtons.Length];
		for(int i = 0; i < mBoostButtons.Length; i++)
		{
			int index = i;
			mBoostButtons[i].mButton.AddInputDelegate((ref POINTER_INFO ptr) => { if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) Toggle(index); });
			mBoostButtons[i].Switch(0);
		}
	}

	/// <summary>
	/// Button targets of the ways in: the main menu's practice and the challenge list's play.
	/// </summary>
	public void ForPractice()
	{
		mPractice = true;
		MenuManager.GoToMenuScreen(mNextScreen);
	}

	public void ForChallenge()
	{
		mPractice = false;
		MenuManager.GoToMenuScreen(mNextScreen);
	}

	void Toggle(int index)
	{
		mChosen[index] = !mChosen[index];
		mBoostButtons[index].Switch(mChosen[index] ? 1 : 0);
		SoundEffect sound = mChosen[index] ? mBoostButtons[index].mToggleOn : mBoostButtons[index].mToggleOff;
		if(sound != null)
		{
			sound.Play();
		}
	}

	public void Play()
	{
		List<string> ids = new List<string>();
		for(int i = 0; i < mChosen.Length; i++)
		{
			if(mChosen[i])
			{
				ids.Add(mBoostIDs[i]);
			}
		}
		BonusData.SetBonusIDs(ids.ToArray());
		BonusData.SetPlayer(PlayerManager.CurrentPlayer);

		if(mPractice || !AccountHandler.IsLoggedIn || !SelectChallengeManager.CanStartSelected)
		{
			TmpSessionID = string.Empty;
			GameplayControl.InitializeSession(string.Empty, mPracticeSession, BonusData.CurrentPlayer);
			return;
		}
		mBoosts = ids;
		mBoostPrice = 0;
		foreach(string id in ids)
		{
			mBoostPrice += PriceManager.Get(id);
		}
		if(Wallet.Credits < mBoostPrice)
		{
			GetTokensManager.ShowGetTokens();
			return;
		}
		ChallengeTemplate challenge = mSelectChallenge.GetSelectedChallenge();
		WebServiceParameters.CurrentlySelectedChallengeID = challenge.ChallengeID;
		SelectChallengeManager.CurrentlySelectedChallengeName = challenge.Data.mName;
		SelectChallengeManager.CurrentLeague = (League)challenge.FindCurrentLeague();
		GameLogic.CurrentChallengeHighscore = challenge.CurrentPersonalBest;
		WebServices.StartGame(challenge.ChallengeID).OnCompleteEvent = StartGameDone;
		SpinningFootballManager.IncreaseSpinningFootball();
	}

	/// <summary>
	/// The answer holds the session id and the player's form.
	/// </summary>
	private void StartGameDone(WebResult result)
	{
		SpinningFootballManager.DecreaseSpinningFootball();
		if(!result.Success)
		{
			TextScrollPopups.LaunchSmallPopup(result.Error);
			return;
		}
		TmpSessionID = result.Data["SessionId"].ToString();
		WebServiceParameters.Form = Convert.ToDouble(result.Data["Form"]);
		if(mBoosts.Count > 0)
		{
			WebServices.BuyItems(TmpSessionID, mBoosts, mBoostPrice).OnCompleteEvent = BoostsBought;
			SpinningFootballManager.IncreaseSpinningFootball();
			return;
		}
		GameplayControl.InitializeSession(TmpSessionID, mLeagueSessions[(int)SelectChallengeManager.CurrentLeague], BonusData.CurrentPlayer);
	}

	private void BoostsBought(WebResult result)
	{
		SpinningFootballManager.DecreaseSpinningFootball();
		if(!result.Success)
		{
			TextScrollPopups.LaunchSmallPopup(result.Error);
			return;
		}
		Wallet.SetCredits(int.Parse(result.Data["CreditsLeft"].ToString()));
		GameplayControl.InitializeSession(TmpSessionID, mLeagueSessions[(int)SelectChallengeManager.CurrentLeague], BonusData.CurrentPlayer);
	}
}
