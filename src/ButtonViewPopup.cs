/*
 * Opens the assigned popup on a matching button event, through PolitePopup with mImportance when
 * mPolite is set, else through ViewPopup.
 */
using UnityEngine;

public class ButtonViewPopup : ButtonAction
{
	public Popup mPopup;

	public bool mPolite;

	public int mImportance = 10000;

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == mEvent && !(ptr.targetObj != mButton))
		{
			if (mPolite)
			{
				PopupManager.PolitePopup(mPopup, mImportance);
			}
			else
			{
				PopupManager.ViewPopup(mPopup);
			}
		}
	}
}
