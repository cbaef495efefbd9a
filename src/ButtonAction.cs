/*
 * Base for button scripts. Start finds the AutoSpriteControlBase on the same object and registers
 * InputAction with it. Subclasses override InputAction, check for mEvent, and must call base.Start
 * if they override Start.
 */
using UnityEngine;
public class ButtonAction : MonoBehaviour
{
	public POINTER_INFO.INPUT_EVENT mEvent = POINTER_INFO.INPUT_EVENT.PRESS;
	public AutoSpriteControlBase mButton
	{
		get;
		private set;
	}
	public virtual void Start()
	{
		if (this.mButton == null)
		{
			this.mButton = base.GetComponent<AutoSpriteControlBase>();
		}
		if (this.mButton != null)
		{
			this.mButton.AddInputDelegate(new EZInputDelegate(this.InputAction));
		}
	}
	public virtual void InputAction(ref POINTER_INFO ptr)
	{
	}
}
