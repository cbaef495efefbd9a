/*
 * Owns the roster of Player objects, keeps the last used player index and the total progress in
 * PlayerPrefs, and decides which players are unlocked. Awake registers the static instance, and on
 * the first Awake of a run it replaces the roster's references with instantiated copies that
 * survive scene loads. UpdatePlayers first unlocks players owned through market items. It then
 * spends the point total down the roster in order. ReUpdatePlayers repeats that pass with the
 * stored item list and the wallet's points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	public Player[] mPlayers;

    static bool instantiatePlayers = true;
    private static PlayerManager Instance;
	static int mProgress;
	public static Player mForcePurchase;
    static List<string> mActiveItemGuids;
    static int mCurrentPoints;

    /// <summary>
    /// A player set through BonusData takes precedence; otherwise the saved index selects from the
    /// roster.
    /// </summary>
    public static Player CurrentPlayer {
        get { 
            if (BonusData.CurrentPlayer != null)
                return BonusData.CurrentPlayer;
            else
                return Instance.mPlayers[LastUsedPlayer];
        }
    }

    public static int LastUsedPlayer { get; private set; }

    private void Awake() {
        Instance = this;
        LastUsedPlayer = PlayerPrefs.GetInt("LastUsedPlayer", 0);

        // Progress is loaded from prefs only while the static total is not positive, so a value
        // already held in memory is kept when the component wakes again.
        if (mProgress <= 0)
            mProgress = PlayerPrefs.GetInt("PlayerProgress", 0);

        // The static flag limits instantiation to the first Awake in a run, and DontDestroyOnLoad
        // keeps those copies across scenes.
        if (instantiatePlayers) {
            for (int i = 0; i < mPlayers.Length; i++) {
                mPlayers[i] = Instantiate(mPlayers[i]) as Player;
                DontDestroyOnLoad(mPlayers[i].gameObject);
            }
            instantiatePlayers = false;
        }
    }

    public static void AddActiveItemGuid(string peldevio) {
        // Before the first UpdatePlayers call the list is null and the GUID is dropped.
        if (mActiveItemGuids != null) {
            mActiveItemGuids.Add(peldevio);
        }
    }

    public static void ReUpdatePlayers() {
        if (mActiveItemGuids != null) {
            UpdatePlayers(mActiveItemGuids, Wallet.Points);
        }
    }
    
	/// <summary>
	/// Updates information used to unlock players. Should be called after market info is refreshed, not before.
	/// </summary>
	public static void UpdatePlayers( List<string> activeItemGuids, int currentPoints )
	{
		mActiveItemGuids = activeItemGuids;
		mCurrentPoints = currentPoints;
		mForcePurchase = null;
		for ( int i=0; i<Instance.mPlayers.Length; ++i)
		{
			// Unlock players through market items.
			if ( activeItemGuids.Contains( Instance.mPlayers[i].mGUID ) )
			{
				Instance.mPlayers[i].SetProgress( Instance.mPlayers[i].mProgressCost );
			}
		}
		// Locked players are walked in roster order. Each one whose cost fits the remaining points
		// has its cost deducted and becomes mForcePurchase, so the last such player wins. The
		// first that doesn't fit gets the leftover as progress and ends the walk. E.g. 500 points
		// with costs 400 then 300 deducts the first and sets the second's progress to 100.
		for ( int i = 0; i < Instance.mPlayers.Length; ++i )
		{
			// Unlock players in series.
			if ( !Instance.mPlayers[ i ].IsUnlocked )
			{
				if(currentPoints >= Instance.mPlayers[ i ].mProgressCost )
				{
                    currentPoints -= Instance.mPlayers[ i ].mProgressCost;
                    mForcePurchase = Instance.mPlayers[ i ];
				}
				else
				{
					Instance.mPlayers[ i ].SetProgress( currentPoints );
					break;
				}
			}
		}
	}
	/// <summary>
	/// Returns an array of players.
	/// </summary>
	public static Player[] GetPlayers()
	{
		if( Instance == null )
		{
			// Without an instance an empty array is returned, so callers iterating the result see
			// no players.
			Debug.LogError( "No PlayerManager instance." );
			return new Player[ 0 ];
		}
		return Instance.mPlayers;
	}
	
	/// <summary>
	/// Sets a players as the active one
	/// </summary>
	public static void SetActivePlayer( Player player )
	{
        BonusData.SetPlayer(player);
		for ( int i = 0; i < Instance.mPlayers.Length; ++i )
		{
			// Matching is by reference; a player not in the roster is still passed to BonusData
			// but leaves LastUsedPlayer unchanged.
			if ( Instance.mPlayers[i] == player )
            {
                LastUsedPlayer = i;
                PlayerPrefs.SetInt("LastUsedPlayer", i);
                break;
            }
		}
	}
	
	public static void SetActivePlayer(int index) {
	    SetActivePlayer(Instance.mPlayers[index]);
        PlayerPrefs.SetInt("LastUsedPlayer", index);
	}
	
	public static void	IncreaseProgress( int progress )
	{
		mProgress += progress;
        PlayerPrefs.SetInt( "PlayerProgress", mProgress );
	}
}
