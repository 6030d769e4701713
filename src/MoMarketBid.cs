/*
 * Drives one market tab for the market type set in the Inspector. Init hooks five per-type
 * MarketManager event arrays, so it must run before the server replies arrive. Start asks for the
 * first list page unless a list reply has already come in. Each reply is forwarded to
 * bidPlayerList, and a list reply also selects this tab and switches between the empty and
 * non-empty views. LateUpdate asks the list to check for expired entries every frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MoMarketBid : MonoBehaviour
{
	public TabController			tabController;
	public int						myTabIndex;
	public market.E_TYPE			marketType;
	
	public MoMarketBidPlayerList	bidPlayerList;
	
	public GameObject[]				goNotEmpty;
	public GameObject				goEmpty;

	/// <summary>
	/// Cleared by OnMarketList, so a list reply that lands before Start stops Start from sending a
	/// second request.
	/// </summary>
	private bool					needSearchPlayerAll = true;


	/*
	 *	@brief	초기화
	 */
	public void Init()
	{
		// Each event array is indexed by market type, so this component only receives events for
		// its own marketType.
		Singleton<MarketManager>.UniqueInstance.onMarketList				[(int)marketType]	+= OnMarketList;
		Singleton<MarketManager>.UniqueInstance.onMarketBid					[(int)marketType]	+= OnMarketBid;
		Singleton<MarketManager>.UniqueInstance.onMarketRedeemMoney			[(int)marketType]	+= OnMarketRedeemMoney;
		Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo			[(int)marketType]	+= OnMarketPlayerInfo;
		Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer		[(int)marketType]	+= OnMarketRedeemPlayer;
	}
	
	
	/*
	 *	@brief	초기화
	 */
	void Start()
	{
		if(needSearchPlayerAll == true)
		{
			// The request encodes the market type followed by the values 0 and 1, in that order.
			NetworkModule.OutPacket pck = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketList);
			pck.Encode4((int)marketType);
			pck.Encode4( 0 );
			pck.Encode4( 1 );

			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pck, Protocol.EINTERCLIENT.NUM_IC);
		}
	}
	
	
	/*
	 *	@brief	서버로부터 결과 받음. 선수 목록을 보여줘야 할 UI를 호출
	 */
	private void OnMarketList(int nPlayerID, int nPage, List<MarketPlayer> playerList)
	{
		needSearchPlayerAll = false;

		// Selecting the tab on every list reply brings this view forward whenever fresh data
		// arrives.
		tabController.OnClickTab(myTabIndex);
		
		this.bidPlayerList.UpdatePlayerList(marketType, nPlayerID, nPage, playerList);
		
		// An empty list shows goEmpty and hides every goNotEmpty object; a non-empty list does the
		// reverse.
		bool isEmpty = playerList.Count == 0;
	
		goEmpty.SetActive(isEmpty);
	
		for( int i=0; i<goNotEmpty.Length; ++i )
		{
			goNotEmpty[i].SetActive(!isEmpty);	
		}
	}

	
	/*
	 *	@brief	서버로부터 응찰 결과 받음
	 */
	private void OnMarketBid(MyBidMarketPlayer player)
	{
		// A bid result is passed where a MarketPlayer is expected, so it refreshes the row the
		// same way a player-info reply does.
		OnMarketPlayerInfo(player);
	}
	
	
	/*
	 *	@brief	서버로부터 자금 회수 결과 받음
	 */
	private void OnMarketRedeemMoney(Int64 marketSrl)
	{
		bidPlayerList.UpdateMarketPlayer(marketType, marketSrl);
	}

	
	/*
	 *	@brief	서버로부터 선수 정보 받음.
	 */
	private void OnMarketPlayerInfo(MarketPlayer player)
	{
		bidPlayerList.UpdateMarketPlayer(marketType, player);
	}
	
	
	/*
	 *	@brief	서버로부터 낙찰 결과 받음
	 */
	private void OnMarketRedeemPlayer(PlayerInfo info, Int64 marketSrl)
	{
		bidPlayerList.RemoveMarketBidPlayer(marketSrl);
	}
	
	
	void LateUpdate()
	{
		bidPlayerList.CheckExpiredMarketBidPlayers();
	}
}
