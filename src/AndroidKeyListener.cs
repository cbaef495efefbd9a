/*
 * Quits the application when Escape, which Android's back key sends, is pressed.
 */
using UnityEngine;
public class AndroidKeyListener : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
