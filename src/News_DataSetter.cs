/*
 * Fills one news row from a NewsData: list index and data for the row's News_ListController, state
 * icon and new badge, date label, category icon, and content text built by
 * UtilObject.VariableString. Awake caches component references so SetNewsData can use them;
 * NewsListManager calls it right after instantiating the row.
 */
using UnityEngine;
using System.Collections.Generic;

using Constant;

public class News_DataSetter : MonoBehaviour {

	public	UILabel			labelDate;
	public	UILabel			labelContent;
	
	public	UISprite		spriteState;
	public	UISprite		spriteNew;
	public	UISprite		spriteSymbol;
	
	public	NewsListManager		newsListMgr;
	public	News_ListController	newsListControl;

	void Start () 
	{
	}
	
	void Awake()
	{
		if (GameObject.Find("0_List"))
		{
			newsListMgr = GameObject.Find("0_List").GetComponent<NewsListManager>();
		}
		
		if (transform.GetComponent<News_ListController>())
		{
			newsListControl = transform.GetComponent<News_ListController>();
		}
	}
	
	void Update () {
		
	}
	
	public void SetNewsData(NewsData newsData, int iListIndex)
	{
		newsListControl.iIndex = iListIndex;
		newsListControl.newsData = newsData;
		
        CheckNewState((byte)newsData.eNewsState);

        // If the day of the month matches ServerTimer.Now, the label shows "HH:mm", e.g. "09:05";
        // otherwise it shows unpadded "M/D", e.g. "3/7". Only the day is compared, so the same day
        // of another month also shows a time.
        labelDate.text = ServerTimer.Now.Day == newsData.stDate.Day ?
            newsData.stDate.Hour.ToString("D2") + ":" + newsData.stDate.Minute.ToString("D2") :
            newsData.stDate.Month + "/" + newsData.stDate.Day;

		spriteSymbol.spriteName = newsData.tfNews.sCategoryIcon;

		List<string> coments = new List<string>();
		coments.AddRange( newsData.lStrContent );

		string	strNews = null;
		string  strOldNews = null;
		string  strNewNews = null;
		
		// Only strNews is displayed; the other two outputs are ignored here.
		UtilObject.UniqueInstance.VariableString( ref strNews, ref strOldNews, ref strNewNews, newsData, coments );
		
		labelContent.text = strNews;
		

		spriteSymbol.MakePixelPerfect();
	}

	public void CheckNewState(byte eNewsState)
	{
		// Select State
		switch( (NEWS_STATE)eNewsState )
		{
		case NEWS_STATE.NEWS_STATE_NEW:
			spriteNew.gameObject.SetActive(true);
			spriteState.spriteName = "i_letter";
			break;
			
		case NEWS_STATE.NEWS_STATE_NOREAD:
			spriteNew.gameObject.SetActive(false);
			spriteState.spriteName = "i_letter";
			break;
			
		case NEWS_STATE.NEWS_STATE_READ:
			spriteNew.gameObject.SetActive(false);
			spriteState.spriteName = "i_letter_read";
			// Read rows are also greyed out through the list controller.
			newsListControl.SetReadNewsState(false);
			break;
		}
		
		spriteNew.MakePixelPerfect();
		spriteState.MakePixelPerfect();
	}
}
