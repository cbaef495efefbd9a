/*
 * Pairs a force with a time in one serializable value.
 */
using UnityEngine;
using System;

[Serializable]
public class ShakeValue       
{
	public float mForce;
	public float mTime;    
}
