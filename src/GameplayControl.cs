/*
 * Sets up a session's static state, then loads the gameplay scene.
 */
using UnityEngine;

public class GameplayControl
{
	public static void InitializeSession(string sessionID, GameSessionData sessionData, Player player)
	{
		GameLogic.Initialize(sessionID, sessionData, player);
		LoadingController.Load("Gameplay");
	}
}
