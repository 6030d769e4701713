/*
 * Routes a news item's link to one of the navigation bar buttons. On click it looks for the bar
 * entry whose "Background" sprite name equals strLink, sets the PvP screen's start tab from the
 * news type, then sends that entry an OnClick message. SetLinkButtonScale places the link icon and
 * stretches the background from the label's x position. arrNavigationBar is filled in Start, so
 * OnClick depends on Start having run first.
 */
using UnityEngine;

using Constant;

public class NewsLinkButton : MonoBehaviour {

	public	NewsData	newsData;
	public	string		strLink;
	public	GameObject	goLinkSprite;
	public	UILabel		labelLink;
	public	UISprite	spriteBack;

	public	int			iTestXPos = 242;

	public	GameObject	goHome;
	public	GameObject	goSquad;
	public	GameObject	goTraining;
	public	GameObject	goPVP;
	public	GameObject	goRanking;
	public	GameObject	goPVE;
	public	GameObject	goTrade;
	public	GameObject	goFacility;
	public	GameObject	goShop;
	public	GameObject	goFinance;
	public	GameObject	goClub;
	public	GameObject	goAchievment;
	
	public	GameObject[]	arrNavigationBar;

	void Start () 
	{
		// The order here is the order in which OnClick tests entries against strLink.
		arrNavigationBar	= 
			new GameObject[] { goHome, goSquad, goTraining, goPVP, goRanking, goPVE, goTrade, goFacility, goShop, goFinance,
				goClub, goAchievment };
	}
	void Update () {
		
		
	}

	void OnClick()
	{
		for( int i = 0; i < arrNavigationBar.Length; i++ )
		{
			// The loop does not break, so every entry whose sprite name matches is clicked.
			if( strLink == arrNavigationBar[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName )
			{
				// Normal league results map to tab 0, super league results to tab 1, and cup
				// results and all three friend-win types to tab 2; any other type falls back to
				// tab 0.
				switch( (NEWS_TYPE)newsData.tfNews.nType )
				{
				// Normal league match result
				case NEWS_TYPE.E_NEWS_NORMAL_LEAGUE_RESULT:
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 0;
					break;
					
				// Super league match result
				case NEWS_TYPE.E_NEWS_SUPER_LEAGUE_RESULT:
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 1;
					break;
					
				// Cup match result
				case NEWS_TYPE.E_NEWS_CUP_RESULT :
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 2;
					break;
				
				// Friend wins
				case NEWS_TYPE.E_NEWS_FRIEND_NORMALLEAGUE_WIN :   
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 2;
					break;
				
				case NEWS_TYPE.E_NEWS_FRIEND_SUPERLEAGUE_WIN :   
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 2;
					break;
				
				case NEWS_TYPE.E_NEWS_FRIEND_CUP_WIN :   
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 2;
					break;
					
				default :
					Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = 0;
					break;
				}
				
				// SendMessage invokes OnClick on the components of that bar object, as if it had
				// been clicked.
				arrNavigationBar[i].SendMessage("OnClick");
			}
		}
	}
	
	public	void SetLinkButtonScale()
	{
		labelLink.pivot = UIWidget.Pivot.Left;
		Vector3 labelPos = labelLink.transform.localPosition;
		float x = labelPos.x;
		x -= 13.0f;
		goLinkSprite.transform.localPosition = new Vector3(x, 1.5f, 0.0f);

		// Example: a label x of -100 gives x = -113, so the width is 113 * 2 + 40 = 266 and the
		// height stays 26.
		float fScale = x * 2.0f * -1.0f + 40.0f; 
		spriteBack.transform.localScale = new Vector3(fScale, 26.0f, 1.0f);
	}
}
