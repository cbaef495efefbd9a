using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The retry screen after a missed challenge shot: buy a retry of the shot or give up. The screen
/// is set before it first wakes, so the setting is kept static and shown on enable.
/// </summary>
public class RetryController : MonoBehaviour
{
	const string RetryItemID = "7a393b14fabb4b0987f6e7e8f08377a8";

	public ShotIndicatorBall[] mIndicators;
	public SpriteText mPriceText;

	private static ScoreSummaryManager.ShotIndicator[] mShots = new ScoreSummaryManager.ShotIndicator[0];
	private static int mPrice;

	public static void SetRetryScreen(ScoreSummaryManager.ShotIndicator[] shots, int price)
	{
		mShots = shots;
		mPrice = price;
	}

	void OnEnable()
	{
		for(int i = 0; i < mIndicators.Length && i < mShots.Length; i++)
		{
			mIndicators[i].Change(mShots[i]);
		}
		mPriceText.Text = mPrice.ToString();
	}

	public void Retry()
	{
		if(Wallet.Credits < mPrice)
		{
			GetTokensManager.ShowGetTokens();
			return;
		}
		List<string> items = new List<string>();
		items.Add(RetryItemID);
		WebServices.BuyItems(GameLogic.GetSessionID(), items, mPrice).OnCompleteEvent = RetryBought;
		SpinningFootballManager.IncreaseSpinningFootball();
	}

	private void RetryBought(WebResult result)
	{
		SpinningFootballManager.DecreaseSpinningFootball();
		if(!result.Success)
		{
			TextScrollPopups.LaunchSmallPopup(result.Error);
			return;
		}
		if(result.Data.ContainsKey("CreditsLeft"))
		{
			Wallet.SetCredits(int.Parse(result.Data["CreditsLeft"].ToString()));
		}
		MenuManager.ShowNoMenu();
		GameLogic.RetrySet();
	}

	public void GiveUp()
	{
		GameLogic.SessionDone();
		MenuManager.GoToMenuScreen("_09ScoreSummary");
	}
}
