/*
 * Leaves the current session when its button fires. In practice mode it aborts at once; otherwise
 * it asks for confirmation in a small popup that uses symbols.
 */
using UnityEngine;
public class ButtonAbortPlay : ButtonAction
{
	public string mLevel;
	public string mMenuScreenOnLoad;
	public ChoicePopups.ChoicePopupRequest mRequest;
	public Transform mPopupPos;
	public override void Start()
	{
		base.Start();
		// Choice A keeps playing and does nothing, while choice B aborts.
		this.mRequest.A_Choice = new ChoicePopups.ChoiceDelegate(this.Stay);
		this.mRequest.B_Choice = new ChoicePopups.ChoiceDelegate(this.Abort);
		this.mRequest.Small = true;
		this.mRequest.UseSymbols = true;
	}
	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == this.mEvent && ptr.targetObj == this.mButton)
		{
			if (GameLogic.IsPractise)
			{
				this.Abort();
			}
			else
			{
				ChoicePopups.RequestPopup(this.mRequest);
			}
		}
	}
	public void Abort()
	{
		// Ends the session first, then sets the menu screen to open after loading, then loads
		// mLevel.
		GameLogic.SessionDone();
		MenuManager.GoToMenuScreenOnLoad(this.mMenuScreenOnLoad);
		LoadingController.Load(this.mLevel);
	}
	public void Stay()
	{
	}
}
