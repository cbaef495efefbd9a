using UnityEngine;

/// <summary>
/// One per scene. Its child objects are the menu screens, each named by its screen id; one shows at
/// a time. The menu scene (level 0) starts on the splash screen.
/// </summary>
public class MenuManager : MonoBehaviour
{
	private const string SplashScreenID = "_01Splash";

	private static MenuManager Instance;
	/// <summary>
	/// Kept across scene loads for the next menu scene.
	/// </summary>
	private static string mOnLoadScreen;

	private GameObject mCurrentScreen;

	public static bool IsInMenu
	{
		get { return Application.loadedLevel == 0; }
	}

	void Awake()
	{
		Instance = this;
		for(int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(false);
		if(IsInMenu)
			GoToMenuScreen(SplashScreenID);
	}

	/// <summary>
	/// Hides the shown screen and shows the one named id; the shown screen itself stays as it is.
	/// </summary>
	public static void GoToMenuScreen(string id)
	{
		GameObject screen = Instance.transform.Find(id).gameObject;
		if(Instance.mCurrentScreen != null && Instance.mCurrentScreen != screen)
			Instance.mCurrentScreen.SetActive(false);
		Instance.mCurrentScreen = screen;
		screen.SetActive(true);
	}

	public static void GoToMenuScreenOnLoad(string id)
	{
		mOnLoadScreen = id;
	}

	/// <summary>
	/// Shows the screen remembered by GoToMenuScreenOnLoad, else id, and forgets it.
	/// </summary>
	public static void ShowOnLoadScreen(string id)
	{
		if(!string.IsNullOrEmpty(mOnLoadScreen))
			id = mOnLoadScreen;
		mOnLoadScreen = null;
		GoToMenuScreen(id);
	}

	public static bool IsScreenActive(string id)
	{
		return Instance.mCurrentScreen != null && Instance.mCurrentScreen.name == id && Instance.mCurrentScreen.activeSelf;
	}

	public static void ShowNoMenu()
	{
		if(Instance.mCurrentScreen != null)
			Instance.mCurrentScreen.SetActive(false);
		Instance.mCurrentScreen = null;
	}
}
