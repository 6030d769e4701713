/*
 * Fills the news grid for one tab and keeps the per-tab "new" badges in line with
 * NewsInfo.lNewsArray. Switching away from a non-zero tab first turns that tab's NEW items into
 * NOREAD. It then rebuilds one prefab row per item, repositions the grid and records the tab in
 * gNewsTabIndex. Badge sprites in arrSpriteNew are indexed by tab, matching the first six lists of
 * lNewsArray.
 */
using UnityEngine;
using Constant;

using System.Collections.Generic;

public class NewsListManager : MonoBehaviour {
	
	public F1GridHelper newsGrid;
	
	public UISprite spriteAll;
	public UISprite spriteNotice;
	public UISprite spriteMatch;
	public UISprite spritePlayer;
	public UISprite spriteFriend;
	public UISprite spriteManagement;

	public UISprite[] arrSpriteNew;

	public int nNowType;
	
	void Start () {
	}
	
	/// <summary>
	/// Awake builds arrSpriteNew before CheckNewIcon indexes into it.
	/// </summary>
	void Awake()
	{
		// StartSprite
		arrSpriteNew = new UISprite[]{ spriteAll, spriteNotice, spriteMatch, spritePlayer, spriteFriend, spriteManagement };
		CheckNewIcon();
	}

	void Update () {
		
	}
	
	// View new news list by type
	public void UpdateNewsList(int nType)
	{
		// nNowType starts at 0, so leaving tab 0 never demotes NEW items.
		if (nNowType != 0)
		{
			// Change No Read News State
			List<NewsData> newsArray = Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[nNowType];
			if (newsArray == null)
			{
				Debug.LogError("News Update News List News List is NULL ");
				return;
			} 

			for (int i=0; i<newsArray.Count; i++)
			{
				if (newsArray[i].eNewsState == NEWS_STATE.NEWS_STATE_NEW)
				{
					newsArray[i].eNewsState = NEWS_STATE.NEWS_STATE_NOREAD;
				}
			}

			CheckNewIcon();
		}

		nNowType = nType;

		newsGrid.RemoveChild();
		
		List<NewsData> lNewData = Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[nType];
		
		// A null list for the new tab leaves the grid empty instead of failing.
		if (lNewData != null)
		{
			for(int i = 0; i<lNewData.Count; i++)
			{
				CreateNewsPrefab(i,lNewData[i]);
			}
		}
		
		newsGrid.Reposition();
		
		NewsGridManager gridMgr = newsGrid.GetComponent<NewsGridManager>();
		// The two assignments leave the value unchanged in arithmetic, but each one passes through
		// the scroll bar's scrollValue setter.
		gridMgr.scrollBar.scrollValue+= 0.01f;
		gridMgr.scrollBar.scrollValue-= 0.01f;
		Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsTabIndex = nType;
	}
	
	// Create prefab by data
	public void CreateNewsPrefab(int iListIndex, NewsData newsData)
	{
		GameObject goPrefab = GameObject.Instantiate(Resources.Load("Prefabs/NewsScene_Prefab")) as GameObject;
		goPrefab.transform.parent = newsGrid.transform;
		goPrefab.transform.localPosition = new Vector3(0, 0, 0);
		// The name is zero-padded to three digits, e.g. index 7 becomes "News007".
		// News_ListController.Start finds rows by this name.
		goPrefab.name = "News" + iListIndex.ToString("D3");
		goPrefab.transform.localScale = new Vector3(1, 1, 1);
		
		News_DataSetter pfSetter = goPrefab.GetComponent<News_DataSetter>();
		pfSetter.SetNewsData(newsData, iListIndex);
	}
	
	// Check New Icon 
	public void CheckNewIcon(int iIndex)
	{
		// Returns at the first NEW item, so the badge shows whenever at least one item in the tab
		// is NEW.
		List<NewsData> lNewData = Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[iIndex];
		
		for (int i=0; i<lNewData.Count; i++)
		{
			if (lNewData[i].eNewsState == NEWS_STATE.NEWS_STATE_NEW)
			{
				arrSpriteNew[iIndex].gameObject.SetActive(true);
				return;
			}
		}

		arrSpriteNew[iIndex].gameObject.SetActive(false);
	}
	
	public void CheckNewIcon()
	{
		// Each tab's badge follows the last item checked until a NEW item stops the scan. An empty
		// list leaves that badge as it was.
		for (int i=0; i< 6; i++)
		{
			List<NewsData> lNewData = Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray[i];
			
			for (int j=0; j<lNewData.Count; j++)
			{
				if (lNewData[j].eNewsState == NEWS_STATE.NEWS_STATE_NEW)
				{
					arrSpriteNew[i].gameObject.SetActive(true);
					break;
				}
				else
				{
					arrSpriteNew[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
