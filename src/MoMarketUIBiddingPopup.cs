/*
 * Runs a bid popup for one market player in either auction or trade mode. SetData fills the shared
 * profile fields from the permanent player data, then hands off to AuctionPart or TradePart, and
 * each part shows its own sub-object and hides the other. Start waits for the end of the first
 * frame and then seeds the auction price maker with the minimum bid, so SetData must have run by
 * then. The bid button checks the price and the user's funds, sends CI_MarketBid and closes the
 * popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class MoMarketUIBiddingPopup : MonoBehaviour
{
	[Serializable]
	public class AuctionPart
	{
		[SerializeField] private UILabel							labelTitle;
		[SerializeField] private UILabel							labelWeeklyPrice;
		[SerializeField] private UILabel							labelCurrentBid;
		[SerializeField] private UILabel							labelButton;
		
		[SerializeField] private MarketPleaseBid					pleaseBid;
		/// <summary>
		/// This field is public because the outer class sets its starting price in Start and reads
		/// the chosen price when bidding.
		/// </summary>
		public MarketPriceMaker										priceMaker;
	
		[SerializeField] private GameObject							auctionObject;
		[SerializeField] private GameObject							tradeObject;

		public void Set(MarketPlayer marketPlayer)
		{
			auctionObject.SetActive(true);
			tradeObject.SetActive(false);

			labelTitle.stringId = 200177;
			labelButton.stringId = 200100;
			
			labelWeeklyPrice.text = Singleton<MarketManager>.UniqueInstance.GetWeeklyPrice(market.E_TYPE.AUCTION, marketPlayer.GetPlayerId()).ToString("N0");
			// "N0" formats with thousands separators and no decimals, so 1234567 shows as
			// 1,234,567 under an English culture.
			labelCurrentBid.text = marketPlayer.m_nCurPrice.ToString("N0");
			pleaseBid.StartEffect();
		}
	}

	[Serializable]
	public class TradePart
	{
		[SerializeField] private UILabel							labelTitle;
		[SerializeField] private UILabel							labelWeeklyPrice;
		[SerializeField] private UILabel							labelPrice;
		[SerializeField] private UILabel							labelFee;
		[SerializeField] private UILabel							labelButton;

		[SerializeField] private GameObject							auctionObject;
		[SerializeField] private GameObject							tradeObject;

		public void Set(MarketPlayer marketPlayer)
		{
			auctionObject.SetActive(false);
			tradeObject.SetActive(true);

			labelTitle.stringId = 200178;
			labelButton.stringId = 200179;
			
			labelWeeklyPrice.text = Singleton<MarketManager>.UniqueInstance.GetWeeklyPrice(market.E_TYPE.TRADE, marketPlayer.GetPlayerId()).ToString("N0");
			// The price and the fee are both shown with a leading "-", and the fee is computed
			// from the current price.
			labelPrice.text = "-" + marketPlayer.m_nCurPrice.ToString("N0");
			labelFee.text = "-" + Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(marketPlayer.m_nCurPrice).ToString("N0");
		}
	}
	
	[SerializeField] private UITexture				texPhoto;
	[SerializeField] private MoPreferedRole			role;
	[SerializeField] private UILabel				labelName;
	[SerializeField] private MoFlagUi				moFlagUi;

	[SerializeField] private UILabel				labelNation;
	[SerializeField] private UILabel				labelHeight;
	[SerializeField] private UILabel				labelWeight;
	[SerializeField] private PlayerFootUI			playerFoot;
	[SerializeField] private UILabel				labelAge;

	[SerializeField] private AuctionPart			auctionPart;
	[SerializeField] private TradePart				tradePart;

	private MarketPlayer							marketPlayer;
	private market.E_TYPE							marketType;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		// Only auction mode gets a starting price; trade mode bids at the fixed current price.
		if (marketType == market.E_TYPE.AUCTION)
		{
			auctionPart.priceMaker.SetPrice(Singleton<MarketManager>.UniqueInstance.GetMinBidPrice(marketPlayer.m_nCurPrice));
		}
	}

	public void SetData(market.E_TYPE _marketType, MarketPlayer _marketPlayer)
	{
		marketPlayer = _marketPlayer;
		marketType = _marketType;

		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(marketPlayer.GetPlayerId());

		if (tfPlayer == null)
		{
			// If the player is missing from the permanent data, the profile is left empty.
			// marketPlayer and marketType are already stored, though, so the buttons still act on
			// this listing.
			return;
		}
		
		int playerId = tfPlayer.GetPlayerId();
		
		texPhoto.gameObject.SetActive(false);
		SmallPlayerPhotoUi.Build(texPhoto, playerId, null);

		role.SetPosition(tfPlayer.GetPreferPosition());
		labelName.text = tfPlayer.GetFullName();

		TFCountry tfCountry = Singleton<TFPermanentData>.UniqueInstance.GetCountry(tfPlayer.GetNationality());
		moFlagUi.id = tfPlayer.GetNationality();
		// The nation label is empty when no country entry exists.
		labelNation.text = (tfCountry != null) ? tfCountry.sCountryName : string.Empty;

		labelHeight.text = string.Format(StringTable.Get(200119), tfPlayer.GetHeight());
		labelWeight.text = string.Format(StringTable.Get(200120), tfPlayer.GetWeight());

		playerFoot.Set(tfPlayer.GetFoot(), false);
		labelAge.text = tfPlayer.GetAge().ToString();

		// Any type other than AUCTION is treated as trade.
		if (marketType == market.E_TYPE.AUCTION)
		{
			auctionPart.Set(marketPlayer);
		}
		else
		{
			tradePart.Set(marketPlayer);
		}
	}
		
	private void OnClickBidding()
	{
		if (marketType == market.E_TYPE.AUCTION)
		{
			OnClickBiddingAuction();
		}
		else
		{
			OnClickBiddingTrade();
		}
	}

	private void OnClickBiddingAuction()
	{
		int biddingPrice = auctionPart.priceMaker.Price;
		
		// The bid must be higher than the current price and rise by at least the minimum step. For
		// example, with a current price of 1000, a step of 100 and a bid of 1050, the rise of 50
		// is too small, so the message asks for 1,100.
		if (biddingPrice <= marketPlayer.m_nCurPrice)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE);
			return;
		}
		
		int addPrice = Singleton<MarketManager>.UniqueInstance.GetMinimumAddPrice(marketPlayer.m_nCurPrice);

		if ((biddingPrice - marketPlayer.m_nCurPrice) < addPrice)
		{
			Util.AddMessageBox(string.Format(StringTable.Get(400002), (marketPlayer.m_nCurPrice + addPrice).ToString("N0")), 
				MessageBox.TYPE.OK);
			return;
		}
		
		// m_MyBidList is indexed by market type and searched by market serial, to find this user's
		// earlier bid on the same listing.
		MyBidMarketPlayer bidMarketPlayer = Singleton<MarketManager>.UniqueInstance.m_MyBidList[(int)marketType].Find(temp => temp.m_nMarketSrl == marketPlayer.m_nMarketSrl);

		// With an earlier bid, only the difference is needed. For example, a bid of 1200 over an
		// earlier 1000 needs 200 points; a first bid of 1200 needs all 1200.
		int realMoveMoney = (bidMarketPlayer != null) ? (biddingPrice - bidMarketPlayer.m_nMyPrice) : biddingPrice;

		if (realMoveMoney > Singleton<UserManager>.UniqueInstance.UserInfo.Point)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY);
			return;
		}

		SendBidPacket(biddingPrice);
	}

	private void OnClickBiddingTrade()
	{
		// A trade needs two checks: the fee is paid from Cash and the price from Point.
		int fee = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(marketPlayer.m_nCurPrice);

		if (Singleton<UserManager>.UniqueInstance.UserInfo.Cash < fee)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_TRADE_MARKET_FEE);
			return;
		}

		if (Singleton<UserManager>.UniqueInstance.UserInfo.Point < marketPlayer.m_nCurPrice)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY);
			return;
		}
		
		// A trade always sends the current price, unchanged.
		SendBidPacket(marketPlayer.m_nCurPrice);
	}
	
	private void SendBidPacket(int price)
	{
		// The packet layout is a 4-byte market type, an 8-byte market serial, then a 4-byte price.
		// The popup closes right after sending, without waiting for the reply.
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketBid);
		packet.Encode4((int)marketType);
		packet.Encode8(marketPlayer.m_nMarketSrl);
		packet.Encode4(price);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.IC_MarketBid);
		Destroy(gameObject);
	}
	
	private void OnClickPhoto()
	{
		// Destroy is deferred, so the lines below still run and open the info popup for this
		// player.
		Destroy(gameObject);

		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(marketPlayer.GetPlayerId());
		PlayerInfo searchInfo = new PlayerInfo(tfPlayer);
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(searchInfo, false);
	}
}
