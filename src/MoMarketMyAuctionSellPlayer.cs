/*
 * Shows one of the user's own listings. SetMySellMarketPlayer fills the auction start price,
 * chooses between the cancel countdown and the normal remaining-time timer, hides the claim
 * buttons, then calls the base SetMarketPlayer. A listing can be cancelled only within five
 * minutes of its start and while no one has bid; OnCancelTimeExpired switches to the normal timer.
 * When the listing ends, OnTimerExpired offers taking the player back if nobody bid, or collecting
 * the money otherwise, and each button sends the matching request.
 */
using UnityEngine;
using System;

public class MoMarketMyAuctionSellPlayer : MoMarketMyAuctionPlayer
{
    [Serializable]
    public class AuctionPart
    {
        public UILabel startPrice;

        public void Set(MarketPlayer player)
        {
            startPrice.text = player.m_nStartPrice.ToString("N0");
        }
    }

    [SerializeField]
    private UIImageButton cancelBtn;
    [SerializeField]
    private UIImageButton getPlayerBtn;
    [SerializeField]
    private UIImageButton getPointBtn;
    public RemainTimeUpdater cancelTime;
    public AuctionPart auctionPart;
    
    public void SetMySellMarketPlayer(market.E_TYPE eType, MarketPlayer player)
    {
        if (eType == market.E_TYPE.AUCTION) {
            auctionPart.Set(player);
        }

        // Example: started 10:00, no bids, now 10:03 gives a cancel countdown to 10:05; at 10:06,
        // or with any bidder, the normal timer shows.
        DateTime expiredDate = player.m_stStartDate.AddMinutes(5);
        if (expiredDate > ServerTimer.Now && player.m_nTopBidderCSN == 0) {
            if (eType == market.E_TYPE.AUCTION) {
                // Only auctions hide remainTime here; other types leave its state unchanged.
                remainTime.gameObject.SetActive(false);
            }
            cancelTime.gameObject.SetActive(true);
            cancelBtn.gameObject.SetActive(true);

            cancelTime.SetExpireTime(expiredDate, OnCancelTimeExpired);
        } else {
            remainTime.gameObject.SetActive(true);
            cancelBtn.gameObject.SetActive(false);
            cancelTime.gameObject.SetActive(false);
        }

        getPlayerBtn.gameObject.SetActive(false);
        getPointBtn.gameObject.SetActive(false);

        SetMarketPlayer(eType, player);
    }

    private void OnCancelTimeExpired()
    {
        remainTime.gameObject.SetActive(true);
        cancelTime.gameObject.SetActive(false);
        cancelBtn.gameObject.SetActive(false);
    }

    public override void OnTimerExpired()
    {
        remainTime.gameObject.SetActive(true);
        cancelTime.gameObject.SetActive(false);
        cancelBtn.gameObject.SetActive(false);
        remainTime.timeLabel.text = StringTable.Get(200180);

        // A top bidder CSN of 0 is treated as no bid: the player comes back in red; otherwise
        // money is collected in green.
        if (marketPlayer.m_nTopBidderCSN == 0) {
            getPlayerBtn.gameObject.SetActive(true);
            remainTime.timeLabel.color = Color.red;
            labelNowPrice.color = Color.red;
        } else {
            getPointBtn.gameObject.SetActive(true);
            remainTime.timeLabel.color = Color.green;
            labelNowPrice.color = Color.green;
        }
    }

    private void OnGetPlayerBtnClicked(GameObject go)
    {
        // Both requests send the market type in 4 bytes and the serial in 8 bytes, naming the
        // reply protocol in SendPacket.
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketRedeemPlayer);
        packet.Encode4((Int32)marketType);
        packet.Encode8(marketPlayer.m_nMarketSrl);
        NetworkManager.UniqueInstance.SendPacket(packet,
            Protocol.EINTERCLIENT.IC_MarketRedeemPlayer);
    }

    private void OnGetPointBtnClicked(GameObject go)
    {
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketGetMoney);
        packet.Encode4((Int32)marketType);
        packet.Encode8(marketPlayer.m_nMarketSrl);
        NetworkManager.UniqueInstance.SendPacket(packet,
            Protocol.EINTERCLIENT.IC_MarketGetMoney);
    }

    private void OnClickNameButton()
    {
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(marketPlayer.GetPlayerId());
        PlayerInfo playerInfo = new PlayerInfo(player);

        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, false);
    }
}
