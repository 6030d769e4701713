/*
 * Drives one news row: hover highlight, click selection and marking as read. OnClick clears the
 * other selection through NewsGridManager and marks this row READ in the current tab's list. It
 * then refreshes the row and the detail pane and updates the badges. Start re-clicks the row whose
 * index equals gNewsSelectIndex, so the selection survives a rebuild, and scrolls to it. Awake
 * finds scene objects by the names "2_RightNews", "LeftGrid" and "0_List", so all three must
 * exist.
 */
using UnityEngine;

using Constant;

public class News_ListController : MonoBehaviour {
	
	public	int				iIndex;
	public	int				iMaxView = 19;
	public	bool			bSelect = false;
	
	public	UISprite		spriteSelect;
	public	UISprite		spriteIcon;
	
	
	public	NewsData		newsData;

	public	NewsDetail		newsDetail;
	public	NewsGridManager	gridManager;
	public	NewsListManager	listManager;
    private NewsInfo		newsInfo;


	void Start()
	{
		if (iIndex == Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsSelectIndex)
		{
			var name = "News" + Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsSelectIndex.ToString("D3");
			if (  GameObject.Find(name) != null  )
			{
				GameObject.Find(name).GetComponent<News_ListController>().OnClick();

				// Example: with 40 items in list 0 and iMaxView 19, index 10 scrolls to 10 / 40 =
				// 0.25; with fewer than 19 items it scrolls to the top. The count comes from list
				// 0, not the current tab.
				if (Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[0].Count >= iMaxView )
				{
					float scrollValue = (float)iIndex / (float)(Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[0].Count );
					gridManager.scrollBar.scrollValue = scrollValue;
				}
				else
				{
					gridManager.scrollBar.scrollValue = 0.0f;
				}

				gridManager.scrollBar.ForceUpdate();
			}
		}
	}
	
	void Awake () 
	{
        newsInfo = Singleton<UserManager>.UniqueInstance.NewsInfo;
        
        newsDetail = GameObject.Find("2_RightNews").GetComponent<NewsDetail>();
		gridManager = GameObject.Find("LeftGrid").GetComponent<NewsGridManager>();
		listManager = GameObject.Find("0_List").GetComponent<NewsListManager>();
	}
	

	void Update () {
		
	}
	
	void OnHover(bool isOver)
	{
		// A selected row ignores hover, so the highlight is not replaced.
		if (spriteSelect.spriteName == "list_select01") 
		{
			return;
		}
		
		spriteSelect.spriteName = "list_over01";
		spriteSelect.gameObject.SetActive(isOver);
		
		if(isOver == true)
		{
			spriteSelect.alpha = 0.5f;
		}
		else
		{
			spriteSelect.alpha = 1.0f;
		}
	}

	/// <summary>
	/// iIndex indexes the current tab's list, so it must be the row's position in that list, as
	/// CreateNewsPrefab assigns it.
	/// </summary>
	public	void OnChangeReadState()
	{
		// Change no read news -> read news
		Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsTabIndex][iIndex].eNewsState 
			= NEWS_STATE.NEWS_STATE_READ ;
		
		// Remember read news serial
		Singleton<UserManager>.UniqueInstance.NewsInfo.setReadNewsSrl.Add(newsData.nSerial);
		SetReadNewsState(true);
	}

	public void OnClick()
	{
		// Select Effect
		gridManager.DisableSelectSprite(iIndex);
		SetSelectImage();
		
		OnChangeReadState();
		
		// This runs after OnChangeReadState, so CheckNewState sees READ and calls
		// SetReadNewsState(false) last, leaving the row grey.
		gameObject.GetComponent<News_DataSetter>().SetNewsData( newsInfo.lNewsArray[newsInfo.gNewsTabIndex][iIndex] , iIndex);
		newsDetail.OnOffDetailNews(true);
		
		newsDetail.SetDetailData(newsData);

		// Refresh the new-news icons
        if (newsInfo.gNewsTabIndex != 0)
		{
			listManager.CheckNewIcon(newsInfo.gNewsTabIndex);
		}
		else
		{
			listManager.CheckNewIcon();
		}
	}

	public void SetSelectImage()
	{
		bSelect = true;
		spriteSelect.spriteName = "list_select01";
		spriteSelect.gameObject.SetActive(true);
		spriteSelect.alpha = 1.0f;
	}

	public void DisableSelectSprite()
	{
		bSelect = false;
		spriteSelect.spriteName = "list_over01";
		spriteSelect.gameObject.SetActive(false);
		spriteSelect.alpha = 1.0f;
	}
	
	/// <summary>
	/// true sets white text and a fully opaque icon; false sets deep gray text and an icon alpha of
	/// 0.3.
	/// </summary>
	public void SetReadNewsState(bool bClick)
	{
		if (bClick == true )
		{
			Util.SetLabelFontColor( gameObject, FontManager.FontColor.white );
			spriteIcon.alpha = 1.0f;
		}
		else
		{
			Util.SetLabelFontColor( gameObject, FontManager.FontColor.deepGray );
			spriteIcon.alpha = 0.3f;
		}
	}
}
