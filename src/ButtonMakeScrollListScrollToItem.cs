/*
 * Scrolls a list to a chosen item over mTime, either on a matching button event or when
 * ScrollToItem is called directly; both paths apply the same item choice.
 */
using UnityEngine;

public class ButtonMakeScrollListScrollToItem : ButtonAction
{
	public UIScrollList mScrollList;

	public UIListItemContainer mSceneListItem;

	public IUIListObject mListItem;

	public float mTime;

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == mEvent && !(ptr.targetObj != mButton) && !(mScrollList == null))
		{
			// The interface item takes priority, and the scene container is used only when it is
			// null.
			if (mListItem != null)
			{
				mScrollList.ScrollToItem(mListItem, mTime);
			}
			else if (mSceneListItem != null)
			{
				mScrollList.ScrollToItem(mSceneListItem, mTime);
			}
		}
	}

	public void ScrollToItem()
	{
		if (!(mScrollList == null))
		{
			if (mListItem != null)
			{
				mScrollList.ScrollToItem(mListItem, mTime);
			}
			else if (mSceneListItem != null)
			{
				mScrollList.ScrollToItem(mSceneListItem, mTime);
			}
		}
	}
}
