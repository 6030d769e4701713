/*
 * Row for a market listing the current user has bid on, extending the shared auction row with bid
 * state. SetMyBidMarketPlayer resets the row, applies the auction or trade layout, then passes the
 * player to SetMarketPlayer. In auctions, an outbid row expands with a second line showing the
 * user's own bid. When the timer ends, the row shows a win or a loss and the matching follow-up
 * button. The handlers send bid, get-player or redeem packets, or open the get-player popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NetworkModule;
using Protocol;

public class MarketMyAuctionBuyPlayer : MarketMyAuctionPlayer
{
	public F1GridMargin gridMargin;
	
	public UILabel priceLabel;
	public UIImageButton getPlayerBtn;

	public UIImageButton bg;
	/// <summary>
	/// Index 0 is the normal background scale; index 1 is the expanded one, used while someone else
	/// holds the top bid.
	/// </summary>
	public Vector3[] bgScale;

	public MarketGetPlayerPopup popup;

	[System.Serializable]
	public class AuctionPart
	{
		public UIImageButton bidBtn;
		public UIImageButton getPointBtn;
		public MarketPriceMaker inputBid;
		public UISprite spriteStatus;
		public GameObject go2ndLine;
		public UILabel mypriceOn2nd;
		
		public void Set(bool isExpanded, MyBidMarketPlayer player)
		{
			inputBid.gameObject.SetActive(true);
			// The bid input starts at the minimum allowed bid over the current price.
			inputBid.SetPrice(Singleton<MarketManager>.UniqueInstance.GetMinBidPrice(player.m_nCurPrice));
			bidBtn.gameObject.SetActive(true);
			getPointBtn.gameObject.SetActive(false);
			
			if (isExpanded)
			{
				go2ndLine.SetActive(true);
				mypriceOn2nd.text = player.m_nMyPrice.ToString("N0");
			}
			else
			{
				go2ndLine.SetActive(false);
			}
			
			spriteStatus.spriteName = (isExpanded) ? "highestbidder_non" : "highestbidder";

			int key = (spriteStatus.spriteName == "highestbidder_non") ? 92000304 : 92000303;
			string s = Singleton<StringTable>.UniqueInstance.GetString(key);
			spriteStatus.SendMessage("SetTooltipData", s, SendMessageOptions.DontRequireReceiver);
		}
		
		public void Expired(bool isWin)
		{
			go2ndLine.SetActive(false);
			inputBid.gameObject.SetActive(false);
			bidBtn.gameObject.SetActive(false);
			
			if (isWin)
			{
				spriteStatus.spriteName = "highestbidder_success";
				
				string s = Singleton<StringTable>.UniqueInstance.GetString(92000305);
				spriteStatus.SendMessage("SetTooltipData", s, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				spriteStatus.spriteName = "highestbidder_non";
				string s = Singleton<StringTable>.UniqueInstance.GetString(92000304);
				spriteStatus.SendMessage("SetTooltipData", s, SendMessageOptions.DontRequireReceiver);

				getPointBtn.gameObject.SetActive(true);
			}
		}
	}
	public AuctionPart auctionPart;
	
	public MyBidMarketPlayer myBidMarketPlayer;

	IEnumerator Start()
	{
		// Waits for the end of the first frame, then resets the auction bid input to the minimum
		// bid; myBidMarketPlayer must be set by then.
		yield return new WaitForEndOfFrame();
		
		if (marketType == market.E_TYPE.AUCTION)
		{
			auctionPart.inputBid.SetPrice(Singleton<MarketManager>.UniqueInstance.GetMinBidPrice(myBidMarketPlayer.m_nCurPrice));
		}
	}
	
	public void SetMyBidMarketPlayer(market.E_TYPE eType, MyBidMarketPlayer player)
	{
		myBidMarketPlayer = player;
		
		gridMargin.mHeight = 0;		// top margin
		priceLabel.color = Color.white;
		getPlayerBtn.gameObject.SetActive(false);
		
		if (eType == market.E_TYPE.AUCTION)
		{
			_SetAuctionMyBidMarketPlayer(player);
		}
		else if (eType == market.E_TYPE.TRADE)
		{
			_SetTradeMyBidMarketPlayer(player);
		}

		SetMarketPlayer(eType, player);
	}
	
	void _SetAuctionMyBidMarketPlayer(MyBidMarketPlayer player)
	{
		// Expanded means someone else holds the top bid, so the user's bid is shown in gray on the
		// expanded background; as top bidder it is shown in green.
		bool isExpanded = (player.m_nTopBidderCSN != Singleton<UserManager>.UniqueInstance.UserInfo.CSN);

		UpdateBg(isExpanded);

		if (isExpanded)
		{
			priceLabel.color = FontManager.FontColor.gray;
		}
		else
		{
			priceLabel.color = FontManager.FontColor.green;
		}
		
		priceLabel.text = player.m_nMyPrice.ToString("N0");
		auctionPart.Set(isExpanded, player);
	}
	
	void _SetTradeMyBidMarketPlayer(MyBidMarketPlayer player)
	{
		UpdateBg(false);
		
		int fee = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(player.m_nCurPrice);
		// In trade, the price column shows the fee computed from the current price rather than the
		// user's bid, and the get-player button is available at once.
		priceLabel.text = fee.ToString("N0");

		nowPrice.color = FontManager.FontColor.green;
		getPlayerBtn.gameObject.SetActive(true);
	}
	
	public override void OnTimerExpired()
	{
		UpdateBg(false);
		
		remainTime.timeLabel.text = "End";
		
		// The win is decided by the last known top bidder on marketPlayer, compared with the
		// user's CSN.
		bool isWin = marketPlayer.m_nTopBidderCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
		
		auctionPart.Expired(isWin);
		
		if (isWin)
		{
			getPlayerBtn.gameObject.SetActive(true);
			remainTime.timeLabel.color = FontManager.FontColor.green;
			priceLabel.color = FontManager.FontColor.green;
		}
		else
		{
			remainTime.timeLabel.color = Color.red;
			priceLabel.color = Color.red;
		}
	}

	void UpdateBg(bool isExpanded)
	{
		// Collider size and center follow the background so the clickable area matches; when
		// expanded, the center moves by the negated local y of the background.
		bg.target.transform.localScale = bgScale[isExpanded ? 1 : 0];
		bg.UpdateImage();
		
		BoxCollider bc = bg.GetComponent<BoxCollider>();
		bc.size = bg.target.transform.localScale;
		
		Vector3 vC = bc.center;
		vC.y = isExpanded ? -bg.target.transform.localPosition.y : 0f;
		bc.center = vC;
		
		// Negative margin equal to the background height, so a height of 80 gives -80.
		gridMargin.mHeight = -bg.target.transform.localScale.y;		// Spacing
	}	
	
	void OnGetPlayerBtnClicked(GameObject go)
	{
		popup.Set(marketType, marketPlayer);
		popup.gameObject.SetActive(true);
	}
	
	void OnRedeemMoneyBtnClicked(GameObject go)
	{
		NetworkModule.OutPacket PACKET_SEND = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketRedeemMoney);
		PACKET_SEND.Encode4((int)marketType);
		PACKET_SEND.Encode8(marketPlayer.m_nMarketSrl);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(PACKET_SEND, Protocol.EINTERCLIENT.IC_MarketRedeemMoney);
	}
	
	void OnBidBtnClicked(GameObject go)
	{
		int inputPrice = auctionPart.inputBid.Price;
		
		// Checks run in order; the first failure shows a message and nothing is sent.
		if (inputPrice <= marketPlayer.m_nCurPrice)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE);
			return;
		}
		
		if (marketType == market.E_TYPE.AUCTION)
		{
			int min = Singleton<MarketManager>.UniqueInstance.GetMinimumAddPrice(marketPlayer.m_nCurPrice);
			// Example: with a current price of 1000 and a minimum step of 100, 1050 is rejected
			// and the message names 1,100.
			if (inputPrice - marketPlayer.m_nCurPrice < min)
			{
				Util.AddMessageBox(string.Format(StringTable.Get(92000139), (marketPlayer.m_nCurPrice + min).ToString("N0")));
				return;
			}
		}
		
		// Only the raise over the user's previous bid must be covered: with a previous bid of 800,
		// bidding 1100 needs 300 points.
		if (inputPrice - myBidMarketPlayer.m_nMyPrice > Singleton<UserManager>.UniqueInstance.UserInfo.Point)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY);
			return;
		}

		if (Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL);
			return;
		}
		
		NetworkModule.OutPacket PACKET_SEND = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketBid);
		PACKET_SEND.Encode4((int)marketType);
		PACKET_SEND.Encode8(marketPlayer.m_nMarketSrl);
		PACKET_SEND.Encode4(inputPrice);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(PACKET_SEND, Protocol.EINTERCLIENT.IC_MarketBid);
	}
}
