/*
 * Shows Wallet.Credits on a SpriteText, taken from this object if unset, rewriting the text only
 * when the value changes.
 */
using UnityEngine;

public class ShowWalletAmount : MonoBehaviour
{
	public SpriteText mText=null;
	/// <summary>
	/// Starts at -1 so the first Update normally writes the text.
	/// </summary>
	private int mAmountOfTokens=-1;

	void Start()
	{
		if (mText == null)
		{
			mText = GetComponent<SpriteText>();
		}
	}
	void Update ()
	{
		if (mText!=null && mAmountOfTokens!=Wallet.Credits)
		{
			mAmountOfTokens=Wallet.Credits;
			mText.Text = mAmountOfTokens.ToString();
		}
	}
}
