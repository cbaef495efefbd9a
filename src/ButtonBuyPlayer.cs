/// <summary>
/// Calls BuyCurrentPlayer on mManager when its button gets the configured event, if a manager is
/// set.
/// </summary>
public class ButtonBuyPlayer : ButtonAction
{
	public SelectPlayerManager mManager;
	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == this.mEvent && ptr.targetObj == this.mButton && this.mManager != null)
		{
			this.mManager.BuyCurrentPlayer();
		}
	}
}
