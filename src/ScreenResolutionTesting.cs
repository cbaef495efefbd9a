/*
 * Debug panel with one button per configured resolution; pressing one switches the screen to that
 * size in fullscreen and marks it as current.
 */
using UnityEngine;

public class ScreenResolutionTesting : MonoBehaviour {
	public Vector2[] mResolution;

	private int mCurrentActive = 0;
	private string[] mNames;

	// Use this for initialization
	void Awake () 
	{
		mNames = new string[mResolution.Length];
		for(int i=0;i<mResolution.Length;i++)
		{
			mNames[i] = i + ": " + mResolution[i].ToString();
		}
		// With no entries, no resolution is applied and OnGUI draws nothing.
		if(mResolution.Length > 0)
		{
			SetActive(0);
		}
	}

	void OnGUI()
	{
		if(mResolution.Length == 0)
		{
			return;
		}
		GUI.skin.box.wordWrap = true;
		GUI.skin.button.wordWrap = true;
		float width = (float)Screen.width/mResolution.Length;
		float height = Screen.height/10f;

		float left = 0.0f;
		for(int i=0;i<mResolution.Length;i++)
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
	}

	void SetActive(int index)
	{
		mCurrentActive = index;
		// Vector components are rounded to whole pixels, so (1279.6, 720.2) becomes 1280 by 720.
		Screen.SetResolution(Mathf.RoundToInt(mResolution[mCurrentActive].x), Mathf.RoundToInt(mResolution[mCurrentActive].y), true);
	}
}
