/*
 * Shows the details of the market listing selected in the bid tab and validates and sends bids on
 * it. OnPlayerSelected fills the shared panel and hands the listing to the auction or trade
 * sub-part, chosen by marketType. The bid buttons run CheckEnableBid first, then checks for their
 * own market. An auction bid that passes is sent as a CI_MarketBid packet. A trade purchase that
 * passes opens the buy popup. selMarketPlayer holds the current listing and is read by every
 * button handler.
 */
using UnityEngine;

public class MarketAuctionBidInfo : MonoBehaviour
{
    public market.E_TYPE marketType;
    public MarketPlayerInfo marketPlayerInfo;
    public UILabel nowPriceNum;
    public UIImageButton btnPlayerInfo;
    public AuctionPart auctionPart;
    public TradePart tradePart;

    MarketPlayer selMarketPlayer;

    /// <summary>
    /// Countdown of selections that may play the please-bid effect even when the listing has not
    /// changed. With 2, the first two calls after load play it, even for the same listing.
    /// </summary>
    int firstPleaseBid = 2; //마켓을 들어가면 체접참 광고 두번 보여줍니다.


    /// <summary>
    /// Called with the placeholder listing to clear the panel, or with a real one. In auction mode
    /// the please-bid effect plays only while the countdown lasts or when the serial moves to a
    /// different real listing. For example, reselecting serial 5 after 5 stays quiet once the
    /// countdown is spent, but 7 after 5 plays it.
    /// </summary>
    public void OnPlayerSelected(MarketPlayer player)
    {
        //if reload same market player
        long beforeMarketSrl = selMarketPlayer == null ? -1 : selMarketPlayer.m_nMarketSrl;

        selMarketPlayer = player;

        TFPlayer info = TFPermanentData.UniqueInstance.GetPlayerInfo( player.m_nPlayerId );
        marketPlayerInfo.SetPlayerInfo( info );
        nowPriceNum.text = player.m_nCurPrice.ToString( "N0" );

        // The detail button is shown only when static player data exists for this id.
        btnPlayerInfo.gameObject.SetActive( ( info != null ) );

        if ( marketType == market.E_TYPE.AUCTION ) // auction
        {
            // AuctionPart.Set stops the please-bid effect, so the effect must be started after
            // this call, as done below.
            auctionPart.Set( player );

            if ( ( firstPleaseBid > 0 ) || ( player.m_nMarketSrl != -1 && player.m_nMarketSrl != beforeMarketSrl ) )
            {
                if ( firstPleaseBid > 0 )
                    firstPleaseBid--;

                // show (After all part)
                auctionPart.pleaseBid.StartEffect();
            }
        }
        else if ( marketType == market.E_TYPE.TRADE ) // trade
        {
            tradePart.Set( player );
        }
    }

    void OnEnable()
    {
        // Stopping before starting restarts the effect each time the panel becomes active again.
        if ( marketType == market.E_TYPE.AUCTION )
        {
            auctionPart.pleaseBid.StopEffect();
            auctionPart.pleaseBid.StartEffect();
        }
    }

