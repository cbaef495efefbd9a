/*
 * On Escape, goes to the set menu screen and stops the spinning football unless a blocker is
 * active.
 */
using UnityEngine;

public class BackToMenu : MonoBehaviour {
	public string mMenuScreenID;
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!BlockBackToMenu.Block()){
				MenuManager.GoToMenuScreen(mMenuScreenID);
				SpinningFootballManager.DisableSpinningFootball();
			}
		}
	}
}
