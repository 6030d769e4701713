/*
 * Holds the news screen's shared focus state. It publishes itself as a static instance and keeps
 * focusedIndex and focusedSerial paired against the user's NewsInfo. FocusNews looks up a serial,
 * marks the news read and opens the content tab. When the user has an account name, news-list
 * packets trigger a Refresh message to the list tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoNewsManager : MonoBehaviour
{
	[SerializeField] private MoTabCtrl newsListTab;

	[SerializeField] private MoTabCtrl contentTab;

	/// <summary>
	/// -1 means no focus; focused then returns null.
	/// </summary>
	private int _focusedIndex = -1;

	public static MoNewsManager instance { get; internal set; }

	public int focusedIndex
	{
		get
		{
			return _focusedIndex;
		}
		internal set
		{
			_focusedIndex = value;
			// Setting the index also stores the serial at that index, so a non-empty list needs an
			// index in range. An empty list stores serial -1.
			if (MoNewsManager.newsInfo.newsList.Count != 0)
			{
				focusedSerial = MoNewsManager.newsInfo.newsList[_focusedIndex].nSerial;
			}
			else
			{
				focusedSerial = -1L;
			}
		}
	}

	public long focusedSerial { get; internal set; }

	public NewsData focused
	{
		get
		{
			if (_focusedIndex == -1)
			{
				return null;
			}
			return MoNewsManager.newsInfo.newsList[_focusedIndex];
		}
	}

	public void FocusNews(long _serial)
	{
		// The lookup and read marking run only when the serial differs from the current one; the
		// content tab opens every time.
		if (focusedSerial != _serial)
		{
			focusedIndex = NewsInfoExtension.FindNewsIndex(MoNewsManager.newsInfo, _serial);
			if (focusedIndex == -1)
			{
				throw new InvalidOperationException("Not found news serial");
			}
			NewsInfoExtension.ReadNewsByIndex(MoNewsManager.newsInfo, focusedIndex);
		}
		contentTab.OnClick();
	}

	public void OnDelelteFocusedNews()
	{
		_CheckeFocusNews();
		NewsInfoExtension.DeleteNewsByIndex(MoNewsManager.newsInfo, focusedIndex);
		// Clamps to the new last index. Example: deleting the only item gives Min(0, -1) = -1, and
		// the setter clears the serial.
		focusedIndex = Math.Min(focusedIndex, MoNewsManager.newsInfo.newsList.Count - 1);
		if (focusedIndex >= 0)
		{
			focusedSerial = MoNewsManager.newsInfo.newsList[focusedIndex].nSerial;
		}
	}

	/// <summary>
	/// Read through UserManager on every access, so it always reflects the current user's news.
	/// </summary>
	public static NewsInfo newsInfo => Singleton<UserManager>.UniqueInstance.NewsInfo;

	private void _CheckeFocusNews()
	{
		List<NewsData> list = MoNewsManager.newsInfo.lNewsArray[0];
		if (list[focusedIndex].nSerial != focusedSerial)
		{
			string text = $"Focused Index {focusedIndex} & Serial{focusedSerial} does not match";
			Debug.LogError((object)text);
			throw new ArgumentException(text);
		}
	}

	/// <summary>
	/// Sends Refresh by message to the list tab's GameObject, which reaches components with that
	/// method, such as MoNewsList.
	/// </summary>
	private void _OnNewsList()
	{
		((Component)newsListTab).SendMessage("Refresh");
		Singleton<PacketHandler>.UniqueInstance.OnNewsListAction += _OnNewsList;
	}

	private void Awake()
	{
		instance = this;
		focusedSerial = -1L;
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
		// Subscribes only for a user with an account name; OnDestroy checks the same condition to
		// unsubscribe.
		if (!string.IsNullOrEmpty(userInfo.StrAccountName))
		{
			Singleton<PacketHandler>.UniqueInstance.OnNewsListAction += _OnNewsList;
		}
	}

	private void OnDestroy()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
		if (!string.IsNullOrEmpty(userInfo.StrAccountName))
		{
			Singleton<PacketHandler>.UniqueInstance.OnNewsListAction -= _OnNewsList;
		}
	}
}
