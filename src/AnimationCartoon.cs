using System;
using UnityEngine;

/// <summary>
/// This script catches the animations on the same gameobject,
/// and removes the need for the animation manager to handle animations 
/// </summary>
public class AnimationCartoon : MonoBehaviour
{
	/// <summary>
	/// Played one after another in array order.
	/// </summary>
	public Animation[] mAnimations;
	
	private int mCurrent;
	public Action mOnDone;
	
	private bool mIsPlaying;
	
	
	public void Play(Action action)
	{
		// Handlers add up across calls until playback finishes or Stop clears them.
		this.mOnDone += action;
		this.Play();
	}
	
	/// <summary>
	/// Use to play all animations
	/// </summary>
	public void Play()
	{
		// With no animations the callback fires at once, so callers still get their completion.
		if(this.mAnimations.Length == 0)
		{
			Debug.LogError (this.name+" has 0 animations.");
			if(this.mOnDone != null)
			{
				this.mOnDone();
				this.mOnDone = null;
			}
			return;
		}
		this.mCurrent = 0;
		this.mAnimations[this.mCurrent].Play();
		this.mIsPlaying = true;
	}
	
	public void Stop()
	{
		// Only clears the callback; the current animation keeps running and playback still goes on
		// to the end.
		this.mOnDone = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(this.mIsPlaying)
		{
			// Moves on once the current clip stops; this check happens once per frame.
			if(!this.mAnimations[this.mCurrent].isPlaying)
			{
				this.mCurrent++;
				if(this.mCurrent >= this.mAnimations.Length)
				{
					//Done
					if(this.mOnDone != null)
					{
						this.mOnDone();
					}
					this.mOnDone = null;
					this.mIsPlaying = false;
					return;
				}
				this.mAnimations[this.mCurrent].Play();
			}
		}
	}
}
