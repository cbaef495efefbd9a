// Registers the builders of the game's three scenes with the engine stand-in.
using UnityEngine;

public static partial class Scenes
{
	// The server stand-in's base URL, which the team's test settings point at.
	public static string ServerURL;

	public static void Register(string serverURL)
	{
		ServerURL = serverURL;
		Host.RegisterScene(0, "Menu", BuildMenu);
		Host.RegisterScene(1, "LoadingScene", BuildLoading);
		Host.RegisterScene(2, "Gameplay", BuildGameplay);
	}
}
