using UnityEngine;

/// <summary>
/// Shows the chosen player's avatar at this object's position in the gameplay scene.
/// </summary>
public class AvatarHandler : MonoBehaviour
{
	private static AvatarHandler Local;

	private Avatar mPrefab;
	private Avatar mShown;

	void Awake()
	{
		Local = this;
	}

	/// <summary>
	/// Shows a copy of the avatar, made once per avatar.
	/// </summary>
	public static void Initiate(Avatar avatar)
	{
		if(Local.mPrefab != avatar)
		{
			if(Local.mShown != null)
				Destroy(Local.mShown.gameObject);
			Local.mPrefab = avatar;
			Local.mShown = Instantiate(avatar) as Avatar;
			Local.mShown.transform.position = Local.transform.position;
			Local.mShown.transform.parent = Local.transform;
		}
		Local.mShown.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		if(Local.mShown != null)
			Local.mShown.gameObject.SetActive(false);
	}
}
