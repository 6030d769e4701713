using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scroll panel for long lists that keeps one row object per entry in a linked list of
/// UIListItem. Init(count, onUpdateItem) makes or reuses rows from itemPrefab, lays them out
/// top-down itemSize apart and calls onUpdateItem(row, index) to fill each; the caller reads its
/// own data by index. RemoveItem drops one row and moves the rows after it up one index.
/// </summary>
public class UIDraggablePanel2 : UIDraggablePanel
{
	public delegate void OnUpdateItem(UIListItem item, int index);

	public GameObject itemPrefab;
	/// <summary>
	/// Where the rows hang; the panel itself when not set.
	/// </summary>
	public Transform itemRoot;
	public float itemSize = 100.0f;

	UIListItem firstItem = null;
	int nItemCount = 0;
	OnUpdateItem onUpdateItem;
	bool bStart = false;

	/// <summary>
	/// True once the list has been filled by Init.
	/// </summary>
	public bool IsStart
	{
		get { return bStart; }
	}

	public void Init(int count, OnUpdateItem _onUpdateItem)
	{
		onUpdateItem = _onUpdateItem;

		List<UIListItem> items = GetItems();
		// Extra rows from a longer previous list are dropped.
		for (int i = count; i < items.Count; ++i)
		{
			Unlink(items[i]);
			if (items[i].Target != null)
				Destroy(items[i].Target);
		}
		for (int i = 0; i < count; ++i)
		{
			UIListItem item = (i < items.Count) ? items[i] : CreateItem();
			item.SetIndex(i);
			UpdateItem(item);
		}
		nItemCount = count;
		bStart = true;
	}

	public void RemoveItem(UIListItem item)
	{
		if (item == null || !GetItems().Contains(item))
			return;

		UIListItem next = item.Next as UIListItem;
		Unlink(item);
		if (item.Target != null)
			Destroy(item.Target);
		--nItemCount;

		for (; next != null; next = next.Next as UIListItem)
		{
			next.SetIndex(next.Index - 1);
			Place(next);
		}
	}

	UIListItem CreateItem()
	{
		UIListItem item = new UIListItem();
		GameObject go = Instantiate(itemPrefab) as GameObject;
		go.transform.parent = (itemRoot != null) ? itemRoot : transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		if (go.GetComponent<cUIScrollListBase>() == null)
			go.AddComponent<cUIScrollListBase>();
		item.Target = go;

		// Appended at the end of the chain.
		if (firstItem == null)
		{
			firstItem = item;
		}
		else
		{
			ListItemBase last = firstItem;
			while (last.Next != null)
				last = last.Next;
			last.Next = item;
			item.Prev = last;
		}
		return item;
	}

	void UpdateItem(UIListItem item)
	{
		Place(item);
		if (onUpdateItem != null)
			onUpdateItem(item, item.Index);
	}

	void Place(UIListItem item)
	{
		if (item.Target != null)
			item.Target.transform.localPosition = new Vector3(0.0f, -item.Index * itemSize, 0.0f);
	}

	void Unlink(UIListItem item)
	{
		if (item.Prev != null)
			item.Prev.Next = item.Next;
		else
			firstItem = item.Next as UIListItem;
		if (item.Next != null)
			item.Next.Prev = item.Prev;
		item.Prev = item.Next = null;
	}

	List<UIListItem> GetItems()
	{
		List<UIListItem> items = new List<UIListItem>();
		for (ListItemBase it = firstItem; it != null; it = it.Next)
			items.Add(it as UIListItem);
		return items;
	}
}
