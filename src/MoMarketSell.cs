/*
 * Connects the sell screen's player list to MarketManager events for both market slots, 0 and 1.
 * Registering a player removes its row, redeem and scout results add a row, and a get-player event
 * reloads the whole list. When the screen is destroyed during play, it clears the manager's
 * delegates and resets the trade scene to auction buy.
 */
using UnityEngine;

public class MoMarketSell : MonoBehaviour
{
	[SerializeField] private MoMarketSellPlayerList			sellPlayerList;
	
	private bool											isQuitting;
	
	private void Awake()
	{
		// Both indices are subscribed, so the list reacts to events from either market type.
		Singleton<MarketManager>.UniqueInstance.onMarketRegister[0] += OnMarketRegister;
		Singleton<MarketManager>.UniqueInstance.onMarketRegister[1] += OnMarketRegister;

		Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[0] += sellPlayerList.AddPlayer;
		Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[1] += sellPlayerList.AddPlayer;
		
		Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[0] += sellPlayerList.RefreshPlayerList;
		Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[1] += sellPlayerList.RefreshPlayerList;

		Singleton<MarketManager>.UniqueInstance.onScoutPlayerResult += sellPlayerList.AddPlayer;
	}

	private void OnApplicationQuit()
	{
		// Unity calls OnApplicationQuit before OnDestroy when the app exits, so this flag limits
		// the cleanup to in-game destruction.
		isQuitting = true;
	}
	
	private void OnDestroy()
	{
		if (isQuitting != true)
		{
			// The Awake subscriptions are not removed one by one; the manager's delegates are
			// cleared as a whole.
			Singleton<MarketManager>.UniqueInstance.ClearDelegates();
			Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo(TradeUIController.E_TYPE.AUCTION, TradeUIController.E_SUBTYPE.BUY, 0);
		}
	}

	private void OnMarketRegister(MarketPlayer player)
	{
		// A registered player is no longer sellable, so its row is found by player serial and
		// removed.
		sellPlayerList.RemovePlayer(player.m_nPlayerSrl);
	}
}
