/*
 * Serializable record pairing a URL with a team and runtime platform.
 */
using System;
using UnityEngine;

[Serializable]
public class GoToInternetHow
{
	public string URL;

	public Team team;

	public RuntimePlatform platform;
}
