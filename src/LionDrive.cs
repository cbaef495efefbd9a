/*
 * Debug helper with two parts. Ticking mResetAllPrefs in the inspector clears all PlayerPrefs on
 * the next gizmo draw. Two on-screen buttons on the right edge sign out or clear the prefs.
 */
using UnityEngine;

public class LionDrive : MonoBehaviour {

    public bool mResetAllPrefs = false;
	
	void OnDrawGizmos()
	{
        if (mResetAllPrefs)
        {
            // The flag is cleared first, so one tick causes exactly one clear.
            mResetAllPrefs = false;
            PlayerPrefs.DeleteAll();
            
            Debug.Log("All PlayerPrefs cleared");
        }
	}
	
	void OnGUI()
	{
		// Each button is one seventh of the screen wide and one tenth high, flush with the right
		// edge; the second sits directly below the first.
		if(GUI.Button(new Rect(Screen.width-(Screen.width/7f), 100, Screen.width/7f, Screen.height/10f), "Log Out"))
		{
			AccountHandler.SignOut();	
		}
		
		if(GUI.Button(new Rect(Screen.width-(Screen.width/7f), 100+(Screen.height/10f), Screen.width/7f, Screen.height/10f), "Clear Prefs"))
		{
			PlayerPrefs.DeleteAll();	
		}
	}
}
