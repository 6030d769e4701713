/*
 * Connects the market sell screen to MarketManager events and keeps one row selected at a time.
 * Awake subscribes for both trade and auction, whatever marketType is set to: registrations go to
 * OnMarketRegister, while redeems, scout results and get-player events update sellPlayerList.
 * OnPlayerClicked toggles the selection and sends its PlayerInfo to sellInfo, or sends an empty
 * one when the row is deselected. When the object is destroyed outside application quit, the
 * manager's delegates are cleared and its trade scene state is reset to auction buy.
 */
using UnityEngine;

public class MarketSell : MonoBehaviour
{
	public market.E_TYPE marketType;
	public MarketSellPlayerList sellPlayerList;
	public MarketAuctionSellInfo sellInfo;
	
	private MarketMyPlayer	selMarketMyPlayer		= null;
	private bool			isQuitting				= false;
	
	void Awake()
	{
		Singleton<MarketManager>.UniqueInstance.onMarketRegister[(int)market.E_TYPE.TRADE] += OnMarketRegister;
		Singleton<MarketManager>.UniqueInstance.onMarketRegister[(int)market.E_TYPE.AUCTION] += OnMarketRegister;
		Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[(int)market.E_TYPE.TRADE] += sellPlayerList.AddPlayer;
		Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[(int)market.E_TYPE.AUCTION] += sellPlayerList.AddPlayer;
		Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[(int)market.E_TYPE.TRADE] += sellPlayerList.RefreshPlayerList;
		Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[(int)market.E_TYPE.AUCTION] += sellPlayerList.RefreshPlayerList;
		Singleton<MarketManager>.UniqueInstance.onScoutPlayerResult += sellPlayerList.AddPlayer;
	}
	
	void OnApplicationQuit()
	{
		isQuitting = true;
	}
	
	void OnDestroy()
	{
		if(!isQuitting)
		{
			Singleton<MarketManager>.UniqueInstance.ClearDelegates();
			Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo(TradeUIController.E_TYPE.AUCTION, TradeUIController.E_SUBTYPE.BUY, 0);
		}
	}
	
	public void OnPlayerClicked(GameObject go)
	{
		// The click arrives from a child object of the row, so the MarketMyPlayer component is
		// read from its parent.
		MarketMyPlayer player = go.transform.parent.GetComponent<MarketMyPlayer>();
		
		if (player == selMarketMyPlayer)
		{
			selMarketMyPlayer.SetSelectState(false);
			selMarketMyPlayer = null;
			sellInfo.OnPlayerSelected(new PlayerInfo());
		}
		else
		{
			if (selMarketMyPlayer != null)
				selMarketMyPlayer.SetSelectState(false);
			
			selMarketMyPlayer = player;
			player.SetSelectState(true);
			sellInfo.OnPlayerSelected(player.playerInfo);
		}
	}

	void OnMarketRegister(MarketPlayer player)
	{
		// Selection is cleared only when the registered serial matches the selected row; the row
		// with that serial is removed in either case.
		if (selMarketMyPlayer != null && selMarketMyPlayer.playerInfo.nPlayerSrl == player.m_nPlayerSrl)
		{
			selMarketMyPlayer.SetSelectState(false);
			selMarketMyPlayer = null;
			sellInfo.OnPlayerSelected(new PlayerInfo());
		}
		
		sellPlayerList.RemovePlayer(player.m_nPlayerSrl);
	}	
}
