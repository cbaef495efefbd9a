/*
 * Forwards a Click message to the tutorial, marking it done.
 */
using UnityEngine;

public class SkipTutorialProxy : MonoBehaviour {
    public GameplayTutorial mGameplayTutorial;
	private void Click()
	{
		mGameplayTutorial.Done();
	}
}
