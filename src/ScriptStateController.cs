/*
 * Toggles the target component's enabled state each time the configured key is pressed.
 */
using UnityEngine;

public class ScriptStateController : MonoBehaviour
{
	public MonoBehaviour mTarget;
	public KeyCode mKey = KeyCode.Menu;
	
	void Update()
	{
		if(Input.GetKeyDown(mKey))
		{
			mTarget.enabled = !mTarget.enabled;
		}
	}
}
