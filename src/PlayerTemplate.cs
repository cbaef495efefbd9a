/*
 * Fills one player card from a Player and sorts it into one of three states: unlocked, can unlock,
 * or locked. MakeMeBeautiful sets the labels, portrait, bars and the stamp or unlock widgets.
 * OnEnable calls it again so a card that was shown before is refreshed. Other code reads State,
 * Cost and ChoosePlayer to decide what the card allows.
 */
using UnityEngine;

public class PlayerTemplate : MonoBehaviour
{
	public enum PlayerState
	{
		UNLOCKED,
		CANUNLOCK,
		LOCKED,
	}
	
	public Player PlayerObject { get { return mPlayer; } }
	/// <summary>
	/// With no player assigned, the card reports LOCKED whatever mState holds.
	/// </summary>
	public PlayerState State { get { if(mPlayer != null) { return mState; } else return PlayerState.LOCKED; } }
	/// <summary>
	/// With no player assigned, the cost is 99999999, so any comparison against coins treats the
	/// card as unaffordable.
	/// </summary>
	public int Cost { get { if(mPlayer != null) { return mPlayer.mCoinCost; } else return 99999999; } }
	
	public SpriteText mPlayerLabel;
	public SpriteText mPlayerDescription;
	public MeshRenderer mPlayerPortait;
	public GameObject mUnlockProgressObject;
	public UISlider mUnlockSlider;
	public SpriteText mUnlockProgressText;
	public GameObject mUnlockTextsObject;
	public GameObject mUnlockRequirementsObject;
	public SpriteText mUnlockRequirementsText;
	public UISlider mPowerBar;
	public UISlider mPrecisionBar;
	public GameObject mSTAMPLocked;
	public GameObject mSTAMPReady;
	
	private Player mPlayer;
	/// <summary>
	/// Only MakeMeBeautiful sets this, and State reads it only while a player is assigned.
	/// </summary>
	PlayerState mState = PlayerState.LOCKED;
	
	public string mName { get { return mPlayer.mName; } }
	
	void OnEnable()
	{
		if(mPlayer != null)
		{
			MakeMeBeautiful(mPlayer);
		}
	}
	
	/// <summary>
	/// Passing null clears both stamps and forgets the player. Labels, bars and unlock widgets keep
	/// whatever they showed before.
	/// </summary>
	public void MakeMeBeautiful(Player pl)
	{
		ClearStamps();
		
		mPlayer = pl;
		if(mPlayer != null)
		{
			mPlayerLabel.Text = mPlayer.mName;
			mPlayerDescription.Text = mPlayer.mDescription;
			mPlayerPortait.material.SetTexture("_MainTex",mPlayer.mPortrait);
			mPowerBar.Value = mPlayer.PowerBar;
			mPrecisionBar.Value = mPlayer.PrecisionBar;
			// All three unlock widgets are hidden first, so the branch below turns on only the set
			// that belongs to the chosen state.
			mUnlockProgressObject.SetActive(false);
			mUnlockTextsObject.SetActive(false);
			mUnlockRequirementsObject.SetActive(false);
			if(mPlayer.IsUnlocked)
			{
				mState = PlayerState.UNLOCKED;
				PlaceStamp(MenuStamps.READY);
			}
			else if(mPlayer.Progress >= 0)
			{
				// A non-negative Progress means the player is partway to unlocking. The text reads
				// as progress over cost, for example "3 / 10".
				mState = PlayerState.CANUNLOCK;
				
				mUnlockProgressObject.SetActive(true);
				mUnlockTextsObject.SetActive(true);
				mUnlockSlider.Value = mPlayer.ProgressBar;
				mUnlockProgressText.Text = mPlayer.Progress.ToString() + " / " + mPlayer.UnlockCost.ToString();
			}
			else
			{
				mState = PlayerState.LOCKED;
				PlaceStamp(MenuStamps.LOCKED);
				
				mUnlockRequirementsObject.SetActive(true);
				Player[] all = PlayerManager.GetPlayers();
				// This fallback stays when the player is first in the list or is not found by
				// name. Otherwise the name of the player just before it is shown.
				mUnlockRequirementsText.Text = "previous player";
				for(int p = 0; p < all.Length; ++p)
				{
					if(p > 0 && all[p].mName == mPlayer.mName)
					{
						mUnlockRequirementsText.Text = all[p-1].mName;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Calling ClearStamps first leaves at most one stamp visible. A MenuStamps value other than
	/// LOCKED or READY leaves none.
	/// </summary>
	void PlaceStamp(MenuStamps Stamp)
	{
		ClearStamps();
		switch(Stamp)
		{
			case MenuStamps.LOCKED:
				mSTAMPLocked.SetActive(true);
				break;
			case MenuStamps.READY:
				mSTAMPReady.SetActive(true);
				break;
		}
	}
	
	void ClearStamps()
	{
		mSTAMPLocked.SetActive(false);
		mSTAMPReady.SetActive(false);
	}
	
	/// <summary>
	/// Only an assigned, unlocked player becomes the active player. The result tells the caller
	/// whether the choice took effect.
	/// </summary>
	public bool ChoosePlayer()
	{
		if(mPlayer != null)
		{
			if(mPlayer.IsUnlocked)
			{
				PlayerManager.SetActivePlayer(mPlayer);
				return true;
			}
		}
		return false;
	}
}
