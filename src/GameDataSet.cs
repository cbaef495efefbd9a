/*
 * Inspector-set data for one shot: its arrow directions and arrow timing values.
 */
using UnityEngine;

public class GameDataSet : MonoBehaviour
{
	public ArrowDirection[] mDirections;

	public bool mRandomArrowDispersal = true;

	public float mArrowLifetime = 2f;

	public float mArrowDispatchDelay = 2f;
}
