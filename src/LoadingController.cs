/*
 * Loads a scene in two steps. Load stores the target and opens the loading scene. The controller's
 * Start in that scene begins the async load, and Update copies its progress to the bar.
 */
using UnityEngine;
using System;

public class LoadingController : MonoBehaviour
{
	const string LoadingSceneName = "LoadingScene";
	
	/// <summary>
	/// Static so the target survives the scene change between Load and Start.
	/// </summary>
	static string mSceneToLoad;
	public UIProgressBar mBar;
	
	public static void Load(string scene)
	{
		mSceneToLoad = scene;
		Application.LoadLevel(LoadingSceneName);
	}
	
	public Popup mBarPopup;

	AsyncOperation mLoadOperation;
	
	void Start ()
	{	
		SpinningFootballManager.IncreaseSpinningFootball();
		
		if(mBarPopup != null)
		{
		 	PopupManager.ViewPopup(mBarPopup);
		}
		
		if(mBar != null)
		{
			mBar.Value = 0;
		}
		
		// Progress runs from 0; Update reads this operation every frame.
		mLoadOperation = Application.LoadLevelAsync(mSceneToLoad);
		
		// Unused assets are released and a garbage collection is forced while the new scene loads.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	void Update ()
	{
		if(mBar != null)
		{
			mBar.Value = mLoadOperation.progress;
		}
	}
}
