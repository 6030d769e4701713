/*
 * Shows one row of the user's own bids on top of the shared MoMarketMyAuctionPlayer display.
 * SetMyBidMarketPlayer resets the row, applies the auction or trade part according to the market
 * type, then calls the base SetMarketPlayer, which starts the expiry timer. For auctions, the row
 * expands to a taller background with a second line whenever the user is not the top bidder, and
 * gridMargin's height follows the background height. When the timer ends, OnTimerExpired decides
 * win or loss by comparing the top bidder with the current user. Button handlers open popups or
 * send a redeem request keyed by market serial number.
 */
using UnityEngine;
using System;

public class MoMarketMyAuctionBuyPlayer : MoMarketMyAuctionPlayer
{
    [Serializable]
    public class AuctionPart
    {
        public UIImageButton bidBtn;
        public UIImageButton getPointBtn;
        public UISprite spriteStatus;
        public GameObject go2ndLine;
        public UILabel mypriceOn2nd;

        /// <summary>
        /// isExpanded is true when the user has been outbid; the second line then shows the user's
        /// own bid, m_nMyPrice, with thousands separators.
        /// </summary>
        public void Set(bool isExpanded, MyBidMarketPlayer player)
        {
            bidBtn.gameObject.SetActive(true);
            getPointBtn.gameObject.SetActive(false);

            if (isExpanded) {
                go2ndLine.SetActive(true);
                mypriceOn2nd.text = player.m_nMyPrice.ToString("N0");
            } else {
                go2ndLine.SetActive(false);
            }
            spriteStatus.spriteName = isExpanded ? "highestbidder_non" : "highestbidder";
        }

        /// <summary>
        /// Bidding is hidden on expiry; a winner gets the success sprite, a loser the non sprite
        /// and the get-point button.
        /// </summary>
        public void Expired(bool isWin)
        {
            go2ndLine.SetActive(false);
            bidBtn.gameObject.SetActive(false);
            if (isWin) {
                spriteStatus.spriteName = "highestbidder_success";
            } else {
                spriteStatus.spriteName = "highestbidder_non";
                getPointBtn.gameObject.SetActive(true);
            }
        }
    }

    [Serializable]
    public class TradePart
    {
        [SerializeField]
        private UILabel labelFee;

        public void Set(MyBidMarketPlayer player)
        {
            // The fee comes from MarketManager for the current price.
            int fee = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(player.m_nCurPrice);
            labelFee.text = fee.ToString("N0");
        }
    }

    [SerializeField]
    private F1GridMargin gridMargin;
    [SerializeField]
    private UIImageButton getPlayerBtn;
    [SerializeField]
    private UISprite spriteBg;
    [SerializeField]
    private AuctionPart auctionPart;
    [SerializeField]
    private TradePart tradePart;

    public MyBidMarketPlayer myBidMarketPlayer;

    public void SetMyBidMarketPlayer(market.E_TYPE eType, MyBidMarketPlayer player)
    {
        myBidMarketPlayer = player;

        if (gridMargin != null) {
            // Zeroed first so types other than auction and trade keep no height from an earlier
            // state; UpdateBg sets it again for both of those.
            gridMargin.mHeight = 0;
        }
        labelNowPrice.color = Color.white;
        getPlayerBtn.gameObject.SetActive(false);

        if (eType == market.E_TYPE.AUCTION) {
            _SetAuctionMyBidMarketPlayer(player);
        } else if (eType == market.E_TYPE.TRADE) {
            _SetTradeMyBidMarketPlayer(player);
        }

        // Called last, so marketType, marketPlayer and the expiry timer all come from the same
        // player after the part-specific layout.
        SetMarketPlayer(eType, player);
    }

    private void _SetAuctionMyBidMarketPlayer(MyBidMarketPlayer player)
    {
        // Expanded when the current user's CSN differs from the top bidder's CSN, meaning someone
        // else leads.
        bool isExpand = Singleton<UserManager>.UniqueInstance.UserInfo.CSN != player.m_nTopBidderCSN;
        UpdateBg(isExpand);

        auctionPart.Set(isExpand, player);
    }

    private void _SetTradeMyBidMarketPlayer(MyBidMarketPlayer player)
    {
        UpdateBg(false);

        // Trade rows show the price in green and the get-player button at once, without waiting
        // for expiry.
        labelNowPrice.color = FontManager.FontColor.green;
        tradePart.Set(player);

        getPlayerBtn.gameObject.SetActive(true);
    }

    public override void OnTimerExpired()
    {
        // The row collapses, and a match between the stored top bidder and the current user's CSN
        // counts as a win.
        UpdateBg(false);
        remainTime.timeLabel.text = StringTable.Get(200180);
        bool isWin = marketPlayer.m_nTopBidderCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
        auctionPart.Expired(isWin);

        if (isWin) {
            getPlayerBtn.gameObject.SetActive(true);
            remainTime.timeLabel.color = FontManager.FontColor.green;
            labelNowPrice.color = FontManager.FontColor.green;
        } else {
            remainTime.timeLabel.color = Color.red;
            labelNowPrice.color = Color.red;
        }
    }

    private void UpdateBg(bool isExpanded)
    {
        if (isExpanded) {
            spriteBg.spriteName = "auction_list_bg1";
            // The expanded background is 140 high against 69 collapsed, both 1054 wide.
            spriteBg.transform.localScale = new Vector3(1054, 140, 1);
        } else {
            spriteBg.spriteName = "auction_list_bg";
            spriteBg.transform.localScale = new Vector3(1054, 69, 1);
        }

        if (gridMargin != null) {
            // The margin is the negative height: -140 when expanded, -69 when collapsed.
            gridMargin.mHeight = -spriteBg.transform.localScale.y;
        }
    }

    private void OnGetPlayerBtnClicked(GameObject go)
    {
        //get player
        GameObject goPopup = Instantiate(Resources.Load("Prefabs/Popup/M_MarketGetPlayerPopup")) as GameObject;
        if (goPopup != null) {
            goPopup.GetComponent<MoMarketUIGetPlayerPopup>().SetData(marketType, marketPlayer);
        } else {
            Util.Error("[MoMarketMyAuctionBuyPlayer::OnGetPlayerBtnClicked]", "popup is null");
        }
    }

    private void OnRedeemMoneyBtnClicked(GameObject go)
    {
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketRedeemMoney);
        packet.Encode4((Int32)marketType);
        // The request carries the market type in 4 bytes and the serial in 8 bytes.
        packet.Encode8(marketPlayer.m_nMarketSrl);
        NetworkManager.UniqueInstance.SendPacket(packet,
            Protocol.EINTERCLIENT.IC_MarketRedeemMoney);
    }

    private void OnBidBtnClicked(GameObject go)
    {
        // Users below MarketManager.MARKET_MINIMUM_USER_LEVEL get a message box and no popup.
        if ((Int64)Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL) {
            Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL);
            return;
        }

        GameObject goPopup = Instantiate(Resources.Load("Prefabs/Popup/M_MarketBiddingPopup")) as GameObject;
        if (goPopup != null) {
            // The popup receives the row's market type and player; a null popup is only logged.
            goPopup.GetComponent<MoMarketUIBiddingPopup>().SetData(marketType, marketPlayer);
        } else {
            Util.Error("[MoMarketMyAuctionBuyPlayer::OnBidBtnClicked]", "popup is null");
        }
    }

    private void OnClickNameButton()
    {
        // Full player data is looked up by ID to build the PlayerInfo shown in the popup.
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(marketPlayer.GetPlayerId());
        PlayerInfo playerInfo = new PlayerInfo(player);

        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, false);
    }
}
