/*
 * Relays this button's press to ChoicePopups as choice A or B.
 */
using UnityEngine;

public class ButtonABChoice : ButtonAction
{
	public bool ChooseA=false;
	public override void InputAction(ref POINTER_INFO ptr)
	{
	    // Acts only on mEvent when it targets mButton itself, compared by reference.
	    if(ptr.evt == mEvent && (object)ptr.targetObj == (object)mButton)
		{
			if (ChooseA)
			{
				ChoicePopups.ChooseA();
			}
			else
			{
				ChoicePopups.ChooseB();
			}
		}
	}
}
