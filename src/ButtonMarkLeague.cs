using UnityEngine;

/// <summary>
/// A league button of a ChallengeTemplate; a press marks its league on the template above it.
/// </summary>
public class ButtonMarkLeague : ButtonAction
{
	public int mLeague;

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if(ptr.evt == mEvent && !(ptr.targetObj != mButton))
		{
			Transform t = transform;
			while(t.GetComponent<ChallengeTemplate>() == null)
				t = t.parent;
			t.GetComponent<ChallengeTemplate>().MarkLeague(mLeague);
		}
	}
}
