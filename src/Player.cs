/*
 * Holds one selectable player's per-team names, unlock progress and costs, and the timing and
 * angle bonuses shown as bars. SetProgress recomputes the unlocked state from progress against
 * mProgressCost. The first time a player is seen unlocked, as recorded in PlayerPrefs, it plays
 * the unlock sound and shares on Facebook. BuyForCoins tops progress up to the cost through
 * PlayerManager and fires the same sound and share.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
	public PlayerInfo[] mPlayerInfo;
		
	public string mName
	{
		get
		{
			// The name is read from and written to the PlayerInfo entry indexed by the current
			// team, so mPlayerInfo needs an entry for every team value used.
			return mPlayerInfo[ (int)TeamCentralControl.Team ].mName;
		}
		set
		{
			mPlayerInfo[ (int)TeamCentralControl.Team ].mName = value;
		}
	}
	public string mDescription { get { return PeldevioLanguageManager.Get( "SELECT_PLAYER_P" + mPlayerIndex.ToString() + "_DESC" ); } }
	public Team mSelectedTeam;
	public string mGUID;
	public Texture mPortrait;
	public int mPlayerIndex;
	public Avatar mAvatar;
	public int mTimingBonus;
	public int mAngleBonus;
	public int mProgressCost = 400;
	public int mCoinCost = 400;
	public SoundEffect mUnlockSound;

	bool			mIsUnlocked;
	int mProgress = -1;
		
	public void SetProgress( int progress )
	{
		// The PlayerPrefs flag keyed by GUID persists between runs, so sound and share fire only
		// on the first unlock even though mIsUnlocked is recomputed on every call.
		bool wasUnlocked = PlayerPrefs.GetInt( "unlocked" + mGUID, 0 ) > 0;
		mProgress = progress;
		mIsUnlocked = mProgress >= mProgressCost;
		// Fraction of the cost reached; e.g. 200 of 400 gives 0.5, and progress beyond the cost
		// gives a value above 1.
		ProgressBar = (float)mProgress / mProgressCost;
		if ( wasUnlocked == false && mIsUnlocked )
		{
			PlayerPrefs.SetInt( "unlocked" + mGUID, 7 );
			// With a cost of zero the unlock is recorded silently, with no sound or share.
			if ( mProgressCost > 0 )
			{
				if ( mUnlockSound != null )
				{
					mUnlockSound.Play();
				}
				string shareKey = "PLA_U";
				Dictionary<string, string> tags = new Dictionary<string, string>();
				tags.Add( "<player name>", mName );
				tags.Add( "<player index>", mPlayerIndex.ToString() );
				SocialManager.ShareOnFacebook( shareKey, tags );
			}
		}
	}
	
	public void BuyForCoins()
	{
		// Count how much progress is short
		PlayerManager.IncreaseProgress( mProgressCost - mProgress );
		mProgress = mProgressCost;
		mIsUnlocked = true;
		ProgressBar = 1.0f;
		if ( mProgressCost > 0 )
		{
			if ( mUnlockSound != null )
			{
				mUnlockSound.Play();
			}
			string shareKey = "PLA_U";
			Dictionary<string, string> tags = new Dictionary<string, string>();
			tags.Add( "<player name>", mName );
			tags.Add( "<player index>", mPlayerIndex.ToString() );
			SocialManager.ShareOnFacebook( shareKey, tags );
		}
	}
	
	public void UpdateCost()
	{
		mProgressCost = PriceManager.GetPoints( mGUID );
		mCoinCost = PriceManager.Get( mGUID );
	}
		
	public bool IsUnlocked { get{ return mIsUnlocked; } }
	public int Progress { get{ return mProgress; } }
	public int UnlockCost { get{ return mProgressCost; } }
	public float ProgressBar { get; private set; }
	/// <summary>
	/// Maps a bonus of -10 to 0 and 100 to 1; e.g. a bonus of 45 gives 55/110 = 0.5.
	/// </summary>
	public float PowerBar { get { return ( mTimingBonus + 10.0f ) / 110.0f; } }
	public float PrecisionBar { get { return ( mAngleBonus + 10.0f ) / 110.0f; } }
}
