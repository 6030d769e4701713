/*
 * Handles the news screen's bulk actions: mark as read, delete the read items, and delete the item
 * shown in the detail pane. All three work on lNewsArray[0], and when the current tab is not 0
 * they filter by eCategory. Deletions record each serial in setDeleteNewsSrl and remove it from
 * setReadNewsSrl. They then call NewsInfo.DivineNewsData and redraw through
 * NewsListManager.UpdateNewsList.
 */
using UnityEngine;

using Constant;
using System.Collections.Generic;

public class News_ButtonController : MonoBehaviour {

    public NewsListManager newsListMgr;
    public NewsDetail newsDetail;

    void Start() 
    {
        // If "0_List" is absent, newsListMgr keeps the value assigned in the inspector.
        if (GameObject.Find("0_List"))
        {
            newsListMgr = GameObject.Find("0_List").GetComponent<NewsListManager>();
        }
    }
    
    void Update() 
    {
			
    }

    // Mark the news of the current tab as read
    public void AllReadNews()
    {
        List<NewsData> lNotReadNews = Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[0];

		// The tab index is compared directly with eCategory, so tab numbers must equal category
		// values.
		int	nTabindex = Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsTabIndex;

		// New Sprite Set False
		if (nTabindex == 0)
        {
			// Change all News data State
			foreach(NewsData newsdata in lNotReadNews)
			{
				newsdata.eNewsState = NEWS_STATE.NEWS_STATE_READ;
				Singleton<UserManager>.UniqueInstance.NewsInfo.setReadNewsSrl.Add(newsdata.nSerial);
			}

			// Every item is now read, so all six badges are hidden.
			for (int j=0; j<6; j++)
			{
                newsListMgr.arrSpriteNew[j].gameObject.SetActive(false);
			}
		}
		else
		{
			foreach(NewsData newsdata in lNotReadNews)
			{
				if (newsdata.eCategory == nTabindex)
				{
					newsdata.eNewsState = NEWS_STATE.NEWS_STATE_READ;
					Singleton<UserManager>.UniqueInstance.NewsInfo.setReadNewsSrl.Add(newsdata.nSerial);
				}
			}

            newsListMgr.arrSpriteNew[nTabindex].gameObject.SetActive(false);
        }
		
        newsListMgr.UpdateNewsList(nTabindex);
    }
    
    // Delete read news
    public void DeleteReadNews()
    {
        List<NewsData> lNotReadNews = Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[0];
        // Despite its name, this list collects the items that are kept.
        List<NewsData> lReadNews = new List<NewsData>();
		
        int nTabIndex = Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsTabIndex;
		
		// All Delete
		if (nTabIndex == 0)
		{
			foreach(NewsData news in lNotReadNews)
			{
				if (news.eNewsState != NEWS_STATE.NEWS_STATE_READ)
				{
					lReadNews.Add(news);
				}
				else
				{
					// A serial already in the delete set is still dropped from the list; it is
					// only logged.
					if( Singleton<UserManager>.UniqueInstance.NewsInfo.setDeleteNewsSrl.Add( news.nSerial ) == true )
					{
						Singleton<UserManager>.UniqueInstance.NewsInfo.setReadNewsSrl.Remove( news.nSerial );
					}
					else
					{
						Debug.LogError("Duplicate News !!!");
					}
				}
			}
		}
		// Category Delete
		else
		{
			foreach(NewsData news in lNotReadNews)
			{
				// An item is kept unless it is both in this category and read. Example on tab 2: a
				// read item of category 3 stays, an unread item of category 2 stays, and a read
				// item of category 2 is removed.
				if (news.eCategory != (byte)nTabIndex || news.eNewsState != NEWS_STATE.NEWS_STATE_READ)
				{
					lReadNews.Add(news);
				}
				else
				{
					if( Singleton<UserManager>.UniqueInstance.NewsInfo.setDeleteNewsSrl.Add( news.nSerial ) == true )
					{
						Singleton<UserManager>.UniqueInstance.NewsInfo.setReadNewsSrl.Remove( news.nSerial );
					}
					else
					{
						Debug.LogError("Duplicate News !!!");
					}

				}
			}
		}

		// The master list is replaced by a new List object, not edited in place.
		Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[0] = lReadNews;
		Singleton<UserManager>.UniqueInstance.NewsInfo.DivineNewsData();
		newsListMgr.UpdateNewsList(nTabIndex);
		
		newsDetail.OnOffDetailNews(false);
	}
	
    // Delete Now News 
    public void DeleteThisNews()
    {
		var	newsInfo	= Singleton<UserManager>.UniqueInstance.NewsInfo;

		// This needs an item open in the detail pane and a non-empty master list.
		if (newsDetail.detailNewsData == null || newsInfo.lNewsArray[0].Count == 0 )
		{
			Debug.Log("NewsDelete Error !!!!");
			return;
		}

		// The delete key comes from the detail view, and the item removed is the one with that serial.
		long	key	= newsDetail.detailNewsData.nSerial;

		// Delete Index Data
		if( newsInfo.setDeleteNewsSrl.Add( key ) == false )
		{
			Debug.Log("DictReadNewsSrl Contains Key");
			return;
		}

		// Delete Read Data
		newsInfo.setReadNewsSrl.Remove( key );

        // If no item has this serial, Find yields null and Remove removes nothing.
        NewsData newsData = newsInfo.lNewsArray[0].Find(n => n.nSerial == key);


        newsInfo.lNewsArray[0].Remove(newsData);
		
		newsInfo.DivineNewsData();
		
		newsListMgr.UpdateNewsList(newsInfo.gNewsTabIndex);
        
	}
}
