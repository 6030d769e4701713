/*
 * Builds the scrollable news list from the shared NewsInfo. It creates one MoNewsItem per news
 * entry and stacks the rows downward. Build rebuilds the list and scrolls to the focused item.
 * Refresh rebuilds it while keeping the scroll position. Both go through _Build, which may age the
 * news first. Clicking a row focuses that news in MoNewsManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoNewsList : MonoBehaviour
{
	[SerializeField] private EmptyCover emptyCover;

	[SerializeField] private UIDraggablePanel listPanel;

	[SerializeField] private Transform listParent;

	[SerializeField] private GameObject newsItemPrefab;

	[SerializeField] private float newsItemHeight;

	[SerializeField] private float newsItemInterSpace;

	/// <summary>
	/// The first _Build after construction or after Refresh skips aging and sets this flag, so only
	/// later Builds age news. Example: Build (no aging), Refresh (no aging), Build (ages).
	/// </summary>
	private bool needAgingNews;

	/// <summary>
	/// Bar-size threshold shared by the focus slide and the scroll restore.
	/// </summary>
	private float scrollSizeLimit = 0.8f;

	private List<MoNewsItem> newsList = new List<MoNewsItem>();

	/// <summary>
	/// Keyed by serial; Dictionary.Add throws if two news entries share a serial.
	/// </summary>
	private Dictionary<long, MoNewsItem> newsMap = new Dictionary<long, MoNewsItem>();

	private void Awake()
	{
		GetComponent<MoTabContent>().postChecked = Build;
	}

	public void Build()
	{
		_Build();
		_SlideToFocusNews();
	}

	public void Refresh()
	{
		// The scope object restores the scroll value when disposed, after the rebuild has reset
		// the panel position.
		using (Util.ScopedScrollValueRestore scopedScrollValueRestore = _ScopedRestoreScrollBar())
		{
			needAgingNews = false;
			_Build();
		}
	}

	private void _Build()
	{
		if (needAgingNews)
		{
			NewsInfoExtension.AgeNews(MoNewsManager.newsInfo);
		}
		else
		{
			needAgingNews = true;
		}
		listPanel.ResetPosition();
		if (newsList.Count == 0)
		{
			_Create();
		}
		else
		{
			_Sync();
		}
	}

	private void _Create()
	{
		List<NewsData> newsList = MoNewsManager.newsInfo.newsList;
		bool isEmpty = newsList.Count == 0;
		emptyCover.enabled = isEmpty;
		if (!isEmpty)
		{
			for (int i = 0; i < newsList.Count; i++)
			{
				_CreateNewsItem(newsList[i]);
			}
			_ArrangeNewsList();
		}
	}

	private void _Sync()
	{
		_ClearNewsList();
		_Create();
	}

	/// <summary>
	/// Updates each row in place by index, so the row list must match the news list in count and
	/// order.
	/// </summary>
	private void _SyncOnlyStates()
	{
		List<NewsData> newsList = MoNewsManager.newsInfo.newsList;
		for (int i = 0; i < newsList.Count; i++)
		{
			this.newsList[i].Build(newsList[i]);
		}
	}

	private void _SlideToFocusNews()
	{
		int focusedIndex = MoNewsManager.instance.focusedIndex;
		if (focusedIndex == -1)
		{
			return;
		}
		if (this.newsList.Count <= 0)
		{
			return;
		}
		UIScrollBar verticalScrollBar = listPanel.verticalScrollBar;
		// When the bar covers more than 80% of the track, the content barely overflows, so the
		// list is kept at the first item.
		if (verticalScrollBar.barSize > scrollSizeLimit - float.Epsilon)
		{
			focusedIndex = 0;
		}
		Vector3 localPosition = ((Component)this.newsList[focusedIndex]).transform.localPosition;
		// Moving by the item's negated local position brings that row to the panel origin.
		listPanel.MoveRelative(-localPosition);
	}

	private Util.ScopedScrollValueRestore _ScopedRestoreScrollBar()
	{
		return new Util.ScopedScrollValueRestore(listPanel, scrollSizeLimit);
	}

	private void _OnClickNewsItem(MoNewsItem _item)
	{
		long serial = _item.serial;
		MoNewsManager.instance.FocusNews(serial);
	}

	private void _OnAllReadNews()
	{
		Debug.Log((object)"***************");
		NewsInfoExtension.ReadAllNews(MoNewsManager.newsInfo);
		_SyncOnlyStates();
	}

	private void _OnDeleteAllReadNews()
	{
		NewsInfoExtension.DeleteAllReadNews(MoNewsManager.newsInfo);
		Refresh();
	}

	private MoNewsItem _CreateNewsItem(NewsData _data)
	{
		GameObject obj = UnityEngine.Object.Instantiate((UnityEngine.Object)newsItemPrefab) as GameObject;
		((UnityEngine.Object)obj).name = _data.nSerial.ToString();
		Util.AddChildWithLocality(listParent, obj.transform);
		MoNewsItem component = obj.GetComponent<MoNewsItem>();
		component.clickCallback = _OnClickNewsItem;
		component.Build(_data);
		newsList.Add(component);
		newsMap.Add(_data.nSerial, component);
		obj.SetActive(true);
		return component;
	}

	private void _RemoveNewsItem(MoNewsItem _item)
	{
		newsList.Remove(_item);
		newsMap.Remove(_item.serial);
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)_item).gameObject);
	}

	private void _ClearNewsList()
	{
		for (int i = 0; i < newsList.Count; i++)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((Component)newsList[i]).gameObject);
		}
		newsList.Clear();
		newsMap.Clear();
	}

	private void _ArrangeNewsList()
	{
		float y = 0f;
		// Rows step down by height plus spacing. Example: height 80 and spacing 4 place rows at 0,
		// -84 and -168.
		float step = newsItemHeight + newsItemInterSpace;
		for (int i = 0; i < newsList.Count; i++)
		{
			((Component)newsList[i]).transform.SetLocalPositionY(y);
			y -= step;
		}
	}

	[ContextMenu("NewsItem 높이 초기화")]
	private void _IntializeNewsItemHeight()
	{
		// Briefly activates the prefab so its widget bounds can be measured, rounds the height up,
		// then restores the prefab's active state.
		bool activeSelf = newsItemPrefab.activeSelf;
		newsItemPrefab.SetActive(true);
		newsItemHeight = NGUIMath.CalculateRelativeWidgetBounds(newsItemPrefab.transform).extents.y * 2f;
		newsItemHeight = Mathf.Ceil(newsItemHeight);
		newsItemPrefab.SetActive(activeSelf);
	}

	[ContextMenu("Load empties")]
	private void _LoadEmpties()
	{
	}
}
