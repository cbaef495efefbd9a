/*
 * Deactivates its GameObject in Awake when the running platform matches any entry of
 * PlatformsToExclude; Start and Update are empty.
 */
using UnityEngine;

public class ExcludeFromPlatform : MonoBehaviour {
	
	public RuntimePlatform[] PlatformsToExclude;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void Awake()
	{
		RuntimePlatform platform = Application.platform;
	
		foreach(RuntimePlatform excludedPlatform in PlatformsToExclude)
		{
			if(platform == excludedPlatform)
			{
				gameObject.SetActive(false);
				break;
			}
		}
	}
}
