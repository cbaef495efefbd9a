/*
 * Plain data holders for a player's name and a shot's scores and boosts, with the boosts copyable
 * into a new list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerInfo
{
    public string mName;
    public PlayerInfo() { }
}

public class ShotResult
{
    public ScoreResult[] mScoreResults;
    public string[] mBoosts;
    public ShotResult() { }

    public List<string> CreateBoostList()
    {
        List<string> result = new List<string>();
        // mBoosts must be assigned first, because a null array throws here.
        for (int i = 0; i < mBoosts.Length; i++)
        {
            result.Add(mBoosts[i]);
        }
        return result;
    }
}
