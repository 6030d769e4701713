/*
 * Shows one news item from MoNewsManager's shared focused index. A header shows the date and
 * category, then the headline, the body text and a footer with navigation buttons and a link
 * button. Each navigation or delete handler clamps the index, stores it (which also marks the item
 * read) and rebuilds every section. The footer works out linkSceneName, and the link button
 * depends on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoNewsContent : MonoBehaviour
{
	[SerializeField] private EmptyCover emptyCover;

	[SerializeField] private LocalStringTableAdapter headerStringTable;

	[SerializeField] private UILabel categoryText;

	[SerializeField] private UILabel timeStampText;

	[SerializeField] private UISprite headlineMarker;

	[SerializeField] private UISprite headlineBg;

	[SerializeField] private UILabel headlineText;

	[SerializeField] private UILabel descText;

	[SerializeField] private UILabel tipText;

	[SerializeField] private VerticalLayout bodyLayout;

	[SerializeField] private UIImageButton goFirstButton;

	[SerializeField] private UIImageButton goPrevButton;

	[SerializeField] private UIImageButton goNextButton;

	[SerializeField] private UIImageButton goLastButton;

	[SerializeField] private float disabledButtonAlpha;

	[SerializeField] private UISprite goMenuMarker;

	[SerializeField] private UILabel goMenuText;

	[SerializeField] private HorizontalLayout goMenuLayout;

	/// <summary>
	/// Set only by _BuildFooter; an empty value makes _OnGoMenu throw.
	/// </summary>
	private string linkSceneName = string.Empty;

	private void Awake()
	{
		// Registers _Build as the tab content's postChecked callback, so the view rebuilds from
		// the manager's state at that point.
		GetComponent<MoTabContent>().postChecked = _Build;
	}

	private void _Build()
	{
		// On the first build (index -1) with news present, focus moves to the first item; with no
		// news the index stays -1 and only the empty cover shows.
		if (MoNewsManager.instance.focusedIndex < 0 && MoNewsManager.newsInfo.newsList.Count != 0)
		{
			_SetFocusIndex(0);
		}
		_BuildFocused();
	}

	private void _OnGoFirst()
	{
		_MoveFocus(0);
	}

	private void _OnGoPrev()
	{
		_MoveFocus(MoNewsManager.instance.focusedIndex - 1);
	}

	private void _OnGoNext()
	{
		_MoveFocus(MoNewsManager.instance.focusedIndex + 1);
	}

	private void _OnGoLast()
	{
		_MoveFocus(MoNewsManager.newsInfo.newsList.Count - 1);
	}

	private void _OnGoMenu()
	{
		if (string.IsNullOrEmpty(linkSceneName))
		{
			string text = "Scene name is null";
			Debug.LogError((object)text);
			throw new InvalidOperationException(text);
		}
		UtilObject.UniqueInstance.CheckChangeInformation(linkSceneName);
	}

	private void _OnDeleteNews()
	{
		// The same index is reused after deletion so the following item takes the deleted one's
		// place. Example: with 3 items, deleting index 2 leaves 2, and the clamp moves focus to 1.
		int focusedIndex = MoNewsManager.instance.focusedIndex;
		NewsInfoExtension.DeleteNewsByIndex(MoNewsManager.newsInfo, focusedIndex);
		_MoveFocus(focusedIndex);
	}

	private void _MoveFocus(int _index)
	{
		// Clamps into [0, Count-1]. Example: Count 5, input 7 gives 4 and input -1 gives 0. With
		// an empty list the upper bound is -1, so the result is -1.
		int index = Math.Min(Math.Max(0, _index), MoNewsManager.newsInfo.newsList.Count - 1);
		_SetFocusIndex(index);
		_BuildFocused();
	}

	private void _SetFocusIndex(int _index)
	{
		MoNewsManager.instance.focusedIndex = _index;
		NewsInfoExtension.ReadNewsByIndex(MoNewsManager.newsInfo, _index);
	}

	private void _BuildFocused()
	{
		// The empty cover must be set before the early skip so the placeholder shows when no news
		// is left.
		bool isEmpty = MoNewsManager.newsInfo.newsList.Count == 0;
		emptyCover.enabled = isEmpty;
		if (!isEmpty)
		{
			NewsData focused = MoNewsManager.instance.focused;
			string title = string.Empty;
			string content = string.Empty;
			string tip = string.Empty;
			List<string> list = new List<string>();
			// VariableString receives a new list holding the content strings, not lStrContent
			// itself.
			list.AddRange((IEnumerable<string>)focused.lStrContent);
			UtilObject.UniqueInstance.VariableString(ref title, ref content, ref tip, focused, list);
			_BuildHeader(focused);
			_BuildHeadline(focused, title);
			_BuildBody(focused, content, tip);
			_BuildFooter(focused);
		}
	}

	private void _BuildHeader(NewsData _focused)
	{
		int index = 0;
		DateTime stDate = _focused.stDate;
		DateTime now = ServerTimer.Now;
		// Whole days elapsed, rounded down. Example: 30 hours gives TotalDays 1.25, so days is 1
		// and the days-ago text is appended. Less than a day shows only the date.
		int days = (int)Math.Floor((now - stDate).TotalDays);
		string text = stDate.ToString(headerStringTable.LocalString(index++));
		if (days > 0)
		{
			string format = headerStringTable.LocalString(index++);
			text += string.Format(format, days);
		}
		timeStampText.text = text;
		// The category label comes after the date strings in the header table: entry 0 is the date
		// format, entry 1 the days-ago format, then category 1 maps to entry 2.
		index = 2 + _focused.eCategory - 1;
		categoryText.text = headerStringTable.LocalString(index);
	}

	private void _BuildHeadline(NewsData _focused, string _title)
	{
		TFNews tfNews = _focused.tfNews;
		if (tfNews.nType == 1)
		{
			((Component)headlineMarker).transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		}
		else
		{
			((Component)headlineMarker).transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
		headlineMarker.spriteName = tfNews.sNewsIcon;
		headlineMarker.MakePixelPerfect();
		headlineBg.spriteName = tfNews.sNewsBackImg;
		headlineText.text = _title;
		Debug.Log((object)tfNews.sCategoryIcon);
	}

	private void _BuildBody(NewsData _focused, string _content, string _tip)
	{
		descText.text = _content;
		tipText.text = _tip;
		bodyLayout.Reposition();
	}

	private void _BuildFooter(NewsData _focused)
	{
		// First and Prev are disabled and dimmed on the first item; Next and Last on the last. A
		// single item disables all four.
		int focusedIndex = MoNewsManager.instance.focusedIndex;
		bool isFirst = focusedIndex == 0;
		bool isLast = focusedIndex == MoNewsManager.newsInfo.newsList.Count - 1;
		float prevAlpha = (!isFirst) ? 1f : disabledButtonAlpha;
		float nextAlpha = (!isLast) ? 1f : disabledButtonAlpha;
		goPrevButton.isEnabled = !isFirst;
		goPrevButton.target.alpha = prevAlpha;
		goFirstButton.isEnabled = !isFirst;
		goFirstButton.target.alpha = prevAlpha;
		goNextButton.isEnabled = !isLast;
		goNextButton.target.alpha = nextAlpha;
		goLastButton.isEnabled = !isLast;
		goLastButton.target.alpha = nextAlpha;
		goMenuMarker.spriteName = _focused.tfNews.sLinkIcon;
		string linkText = Singleton<StringTable>.UniqueInstance.GetString(_focused.tfNews.nLinkStringID);
		Util.ShortenLabelText(goMenuText, linkText, "...");
		goMenuLayout.Reposition();
		string text = _focused.tfNews.sLinkIcon;
		// Removes the 12-character prefix, so the icon name must be at least that long or
		// Substring throws. Example: "main button_Squad" becomes "squad".
		text = text.Substring("main button_".Length);
		text = text.ToLower();
		// Maps squad to TeamManage, vs to PvP, finance to Finance and shop to Shop. Any other name
		// gives an empty string, which makes the link button throw.
		linkSceneName = ((!(text == "squad")) ? ((!(text == "vs")) ? ((!(text == "finance")) ? ((!(text == "shop")) ? string.Empty : "Shop") : "Finance") : "PvP") : "TeamManage");
	}

	[ContextMenu("Load empties")]
	private void _LoadEmpties()
	{
	}
}
