/*
 * Declares five availability states for a challenge, numbered zero to four in order.
 */
using UnityEngine;

public enum ChallengeAvailability
{
	AVAILABLE,
	CAN_UNLOCK,
	CANNOT_UNLOCK,
	HALL_OF_FAME,
	UNAVAILABLE
}
