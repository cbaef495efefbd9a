/*
 * Adds nothing to ButtonAction, so presses are registered but ignored.
 */
using UnityEngine;
public class ButtonChangePassword : ButtonAction
{
}
