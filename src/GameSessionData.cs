/*
 * Holds one round's number and an array of shot data sets.
 */
using UnityEngine;

public class GameSessionData : MonoBehaviour
{
	public int				mRoundNumber;
	public GameDataSet[]	mShots;
}
