/*
 * Steps a scroll list mDir items from its snapped item and passes the new index to SettingsManager
 * before refreshing its list.
 */
using System;
using UnityEngine;

public class ButtonScrollListItem : ButtonAction
{
	public UIScrollList mUIScrollList;

	public int mDir;

	private int mBasePos;

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == mEvent && !(ptr.targetObj != mButton) && !(mUIScrollList == null))
		{
			mBasePos = mUIScrollList.SnappedItem.Index;
			// For example, snapped index 3 with mDir -1 gives 2.
			mBasePos += mDir;
			mUIScrollList.ScrollToItem(mBasePos, 0.2f);
			SettingsManager.SetSelectedItem(mBasePos);
			mBasePos = 0;
			SettingsManager.UpdateList();
		}
	}
}
