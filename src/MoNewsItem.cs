/*
 * Renders one row of the news list from a NewsData. The row shows the new/read state, the date, a
 * category icon and the title. A read row is drawn at half alpha. Clicks go to clickCallback with
 * the row itself, and presses toggle a highlight sprite.
 */
using System;
using UnityEngine;

public class MoNewsItem : MonoBehaviour
{
	public Action<MoNewsItem> clickCallback;

	[SerializeField] private UISprite newOrNot;

	[SerializeField] private UISprite readOrNot;

	[SerializeField] private UILabel date;

	[SerializeField] private UISprite category;

	[SerializeField] private UILabel desc;

	[SerializeField] private UISprite background;

	[SerializeField] private GameObject pressedSprite;

	/// <summary>
	/// Holds -1 until Build copies the news serial; the list uses it to find the row's news.
	/// </summary>
	public long serial { get; internal set; } = -1L;

	public void Build(NewsData _data)
	{
		serial = _data.nSerial;
		bool isRead = false;
		// Only NEW shows the new marker. NOREAD and READ hide it and differ only in the read flag.
		// Any other state leaves the marker untouched and counts as unread.
		switch (_data.eNewsState)
		{
		case Constant.NEWS_STATE.NEWS_STATE_NEW:
			((Component)newOrNot).gameObject.SetActive(true);
			isRead = false;
			break;
		case Constant.NEWS_STATE.NEWS_STATE_NOREAD:
			((Component)newOrNot).gameObject.SetActive(false);
			isRead = false;
			break;
		case Constant.NEWS_STATE.NEWS_STATE_READ:
			((Component)newOrNot).gameObject.SetActive(false);
			isRead = true;
			break;
		}
		// Read rows use alpha 0.5 for the icon, date, category, title and background; unread rows
		// use 1.
		float alpha = (!isRead) ? 1f : 0.5f;
		readOrNot.spriteName = ((!isRead) ? "letter" : "letter_open");
		readOrNot.alpha = alpha;
		readOrNot.MakePixelPerfect();
		date.text = _data.stDate.ToString("M/d");
		date.alpha = alpha;
		string categorySprite = string.Empty;
		switch ((Constant.NEWS_SYMBOL)_data.eCategory)
		{
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_NOTICE:
			categorySprite = "i_new";
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_MATCH:
			categorySprite = "i_match";
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_PLAYER:
			categorySprite = "i_player";
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_FRIEND:
			categorySprite = "i_friend";
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_MANAGEMENT:
			categorySprite = "i_management";
			break;
		}
		// An unmatched category logs an error and hides the icon rather than showing a stale
		// sprite.
		if (string.IsNullOrEmpty(categorySprite))
		{
			Debug.LogError((object)"Invalid new category");
			((Component)category).gameObject.SetActive(false);
		}
		else
		{
			((Component)category).gameObject.SetActive(true);
			category.spriteName = categorySprite;
			category.alpha = alpha;
			category.MakePixelPerfect();
		}
		string title = string.Empty;
		string summary = string.Empty;
		string tip = string.Empty;
		// Only the title output is shown; the summary and tip are discarded here.
		UtilObject.UniqueInstance.VariableString(ref title, ref summary, ref tip, _data, _data.lStrContent);
		desc.text = title;
		desc.alpha = alpha;
		background.alpha = alpha;
		// Clears any pressed highlight left from the row's earlier use.
		pressedSprite.gameObject.SetActive(false);
	}

	private void OnClick()
	{
		if (clickCallback != null)
		{
			clickCallback(this);
		}
	}

	private void OnPress(bool pressed)
	{
		pressedSprite.gameObject.SetActive(pressed);
	}
}