    /// <summary>
    /// Checks shared by both bid buttons, in this order. With no listing, or with serial -1, it
    /// refuses without a message. Bidding on your own listing, or a manager level below the market
    /// minimum, shows an error box.
    /// </summary>
    private bool CheckEnableBid()
    {
        if ( selMarketPlayer == null )
            return false;

        if ( selMarketPlayer.m_nMarketSrl == -1 )
            return false;

        if ( selMarketPlayer.m_nSellerCSN == UserManager.UniqueInstance.UserInfo.CSN )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_MY_PLAYER );
            return false;
        }

        if (UserManager.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL );
            return false;
        }

        return true;
    }

    /// <summary>
    /// Auction bid. The price from the price maker must be nonzero and above the current price. It
    /// must also rise by at least GetMinimumAddPrice of the current price. Finally, the points
    /// needed must be covered.
    /// </summary>
    private void OnAuctionBidBtnClicked()
    {
        if ( !CheckEnableBid() )
            return;

        // check price error
        int price = auctionPart.priceMaker.Price;
        if ( price == 0 || selMarketPlayer.m_nCurPrice >= price )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE );
            return;
        }
        // check minimum add price
        int minimumAdd = MarketManager.UniqueInstance.GetMinimumAddPrice( selMarketPlayer.m_nCurPrice );
        // Example: current 1000 and minimum add 100. A bid of 1050 rises only 50, so it is
        // rejected and the message suggests 1,100.
        if ( price - selMarketPlayer.m_nCurPrice < minimumAdd )
        {
            Util.AddMessageBox( string.Format( StringTable.Get( 92000139 ), ( selMarketPlayer.m_nCurPrice + minimumAdd ).ToString( "N0" ) ), MessageBox.TYPE.OK, null, null, null );
            return;
        }

        // check enough money
        MyBidMarketPlayer bidPlayer = MarketManager.UniqueInstance.m_MyBidList[(int)marketType].Find( temp => ( temp.m_nMarketSrl == selMarketPlayer.m_nMarketSrl ) );
        int needMoney = ( bidPlayer != null ) ? price - bidPlayer.m_nMyPrice : price;
        if ( needMoney > UserManager.UniqueInstance.UserInfo.Point )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY );
            return;
        }

        SendBidPacket( price );
    }

    /// <summary>
    /// Trade purchase. Any nonzero top bidder on the listing makes the button do nothing. The fee
    /// is checked against Cash and the price against Point, and both must pass before the buy popup
    /// opens.
    /// </summary>
    private void OnTradeBidBtnClicked()
    {
        if ( !CheckEnableBid() )
            return;

        if ( selMarketPlayer.m_nTopBidderCSN != 0 )
            return;

        // check enough point

        if (UserManager.UniqueInstance.UserInfo.Cash < MarketManager.UniqueInstance.GetTradeMarketFee( selMarketPlayer.m_nCurPrice ) )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_TRADE_MARKET_FEE );
            return;
        }

        if ( selMarketPlayer.m_nCurPrice > UserManager.UniqueInstance.UserInfo.Point )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY );
            return;
        }
        tradePart.popup.Set( selMarketPlayer );
    }

    /// <summary>
    /// The field order and widths (type 4 bytes, serial 8, price 4) form the request layout.
    /// IC_MarketBid is passed as the answer protocol for this request.
    /// </summary>
    private void SendBidPacket( int price )
    {
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_MarketBid );
        packet.Encode4( (int)marketType );
        packet.Encode8( selMarketPlayer.m_nMarketSrl );
        packet.Encode4( price );

        NetworkManager.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.IC_MarketBid );
    }

    private void OnPlayerInfoClicked( GameObject go )
    {		
        PlayerInfo.ShowInformation( gameObject, selMarketPlayer.m_nPlayerId );
    }

    [System.Serializable]
    public class AuctionPart
    {
        public MarketPriceMaker priceMaker;
        public UISprite status;
        public MarketPleaseBid pleaseBid;

        /// <summary>
        /// Shows the top-bidder mark only when the user is the current top bidder. The price maker
        /// is preset to GetMinBidPrice of the current price. It is set to 0 when the serial is -1,
        /// and that 0 then fails the price check in OnAuctionBidBtnClicked.
        /// </summary>
        public void Set( MarketPlayer player )
        {
            status.gameObject.SetActive( player.m_nTopBidderCSN == UserManager.UniqueInstance.UserInfo.CSN );

            // 정보에 선수가 없는 경우
            if ( player.m_nMarketSrl == -1 )
                priceMaker.SetPrice( 0 );
            else
                priceMaker.SetPrice( MarketManager.UniqueInstance.GetMinBidPrice( player.m_nCurPrice ) );

            pleaseBid.StopEffect();
        }
    }

    [System.Serializable]
    public class TradePart
    {
        public UILabel feeNum;
        public MarketBuyPopup popup;

        /// <summary>
        /// Shows the trade fee for the listing's current price.
        /// </summary>
        public void Set( MarketPlayer player )
        {
            feeNum.text = MarketManager.UniqueInstance.GetTradeMarketFee( player.m_nCurPrice ).ToString( "N0" );
        }
    }
}
