// Stand-in for EZ GUI: controls. A host press reaches a control as PRESS, RELEASE, TAP: its input
// delegates run, and on whenToInvoke it calls methodToInvoke on scriptWithMethodToInvoke by name.
using System;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, RELEASE, TAP }
	public INPUT_EVENT evt;
	public AutoSpriteControlBase targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class AutoSpriteControlBase : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public bool controlIsEnabled = true;
	public Color Color { get; set; } = Color.white;
	EZInputDelegate mInputDelegate;

	public void AddInputDelegate(EZInputDelegate del) { mInputDelegate += del; }
	public void SetState(int s) { }

	/// <summary>Host entry: a press and release on this control; false (nothing sent) when disabled or inactive.</summary>
	public bool HostPress()
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy) return false;
		Send(POINTER_INFO.INPUT_EVENT.PRESS);
		Send(POINTER_INFO.INPUT_EVENT.RELEASE);
		Send(POINTER_INFO.INPUT_EVENT.TAP);
		return true;
	}

	void Send(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = evt, targetObj = this };
		try { mInputDelegate?.Invoke(ref ptr); }
		catch (Exception e) { Debug.LogException(e); }
		if (evt == whenToInvoke && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			Messages.Send(scriptWithMethodToInvoke, methodToInvoke, null);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, DISABLED }
	public enum State { Normal }

	public void SetControlState(CONTROL_STATE s)
	{
		controlIsEnabled = s != CONTROL_STATE.DISABLED;
	}
}

public class UITextField : AutoSpriteControlBase
{
	public string text = "";
	public string Text { get { return text; } set { text = value; } }
}

public class UISlider : AutoSpriteControlBase
{
	float mValue;
	public float Value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}

public class UIProgressBar : AutoSpriteControlBase
{
	public float width = 1f;
	float mValue;
	public float Value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}
