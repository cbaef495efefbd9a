using UnityEngine;

/// <summary>
/// A block of the About screen's scrolling credits: the part that moves and where its bottom is.
/// </summary>
public class ScrollObject : MonoBehaviour
{
	public Transform mTrans;
	public Transform mBotPosition;
}
