/*
 * Holds inspector-assigned parts of a boost button and shows one of its three state visuals
 * through Switch.
 */
using UnityEngine;

[System.Serializable]
public class BoostPlayerButton 
{	
	public AutoSpriteControlBase mButton;
	public GameObject mNotSelected;
	public GameObject mSelected;
	public GameObject mGrey;
	public SoundEffect mToggleOn;
	public SoundEffect mToggleOff;
	
	// 0 normal, 1 selected, 2 greyed
	public void Switch(int state)
	{
		// Each visual is active only when state matches its code, so values outside 0 to 2 hide
		// all three; unassigned visuals are skipped.
		if(this.mNotSelected != null)
		{
			this.mNotSelected.SetActive(state == 0);
		}
		if(this.mSelected != null)
		{
			this.mSelected.SetActive(state == 1);
		}
		
		if(this.mGrey != null)
		{
			this.mGrey.SetActive(state == 2);
		}
	}
}
