/*
 * Grants the welcome credit reward once per device. A PlayerPrefs flag, read on the first call
 * only, blocks every later grant.
 */
using UnityEngine;
public class WelcomeReward : MonoBehaviour
{
	private static bool mInitiated;
	private static bool mShowReward = true;
	public static void GiveReward(int credits)
	{
		if (!WelcomeReward.mInitiated)
		{
			WelcomeReward.mInitiated = true;
			WelcomeReward.mShowReward = (PlayerPrefs.GetInt("WelcomeRewardHasBeenShown", 0) == 0);
		}
		if (!WelcomeReward.mShowReward)
		{
			return;
		}
		// The flag is saved before the toast and the credits, so a repeat call in this run or a
		// later one returns early.
		PlayerPrefs.SetInt("WelcomeRewardHasBeenShown", 1);
		WelcomeReward.mShowReward = false;
		ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_WELCOME_GIFT_TITLE"), PeldevioLanguageManager.Get("TOAST_WELCOME_GIFT_DESC_PART_0") + " " + credits + " " + PeldevioLanguageManager.Get("TOAST_WELCOME_GIFT_DESC_PART_1"));
		Wallet.SetCredits(credits);
	}
}
