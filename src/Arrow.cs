using UnityEngine;

/// <summary>
/// One arrow of a shot; ArrowHandler runs its timer and fills in the player's swipe.
/// </summary>
public class Arrow : MonoBehaviour
{
	public ArrowDirection mDirection;

	/// <summary>
	/// Seconds since the arrow appeared.
	/// </summary>
	public float Timer { get; set; }

	public bool HasSwiped { get; set; }

	/// <summary>
	/// The swipe in screen pixels, from press to release.
	/// </summary>
	public Vector2 Swipe { get; set; }
}
