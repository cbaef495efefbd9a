/*
 * Button action that opens a fixed support page in the system browser when the configured pointer
 * event reaches this action's button.
 */
using UnityEngine;

public class OpenWebPage : ButtonAction {

    public string mURL;

    public override void InputAction(ref POINTER_INFO ptr)
    {
        if (ptr.evt == mEvent && ptr.targetObj == mButton)
        {
            Application.OpenURL("http://gamesupport.example/support/");
        }
    }
}
