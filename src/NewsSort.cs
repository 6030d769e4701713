/*
 * Reorders the current tab's list inside NewsInfo in place, then redraws it through
 * NewsListManager.UpdateNewsList. SortByState groups NEW items first, then NOREAD, then READ, and
 * sorts each group with NewsData's default comparer. SortByDate sorts the whole list with that
 * same comparer.
 */
using UnityEngine;
using System.Collections.Generic;

using Constant;

public class NewsSort : MonoBehaviour {

	public	NewsListManager		newsMgr;
	
	public	List<NewsData> lNew = new List<NewsData>();
	public	List<NewsData> lNotRead = new List<NewsData>();
	public	List<NewsData> lRead = new List<NewsData>();
	
	void Start () {
	
	}
	
	void Update () {
		
	}
	
	// Sort Read <-> No Read
	public void SortByState()
	{
		NewsInfo newsInfo = Singleton<UserManager>.UniqueInstance.NewsInfo;
		
		// These lists are reused on every call, so they must be emptied before they are refilled.
		lNew.Clear();
		lNotRead.Clear();
		lRead.Clear();
		
		List<NewsData> lSortNewsData = newsInfo.lNewsArray[newsInfo.gNewsTabIndex];
		
		foreach(NewsData data in lSortNewsData)
		{	
			if (data.eNewsState == NEWS_STATE.NEWS_STATE_NEW)
			{
				lNew.Add(data);
			}
			else if (data.eNewsState == NEWS_STATE.NEWS_STATE_NOREAD)
			{
				lNotRead.Add(data);
			}
			else if (data.eNewsState == NEWS_STATE.NEWS_STATE_READ )
			{
				lRead.Add(data);
			}
			else
			{
				// The target list is cleared only later, so an unknown state returns with the list
				// untouched and nothing redrawn.
				Debug.LogError("Not Correct NEWS STATE");
				return;
			}
		}
		
		lNew.Sort();
		lNotRead.Sort();
		lRead.Sort();
		
		// Rewriting the same List object stored in lNewsArray means any holder of that list sees
		// the new order.
		lSortNewsData.Clear ();
		lSortNewsData.AddRange( lNew );
		lSortNewsData.AddRange( lNotRead );
		lSortNewsData.AddRange( lRead );
		
		newsMgr.UpdateNewsList(newsInfo.gNewsTabIndex);
	}
	
	// Sort Date
	public void SortByDate()
	{
		NewsInfo newsInfo = Singleton<UserManager>.UniqueInstance.NewsInfo;
		
		List<NewsData> lSortNewsData = newsInfo.lNewsArray[newsInfo.gNewsTabIndex];
		lSortNewsData.Sort();
		
		newsMgr.UpdateNewsList(newsInfo.gNewsTabIndex);
	}
	
}
