/*
 * Deactivates the assigned popup when the configured event hits this button.
 */
using UnityEngine;

public class ButtonDismissPopup : ButtonAction
{
	public Popup mPopup;

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt != mEvent || ptr.targetObj != mButton)
		{
			return;
		}
		mPopup.Deactivate();
	}
}
