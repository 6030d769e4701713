/*
 * Chooses the starting tabs of the trade screen. The top tab comes from MarketManager. The sub-tab
 * inside that tab's content is forced to 1 when a player serial is pending, and otherwise comes
 * from the stored second tab. The class also shows the bidding notice on request.
 */
using UnityEngine;

public class TradeUIController : MonoBehaviour
{
	public enum E_TYPE
	{
		AUCTION = 0,
		TRADE = 1,
		SCOUT = 2,
		RECYCLE = 3,
	}

	public enum E_SUBTYPE
	{
		BUY = 0,
		SELL = 1,
		MYMARKET = 2
	}

	void Awake()
	{
		TabController rTabController = transform.FindChild("1_Panel_TopMenuButton").GetComponent<TabController>();

		if (rTabController == null)
		{
			Debug.LogError("[TradeUIController::Awake] tabController is null.");
		}

		rTabController.startIndex = (int)MarketManager.UniqueInstance.m_eTradeSceneFirstTab;

		TabClickReceiver rTabClickrecevier = gameObject.GetComponent<TabClickReceiver>();

		if (rTabClickrecevier != null)
		{
			// tabContents is indexed by the top tab's start index, so it needs an entry for every
			// tab that MarketManager can choose first.
			TabController rTabControllerInTabContents = rTabClickrecevier.tabContents[rTabController.startIndex].GetComponentInChildren<TabController>();

			if (rTabControllerInTabContents != null)
			{
				rTabControllerInTabContents.startIndex = MarketManager.UniqueInstance.m_nTradeSceneFirstPlayerSrl != 0 ? 1 :	// 방출되어서 Market에서 팔리고 있는 선수가 있으면 MyMarket의 Panel_Contract를 보여준다.
													(int)MarketManager.UniqueInstance.m_eTradeSceneSecondTab;
			}
		}
	}

	// 입찰 Notice
	public MarketBiddingNotice BiddingNotice;
	public void ShowBiddingNotice(GameObject _obj, string _s)
	{
		BiddingNotice.gameObject.SetActive(true);
		BiddingNotice.SetData(_obj, _s);
	}
}
