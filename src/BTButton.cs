/// <summary>
/// The game's button.
/// </summary>
public class BTButton : UIButton
{
}
