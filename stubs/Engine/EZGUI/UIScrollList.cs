// Stand-in for EZ GUI: UIScrollList and its items. Items lie in a row from the list's position, one
// itemSpacing apart; scrolling to an item moves the row so that item sits at the list's position.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
	int Index { get; set; }
	GameObject gameObject { get; }
	Transform transform { get; }
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public int Index { get; set; }
}

public class UIScrollList : MonoBehaviour
{
	public float itemSpacing = 1f;
	List<IUIListObject> mItems = new List<IUIListObject>();
	float mOffset;

	float Span { get { return (mItems.Count - 1) * itemSpacing; } }
	public float ScrollPosition { get { return Span > 0f ? mOffset / Span : 0f; } }
	public IUIListObject SnappedItem
	{
		get
		{
			if (mItems.Count == 0) return null;
			int i = itemSpacing != 0f ? (int)Math.Round(mOffset / itemSpacing) : 0;
			return mItems[Math.Clamp(i, 0, mItems.Count - 1)];
		}
	}

	// An object without a list item component gets a UIListItemContainer.
	public void AddItem(GameObject go)
	{
		IUIListObject item = go.GetComponent(typeof(IUIListObject)) as IUIListObject ?? go.AddComponent<UIListItemContainer>();
		InsertItem(item, mItems.Count, false);
	}

	public void InsertItem(IUIListObject item, int position, bool doEaseIn)
	{
		mItems.Insert(Math.Clamp(position, 0, mItems.Count), item);
		item.transform.parent = transform;
		Layout();
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in mItems)
			if (destroy && item.gameObject != null) Destroy(item.gameObject);
		mItems.Clear();
		mOffset = 0f;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		if (index < 0 || index >= mItems.Count) return;
		mOffset = index * itemSpacing;
		Layout();
	}

	public void ScrollToItem(IUIListObject item, float scrollTime) { ScrollToItem(mItems.IndexOf(item), scrollTime); }

	public void ScrollListTo(float pos)
	{
		mOffset = pos * Span;
		Layout();
	}

	void Layout()
	{
		for (int i = 0; i < mItems.Count; i++)
		{
			mItems[i].Index = i;
			if (mItems[i].gameObject != null) mItems[i].transform.localPosition = new Vector3(i * itemSpacing - mOffset, 0f, 0f);
		}
	}
}
