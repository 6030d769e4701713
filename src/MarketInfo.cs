/*
 * Holds the client side of the player market. It sends market requests to the server, and server
 * responses go through the On... methods, which update cached sell and bid lists per market type
 * and then call the listener for that type. Every per-type array is indexed by (int)market.E_TYPE.
 * The sell and bid lists stay null until UpdateMySellList and UpdateMyBidList set them, and the
 * register, bid, redeem, get and player-info handlers use them without a null check, so those
 * lists must be loaded first. The class also computes fees, commissions and minimum bid steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarketManager : Singleton<MarketManager> {
	// index is market::E_TYPE
	public delegate void onMarketListDelegate(int nPlayerID, int nPage, List<MarketPlayer> playerList);
	public delegate void onMarketBidDelegate( MyBidMarketPlayer myBidMarketPlayer );
	public delegate void onMarketPlayerInfoDelegate( MarketPlayer marketPlayer );
	public delegate void onMarketGetPlayerDelegate(long marketSrl);
	public delegate void onMarketGetMoneyDelegate( long marketSrl, int sellPrice, int playerID, int totalPrice, int commission);
	public delegate void onMarketRedeemPlayerDelegate( PlayerInfo info, long marketSrl );
	public delegate void onMarketRedeemMoneyDelegate( long marketSrl );
	public delegate void onMarketRegisterDelegate( MarketPlayer marketPlayer );
	public delegate void onScoutPlayerResultDelegate( PlayerInfo playerInfo );
#region DELEGATE
	/// <summary>
	/// These are listener slots, one per market type. The On... methods skip a slot that is null.
	/// </summary>
	public onMarketListDelegate[] 			onMarketList = new onMarketListDelegate[2];
	public onMarketRegisterDelegate[] 		onMarketRegister = new onMarketRegisterDelegate[2];
	public onMarketBidDelegate[] 		onMarketBid = new onMarketBidDelegate[2];
	public onMarketRedeemPlayerDelegate[] 	onMarketRedeemPlayer = new onMarketRedeemPlayerDelegate[2];
	public onMarketRedeemMoneyDelegate[] 	onMarketRedeemMoney = new onMarketRedeemMoneyDelegate[2];
	public onMarketGetMoneyDelegate[] 		onMarketGetMoney = new onMarketGetMoneyDelegate[2];
	public onMarketGetPlayerDelegate[]		onMarketGetPlayer = new onMarketGetPlayerDelegate[2];
	public onMarketPlayerInfoDelegate[] 	onMarketPlayerInfo = new onMarketPlayerInfoDelegate[2];
	/// <summary>
	/// This is a single slot, not one per type, and OnScoutPlayerResult calls it with no market
	/// type.
	/// </summary>
	public onScoutPlayerResultDelegate onScoutPlayerResult;
#endregion
#region Member Variables
	public static int AUCTION_REGISTER_FEE;				// 경매 등록 수수료
	public static int TRADE_REGISTER_FEE;					// 역경매 등록 수수료
	public static int MARKET_START_PRICE;					// 시장 최저 입찰 가격
	public static int MARKET_MINIMUM_USER_LEVEL;			// 구단 등급 정책 : 리그 온라인 및 2부 승격 이후 이용할 수 있게 한다.
	/// <summary>
	/// Caches weekly prices per market type, keyed by player ID. UpdateWeeklyPrice wipes both maps
	/// when the server day changes.
	/// </summary>
	private Dictionary<int, int>[] m_mMarketPlayerWeeklyPrice = new Dictionary<int, int>[2];		// 키 플레이어 ID, 값은 주급
	/// <summary>
	/// Holds the day of month of the last UpdateWeeklyPrice. It starts at 0, which no real day
	/// matches, so the first update always takes the reset path.
	/// </summary>
	private int m_nToday;			// 리프레시를 위해 기억해둠
	/// <summary>
	/// Stays null until the server list arrives through UpdateMyBidList. GetBidList turns null into
	/// an empty array.
	/// </summary>
	public List<MyBidMarketPlayer>[] m_MyBidList = new List<MyBidMarketPlayer>[2];
	public List<MarketPlayer>[] m_MySellList = new List<MarketPlayer>[2];
	public TradeUIController.E_TYPE m_eTradeSceneFirstTab;
	public TradeUIController.E_SUBTYPE m_eTradeSceneSecondTab;
	public long m_nTradeSceneFirstPlayerSrl;
	/// <summary>
	/// Set the first time checkAuctionAlert gets past its loaded-lists check and never reset in
	/// this class, so the expiry prompt is tried at most once per manager instance.
	/// </summary>
	bool showAuctionAlert;
#endregion
	public MarketManager() {
		m_nToday = 0;

		for (int i = 0; i < m_mMarketPlayerWeeklyPrice.Length; i++) {
			m_mMarketPlayerWeeklyPrice[i] = new Dictionary<int, int>();
		}

		ClearDelegates();
	}

	/// <summary>
	/// Replaces each array with a fresh one full of nulls instead of clearing it. This drops every
	/// registered handler at once, including onScoutPlayerResult.
	/// </summary>
	public void ClearDelegates() {
		onMarketList = new onMarketListDelegate[2];
		onMarketRegister = new onMarketRegisterDelegate[2];
		onMarketBid = new onMarketBidDelegate[2];
		onMarketRedeemPlayer = new onMarketRedeemPlayerDelegate[2];
		onMarketRedeemMoney = new onMarketRedeemMoneyDelegate[2];
		onMarketGetMoney = new onMarketGetMoneyDelegate[2];
		onMarketGetPlayer = new onMarketGetPlayerDelegate[2];
		onMarketPlayerInfo = new onMarketPlayerInfoDelegate[2];
		onScoutPlayerResult = null;
	}

	/// <summary>
	/// Asks the server for the weekly price of every player on the user's team, then schedules
	/// itself again one day later. With an empty team it returns before scheduling, so the daily
	/// cycle stops until something calls it again.
	/// </summary>
	public void RequestWeeklyPrice(int param = 0) {
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		int count = teamInfo.m_lPlayerList.Count;
		if(0 == count) {
			return;
		}

		Protocol.ECLIENTINTER protocol = Protocol.ECLIENTINTER.CI_MarketWeeklyPrice;
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(protocol);
		// Records the offset of the leading field so it can be overwritten after the first send.
		uint position = outPacket.Offset;
		// The packet holds a leading value of 0, then the player count, then each player ID.
		outPacket.Encode4(0);
		outPacket.Encode4(count);

		for (int i = 0; i < count; i++) {
			outPacket.Encode4(teamInfo.m_lPlayerList[i].nPlayerID);
		}

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);
		// Patches the leading value to 1 in place and sends the same packet again. The server
		// therefore gets two requests that differ only in that field.
		outPacket.EncodeAt1(1, position);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);
		
		DateTime now = ServerTimer.Now;
		DateTime reqTime = now.AddDays(1);
		// The span is always exactly one day, so 86400 seconds is passed as the timer delay.
		TimeSpan afterDay = reqTime - now;
		MonoSingleton<ServerTimer>.UniqueInstance.SetTimer(TimerElement.E_CODE.MarketWeeklyPrice, (float)afterDay.TotalSeconds, RequestWeeklyPrice );
		Debug.Log("[MarketManager] Next Request Weekly Price : " + afterDay);
	}

	/// <summary>
	/// Stores a price. When the server date's day of month differs from m_nToday, both type caches
	/// are cleared first. Example: last update on the 4th, now the 5th, so the caches are emptied
	/// and then this price is stored.
	/// </summary>
	public void UpdateWeeklyPrice(market.E_TYPE eType, int nPlayerID, int nPrice) {
		DateTime now = ServerTimer.Now;
		if(now.Day != m_nToday)
		{
			m_nToday = now.Day;

			for (int i = 0; i < m_mMarketPlayerWeeklyPrice.Length; i++) {
				m_mMarketPlayerWeeklyPrice[i].Clear();
			}
		}

		m_mMarketPlayerWeeklyPrice[(int)eType][nPlayerID] = nPrice;
	}

	/// <summary>
	/// Unknown player IDs, including those dropped by the daily reset, read as 0 instead of
	/// throwing.
	/// </summary>
	public int GetWeeklyPrice(market.E_TYPE eType, int nPlayerID) {
		try
		{
			return m_mMarketPlayerWeeklyPrice[(int)eType][nPlayerID];
		} catch(System.Collections.Generic.KeyNotFoundException)
		{
			return 0;
		}
	}

	/// <summary>
	/// Sorts the list in place by expiry date, earliest first, but only when a listener for that
	/// type exists. Without a listener the list is left unsorted and nothing is called.
	/// </summary>
	public void OnMarketList(market.E_TYPE eType, int nPlayerID, int nPage, List<MarketPlayer> playerList) {
		if(onMarketList[(int)eType] != null)
		{
			playerList.Sort(delegate (MarketPlayer first, MarketPlayer second) {
				return first.m_stExprieDate.CompareTo(second.m_stExprieDate);
			});

			onMarketList[(int)eType].Invoke(nPlayerID, nPage, playerList);
		}
	}

	/// <summary>
	/// Requests sell and bid lists for both types. The replies come back later through
	/// UpdateMySellList and UpdateMyBidList.
	/// </summary>
	public void RequestMarketMyList() {
		RequestMarketMySellList(market.E_TYPE.AUCTION);
		RequestMarketMySellList(market.E_TYPE.TRADE);
		RequestMarketMyBidList(market.E_TYPE.AUCTION);
		RequestMarketMyBidList(market.E_TYPE.TRADE);
	}

	private void RequestMarketMySellList(market.E_TYPE eType) {
		Protocol.ECLIENTINTER protocol = Protocol.ECLIENTINTER.CI_MarketMySellList;
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(protocol);
		outPacket.Encode4((int)eType);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);
	}
	
	private void RequestMarketMyBidList(market.E_TYPE eType) {
		Protocol.ECLIENTINTER protocol = Protocol.ECLIENTINTER.CI_MarketMyBidList;
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(protocol);
		outPacket.Encode4((int)eType);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);
	}

	/// <summary>
	/// Replaces the cached list with the server's, then lets checkAuctionAlert run now that one
	/// more list may be loaded.
	/// </summary>
	public void UpdateMyBidList(market.E_TYPE eType, List<MyBidMarketPlayer> bidList) {
		m_MyBidList[(int)eType] = bidList;

		checkAuctionAlert();
	}
	
	public void UpdateMySellList(market.E_TYPE eType, List<MarketPlayer> sellList) {
		m_MySellList[(int)eType] = sellList;

		checkAuctionAlert();
	}

	/// <summary>
	/// Waits until all four lists (sell and bid for each type) are non-null. It then checks once
	/// for an entry that expired long ago and offers to open the matching Trade tab.
	/// </summary>
	void checkAuctionAlert() {
		for(market.E_TYPE i=market.E_TYPE.AUCTION; i<market.E_TYPE.NUM; ++i) {
			if(m_MyBidList[(int)i] == null || m_MySellList[(int)i] == null) {
				return;
			}
		}

		if(showAuctionAlert == false) {
			//이때 팝업 뛰우기
			if(ExistExpirePlayer(30-7) == true) {
				market.E_TYPE type;
				// This runs only after ExistExpirePlayer found an expired entry, so a real date
				// comes back rather than DateTime.MaxValue, which AddDays(30) would reject.
				DateTime time = GetFirstExpireTime(out type);
				time = time.AddDays(30);
				string str = string.Empty;
				str = string.Format(StringTable.Get(400001),time.ToShortDateString());
				if(type == market.E_TYPE.AUCTION) {
					Util.AddMessageBox(str,MessageBox.TYPE.OK_CANCEL, GoAuction);
				}
				else {
					Util.AddMessageBox(str,MessageBox.TYPE.OK_CANCEL, GoTrade);
				}
			}

			// Set even when no prompt was shown, so later list updates skip the check.
			showAuctionAlert = true;
		}
	}

	/// <summary>
	/// Button handler that picks the auction tab and its my-market sub-tab, then loads the Trade
	/// scene. It leaves m_nTradeScenePlayerSrl unchanged.
	/// </summary>
	void GoAuction() {
		m_eTradeSceneFirstTab = TradeUIController.E_TYPE.AUCTION;
		m_eTradeSceneSecondTab = TradeUIController.E_SUBTYPE.MYMARKET; 
		Util.LoadLevel("Trade");
	}

	void GoTrade() {
		m_eTradeSceneFirstTab = TradeUIController.E_TYPE.TRADE;
		m_eTradeSceneSecondTab = TradeUIController.E_SUBTYPE.MYMARKET; 
		Util.LoadLevel("Trade");
	}

	/// <summary>
	/// Appends the new listing to the cached sell list, which must already have been set by
	/// UpdateMySellList.
	/// </summary>
	public void OnMarketRegister(market.E_TYPE eType, MarketPlayer player) {
		m_MySellList[(int)eType].Add(player);

		if(onMarketRegister[(int)eType] != null) {
			onMarketRegister[(int)eType](player);
		}
	}

	/// <summary>
	/// Merges a bid update by market serial. An existing entry is overwritten through the
	/// MyBidMarketPlayer Clone overload, which also copies m_nMyPrice. An unknown entry is added
	/// only when the current user is its top bidder. The listener is called either way.
	/// </summary>
	public void OnMarketBid(market.E_TYPE eType, MyBidMarketPlayer player) {
		MyBidMarketPlayer originData = null;

		foreach(MyBidMarketPlayer p in m_MyBidList[(int)eType])
		{
			if(p.m_nMarketSrl == player.m_nMarketSrl)
			{
				originData = p;
				break;
			}
		}

		if(null == originData)
		{
			if( player.m_nTopBidderCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN )
				m_MyBidList[(int)eType].Add(player);
		}
		else
		{
			originData.Clone(player);
		}

		if(onMarketBid[(int)eType] != null)
		{
			onMarketBid[(int)eType](player);
		}
	}

	/// <summary>
	/// Removes the listing with this serial from the sell list. The listener is called even when no
	/// entry matched.
	/// </summary>
	public void OnMarketRedeemPlayer(market.E_TYPE eType, PlayerInfo info, long marketSrl) {
		foreach(MarketPlayer p in m_MySellList[(int)eType])
		{
			if(p.m_nMarketSrl == marketSrl)
			{
				m_MySellList[(int)eType].Remove(p);
				// Leaving the foreach right after Remove is required, because continuing to
				// enumerate a List changed inside foreach throws InvalidOperationException.
				break;
			}
		}
		
		if(onMarketRedeemPlayer[(int)eType] != null) {
			onMarketRedeemPlayer[(int)eType](info, marketSrl);
		}
	}
	
	/// <summary>
	/// Unlike OnMarketRedeemPlayer, the listener here fires only when a matching bid entry was
	/// found and removed.
	/// </summary>
	public void OnMarketRedeemMoney(market.E_TYPE eType, long marketSrl, int redeemMoney) {
		foreach(MyBidMarketPlayer p in m_MyBidList[(int)eType])
		{
			if(p.m_nMarketSrl == marketSrl)
			{
				m_MyBidList[(int)eType].Remove(p);
				
				if(onMarketRedeemMoney[(int)eType] != null)
				{
					onMarketRedeemMoney[(int)eType](marketSrl);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Removes a won bid by serial. As with redeem money, the listener fires only on a match.
	/// </summary>
	public void OnMarketGetPlayer(market.E_TYPE eType, long marketSrl)
	{
		foreach(MyBidMarketPlayer p in m_MyBidList[(int)eType])
		{
			if(p.m_nMarketSrl == marketSrl)
			{
				m_MyBidList[(int)eType].Remove(p);
				
				if(onMarketGetPlayer[(int)eType] != null)
				{
					onMarketGetPlayer[(int)eType](marketSrl);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Takes the listing's player ID and current price, removes the listing, then passes those
	/// values to the listener along with the server's total and commission.
	/// </summary>
	public void OnMarketGetMoney(market.E_TYPE eType, long marketSrl, int totalPrice, int commision)
	{
		foreach(MarketPlayer p in m_MySellList[(int)eType])
		{
			if(p.m_nMarketSrl == marketSrl)
			{
				int nPlayerId = p.m_nPlayerId;
				int nPrice = p.m_nCurPrice;
				m_MySellList[(int)eType].Remove(p);
				
				if(onMarketGetMoney[(int)eType] != null)
				{
					onMarketGetMoney[(int)eType](marketSrl, nPrice, nPlayerId, totalPrice, commision);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Refreshes the first matching entry in both lists. Bid entries go through the base Clone,
	/// because the argument is a MarketPlayer, so their m_nMyPrice is kept.
	/// </summary>
	public void OnMarketPlayerInfo(market.E_TYPE eType, MarketPlayer marketPlayer)
	{
		for(int i = 0; i < m_MySellList[(int)eType].Count; i++)
		{
			MarketPlayer p = m_MySellList[(int)eType][i];
			
			if(p.m_nMarketSrl == marketPlayer.m_nMarketSrl)
			{
				p.Clone(marketPlayer);
				break;
			}
		}
		
		for(int i = 0; i < m_MyBidList[(int)eType].Count; i++)
		{
			MyBidMarketPlayer p = m_MyBidList[(int)eType][i];
			
			if(p.m_nMarketSrl == marketPlayer.m_nMarketSrl)
			{
				p.Clone(marketPlayer);
				break;
			}
		}
		
		if(onMarketPlayerInfo[(int)eType] != null)
		{
			onMarketPlayerInfo[(int)eType](marketPlayer);
		}
	}

	public void OnScoutPlayerResult(PlayerInfo playerInfo)
	{
		if(onScoutPlayerResult != null)
		{
			onScoutPlayerResult(playerInfo);
		}
	}

	/// <summary>
	/// Returns a percentage, not an amount. A price of 0 gives 0, below 100000 gives 10, below
	/// 300000 gives 15, below 600000 gives 20, and anything else gives 25. Example: 250000 gives
	/// 15.
	/// </summary>
	public int GetTradeMarketFee( int _price )
	{
		if( _price == 0 )
			return 0;

		int per = 25;

		if( _price < 100000 )
			per = 10;
		else if( _price < 300000 )
			per = 15;
		else if( _price < 600000 )
			per = 20;

		return per;
	}

	/// <summary>
	/// Returns the commission amount using integer division. Auction bands have inclusive upper
	/// limits: up to 100000 is 5%, up to 500000 is 10%, up to 1000000 is 15%, and above that 20%.
	/// Any other type pays a flat 7%. Examples: auction 200000 gives 20000, and trade 150 gives
	/// 1050/100 = 10.
	/// </summary>
	public int GetCommission(int _price, market.E_TYPE _marketType)
	{
		int per = 0;
		if(_marketType == market.E_TYPE.AUCTION)
		{
			per = 20;
			if(_price <= 100000)
			{	
				per = 5;
			}
			else if(_price <= 500000)
			{
				per = 10;
			}
			else if(_price <= 1000000)
			{
				per = 15;
			}
		}
		else
		{
			per = 7;
		}

		return _price * per / 100;
	}

	public void SetTradeSceneInfo( TradeUIController.E_TYPE _type, TradeUIController.E_SUBTYPE _subType, long _nPlayerSrl )
	{
		m_eTradeSceneFirstTab = _type;
		m_eTradeSceneSecondTab = _subType;
		m_nTradeSceneFirstPlayerSrl = _nPlayerSrl;
	}

	/// <summary>
	/// Returns a copy as an array, so later changes to the cached list do not affect it. An
	/// unloaded list yields an empty array.
	/// </summary>
	public MarketPlayer[] GetSellList(market.E_TYPE _eType)
	{
		if(m_MySellList[(int)_eType]!=null)
			return m_MySellList[(int)_eType].ToArray();
		return new MarketPlayer[0];
	}
	
	public MyBidMarketPlayer[] GetBidList(market.E_TYPE _eType)
	{
		if(m_MyBidList[(int)_eType]!=null)
			return m_MyBidList[(int)_eType].ToArray();
		return new MyBidMarketPlayer[0];
	}

	/// <summary>
	/// Returns true when any sell or bid entry of any type has expired and at least _deltaDay days
	/// have passed since its expiry. With the default of 0, any expired entry counts. Unloaded
	/// lists are skipped.
	/// </summary>
	public bool		ExistExpirePlayer(int _deltaDay = 0)
	{
		DateTime now = ServerTimer.Now;

		for(market.E_TYPE i=market.E_TYPE.AUCTION; i<market.E_TYPE.NUM; ++i) {
			if(m_MySellList != null && m_MySellList[(int)i] != null) {
				foreach(MarketPlayer p in m_MySellList[(int)i]) {
					if(p.IsExpire() == true) {
						if((now - p.m_stExprieDate).TotalDays >= _deltaDay) {
							return true;
						}
					}
				}
			}

			if(m_MyBidList != null && m_MyBidList[(int)i] != null) {
				foreach(MyBidMarketPlayer p in m_MyBidList[(int)i]) {
					if(p.IsExpire()) {
						if((now-p.m_stExprieDate).TotalDays >= _deltaDay) {
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Finds the earliest expiry among expired entries and reports its market type through _type.
	/// With nothing expired it returns DateTime.MaxValue and _type stays AUCTION. Because the
	/// comparison is strict, the first entry found wins on equal dates.
	/// </summary>
	DateTime GetFirstExpireTime(out market.E_TYPE _type) {
		_type = market.E_TYPE.AUCTION;
		DateTime ret = DateTime.MaxValue;

		for(market.E_TYPE i=market.E_TYPE.AUCTION; i<market.E_TYPE.NUM; ++i) {
			if(m_MySellList != null && m_MySellList[(int)i] != null) {
				foreach(MarketPlayer p in m_MySellList[(int)i]) {
					if(p.IsExpire() == true && p.m_stExprieDate < ret) {
						_type = i;
						ret = p.m_stExprieDate;
					}
				}
			}
			
			if(m_MyBidList != null && m_MyBidList[(int)i] != null) {
				foreach(MyBidMarketPlayer p in m_MyBidList[(int)i]) {
					if(p.IsExpire()) {
						if(p.m_stExprieDate < ret) {
							_type = i;
							ret = p.m_stExprieDate;
						}
					}
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// A price of 0 stays 0. Otherwise the step for the current price is added. Examples: 100000
	/// gives 101000, 100001 gives 105001, and 1000000 gives 1010000.
	/// </summary>
	public int GetMinBidPrice( int price )
	{
		if( price == 0 )
			return 0;
		return price + GetMinimumAddPrice( price );
	}

	// 최소금액 증가단위
	public int GetMinimumAddPrice( int _curPrice )
	{
		if( _curPrice <= 100000 )
			return 1000;
		if( _curPrice <= 999999 )
			return 5000;
		return 10000;
	}
}

public class MarketPlayer
{
	public enum E_STATE
	{
		NOT_EXPIRE,
		SUCCESS,
		FAIL
	}

	/// <summary>
	/// -1 marks an entry not yet filled from a packet, and IsValid tests for it.
	/// </summary>
	public long		m_nMarketSrl;
	public int 		m_nSellerCSN;
	
	public long		m_nPlayerSrl;
	public int 		m_nPlayerId;
	
	public int 		m_nStartPrice;

	public DateTime m_stStartDate;
	public DateTime m_stExprieDate;
	
	public int		m_nTopBidderCSN;
	public int 		m_nCurPrice;

	public MarketPlayer()
	{
		m_nMarketSrl 	= -1;
		m_nSellerCSN 	= 0;
		m_nPlayerSrl 	= 0;
		m_nPlayerId 	= 0;
		m_nStartPrice 	= 0;

		m_stStartDate 	= DateTime.Now;
		m_stExprieDate	= DateTime.Now;

		m_nTopBidderCSN	= 0;
		m_nCurPrice 	= 0;
	}

	/// <summary>
	/// Fields must be read in exactly this order to match the packet layout. MyBidMarketPlayer
	/// reads its extra price after them.
	/// </summary>
	public virtual void DecodeFrom(NetworkModule.InPacket iPacket)
	{
		m_nMarketSrl 	= (long)iPacket.Decode8();
		m_nSellerCSN	= (int)iPacket.Decode4();

		m_nPlayerSrl 	= (long)iPacket.Decode8();
		m_nPlayerId		= (int)iPacket.Decode4();
		
		m_nStartPrice	= (int)iPacket.Decode4();
		
		m_stStartDate 	= iPacket.DecodeDateTime(true);
		m_stExprieDate	= iPacket.DecodeDateTime(true);
		
		m_nTopBidderCSN = (int)iPacket.Decode4();
		m_nCurPrice		= (int)iPacket.Decode4();
	}

	public void Clone(MarketPlayer data)
	{
		m_nMarketSrl 	= data.m_nMarketSrl;
		m_nSellerCSN 	= data.m_nSellerCSN;
		m_nPlayerSrl 	= data.m_nPlayerSrl;
		m_nPlayerId		= data.m_nPlayerId;
		m_nStartPrice	= data.m_nStartPrice;
		m_stStartDate 	= data.m_stStartDate;
		m_stExprieDate	= data.m_stExprieDate;
		m_nTopBidderCSN = data.m_nTopBidderCSN;
		m_nCurPrice		= data.m_nCurPrice;
	}

	public bool IsValid()
	{
		return m_nMarketSrl > -1;
	}

	/// <summary>
	/// Seller's view: before expiry the state is NOT_EXPIRE. After expiry it is FAIL when no one
	/// bid (top bidder 0), otherwise SUCCESS.
	/// </summary>
	public MarketPlayer.E_STATE GetSellState() {
		if(ServerTimer.Now < m_stExprieDate) {
			return E_STATE.NOT_EXPIRE;
		}
		if(m_nTopBidderCSN == 0) {
			return E_STATE.FAIL;
		}
		return E_STATE.SUCCESS;
	}
	/// <summary>
	/// Buyer's view: after expiry the state is SUCCESS only when the current user is the top
	/// bidder.
	/// </summary>
	public MarketPlayer.E_STATE GetBuyState() {
		if (ServerTimer.Now < m_stExprieDate) {
			return E_STATE.NOT_EXPIRE;
		}
		if(m_nTopBidderCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN) {
			return E_STATE.SUCCESS;
		}
		return E_STATE.FAIL;
	}

	/// <summary>
	/// The comparison is strict, so at the exact expiry instant this returns false while
	/// GetSellState and GetBuyState already report a finished state.
	/// </summary>
	public bool IsExpire() {
		return m_stExprieDate < ServerTimer.Now;
	}

	public int GetPlayerId()
	{
		return m_nPlayerId;
	}
}

public class MyBidMarketPlayer : MarketPlayer
{
	public int m_nMyPrice;
	public MyBidMarketPlayer()
	{
		m_nMyPrice = 0;
	}

	public void Clone(MyBidMarketPlayer r)
	{
		base.Clone(r);
		m_nMyPrice = r.m_nMyPrice;
	}

	/// <summary>
	/// Extends the base layout with one trailing Decode4 value holding the user's price.
	/// </summary>
	public override void DecodeFrom(NetworkModule.InPacket iPacket)
	{
		base.DecodeFrom(iPacket);
		m_nMyPrice = (int)iPacket.Decode4();
	}
}
