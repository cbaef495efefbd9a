/// <summary>
/// Sound categories
/// </summary>
public enum SoundCategory
{
	/// <summary>
	/// Values follow position, 0 (Player) to 4 (Cartoon).
	/// </summary>
	Player,
	Feedback,
	GUI_Button,
	GUI_Event,
	Cartoon
}
