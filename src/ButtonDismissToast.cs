/*
 * Deactivates the assigned popup on a matching button event, at most once per enable of this
 * component.
 */
using UnityEngine;

public class ButtonDismissToast : ButtonAction
{
	public Popup mPopup;

	private bool mCanDismiss;

	private void OnEnable()
	{
		mCanDismiss = true;
	}

	private void OnDisable()
	{
		mCanDismiss = false;
	}

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == mEvent && !(ptr.targetObj != mButton) && mCanDismiss)
		{
			mPopup.Deactivate();
			// Further presses are ignored until OnEnable runs again.
			mCanDismiss = false;
		}
	}
}
