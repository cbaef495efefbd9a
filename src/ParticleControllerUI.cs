/*
 * Debug panel that shows one button per assigned particle system along the top of the screen and
 * an emission slider along the bottom. Choosing a button calls SetActive, which stops the other
 * playing systems and plays the chosen one. Moving the slider writes the new rate to the active
 * system.
 */
using UnityEngine;

public class ParticleControllerUI : MonoBehaviour {
	public ParticleSystem[] mParticles;
	public float mMinEmission = 1f;
	public float mMaxEmission = 500f;
	
	private int mCurrentActive = -1;
	private string[] mNames;
	private float mEmission = 1f;
	
	// Use this for initialization
	void Awake () 
	{
		SetActive(0);
		mNames = new string[mParticles.Length];
		for(int i=0;i<mParticles.Length;i++)
		{
			mNames[i] = i.ToString() + ": " + mParticles[i].name;
		}
	}
	
	void OnGUI()
	{
		if(mParticles.Length == 0)
		{
			return;
		}
		GUI.skin.box.wordWrap = true;
		GUI.skin.button.wordWrap = true;
		// Buttons share the screen width: 800 pixels and 4 systems give 200 each, and each is one
		// tenth of the screen tall.
		float width = (float)Screen.width/mParticles.Length;
		float height = Screen.height/10f;
		
		float left = 0.0f;
		for(int i=0;i<mParticles.Length;i++)
		{
			if(mCurrentActive == i)
			{
				GUI.Box(new Rect(left,0.0f,width,height),mNames[i]);
			}
			else if(GUI.Button(new Rect (left,0.0f,width,height),mNames[i]))
			{
				SetActive(i);
			}
			
			left += width;
		}

		// The slider takes four fifths of the width and the value box the remaining fifth.
		width = 4.0f*Screen.width/5.0f;
		float old = mEmission;
		mEmission = GUI.HorizontalSlider(new Rect(0.0f, Screen.height - height, width, height), mEmission, mMinEmission, mMaxEmission);
		GUI.Box(new Rect(width, Screen.height - height, Screen.width - width, height), mEmission.ToString());

		// The rate is written only when the slider moved this frame.
		if(mEmission != old)
		{
			mParticles[mCurrentActive].emissionRate = mEmission;
		}
	}
	
	void SetActive(int index)
	{
		for(int i=0;i<mParticles.Length;i++)
		{
			if(i != index)
			{
				if(mParticles[i].isPlaying)
				{
					mParticles[i].Clear();
					mParticles[i].Stop();
				}
			}
			else if(i == index)
			{
				mParticles[i].Play();
				mParticles[i].emissionRate = mEmission;
			}
		}
		mCurrentActive = index;
	}
}
