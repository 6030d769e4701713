/*
 * Shows a single news item. `SetDetailData` writes the category label and the date with days
 * elapsed. It then fills title, content and tip through `UtilObject.VariableString`, sets the
 * images and link button, and sizes the grid from the number of content lines. `SetNewsGrid` reads
 * `labelContent.text`, so it must run after `SetNewsContents`. `OnOffDetailNews` clears or
 * restores the panel, and `Start` clears it when the first news list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsDetail : MonoBehaviour {

	public UILabel labelType;
	public UILabel labelDate;
	public UILabel labelTitle;
	public UILabel labelContent;
	public UISprite spriteContentImg;
	public UISprite spriteContentBackImg;
	public UILabel labelTip;
	public UILabel labelLink;
	public UISprite spriteLink;
	
	public NewsLinkButton linkButton;
	
	public NewsData detailNewsData;
	public F1GridMargin margin;
	public UIF1Grid f1Grid;

	public bool bOn = true;

	// Use this for initialization
	void Start () {
		// Only the first list in `lNewsArray` is checked; when it has no items, the panel starts
		// cleared.
		if(Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[0].Count == 0)
		{
			OnOffDetailNews(false);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void SetNewsLabelType(byte eCategory)
	{
		// An unrecognised category leaves `nString` at 0, so `stringId` is not touched and the
		// label keeps its previous text.
		int nString = 0;
		switch((Constant.NEWS_SYMBOL)eCategory)
		{
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_NOTICE :
			//-- Desc : 공지
			nString = 111030;
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_MATCH :
			//-- Desc : 소식
			nString = 111031;
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_PLAYER :
			//-- Desc : 선수
			nString = 111032;
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_FRIEND :
			//-- Desc : 친구
			nString = 111033;
			break;
		case Constant.NEWS_SYMBOL.NEWS_SYMBOL_MANAGEMENT :
			//-- Desc : 운영
			nString = 111034;
			break;
		default :
			break;
		}
		if(nString != 0)
		{
			labelType.stringId = nString;
		}
	}

	void SetNewsDate(System.DateTime stDate)
	{
		//-- Desc : 날짜:
		string strDescDate = Singleton<StringTable>.UniqueInstance.GetString(111039);
		string strYear = stDate.Year.ToString();
		// `D2` pads single digits, so month 3 becomes "03"; the year is not padded.
		string strMonth = stDate.Month.ToString("D2");
		string strDay = stDate.Day.ToString("D2");
		string strHour = stDate.Hour.ToString("D2");
		string strMinute = stDate.Minute.ToString("D2");

		string strDate = Util.GetCombineString( new string[] 
		                                        { 	strDescDate
		                                         	, " : "
		                                         	, strYear
		                                         	, "/"
		                                         	, strMonth
		                                         	, "/"
		                                         	, strDay 
		                                         	, "/"
		                                         	, strHour
		                                         	, ":"
		                                         	, strMinute
		                                         } );

		//-- Desc : 일(전)
		if(stDate.Date == ServerTimer.Now.Date)
		{
			labelDate.text = strDate;
		}
		else
		{
			//-- 오늘 날짜 기준 경과일
			System.DateTime dt = new System.DateTime(stDate.Year,stDate.Month,stDate.Day);
			// `dt` is midnight of the news day, so an item from the previous calendar day gives at
			// least one full day. `Days` is therefore 1 or more after today's midnight.
			System.TimeSpan stTime = ServerTimer.Now - dt;
			string strDescDay = Singleton<StringTable>.UniqueInstance.GetString(91004000);

			string strDateDay = Util.GetCombineString( new string[] 
			                                          { 	strDate
			                                          	, " ("
			                                          	, stTime.Days.ToString()
			                                          	, strDescDay
			                                          	, ")"
			                                          	} );
			labelDate.text = strDateDay;
		}
	}

	public void SetNewsContents(NewsData newsData)
	{
		List<string> lstVariableString = new List<string>();
		// Copying into a fresh list means whatever `VariableString` does to the list it receives
		// leaves `newsData.lStrContent` as it was.
		lstVariableString.AddRange(newsData.lStrContent);

		string title = null;
		string content = null;
		string tip = null;

		UtilObject.UniqueInstance.VariableString(ref title,	ref content, ref tip, newsData, lstVariableString);

		labelTitle.text =title;
		labelContent.text = content;
		labelTip.text = tip;
	}
	
	public void SetNewsGrid()
	{
		int cnt = 0;
		int i = 0;
		for(; i < labelContent.text.Length; i++)
		{
			if(labelContent.text[i] == '\n')
			{
				cnt++;
			}
		}

		// i - 1 인 이유는 처음 시작인 \n은 =>> 연산 따라서 (cnt - 1) * -10
		int height = (cnt - 1) * -10;
		margin.mHeight =height;
		// Reposition lays the grid out again with the new margin height.
		f1Grid.Reposition();
	}

	public void SetDetailData(NewsData newsData)
	{
		detailNewsData = newsData;
		SetNewsLabelType(newsData.eCategory);
		SetNewsDate(newsData.stDate);
		SetNewsContents(newsData);
		spriteContentImg.spriteName = newsData.tfNews.sNewsIcon;
		spriteContentBackImg.spriteName = newsData.tfNews.sNewsBackImg;
		spriteLink.spriteName = newsData.tfNews.sLinkIcon;
		// Runs only after `SetNewsContents` has filled `labelContent`, because the height depends
		// on that text.
		SetNewsGrid();
		labelLink.pivot = UIWidget.Pivot.Center;
		labelLink.stringId = newsData.tfNews.nLinkStringID;
		
		linkButton.newsData = newsData;
		// The link string is the same `sLinkIcon` value used as the link sprite name above.
		linkButton.strLink = newsData.tfNews.sLinkIcon;
		linkButton.SetLinkButtonScale();
	}

	public void OnOffDetailNews(bool bValue)
	{
		// Turning the panel back on only re-activates the image and link button. The texts cleared
		// earlier come back only through `SetDetailData`.
		bOn = bValue;
		if( bOn )
		{
			spriteContentImg.gameObject.SetActive(true);
			linkButton.gameObject.SetActive(true);
		}
		else
		{
			labelDate.text = string.Empty;
			labelTitle.text = string.Empty;
			labelContent.text = string.Empty;
			labelTip.text = string.Empty;
			spriteContentImg.gameObject.SetActive(false);
			linkButton.gameObject.SetActive(false);
		}
	}
}
