/*
 * Fills one row of the market list from a MarketPlayer and handles its buttons. SetMarketPlayer
 * stores the listing and its market type and looks up the static player record. It fills the
 * shared labels, then fills the auction part (a bid-status icon) or the trade part (a fee label),
 * depending on type. The clicks open a bidding popup, gated by manager level, or a player-info
 * popup, and both use the stored listing.
 */
using UnityEngine;

public class MoMarketBidPlayer : MonoBehaviour
{
    [System.Serializable]
    public class AuctionPart
    {
        public UISprite status;

        public void Set(MarketPlayer player)
        {
            int nMyCSN = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;

            // When the current user is the top bidder the icon shows the leading sprite; otherwise
            // it depends on whether the user has a bid on this listing.
            if (player.m_nTopBidderCSN == nMyCSN)
            {
                status.gameObject.SetActive(true);
                status.spriteName = @"highestbidder";

                string toolTipKey = Singleton<StringTable>.UniqueInstance.GetString(92000303); //최고 입찰가입니다

                status.SendMessage("SetTooltipData", toolTipKey, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
				bool doShow = false;

				// Only the auction bid list is scanned, and a match counts only when the user's
				// own price is non-zero; a match with price 0 leaves the icon hidden.
				foreach (MyBidMarketPlayer myBidPlayer in Singleton<MarketManager>.UniqueInstance.m_MyBidList[(int)market.E_TYPE.AUCTION])
				{
					if (myBidPlayer.m_nMarketSrl == player.m_nMarketSrl && myBidPlayer.m_nMyPrice != 0)
					{
						doShow = true;

						break;
					}
				}

				if( true == doShow )
				{
					status.gameObject.SetActive(true);
					status.spriteName = @"highestbidder_non";

					string toolTipKey = Singleton<StringTable>.UniqueInstance.GetString(92000304); //입찰에서 밀렸습니다

					status.SendMessage("SetTooltipData", toolTipKey, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					status.gameObject.SetActive(false);
				}
			}
		}

	}

	[System.Serializable]
	public class TradePart
	{
		public UILabel feeLabel;

		public void Set(MarketPlayer player)
		{
			// MarketManager computes the fee from the current price, and "N0" prints it with group
			// separators and no decimals, e.g. 1234567 as 1,234,567 in an invariant-style culture.
			long fee = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(player.m_nCurPrice);
			feeLabel.text = fee.ToString("N0");
		}
	}
	
    [SerializeField]
    private MoPreferedRole role;
    
    [SerializeField]
    private UILabel labelName;
    
    [SerializeField]
    private GradeStar gradeStar;
    
    [SerializeField]
    private UILabel labelNowPrice;
    
    [SerializeField]
    private RemainTimeUpdater remainTime;
    

	public AuctionPart auctionPart;
	public TradePart tradePart;
    public MarketPlayer marketPlayer;
    
    /// <summary>
    /// Kept from the last SetMarketPlayer call so the bidding popup opens for the same market.
    /// </summary>
    private market.E_TYPE marketType;

	
	/*
	 *	@brief	선수 정보 설정
	 */
	public void SetMarketPlayer(market.E_TYPE eType, MarketPlayer player)
	{
		// The listing and type are stored before the table lookup, so the buttons use the new
		// listing even when the lookup fails below.
		marketPlayer = player;
		marketType = eType;

		TFPlayer table = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(player.m_nPlayerId);

		// With no table record the method returns early and leaves every label, star and sub-part
		// showing what it held before.
		if( table == null )
			return;
		
		role.						SetPosition(table.GetPreferPosition());
		
		Util.ShortenLabelText( labelName, table.GetFullName(), "..." );

		gradeStar.					SetGrade(table.GetPlayerScoreSum());
		
		labelNowPrice.				text = marketPlayer.m_nCurPrice.ToString("N0");

		remainTime.SetExpireTime(player.m_stExprieDate);

		// Only AUCTION and TRADE fill a sub-part; any other type leaves both parts untouched.
		if (eType == market.E_TYPE.AUCTION)
		{
			auctionPart.Set(player);
		}
		else if (eType == market.E_TYPE.TRADE)
		{
			tradePart.Set(player);
		}
	}
	
	
	private void OnClickBidding()
	{
        // 매니저 레벨 체크
		if( Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel < (uint)MarketManager.MARKET_MINIMUM_USER_LEVEL )
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL);
			return;
		}

		// The popup prefab is loaded by resource path each click and gets the row's market type
		// and listing through SetData.
		GameObject popupGO = Instantiate(Resources.Load("Prefabs/Popup/M_MarketBiddingPopup")) as GameObject;
		if (popupGO != null)
		{
			popupGO.GetComponent<MoMarketUIBiddingPopup>().SetData(marketType, marketPlayer);
		}
		else
		{
			Util.Error("[MoMarketBidPlayer::OnClickBidding]", "popup is null");
		}
	}
	
	
	private void OnClickNameButton()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(marketPlayer.GetPlayerId());
		PlayerInfo info = new PlayerInfo(tfPlayer);
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(info, false);
	}
}
