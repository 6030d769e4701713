/*
 * Shows one news item in a compact list: shortened content, receive date, a text color by state,
 * and the category icon. Clicking stores the item's index as gNewsSelectIndex and calls
 * CheckChangeInformation("News"). News_ListController.Start compares each row's index with that
 * stored value.
 */
using UnityEngine;
using System.Collections.Generic;


public class News_MainPrefab : MonoBehaviour {
	
	public	UILabel		labelContents;
	public	UILabel		labelReceiveDate;
	
	public	UISprite	spriteMail;
	public	UISprite	spriteType;
	public	GameObject	objOver;
	
	/// <summary>
	/// Hidden in the inspector; it is set only through SetMainNewsData.
	/// </summary>
	[HideInInspector]
	public	int			nNewsIndex;


	public	void SetMainNewsData(int iIndex, NewsData newsData )
	{
		nNewsIndex = iIndex;

		List<string> coments = new List<string>();
		coments.AddRange( newsData.lStrContent );

		string	strContents = null;
		string  strOldNews = null;
		string  strNewNews = null;
		
		UtilObject.UniqueInstance.VariableString( ref strContents, ref strOldNews, ref strNewNews, newsData, coments );
		
		// Content too long for the label is cut and ends in "...".
		Util.ShortenLabelText( labelContents, strContents, "..." );
		
        labelReceiveDate.text = ServerTimer.Now.Day == newsData.stDate.Day ?
            newsData.stDate.Hour.ToString("D2") + ":" + newsData.stDate.Minute.ToString("D2") :
            newsData.stDate.Month + "/" + newsData.stDate.Day;

		// NEW and NOREAD items use white text and READ items use medium gray; any other state
		// leaves the color unchanged.
		switch (newsData.eNewsState)
		{
		case Constant.NEWS_STATE.NEWS_STATE_NEW:
			Util.SetLabelFontColor( gameObject, FontManager.FontColor.white );
			break;
			
		case Constant.NEWS_STATE.NEWS_STATE_NOREAD:
			Util.SetLabelFontColor( gameObject, FontManager.FontColor.white );
			break;
			
		case Constant.NEWS_STATE.NEWS_STATE_READ:
			Util.SetLabelFontColor( gameObject, FontManager.FontColor.mediumGray );
			break;
		}
		
		spriteType.spriteName = newsData.tfNews.sCategoryIcon;
		spriteType.MakePixelPerfect();
	}
	
	// Detail View News
	void OnClick()
	{
        if (objOver != null)
        {
            objOver.SetActive(true);
        }

		Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsSelectIndex = nNewsIndex;

		UtilObject.UniqueInstance.CheckChangeInformation("News");
	}
}
