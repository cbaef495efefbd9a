/*
 * Forwards messages to Unity's Debug.Log, optionally prefixed "[tag] ".
 */
using UnityEngine;

public static class DebugManager
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void Log(string tag, string message)
	{
		Debug.Log("[" + tag + "] " + message);
	}
}
